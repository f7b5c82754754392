/*
 * Runs the license-cancellation step of the wizard as a background page. preProcessing starts a
 * waiter BackgroundWorker, which checks the network, fetches the web-method object and then starts
 * an executer BackgroundWorker that makes the cancel call. While the executer runs, the waiter
 * raises the progress one step per 50 ms up to 90 and holds there. The executer's completion sets
 * the shared counter to 100 and then clears the shared run flag, which ends the waiter loop. The
 * waiter's completion then asks the main form to move on, and postProcessing resets the stored
 * license resources unless the shared finish mode is the error mode.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using TelriVik.License.miws;
using NorreRa.MiwsExcept;
using NorreRa.Localize;
using BelroRa;
using NorreRa.Network.WinNetworkCtrl;
using NorreRa.NtLogDll;
using NorreRa.Code;
using NorreRa.ComConst;
using NorreRa.Initialize;
using NorreRa.Properties.Resource;

namespace TelriVik.License
{
    /// <summary>
    /// Fills in the AbWzdCtrl page hooks for the page numbered 1, which is where WzdCtrlCanStart
    /// sends the AUTH mode.
    /// </summary>
    class WzdCtrlCanProgress : AbWzdCtrl
    {
        /// <summary>
        /// Runs bkWkWaitter_DoWork, which does the network check, starts the executer and runs the
        /// progress loop; its completion handler is what advances the wizard.
        /// </summary>
        private BackgroundWorker i_BkWkWaitter;
        /// <summary>
        /// Runs bkWkExecuter_DoWork, which performs the cancellation; its completion handler is
        /// what ends the waiter loop.
        /// </summary>
        private BackgroundWorker i_BkWkExecuter;
        private string i_className = "WzdCtrlCanProgress";
        /// <summary>
        /// Progress value shared by both workers: the waiter counts it from 0 to 90, and only the
        /// executer's completion sets it to 100.
        /// </summary>
        private int i_processCounter;
        /// <summary>
        /// Loop condition of the waiter; it is set true before the executer starts and set false
        /// only in the executer's completion handler, so the waiter waits as long as the executer
        /// and its completion take.
        /// </summary>
        private bool i_IsbkWkExecuterRun = true;
        /// <summary>
        /// Filled by the waiter from i_comMethod before the executer starts, and read by
        /// processLicenseCancelling for the media-count and cancel calls.
        /// </summary>
        private TelriVik.License.miws.miws i_webMethod = null;
        /// <summary>
        /// Created on the first run of the waiter and reused on later runs.
        /// </summary>
        private ComWebMethod i_comMethod = null;

        /// <summary>
        /// Page 1 of the wizard, moving to page 2. It runs in the background with Next, Back and
        /// Cancel all disabled and hidden, and moving on comes from the doNextEvent call in
        /// bkWkWaitter_RunWorkerCompleted.
        /// </summary>
        public WzdCtrlCanProgress() : base()
        {
            wzdPnlPangeNextNo = 2;
            wzdPnlPageNo = 1;
            isBackground = true;
            isLastPanel = false;
            isNextButton = false;
            isBackButton = false;
            isCancelButton = false;
            isNextBtnVisible = false;
            isBackBtnVisible = false;
            isCancelBtnVisible = false;
            nameNextButton = PropLocalize.propLiteral.getString("btnNext");
            nameBackButton = PropLocalize.propLiteral.getString("btnBack");
            nameCancelButton = PropLocalize.propLiteral.getString("btnCancel");
            isDisplayBackCtrl = false;
        }

        /// <summary>
        /// pnWzdProgressのUserControlインスタンス生成
        /// </summary>
        /// <returns></returns>
        protected override bool createPanelPage()
        {
            // Stays false if building the panel throws; both catch branches report the error and
            // fall through to this value.
            bool result = false;
            MiwsException miwsException = new MiwsException(i_className + "(createPanelPage)");

            try
            {
                miwsException.NtLogOut(1, "Start--->");
                this.objUserControl = new WzdPanelPageProgress();

                result = true;
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (System.Exception ex)
            {
                miwsException.SetParameter(ex.Message);
                miwsException.NtErrOutWithDialog();
            }
            finally
            {
                miwsException.NtLogOut(1, "End <---");
            }

            return result;
        }

        /// <summary>
        /// Run開始時の１回限り実行する、WzdPanelPagePrgressの初期化処理実行メソッド
        /// </summary>
        /// <returns></returns>
        protected override bool initPanelPage()
        {
            bool result = false;
            WzdPanelPageProgress wizPanel = null;
            MiwsException miwsException = new MiwsException(i_className + "(initPanelPage)");

            try
            {
                miwsException.NtLogOut(1, "Start--->");

                // BroadCaster, Listenerの初期化
                this.i_BkWkWaitter = new BackgroundWorker();
                // Progress reporting must be on, or ReportProgress in the waiter loop throws
                // InvalidOperationException.
                this.i_BkWkWaitter.WorkerReportsProgress = true;
                this.i_BkWkWaitter.DoWork += new DoWorkEventHandler(bkWkWaitter_DoWork);
                this.i_BkWkWaitter.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bkWkWaitter_RunWorkerCompleted);
                this.i_BkWkWaitter.ProgressChanged += new ProgressChangedEventHandler(bkWkWaitter_ProgressChanged);

                // The executer is only created and wired here; the waiter starts it after its own
                // network check.
                this.i_BkWkExecuter = new BackgroundWorker();
                this.i_BkWkExecuter.WorkerReportsProgress = true;
                this.i_BkWkExecuter.DoWork += new DoWorkEventHandler(bkWkExecuter_DoWork);
                this.i_BkWkExecuter.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bkWkExecuter_RunWorkerCompleted);
                this.i_BkWkExecuter.ProgressChanged += new ProgressChangedEventHandler(bkWkExecuter_ProgressChanged);

                // onDoWorkでwait処理を実行するので、最初に処理中の表示をしておく
                wizPanel = (WzdPanelPageProgress)(this.objUserControl);
                wizPanel.localizeLbStatus(PropLocalize.propLiteral.getString("CAN_Progress1"));

                result = true;
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (System.Exception ex)
            {
                miwsException.SetParameter(ex.Message);
                miwsException.NtErrOutWithDialog();
            }
            finally
            {
                miwsException.NtLogOut(1, "End <---");
            }

            return result;
        }

        /// <summary>
        /// WzdPanelPagePrgressの終了時処理実行メソッド
        /// </summary>
        /// <returns></returns>
        public override bool postProcessing()
        {
            bool result = false;             // 正常終了判定用、（初期値：異常終了）をセット
            MiwsException miwsException = new MiwsException(i_className + "(postProcessing)");

            try
            {
                miwsException.NtLogOut(1, "Start--->");

                // The error mode comes from the network check or a failed cancel. In that case the
                // stored license values are left as they were, and only the next page is set.
                if (ActionInfoLicense.Instance.FinishPanelPageMode != ActionInfoLicense.FINISH_MODE_ERROR)
                {
                    // 正常終了時のみ、propResourceを初期値に戻す。
                    PropResource.propRipPrn.propAuthDate = PropResource.propResourceDef.propAuthDate;
                    PropResource.propRipPrn.propPcID = PropResource.propResourceDef.propPcID;
                    PropResource.propCopyCat.propPcID = PropResource.propResourceDef.propPcID;
                    PropResource.propRipPrn.propCancelKey = PropResource.propResourceDef.propCancelKey;
                    PropResource.propCopyCat.propCancelKey = PropResource.propResourceDef.propCancelKey;
                    PropResource.propRipCut.propCancelKey = PropResource.propResourceDef.propCancelKey;
                    PropResource.propRipPrn.propLocaleID = PropResource.propResourceDef.propLocaleID;
                    PropResource.propCopyCat.propLocaleID = PropResource.propResourceDef.propLocaleID;
                    // Format versions are reset to each resource's own current version, not to the
                    // defaults.
                    PropResource.propRipPrn.propFormatVersion = PropResource.propRipPrn.propMyFormatVersion;
                    PropResource.propCopyCat.propFormatVersion = PropResource.propCopyCat.propMyFormatVersion;
                    PropResource.propRipCut.propFormatVersion = PropResource.propRipCut.propMyFormatVersion;

                    // 認証状態を未認証に戻す
                    string strResLicenseStatus_arm = null;
                    // Encodes the "none" license status with the parameter coding and stores it as
                    // propCopyCat's auth mode.
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, AbComConst.LICENSE_STATUS_NONE.ToString(), out strResLicenseStatus_arm);
                    PropResource.propCopyCat.propAuthMode = strResLicenseStatus_arm;

                    // isDeleteSerialkey comes from the checkbox read in
                    // WzdCtrlCanStart.postProcessing; without it, the serial keys survive the
                    // cancellation.
                    if (ActionInfoLicense.Instance.isDeleteSerialkey == true)
                    {
                        PropResource.propRipPrn.propSerialKey = PropResource.propResourceDef.propSerialKey;
                        PropResource.propCopyCat.propSerialKey = PropResource.propResourceDef.propSerialKey;
                    }
                }

                // Goes to page 2 whatever the finish mode is.
                this.propNextPanelPageNo = wzdPnlPangeNextNo;
                result = true;
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (System.Exception ex)
            {
                miwsException.SetParameter(ex.Message);
                miwsException.NtErrOutWithDialog();
            }
            finally
            {
                miwsException.NtLogOut(1, "End <---");
            }

            return result;
        }

        /// <summary>
        /// WzdPanelPagePrgressの開始時処理実行メソッド
        /// </summary>
        /// <returns></returns>
        public override bool preProcessing()
        {
            bool result = false;             // 正常終了判定用、（初期値：異常終了）をセット
            MiwsException miwsException = new MiwsException(i_className + "(preProcessing)");

            try
            {
                miwsException.NtLogOut(1, "Start--->");

                // Needs the worker built in initPanelPage. If the worker is null, or still busy
                // from an earlier run (InvalidOperationException), the general catch shows an
                // error dialog and result stays false.
                this.i_BkWkWaitter.RunWorkerAsync();

                result = true;
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (System.Exception ex)
            {
                miwsException.SetParameter(ex.Message);
                miwsException.NtErrOutWithDialog();
            }
            finally
            {
                // Set here whether or not the start succeeded. The waiter sets it true again
                // itself before starting the executer, and only the executer's completion clears
                // it.
                this.i_IsbkWkExecuterRun = true;
                miwsException.NtLogOut(1, "End <---");
            }

            return result;
        }

        /// <summary>
        /// バックグランド処理(RUNモーション)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bkWkWaitter_DoWork(object sender, DoWorkEventArgs e)
        {
            MiwsException miwsException = new MiwsException(i_className + "(bkWkWaitter_DoWork)");

            try
            {
                miwsException.NtLogOut(1, "Start--->");

                // ネットワークチェック
                if (!WinNetworkCtrl.IsNetworkAvailable())
                {
                    // With no network, the finish mode is set to error before throwing, so
                    // postProcessing later keeps the stored license values. The local catch
                    // reports the warning and the method returns normally, so the completion
                    // handler still advances the wizard.
                    miwsException.SetParameter(MiwsException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WCOM:003"));
                    ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                    throw miwsException;
                }

                this.i_IsbkWkExecuterRun = true;
                this.i_processCounter = 0;

                if (i_comMethod == null)
                {
                    i_comMethod = new ComWebMethod();
                }
                // Fetched here before the executer starts, because processLicenseCancelling reads
                // i_webMethod on the executer's thread.
                i_webMethod = i_comMethod.GetEllerenInstance();

                // Executerの処理が終わるまで、進捗は90％の箇所で待機する。
                // Executerがエラーとなった場合はWarningダイアログが呼出されるのでそれを待つ
                this.i_BkWkExecuter.RunWorkerAsync();
                // Each pass sleeps 50 ms, so reaching 90 takes at least 90 × 50 ms = 4.5 s. The
                // executer's DoWork alone sleeps 5 s in its finally, so the bar normally sits at
                // 90 before the counter jumps to 100.
                while (i_IsbkWkExecuterRun)
                {
                    // Counts 1 to 90. Values 91 to 99 never occur, so at 90 the loop only idles
                    // until the executer's completion sets 100.
                    if (i_processCounter < 90)
                    {
                        this.i_processCounter++;
                        this.i_BkWkWaitter.ReportProgress(i_processCounter);
                    }
                    else if (i_processCounter == 100)
                    {
                        // At 100 the same value is reported on every pass, for about the 1 s the
                        // executer's completion sleeps before clearing the flag.
                        this.i_BkWkWaitter.ReportProgress(i_processCounter);
                    }

                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (System.Exception ex)
            {
                miwsException.SetParameter(ex.Message);
                miwsException.NtErrOutWithDialog();
            }
            finally
            {
                miwsException.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        /// バックグランド処理(RUNモーションの進捗状況表示)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bkWkWaitter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            int prgVal;
            MiwsException miwsException = new MiwsException(i_className + "(bkWkWaitter_ProgressChanged)");

            try
            {
                prgVal = e.ProgressPercentage;
                // Caps the value at 100 for the progress bar; for example, a report of 120 is
                // shown as 100.
                if (prgVal > 100)
                {
                    prgVal = 100;
                }

                ((WzdPanelPageProgress)this.objUserControl).setProgressValue(prgVal);
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (System.Exception ex)
            {
                miwsException.SetParameter(ex.Message);
                miwsException.NtErrOutWithDialog();
            }
        }

        /// <summary>
        /// BGWait.DoWorkの終了時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bkWkWaitter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            MiwsException miwsException = new MiwsException(i_className + "(bkWkWaitter_RunWorkerCompleted)");

            try
            {
                miwsException.NtLogOut(1, "Start--->");
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (System.Exception ex)
            {
                miwsException.SetParameter(ex.Message);
                miwsException.NtErrOutWithDialog();
            }
            finally
            {
                // In finally, so the wizard moves on after every waiter exit, including the
                // no-network and failed-cancel cases. The finish mode set by the workers is what
                // tells postProcessing whether to reset.
                InstanceMainForm.WzdMainFormInterrupt.doNextEvent();
                miwsException.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        /// バックグランド処理(RUNモーション)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bkWkExecuter_DoWork(object sender, DoWorkEventArgs e)
        {
            string retCancelFlag;
            MiwsException miwsException = new MiwsException(i_className + "(bkWkExecuter_DoWork)");

            try
            {
                miwsException.NtLogOut(1, "Start--->");

                // 認証情報のキャンセルを行い（メディア枚数設定）
                if (!this.processLicenseCancelling(out retCancelFlag))
                {
                    miwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "License cancel error.");
                    throw miwsException;
                }

                // Normal mode is set only when the cancel succeeded, and only that mode lets
                // postProcessing reset the stored license values.
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_NORMAL;

            }
            catch (MiwsException ex)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                ex.NtOutwithMode();
            }
            catch (System.Exception ex)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                miwsException.SetParameter(ex.Message);
                miwsException.NtErrOutWithDialog();
            }
            finally
            {
                // Runs on success and failure alike and delays the executer's completion by 5 s,
                // during which the waiter keeps looping.
                System.Threading.Thread.Sleep(5000);
                miwsException.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        /// バックグランド処理(RUNモーションの進捗状況表示)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bkWkExecuter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            MiwsException miwsException = new MiwsException(i_className + "(bkWkExecuter_ProgressChanged)");
        }

        /// <summary>
        /// BGExec.DoWorkの終了時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bkWkExecuter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            MiwsException miwsException = new MiwsException(i_className + "(bkWkExecuter_RunWorkerCompleted)");

            try
            {
                miwsException.NtLogOut(1, "Start--->");

                // Sets 100 before the flag is cleared so the waiter shows a full bar. The 1 s
                // sleep gives the waiter about 20 passes of 50 ms to report it.
                i_processCounter = 100;
                System.Threading.Thread.Sleep(1000);
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (System.Exception ex)
            {
                miwsException.SetParameter(ex.Message);
                miwsException.NtErrOutWithDialog();
            }
            finally
            {
                // Cleared in finally so the waiter loop ends even if this handler throws; without
                // it the waiter would keep looping and never reach its own completion.
                i_IsbkWkExecuterRun = false;
                miwsException.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        /// 認証情報キャンセル実行メソッド
        /// </summary>
        /// <param name="pr_retCancelFlag"></param>
        /// <returns></returns>
        private bool processLicenseCancelling(out string pr_retCancelFlag)
        {
            bool result = false;
            // The strCODE_ locals hold the stored propCopyCat fields decoded from the parameter
            // coding. The strNW_ locals hold the same text re-encoded with the network coding for
            // the web calls.
            string strCODE_compExpityDat, strCODE_serialKey, strCODE_pcID, strCODE_CancelKey, strCODE_LocaleID;
            string strNW_compExpityDat, strNW_serialkey, strNW_PcID, strNW_CancelKey, strNW_LocaleID;
            // Starts as "0", the failure value. It stays "0" when the web call returns null, so a
            // missing result counts as a failed cancel.
            string retCancelFlag = "0";
            string retErrCode = null;
            string retErrStr = null;
            string retResult;
            string retMessage_en = null;
            string retMessage_ja = null;
            string errorText;
            MiwsException miwsException = new MiwsException(i_className + "(processLicenseCancelling)");

            try
            {
                miwsException.NtLogOut(1, "Start--->");

                // 保存されている認証情報をデコードする。
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propAuthDate, out strCODE_compExpityDat);
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propSerialKey, out strCODE_serialKey);
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propPcID, out strCODE_pcID);
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propCancelKey, out strCODE_CancelKey);
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propLocaleID, out strCODE_LocaleID);
                // ネットワーク送信用にエンコードする。
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, strCODE_compExpityDat, out strNW_compExpityDat);
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, strCODE_serialKey, out strNW_serialkey);
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, strCODE_pcID, out strNW_PcID);
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, strCODE_CancelKey, out strNW_CancelKey);
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, strCODE_LocaleID, out strNW_LocaleID);

                // ネットワークチェック
                if (!WinNetworkCtrl.IsNetworkAvailable())
                {
                    // This network check runs on the executer's thread. The error mode set here is
                    // set again by the executer's own catch once this method returns false.
                    miwsException.SetParameter(MiwsException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WCOM:003"));
                    ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                    throw miwsException;
                }

                // メディア枚数カウント変更
                if (InitData.Instance.ModeMiws == AbComConst.MODE_MPM_LICENSE)
                {
                    // The media count is sent only in the MPM license mode. A missing registry
                    // value aborts the whole cancellation before the cancel call.
                    uint? mediaCnt = TelriVik.License.ActionLicense.GetLocalMediaCnt();
                    if (!mediaCnt.HasValue)
                    {
                        miwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "[ERROR] Faild to media count from registry.");
                        throw miwsException;
                    }
                    string strCODE_MediaCnt = null;
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, mediaCnt.ToString(), out strCODE_MediaCnt);

                    // Only the cancel call below decides success; its outputs replace retErrStr
                    // and retErrCode.
                    int ret = i_webMethod.setMediaCount(strNW_serialkey, strCODE_MediaCnt, out retErrStr, out retErrCode);
                }

                // ライセンスキャンセルWeb-API呼出し
                retResult = i_webMethod.cncLicense(strNW_serialkey, strNW_PcID, strNW_CancelKey, strNW_compExpityDat, strNW_LocaleID, out retErrStr, out retErrCode);
                // Each output is decoded only when present. retErrCode is decoded into
                // retMessage_ja and retErrStr into retMessage_en, and the branch below compares
                // retMessage_en against fixed codes.
                if (retResult != null)
                {
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, retResult, out retCancelFlag);
                }
                if (retErrCode != null)
                {
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, retErrCode, out retMessage_ja);
                }
                if (retErrStr != null)
                {
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, retErrStr, out retMessage_en);
                }
                // Any decoded value other than "0" counts as success. On "0", the combined text is
                // logged and one of three exceptions is thrown; each is caught below, so the
                // method returns false.
                if (retCancelFlag == "0")
                {
                    errorText = retMessage_ja + "[" + retMessage_en + "]";
                    NtLogDllCtrl.WebClientMsgErrW(0, 0, errorText, "processLicenseCancelling", 0, new IntPtr(0));
                    // This code is raised with the warning-dialog mode and a localized message;
                    // the other two branches use the error-output mode with a fixed English text.
                    if (retMessage_en == "B001")
                    {
                        errorText = PropLocalize.propMessage.getString("WLISE:005");
                        miwsException.SetParameter(MiwsException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WLISE:005"));
                        throw miwsException;
                    }
                    else if (retMessage_en == "A010")
                    {
                        miwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "Failed to delete the license infomation.");
                        throw miwsException;
                    }
                    else
                    {
                        miwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "Failed to release the license infomation.");
                        throw miwsException;
                    }
                }
                // Set before the date clearing, so an exception while clearing still returns true
                // to the executer.
                result = true;

                // キャンセル成功後に、MPMであった場合は、日付をクリアしておく。
                // Camlink2の場合も同様（念のため期限切れの場合もクリアする）
                if (  (InitData.Instance.ModeMiws == AbComConst.MODE_MPM_LICENSE)
                   || (InitData.Instance.ModeMiws == AbComConst.MODE_CAMLINK2_LICENSE)
                   || (PropResource.propCopyCat.propExpityDate != PropResource.propResourceDef.propExpityDate))
                {
                    // Encoded with the parameter coding like the other stored propCopyCat values,
                    // and written to both the expiry field and the usage field.
                    string dspComExpityDate = "00010101";
                    string strCODE_compExpDat = null;
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, dspComExpityDate, out strCODE_compExpDat);//常にコード文字に変換して渡す。
                                                                                                                     // propResourceの製品使用期限と使用期間終了日の再設定
                    PropResource.propCopyCat.propExpityDate = strCODE_compExpDat;           // 製品使用期限
                    PropResource.propCopyCat.propUsageDate = strCODE_compExpDat;            // 使用期間終了日
                }
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (System.Exception ex)
            {
                miwsException.SetParameter(ex.Message);
                miwsException.NtErrOutWithDialog();
            }
            finally
            {
                // Assigned in finally so the out parameter is set on every path, including
                // exceptions; it holds "0" unless a result was decoded.
                pr_retCancelFlag = retCancelFlag;
                miwsException.NtLogOut(1, "End <---");
            }

            return result;
        }
    }
}
