/*
 * Runs the license authorization step of the wizard as panel 8 behind a progress bar, then hands
 * control to panel 9. initPanelPage builds two BackgroundWorkers. preProcessing starts the waiter,
 * whose DoWork starts the executer and then steps the progress bar every 50 ms until the
 * executer's completion handler clears i_IsbkWkExecuterRun. In the input-key agency mode, the
 * executer loads the license key XML, checks and re-encodes its keys, and writes them into the
 * shared PropResource sections and the registry. When the waiter's loop ends, its completion
 * handler asks the main form to move on, whatever outcome FinishPanelPageMode records.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;

using NorreRa.Localize;
using NorreRa.Properties.Resource;
using NorreRa.ComConst;
using NorreRa.NtComDll;
using EllerenException = NorreRa.MiwsExcept.MiwsException;
using NorreRa.Initialize;
using NorreRa.Code;
using BelroRa;


using NorreRa.Properties;
using NorreRa.XmlParam;
using NorreRa.XmlParam.License;

namespace TelriVik.License
{
    /// <summary>
    /// Wizard controller for the progress panel; the user gets no buttons here, because the
    /// waiter's completion handler moves the wizard forward.
    /// </summary>
    class WzdCtrlAgProgressAuth : AbWzdCtrl
    {
        #region 使用するコントロール
        #endregion

        #region メンバフィールド
        /// <summary>
        /// Feeds the progress bar and runs the loop that waits for the executer; this worker's
        /// completion is what advances the wizard.
        /// </summary>
        private BackgroundWorker i_BkWkWaitter; //待機タイマー
        /// <summary>
        /// Does the license work; it is started from inside the waiter's DoWork, not from
        /// preProcessing.
        /// </summary>
        private BackgroundWorker i_BkWkExecuter; //実行タイマー
        /// <summary>
        /// Loop flag shared between the workers. It is set true when a run starts and cleared only
        /// in the executer's completion handler, which ends the waiter's loop.
        /// </summary>
        private bool i_IsbkWkExecuterRun = true;
        #endregion

        #region メンバプロパティ

        #endregion

        /// <summary>
        /// Progress value shared between the waiter loop, which counts it from 0 to 90, and the
        /// executer's completion handler, which sets it to 100 to mark the end.
        /// </summary>
        private int i_processCounter;
        private String i_className = "WzdCtrlAgProgressAuth";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WzdCtrlAgProgressAuth()
        {
            //　画面パネルの遷移先の指定
            //  >Cancel 遷移する画面パネルを決める。
            //  >Nextの値
            //    -1は次の画面がない場合、その場合はisEnableNextをfalseにする
            //    i_thisPanelNo＋1を記入しておけばよい。
            //    そうでない場合は遷移Noを記述する。
            //  >Backの値
            //    -1は前の画面がない場合、その場合はisEnableBackをfalseにする
            //    i_thisPanelNo－1を記入しておけばよい。
            //    そうでない場合は遷移Noを記述する。
            wzdPnlPangeNextNo = 9;
            // This is panel 8, and postProcessing always sends the wizard on to 9.
            wzdPnlPageNo = 8;

            //　m_isbackground：パネル表示時、全部処理マネージャで行うのは false、
            //        部分的な処理はパネル自分に行う場合は trueとなる。
            //        trueの場合には、preProcessingとpostProcessingも親の呼び
            //        出しを行わない。
            //  m_islastPanel：最後画面パネルなら true。
            //  m_isNextButton, m_isBackButton, m_isCancel：
            //			パネル処理ボタンのEnable
            //  m_isNextBtnVisible, m_isBackBtnVisible, m_isCancelBtnVisible：
            //			パネル処理ボタン表示・非表示
            isBackground = true;
            isLastPanel = false;
            // With every button disabled and hidden, the only way off this panel is the
            // doNextEvent call in the waiter's completion handler.
            isNextButton = false;
            isBackButton = false;
            isCancelButton = false;
            isNextBtnVisible = false;
            isBackBtnVisible = false;
            isCancelBtnVisible = false;

            //　画面の各ボタンの名前設定。
            nameNextButton = ((AbStrLocalizer)PropLocalize.propLiteral).getString("btnNext");
            nameBackButton = ((AbStrLocalizer)PropLocalize.propLiteral).getString("btnBack");
            nameCancelButton = ((AbStrLocalizer)PropLocalize.propLiteral).getString("btnCancel");

            //　このパネルでバック操作をする場合はtrueを設定する。
            isDisplayBackCtrl = false;
        }

        /// <summary>
        /// ウインドウズフォームを生成する。
        /// </summary>
        protected override bool createPanelPage()
        {
            bool isSuccess = false;
            // Each method builds an EllerenException tagged with the class and method name. It
            // writes the Start and End log lines and, where thrown, carries the error mode and
            // message.
            EllerenException mi = new EllerenException(i_className + "(createPanelPage)");

            try
            {
                mi.NtLogOut(1, "Start--->");

                // コントロールクラスのインスタンスを生成し、ローカル変数に持つ。
                this.objUserControl = new WzdPanelPageProgress();

                //　生成成功したらtrueにする。
                isSuccess = true;
            }
			#region エラー処理
			catch (EllerenException e)
			{
                // A thrown EllerenException goes to NtOutwithMode. For any other exception, its
                // message is put into this method's own instance and passed to NtErrOutWithDialog.
                // In both cases isSuccess stays false.
                e.NtOutwithMode();
			}
			catch (Exception e)
			{
                mi.SetParameter(e.Message);
                mi.NtErrOutWithDialog();
			}
            #endregion
			#region 終了処理
			finally
			{
                mi.NtLogOut(1, "End <---");
			}
            #endregion

            return isSuccess;
        }

        /// <summary>
        /// ウインドウズフォームの初期化を行う。
        /// </summary>
        protected override bool initPanelPage()
        {
            bool isSuccess = false;
            WzdPanelPageProgress panelpage = null;

            EllerenException mi = new EllerenException(i_className + "(initPanelPage)");

            try
            {
                mi.NtLogOut(1, "Start--->");

                //　ワーカータイマー初期化処理。
                #region Backgroundメンバ初期化
                i_BkWkWaitter = new BackgroundWorker();
                // WorkerReportsProgress must be true, or ReportProgress in the waiter loop throws
                // InvalidOperationException. Both workers must exist before preProcessing calls
                // RunWorkerAsync.
                i_BkWkWaitter.WorkerReportsProgress = true;

                i_BkWkWaitter.DoWork +=
                    new DoWorkEventHandler(bkWkWaitter_DoWork);
                i_BkWkWaitter.RunWorkerCompleted +=
                    new RunWorkerCompletedEventHandler(bkWkWaitter_RunWorkerCompleted);
                i_BkWkWaitter.ProgressChanged +=
                    new ProgressChangedEventHandler(bkWkWaitter_ProgressChanged);
                #endregion

                #region Backgroundメンバ初期化
                // The executer is wired the same way, but its DoWork never calls ReportProgress.
                i_BkWkExecuter = new BackgroundWorker();
                i_BkWkExecuter.WorkerReportsProgress = true;

                i_BkWkExecuter.DoWork +=
                    new DoWorkEventHandler(bkWkExecuter_DoWork);
                i_BkWkExecuter.RunWorkerCompleted +=
                    new RunWorkerCompletedEventHandler(bkWkExecuter_RunWorkerCompleted);
                i_BkWkExecuter.ProgressChanged +=
                    new ProgressChangedEventHandler(bkWkExecuter_ProgressChanged);
                #endregion

                // objUserControl was set to a WzdPanelPageProgress in createPanelPage, so this
                // cast needs createPanelPage to have run first.
                panelpage = (WzdPanelPageProgress)this.objUserControl;

                // The status text is taken from the localized literal table under key
                // AUTH_AgProgress2.
                panelpage.localizeLbStatus(((AbStrLocalizer)PropLocalize.propLiteral).getString("AUTH_AgProgress2"));

                //　処理に成功したらtrueにする。
                isSuccess = true;
            }
			#region エラー処理
			catch (EllerenException e)
			{
                e.NtOutwithMode();
			}
			catch (Exception e)
			{
                mi.SetParameter(e.Message);
                mi.NtErrOutWithDialog();
			}
            #endregion
			#region 終了処理
			finally
			{
                mi.NtLogOut(1, "End <---");
			}
            #endregion

            return isSuccess;
        }

        /// <summary>
        /// パネル処理後処理
        /// </summary>
        public override bool postProcessing()
        {
            bool isSuccess = true;
            EllerenException mi = new EllerenException(i_className + "(postProcessing)");
            try
            {
                mi.NtLogOut(1, "Start--->");

                //  最後に遷移する画面パネルのパネルNoを決める。
                this.propNextPanelPageNo = wzdPnlPangeNextNo;

                isSuccess = true;
            }
			#region エラー処理
			catch (EllerenException e)
			{
                e.NtOutwithMode();
			}
			catch (Exception e)
			{
                mi.SetParameter(e.Message);
                mi.NtErrOutWithDialog();
			}
            #endregion
			#region 終了処理
			finally
			{
                mi.NtLogOut(1, "End <---");
			}
            #endregion

            return isSuccess;
        }

        /// <summary>
        /// パネル処理前処理
        /// </summary>
        public override bool preProcessing()
        {
            bool isSuccess = false;
            EllerenException mi = new EllerenException(i_className + "(preProcessing)");

            try
            {
                mi.NtLogOut(1, "Start--->");

                // Starts the whole chain. If the waiter is still busy from an earlier start,
                // RunWorkerAsync throws InvalidOperationException; the generic catch handles it
                // and the method returns false.
                i_BkWkWaitter.RunWorkerAsync();

                isSuccess = true;
            }
			#region エラー処理
			catch (EllerenException e)
			{
                e.NtOutwithMode();
			}
			catch (Exception e)
			{
                mi.SetParameter(e.Message);
                mi.NtErrOutWithDialog();
			}
            #endregion
			#region 終了処理
			finally
			{
                // Sets the loop flag to true again after the start request; the waiter's DoWork
                // also sets it before looping.
                this.i_IsbkWkExecuterRun = true;
                mi.NtLogOut(1, "End <---");
			}
            #endregion
            return isSuccess;
        }

        #region Background処理イベント
        private void bkWkWaitter_DoWork(Object sender, DoWorkEventArgs e)
        {
            EllerenException mi =
                new EllerenException(i_className + "(bkWkWaitter_DoWork)");
            try
            {
                mi.NtLogOut(1, "Start--->");
                // Resets the shared state before the executer starts, so a false flag or a counter
                // of 100 left from a previous run cannot end this loop at once.
                this.i_IsbkWkExecuterRun = true;
                this.i_processCounter = 0;

                // Started here so that this loop spans the executer's whole run.
                i_BkWkExecuter.RunWorkerAsync();

                // Runs until bkWkExecuter_RunWorkerCompleted clears the flag, sleeping 50 ms each
                // pass.
                while (i_IsbkWkExecuterRun)
                {
                    // The bar climbs one step per pass up to 90, which takes about 4.5 s at 50 ms
                    // a pass. It then holds at 90 without reporting. The executer always sleeps 5
                    // s in its finally, so the bar normally reaches 90 first.
                    if (this.i_processCounter < 90)
                    {
                        this.i_processCounter += 1;
                        i_BkWkWaitter.ReportProgress(this.i_processCounter);
                    }
                    else if (this.i_processCounter == 100)
                    {
                        // Only the executer's completion handler sets 100. During that handler's 1
                        // s sleep, this branch repeats the 100 report on every pass until the flag
                        // drops.
                        i_BkWkWaitter.ReportProgress(this.i_processCounter);
                    }
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            }
			#region エラー処理
			catch (EllerenException wse)
			{
                wse.NtOutwithMode();
			}
			catch (Exception ex)
			{
                mi.SetParameter(ex.Message);
                mi.NtErrOutWithDialog();
			}
			#endregion
			#region 終了処理
			finally
			{
                mi.NtLogOut(1, "End <---");
			}
            #endregion

        }

        private void bkWkWaitter_ProgressChanged(Object sender, ProgressChangedEventArgs e)
        {
            EllerenException mi =
                new EllerenException(i_className + "(bkWkWaitter_ProgressChanged)");
            try
            {
                Int32 prevalue = e.ProgressPercentage;
                // Caps the value at 100 before it reaches the panel; the waiter itself reports
                // only 1 to 90 or 100.
                if (prevalue > 100)
                {
                    prevalue = 100;
                }
                // プログレスバーに経過時間を表示
                ((WzdPanelPageProgress)this.objUserControl).setProgressValue(prevalue);
            }
			#region エラー処理
			catch (EllerenException wse)
			{
                wse.NtOutwithMode();
			}
			catch (Exception ex)
			{
                mi.SetParameter(ex.Message);
                mi.NtErrOutWithDialog();
			}
            #endregion
        }

        private void bkWkWaitter_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            EllerenException mi =
                new EllerenException(i_className + "(bkWkWaitter_RunWorkerCompleted)");
            try
            {
                mi.NtLogOut(1, "Start--->");
            }
			#region エラー処理
			catch (EllerenException wse)
			{
                wse.NtOutwithMode();
			}
			catch (Exception ex)
			{
                mi.SetParameter(ex.Message);
                mi.NtErrOutWithDialog();
			}
			#endregion
			#region 終了処理
			finally
			{
                // doNextEvent sits in finally, so the wizard advances even if logging throws. It
                // runs whether the executer ended with FINISH_MODE_NORMAL or FINISH_MODE_ERROR.
                InstanceMainForm.WzdMainFormInterrupt.doNextEvent();
                mi.NtLogOut(1, "End <---");
			}
            #endregion
        }

        /// <summary>
        /// Does the authorization on a worker thread. Any failure sets FinishPanelPageMode to
        /// FINISH_MODE_ERROR. Success, or an agency mode other than AGENCY_MODE_AUTH_INPUTKEY,
        /// leaves FINISH_MODE_NORMAL.
        /// </summary>
        private void bkWkExecuter_DoWork(Object sender, DoWorkEventArgs e)
        {
            int ret = 0;
            string licenseKey;
            string cancelKey;
            string serialKey;
            EllerenException mi =
                new EllerenException(i_className + "(bkWkExecuter_DoWork)");
            AbXmlParam xmlParam = null;
            try
            {
                mi.NtLogOut(1, "Start--->");

                // LicenseKeyファイルを読み込む
                xmlParam = ActionInfoLicense.Instance.xmlParam;

                if (ActionInfoLicense.Instance.ModeAgency == ActionInfoLicense.AGENCY_MODE_AUTH_INPUTKEY)
                {
                    InitData.Instance.XmlParmIOInstance.LoadXmlParam(ref xmlParam, ref ret, false);
                    // LoadXmlParam fills ret. The log text treats ret as an element count, so
                    // fewer than 3 rejects the file.
                    if (ret < 3)
                    {
                        mi.NtLogOut(1, "LicenseKey file error.(element count)");
                        mi.SetParameter(EllerenException.OUT_MODE_WARNDIALG,
                            ((AbStrLocalizer)PropLocalize.propMessage).getString("WLISE:009"));
                        // Throwing this method's own instance sends the warning (message
                        // WLISE:009, as on every check below) to the EllerenException catch, which
                        // also records FINISH_MODE_ERROR.
                        throw mi;
                    }
                }

                // This is the same mode test as above. Outside this mode nothing is read or
                // written, and the step still ends as normal.
                if (ActionInfoLicense.Instance.ModeAgency == ActionInfoLicense.AGENCY_MODE_AUTH_INPUTKEY) //新規インストール
                {
                    // XMLファイルからキーを取得
                    string userId = null;
                    string mediaCnt = null;
                    string brokenCnt = null;
                    string expityDate = null;

                    string authDateCheck;
                    string cancelKeyCheck;
                    string serialKeyCheck;
                    // Reads each field of the key file through CodeString with false and
                    // CODE_FLG1_NW, the step the log below calls the decryptor. The first three
                    // results are required; the other four are optional.
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW,
                        ((XmlParamAgencyLicenseKey)xmlParam).AuthDate, out authDateCheck);
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW,
                        ((XmlParamAgencyLicenseKey)xmlParam).CancelKey, out cancelKeyCheck);
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW,
                        ((XmlParamAgencyLicenseKey)xmlParam).SerialKey, out serialKeyCheck);
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW,
                        ((XmlParamAgencyLicenseKey)xmlParam).UserId, out userId);
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW,
                        ((XmlParamAgencyLicenseKey)xmlParam).BrokenCnt, out brokenCnt);
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW,
                        ((XmlParamAgencyLicenseKey)xmlParam).MediaCnt, out mediaCnt);
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW,
                        ((XmlParamAgencyLicenseKey)xmlParam).ExpiryDate, out expityDate);

                    // A null here means a required field could not be decoded.
                    if (authDateCheck == null || cancelKeyCheck == null || serialKeyCheck == null)
                    {
                        mi.NtLogOut(1, "LicenseKey file error.(Decryptor=null)");
                        mi.SetParameter(EllerenException.OUT_MODE_WARNDIALG,
                            ((AbStrLocalizer)PropLocalize.propMessage).getString("WLISE:009"));
                        throw mi;
                    }

                    // The three required values go through CodeString with true and
                    // CODE_FLG3_PARAM, the form in which they are stored in PropResource.
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM,
                        authDateCheck, out licenseKey);
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM,
                        cancelKeyCheck, out cancelKey);
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM,
                        serialKeyCheck, out serialKey);


                    string prodCode;
                    string ripVersion;
                    string authMode;
                    // The version, product code and LICENSE_STATUS_OK status are encoded the same
                    // way, so every stored field uses one form.
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM,
                        ActionInfoLicense.Instance.regRIPVersion, out ripVersion);
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM,
                        ActionInfoLicense.Instance.regProductCode, out prodCode);
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM,
                        AbComConst.LICENSE_STATUS_OK.ToString(), out authMode);

                    if (licenseKey == null || cancelKey == null || serialKey == null ||
                        ripVersion == null || prodCode == null || authMode == null)
                    {
                        mi.NtLogOut(1, "LicenseKey file error.(Encryptor=null)");
                        mi.SetParameter(EllerenException.OUT_MODE_WARNDIALG,
                            ((AbStrLocalizer)PropLocalize.propMessage).getString("WLISE:009"));
                        throw mi;
                    }

                    string authDateDef;
                    // Decodes the stored authorization value with the same flag it was stored
                    // with, so it can be compared with the plain value from the file.
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM,
                        PropResource.propCopyCat.propAuthDate, out authDateDef);
                    if (authDateDef == null)
                    {
                        mi.NtLogOut(1, "Local data error.(AuthDate=null)");
                        mi.SetParameter(EllerenException.OUT_MODE_WARNDIALG,
                            ((AbStrLocalizer)PropLocalize.propMessage).getString("WLISE:009"));
                        throw mi;
                    }

                    // Rejects a file whose authorization value is not greater, by
                    // string.CompareTo, than the stored one. For example, equal values compare as
                    // 0, which meets >= 0, so the file is rejected as old. The check is skipped
                    // while the stored encoded value still equals the default in propResourceDef,
                    // so a first authorization passes.
                    if (authDateDef.CompareTo(authDateCheck) >= 0 &&
                        PropResource.propCopyCat.propAuthDate.CompareTo(PropResource.propResourceDef.propAuthDate) != 0)
                    {
                        mi.NtLogOut(1, "LicenseKey file error.(AuthDate old)");
                        mi.SetParameter(EllerenException.OUT_MODE_WARNDIALG,
                            ((AbStrLocalizer)PropLocalize.propMessage).getString("WLISE:009"));
                        throw mi;
                    }

                    // Nothing has been written to PropResource before this point. propCopyCat
                    // receives every field, propRipPrn every field but the auth mode, and
                    // propRipCut only the cancel key.
                    PropResource.propCopyCat.propAuthDate = licenseKey;
                    PropResource.propRipPrn.propAuthDate = licenseKey;
                    PropResource.propCopyCat.propCancelKey = cancelKey;
                    PropResource.propRipPrn.propCancelKey = cancelKey;
                    PropResource.propRipCut.propCancelKey = cancelKey;
                    PropResource.propCopyCat.propSerialKey = serialKey;
                    PropResource.propRipPrn.propSerialKey = serialKey;
                    PropResource.propCopyCat.propRipVersion = ripVersion;
                    PropResource.propRipPrn.propRipVersion = ripVersion;
                    PropResource.propCopyCat.propProductNo = prodCode;
                    PropResource.propRipPrn.propProductNo = prodCode;
                    PropResource.propCopyCat.propAuthMode = authMode;

                    //for Expire Date
                    if (expityDate != null)
                    {
                        // An expiry value from the file is stored encoded with CODE_FLG3_PARAM;
                        // without one, the default from propResourceDef is used.
                        string tmpStr = "";
                        CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM,
                            expityDate, out tmpStr);
                        PropResource.propCopyCat.propExpityDate = tmpStr;
                    }
                    else
                    {
                        PropResource.propCopyCat.propExpityDate =
                            PropResource.propResourceDef.propExpityDate;
                    }

                    // The usage date is reset to its default on each authorization in this mode.
                    PropResource.propCopyCat.propUsageDate =
                        PropResource.propResourceDef.propUsageDate;

                    // IsExpires is set to EXPIRES_TRUE whether or not the file carried an expiry
                    // value.
                    ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_TRUE;

                    //for MediaCount
                    if (!string.IsNullOrEmpty(mediaCnt))
                    { 
                        // Written as a registry DWORD under RegRLP. A non-numeric or negative
                        // count makes Convert.ToUInt32 throw, and the step ends in
                        // FINISH_MODE_ERROR with the PropResource fields above already changed.
                        NtComDllCtrl.SetDWordEntry(AbComConst.REG_LOCAL_MACHINE, 
                        InitData.Instance.RegRLP, AbComConst.REG_KEY_MEDIACNT,
                        Convert.ToUInt32(mediaCnt));
                    }

                    //for userId
                    string tmpUserId = null;
                    int tmpBroken = 0;
                    if (!string.IsNullOrEmpty(brokenCnt))
                    {
                        // A broken count is added to the user ID, which is then padded back to at
                        // least five digits. For example, user ID 00012 with broken count 3 gives
                        // 00015. A null user ID converts as 0.
                        tmpBroken = System.Convert.ToInt32(brokenCnt);
                        userId = (System.Convert.ToInt32(userId) + tmpBroken).ToString("00000");
                    }

                    // The user ID, adjusted or not, is encoded with CODE_FLG2_KEY before going to
                    // the registry; an empty result skips the write.
                    CodeCtrl.CodeString(
                        true,
                        AbComConst.CODE_FLG2_KEY,
                        userId,
                        out tmpUserId);

                    if (!string.IsNullOrEmpty(tmpUserId))
                    {
                        NtComDllCtrl.SetSzEntry(AbComConst.REG_LOCAL_MACHINE,
                            InitData.Instance.RegRLP,
                            AbComConst.REG_KEY_USERID,
                            tmpUserId);
                    }
                }

                //通常終了、確認画面へ遷移
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_NORMAL;
            }
			#region エラー処理
			catch (EllerenException wse)
			{
                // Both catch clauses record FINISH_MODE_ERROR so later panels can tell the step
                // failed; the wizard still advances through the waiter.
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                wse.NtOutwithMode();
			}
			catch (Exception ex)
			{
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                mi.SetParameter(ex.Message);
                mi.NtErrOutWithDialog();
			}
			#endregion
			#region 終了処理
			finally
			{
                // This 5 s pause runs on every path, so the panel stays up at least that long and
                // the bar has time to reach 90.
                Thread.Sleep(5000);
                mi.NtLogOut(1, "End <---");
			}
            #endregion
        }

        private void bkWkExecuter_ProgressChanged(Object sender, ProgressChangedEventArgs e)
        {
            EllerenException mi =
                new EllerenException(i_className + "(bkWkExecuter_ProgressChanged)");
        }

        private void bkWkExecuter_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            EllerenException mi =
                new EllerenException(i_className + "(bkWkExecuter_RunWorkerCompleted)");
            try
            {
                mi.NtLogOut(1, "Start--->");
                // Setting 100 lets the waiter loop report a full bar. The 1 s sleep keeps the flag
                // up so that report gets several passes before the loop ends.
                this.i_processCounter = 100;
                System.Threading.Thread.Sleep(1000);
            }
			#region エラー処理
			catch (EllerenException wse)
			{
                wse.NtOutwithMode();
			}
			catch (Exception ex)
			{
                mi.SetParameter(ex.Message);
                mi.NtErrOutWithDialog();
			}
			#endregion
			#region 終了処理
			finally
			{
                // Clearing the flag in finally ends the waiter loop even if this handler's logging
                // throws, so the wizard does not stay on this panel.
                this.i_IsbkWkExecuterRun = false;
                mi.NtLogOut(1, "End <---");
			}
            #endregion
        }
        #endregion
    }
}
