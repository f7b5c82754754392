/*
 * Shows a progress page for the agency-mode user step of the license wizard while the entered user
 * data is encoded and stored. createPanelPage builds the WzdPanelPageProgress control and
 * initPanelPage creates two BackgroundWorkers. preProcessing starts the waiter, which starts the
 * executer and moves the bar until the executer finishes. The executer writes encoded fields into
 * the agency xmlParam and the resource properties, and into the user-info store when a handler was
 * given. The workers share i_processCounter and i_IsbkWkExecuterRun, and when the waiter loop ends
 * its completion handler asks the main form for the next page.
 */
using BelroRa;
using System;
using NorreRa;
using NorreRa.ComConst;
using NorreRa.Localize;
using EllerenException = NorreRa.MiwsExcept.MiwsException;
using NorreRa.Initialize;
using NorreRa.XmlParam.License;
using NorreRa.Code;
using NorreRa.Properties.Resource;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace TelriVik.License
{
    class WzdCtrlAgUserProgress : AbWzdCtrl
    {
        /// <summary>
        /// Joined with the method name, as in "WzdCtrlAgUserProgress(initPanelPage)", to tag each
        /// log line and error dialog this class produces.
        /// </summary>
        private string i_className = "WzdCtrlAgUserProgress";
        /// <summary>
        /// Starts the executer and drives the progress bar. It is created in initPanelPage and
        /// started in preProcessing, so preProcessing needs initPanelPage to have run first or
        /// RunWorkerAsync fails on a null reference.
        /// </summary>
        private BackgroundWorker i_BkWkWaitter;
        /// <summary>
        /// Does the encoding and saving; it is started only from bkWkWaitter_DoWork, never directly
        /// by the wizard.
        /// </summary>
        private BackgroundWorker i_BkWkExecuter;
        /// <summary>
        /// Bar position shared by both workers: the waiter raises it by 1 up to 90, and
        /// bkWkExecuter_RunWorkerCompleted sets it to 100 to mark the end of the work.
        /// </summary>
        private int i_processCounter;
        /// <summary>
        /// Handler handed in by the manager; when null, setResource skips saving the personal
        /// fields through it.
        /// </summary>
        private IFHandleUserInfo i_UserInfo;
        //停止処理
        private bool i_IsbkWkExecuterRun = true;
        /// <summary>
        /// Registers this page as pnAgUserProgress (12) with pnAgFinish (9) as its successor. Back,
        /// Next and Cancel are disabled and hidden so nothing can leave the page while the workers
        /// run, though the captions are still localized.
        /// </summary>
        public WzdCtrlAgUserProgress(IFHandleUserInfo userinfo)
        {
            this.wzdPnlPangeNextNo = (int)WzdCtrlAuthManager.panelPageNo.pnAgFinish;
            this.wzdPnlPageNo = (int)WzdCtrlAuthManager.panelPageNo.pnAgUserProgress;
            this.isBackground = true;
            this.isLastPanel = false;
            this.isNextButton = false;
            this.isBackButton = false;
            this.isCancelButton = false;
            this.isNextBtnVisible = false;
            this.isBackBtnVisible = false;
            this.isCancelBtnVisible = false;
            //言語ローカライズ
            nameNextButton = PropLocalize.propLiteral.getString("btnNext");
            nameBackButton = PropLocalize.propLiteral.getString("btnBack");
            nameCancelButton = PropLocalize.propLiteral.getString("btnCancel");
            isDisplayBackCtrl = false;
            // Kept for setResource, which runs on the executer's thread rather than in this
            // constructor.
            this.i_UserInfo = userinfo;
            
        }

        /// <summary>
        ///     ページパネル作成
        ///     機　能：ページパネルの作成を行う。
        /// </summary>
        ///
        /// <returns>
        ///     true  : 作成成功
        ///     false : 作成失敗
        /// </returns>
        protected override bool createPanelPage()
        {
            //マイクロソフトコーディング規約セクション
            //ローカル変数定義
            bool result = false;
            //クラス内共通変数定義
            EllerenException ellerenEx = new EllerenException(i_className + "(createPanelPage)");

            // Only creates the control; the status label and the workers are set up later in
            // initPanelPage, which casts objUserControl back to WzdPanelPageProgress.
            try
            {
                ellerenEx.NtLogOut(1, "Start--->");
                //ユーザコントロールのインスタンス生成
                objUserControl = new WzdPanelPageProgress();
                //処理成功
                result = true;
            }
            catch (EllerenException ex1)
            {
                //認証システムで制御するため、終了モードは認証システム画面系で実行。
                ex1.NtOutwithMode();
            }
            catch (Exception ex2)
            {
                // Any other exception is wrapped in this method's context and shown in a dialog;
                // result stays false so the caller sees the failure.
                ellerenEx.SetParameter(ex2.Message);
                ellerenEx.NtErrOutWithDialog();
            }
            finally
            {
                ellerenEx.NtLogOut(1, "End <---");
            }
            return result;
        }

        /// <summary>
        ///     ページパネル表示内容初期化
        ///     機　能：ページパネル表示内容の初期化を行う。
        /// </summary>
        ///
        /// <returns>
        ///     true  : 初期化成功
        ///     false : 初期化失敗
        /// </returns>
        protected override bool initPanelPage()
        {
            //ローカル変数定義
            bool result = false;
            // Stays null until the cast below; if objUserControl is not a WzdPanelPageProgress,
            // the cast throws and the method returns false.
            WzdPanelPageProgress userControl = null;
            //クラス内共通変数定義
            //エクセプション
            EllerenException ellerenEx = new EllerenException(i_className + "(initPanelPage)");

            try
            {

                ellerenEx.NtLogOut(1, "Start--->");
                // Both workers are built fresh on every call, each with its own three handlers.
                // WorkerReportsProgress must be true, or the ReportProgress calls in
                // bkWkWaitter_DoWork would throw InvalidOperationException.
                i_BkWkWaitter = new BackgroundWorker();
                i_BkWkWaitter.WorkerReportsProgress = true;
                i_BkWkWaitter.DoWork += new DoWorkEventHandler(bkWkWaitter_DoWork);
                i_BkWkWaitter.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bkWkWaitter_RunWorkerCompleted);
                i_BkWkWaitter.ProgressChanged += new ProgressChangedEventHandler(bkWkWaitter_ProgressChanged);

                // The executer is not started here; bkWkWaitter_DoWork starts it, so the wait loop
                // and the work begin together.
                i_BkWkExecuter = new BackgroundWorker();
                i_BkWkExecuter.WorkerReportsProgress = true;
                i_BkWkExecuter.DoWork += new DoWorkEventHandler(bkWkExecuter_DoWork);
                i_BkWkExecuter.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bkWkExecuter_RunWorkerCompleted);
                i_BkWkExecuter.ProgressChanged += new ProgressChangedEventHandler(bkWkExecuter_ProgressChanged);

                userControl = (WzdPanelPageProgress)objUserControl;
                // Sets the status label from the AUTH_Progress1 literal before the workers start.
                userControl.localizeLbStatus(PropLocalize.propLiteral.getString("AUTH_Progress1"));

                //処理成功
                result = true;
            }
            catch (EllerenException ex1)
            {
                //認証システムで制御するため、終了モードは認証システム画面系で実行。
                ex1.NtOutwithMode();
            }
            catch (Exception ex2)
            {
                ellerenEx.SetParameter(ex2.Message);
                ellerenEx.NtErrOutWithDialog();
            }
            finally
            {
                ellerenEx.NtLogOut(1, "End <---");
            }
            return result;
        }

        /// <summary>
        ///     ページパネル後処理
        ///     機　能：ページパネルの後処理を行う。
        /// </summary>
        ///
        /// <returns>
        ///     true  : 後処理成功
        ///     false : 後処理失敗
        /// </returns>
        public override bool postProcessing()
        {
            //ローカル変数定義
            bool result = true;
            //クラス内共通変数定義
            //エクセプション
            EllerenException ellerenEx = new EllerenException(i_className + "(postProcessing)");

            try
            {
                ellerenEx.NtLogOut(1, "Start--->");

                // Tells the base class to go to pnAgFinish after this page, the value fixed in the
                // constructor.
                base.propNextPanelPageNo = this.wzdPnlPangeNextNo;
                result = true;
            }
            catch (EllerenException ex1)
            {
                //認証システムで制御するため、終了モードは認証システム画面系で実行。
                ex1.NtOutwithMode();
            }
            catch (Exception ex2)
            {
                ellerenEx.SetParameter(ex2.Message);
                ellerenEx.NtErrOutWithDialog();
            }
            finally
            {
                ellerenEx.NtLogOut(1, "End <---");
            }
            return result;
        }

        /// <summary>
        ///     ページパネル前処理
        ///     機　能：ページパネルの前処理を行う。
        /// </summary>
        ///
        /// <returns>
        ///     true  : 前処理成功
        ///     false : 前処理失敗
        /// </returns>
        public override bool preProcessing()
        {
            //ローカル変数定義
            bool result = false;
            //クラス内共通変数定義
            //エクセプション
            EllerenException ellerenEx = new EllerenException(i_className + "(preProcessing)");

            try
            {
                ellerenEx.NtLogOut(1, "Start--->");

                // Starts only the waiter. RunWorkerAsync throws if the waiter is still busy from
                // an earlier run, and the generic catch then shows a dialog and returns false.
                i_BkWkWaitter.RunWorkerAsync();

                result = true;
                
            }
            catch (EllerenException ex1)
            {
                //認証システムで制御するため、終了モードは認証システム画面系で実行。
                ex1.NtOutwithMode();
            }
            catch (Exception ex2)
            {
                ellerenEx.SetParameter(ex2.Message);
                ellerenEx.NtErrOutWithDialog();
            }
            finally
            {
                // Resets the stop flag whether or not the start succeeded; bkWkWaitter_DoWork also
                // sets it to true before its loop.
                i_IsbkWkExecuterRun = true;
                ellerenEx.NtLogOut(1, "End <---");
            }
            return result;
        }

        //BackGroundWorker
        private void bkWkWaitter_DoWork(object sender, DoWorkEventArgs e)
        {
            EllerenException ellerenEx = new EllerenException(i_className + "(bkWkWaitter_DoWork)");
            try
            {
                ellerenEx.NtLogOut(1, "Start--->");

                // Flag and counter are reset before the executer starts, so its completion handler
                // cannot already have changed them for this run.
                i_IsbkWkExecuterRun = true;
                i_processCounter = 0;
                i_BkWkExecuter.RunWorkerAsync();

                // Polls every 50 ms until bkWkExecuter_RunWorkerCompleted clears the flag.
                // Example: after 90 passes, about 4.5 s, the counter holds at 90 and nothing is
                // reported until the executer's completion sets it to 100, which is then reported
                // on every later pass.
                while (i_IsbkWkExecuterRun)
                {
                    //WAIT用のカウンター
                    if (i_processCounter < 90)
                    {
                        i_processCounter++;
                        i_BkWkWaitter.ReportProgress(i_processCounter);
                    }
                    else if (i_processCounter == 100)
                    {
                        i_BkWkWaitter.ReportProgress(i_processCounter);
                    }
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            }
            catch (EllerenException ex1)
            {
                //認証システムで制御するため、終了モードは認証システム画面系で実行。
                ex1.NtOutwithMode();
            }
            catch (Exception ex2)
            {
                ellerenEx.SetParameter(ex2.Message);
                ellerenEx.NtErrOutWithDialog();
            }
            finally
            {
                ellerenEx.NtLogOut(1, "End <---");
            }
        }

        //処理中の画像表示
        private void bkWkWaitter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Receives the waiter's ReportProgress values and moves the bar on the progress
            // control.
            int work;
            EllerenException ellerenEx = new EllerenException(i_className + "(bkWkWaitter_ProgressChanged)");
            try
            {
                work = e.ProgressPercentage;
                // Caps the value at 100 before it reaches setProgressValue.
                if (work > 100)
                {
                    work = 100;
                }
                ((WzdPanelPageProgress)(objUserControl)).setProgressValue(work);
            }
            catch (EllerenException ex1)
            {
                //認証システムで制御するため、終了モードは認証システム画面系で実行。
                ex1.NtOutwithMode();
            }
            catch (Exception ex2)
            {
                ellerenEx.SetParameter(ex2.Message);
                ellerenEx.NtErrOutWithDialog();
            }
        }

        //処理終了
        private void bkWkWaitter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            EllerenException ellerenEx = new EllerenException(i_className + "(bkWkWaitter_RunWorkerCompleted)");
            try
            {
                ellerenEx.NtLogOut(1, "Start--->");
            }
            catch (EllerenException ex1)
            {
                //認証システムで制御するため、終了モードは認証システム画面系で実行。
                ex1.NtOutwithMode();
            }
            catch (Exception ex2)
            {
                ellerenEx.SetParameter(ex2.Message);
                ellerenEx.NtErrOutWithDialog();
            }
            finally
            {
                // The main form is asked to advance from the finally block, so the request is made
                // even if the logging call above throws.
                InstanceMainForm.WzdMainFormInterrupt.doNextEvent();
                ellerenEx.NtLogOut(1, "End <---");
            }
        }

        //認証処理実行
        private void bkWkExecuter_DoWork(object sender, DoWorkEventArgs e)
        {
            string work = "";
            EllerenException ellerenEx = new EllerenException(i_className + "(bkWkExecuter_DoWork)");
            try
            {
                ellerenEx.NtLogOut(1, "Start--->");
               // Only the AGENCY_MODE_AUTH_CREATE mode saves anything; in any other mode the
               // method just records a normal finish.
               if (ActionInfoLicense.Instance.ModeAgency == ActionInfoLicense.AGENCY_MODE_AUTH_CREATE)
                {
                    //xmlparamの作成
                    saveXmlparam();
                    //代理店モードセット
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, AbComConst.LICENSE_STATUS_PROXY.ToString(), out work);
                    // The encoded LICENSE_STATUS_PROXY value goes into propAuthMode before
                    // setResource writes the other resource properties.
                    PropResource.propCopyCat.propAuthMode = work;
                    // saveXmlparam and setResource catch exceptions in their own catch blocks. A
                    // failure inside them is reported there, does not reach the catches below, and
                    // leaves FINISH_MODE_NORMAL set.
                    setResource();
                }

                // 正常終了を設定
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_NORMAL;
            }
            catch (EllerenException ex1)
            {
                // エラー終了を設定
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                //認証システムで制御するため、終了モードは認証システム画面系で実行。
                ex1.NtOutwithMode();
            }
            catch (Exception ex2)
            {
                // エラー終了を設定
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                ellerenEx.SetParameter(ex2.Message);
                ellerenEx.NtErrOutWithDialog();
            }
            finally
            {
                // Keeps the executer alive at least 5 s, longer than the 90 × 50 ms ≈ 4.5 s the
                // waiter needs to bring the bar to 90. The bar therefore normally reaches 90
                // before it jumps to 100.
                Thread.Sleep(5000);
                ellerenEx.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        /// Only builds a context object and does nothing else; bkWkExecuter_DoWork does not call
        /// ReportProgress.
        /// </summary>
        private void bkWkExecuter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            EllerenException ellerenEx = new EllerenException(i_className + "(bkWkExecuter_ProgressChanged)");
        }

        //処理終了
        private void bkWkExecuter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            EllerenException ellerenEx = new EllerenException(i_className + "(bkWkExecuter_RunWorkerCompleted)");
            try
            {
                ellerenEx.NtLogOut(1, "Start--->");
                // Setting 100 makes the waiter loop report a full bar, and the 1 s pause lets
                // about 20 of its 50 ms passes show it before the loop is stopped.
                i_processCounter = 100;
                Thread.Sleep(1000);
            }
            catch (EllerenException ex1)
            {
                //認証システムで制御するため、終了モードは認証システム画面系で実行。
                ex1.NtOutwithMode();
            }
            catch (Exception ex2)
            {
                ellerenEx.SetParameter(ex2.Message);
                ellerenEx.NtErrOutWithDialog();
            }
            finally
            {
                // Cleared in finally so the waiter loop ends, and the wizard moves on, even when
                // the steps above throw.
                i_IsbkWkExecuterRun = false;
                ellerenEx.NtLogOut(1, "End <---");
            }
        }


        /// <summary>
        ///     xmlParamの作成
        ///     機　能：ユーザー情報をxmlParamに書き込みを行う。
        /// </summary>
        private void saveXmlparam()
        {
            string strSerial;
            string strPcId;
            string strLocaleId;
            string strProductCode;
            string strDesSerial;
            string strEncUser;
            string strEncMail;
            string strEncComp;
            string strEncDiv;
            string strEncAddr;
            string strEncPlotter;
            // Plain text that is encoded with CODE_FLG1_NW and stored as propAccountFlag.
            string authAccount = "true";

            EllerenException ellerenEx = new EllerenException(i_className + "(saveXmlparam)");

            try
            {
                // Serial key, PC ID, locale ID and product code get one CODE_FLG1_NW pass each.
                // The serial and the personal fields below get a CODE_FLG3_PARAM pass followed by
                // a CODE_FLG1_NW pass, so the serial is stored both ways, in propSerialKey and
                // propEncSerialkey.
                ellerenEx.NtLogOut(1, "Start--->");

                //クリアテキスト暗号化
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, ActionInfoLicense.Instance.Serialkey, out strSerial);
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, ActionInfoLicense.Instance.PcID, out strPcId);
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, ActionInfoLicense.Instance.LocaleID, out strLocaleId);
                // Every cast below needs ActionInfoLicense.Instance.xmlParam to be an
                // XmlParamAgencyAuthUser. Otherwise the first cast throws, the generic catch shows
                // a dialog, and the file is not saved.
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, ActionInfoLicense.Instance.regProductCode, out strProductCode);

                //暗号化した値をxmlParam.にセット
                ((XmlParamAgencyAuthUser)ActionInfoLicense.Instance.xmlParam).propSerialKey = strSerial;
                ((XmlParamAgencyAuthUser)ActionInfoLicense.Instance.xmlParam).propPcID = strPcId;
                ((XmlParamAgencyAuthUser)ActionInfoLicense.Instance.xmlParam).propLocaleID = strLocaleId;
                ((XmlParamAgencyAuthUser)ActionInfoLicense.Instance.xmlParam).propProductNo = strProductCode;
                //シリアルの暗号化
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.Serialkey, out strDesSerial);
                // The inner PARAM-encoded serial gets the outer pass into strSerial, which is free
                // to reuse because its first value is already in propSerialKey.
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, strDesSerial, out strSerial);
                ((XmlParamAgencyAuthUser)ActionInfoLicense.Instance.xmlParam).propEncSerialkey = strSerial;
                //ユーザーIDの暗号化
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.propUserID, out strEncUser);
                // The outer pass's output goes into a local whose earlier value has already been
                // stored (here strLocaleId, later strProductCode, strEncDiv, strEncComp and
                // strDesSerial). It is copied into the xmlParam property on the very next line,
                // before that local is overwritten again.
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, strEncUser, out strLocaleId);
                ((XmlParamAgencyAuthUser)ActionInfoLicense.Instance.xmlParam).propUserid = strLocaleId;
                //メールアドレスの暗号化
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.propMailAddress, out strEncMail);
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, strEncMail, out strProductCode);
                ((XmlParamAgencyAuthUser)ActionInfoLicense.Instance.xmlParam).propMailAddress = strProductCode;
                //会社名の暗号化
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.propCompanyName, out strEncComp);
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, strEncComp, out strEncDiv);
                ((XmlParamAgencyAuthUser)ActionInfoLicense.Instance.xmlParam).propCompany = strEncDiv;
                //部署名の暗号化
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.propDivisionName, out strEncDiv);
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, strEncDiv, out strEncComp);
                ((XmlParamAgencyAuthUser)ActionInfoLicense.Instance.xmlParam).propDivision = strEncComp;
                //アドレスの暗号化
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.propAddress, out strEncAddr);
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, strEncAddr, out strDesSerial);
                ((XmlParamAgencyAuthUser)ActionInfoLicense.Instance.xmlParam).propAddress = strDesSerial;
                //プロッターの暗号化
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.propPrnPlotter, out strEncPlotter);
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, strEncPlotter, out strDesSerial);
                ((XmlParamAgencyAuthUser)ActionInfoLicense.Instance.xmlParam).propPrnPlotter = strDesSerial;
                // The literal "true" held in authAccount becomes the encoded account flag.
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, authAccount, out strEncPlotter);
                ((XmlParamAgencyAuthUser)ActionInfoLicense.Instance.xmlParam).propAccountFlag = strEncPlotter;

                //xml書き込み
                InitData.Instance.XmlParmIOInstance.SaveXmlParam(ActionInfoLicense.Instance.xmlParam, false);

            }
            catch (EllerenException ex1)
            {
                //認証システムで制御するため、終了モードは認証システム画面系で実行。
                ex1.NtOutwithMode();
            }
            catch (Exception ex2)
            {
                // Errors are reported here and not rethrown, so bkWkExecuter_DoWork continues with
                // its next steps.
                ellerenEx.SetParameter(ex2.Message);
                ellerenEx.NtErrOutWithDialog();
            }
            finally
            {
                ellerenEx.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        ///     Propertyの更新
        ///     機　能：ユーザー情報をPropertyに書き込みを行う。
        /// </summary>
        private void setResource()
        {
            string work;
            EllerenException ellerenEx = new EllerenException(i_className + "(setResource)");

            try
            {
                ellerenEx.NtLogOut(1, "Start--->");

                //シリアルセット
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.Serialkey, out work);
                // Each value gets only the CODE_FLG3_PARAM pass, with no CODE_FLG1_NW pass as in
                // saveXmlparam. The same result is written to both propCopyCat and propRipPrn, so
                // the two resource sets hold identical serial, PC ID, locale ID and product
                // number.
                PropResource.propCopyCat.propSerialKey = work;
                PropResource.propRipPrn.propSerialKey = work;

                //IDセット
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.PcID, out work);
                PropResource.propCopyCat.propPcID = work;
                PropResource.propRipPrn.propPcID = work;

                //ロケールIDセット
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.LocaleID, out work);
                PropResource.propCopyCat.propLocaleID = work;
                PropResource.propRipPrn.propLocaleID = work;

                //プロダクトコード
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.regProductCode, out work);
                PropResource.propCopyCat.propProductNo = work;
                PropResource.propRipPrn.propProductNo = work;

                // Without a handler the personal data is written only into the xmlParam. With one,
                // the unencoded values from ActionInfoLicense are passed to Save.
                if (i_UserInfo != null)
                {
                    //個人情報
                    UserInfoParam param = new UserInfoParam();
                    param.Address = ActionInfoLicense.Instance.propAddress;
                    param.CompanyName = ActionInfoLicense.Instance.propCompanyName;
                    param.DivisionName = ActionInfoLicense.Instance.propDivisionName;
                    param.MailAddress = ActionInfoLicense.Instance.propMailAddress;
                    param.PrinterProtter = ActionInfoLicense.Instance.propPrnPlotter;
                    param.SerialKey = ActionInfoLicense.Instance.Serialkey;
                    param.UserId = ActionInfoLicense.Instance.propUserID;
                    i_UserInfo.Save(param);
                }

            }
            catch (EllerenException ex1)
            {
                //認証システムで制御するため、終了モードは認証システム画面系で実行。
                ex1.NtOutwithMode();
            }
            catch (Exception ex2)
            {
                ellerenEx.SetParameter(ex2.Message);
                ellerenEx.NtErrOutWithDialog();
            }
            finally
            {
                ellerenEx.NtLogOut(1, "End <---");
            }
        }
    }
}
