/*
 * Shows the license wizard's progress page while the license check and user-info registration run
 * in the background. The page then moves the wizard to the next step. createPanelPage builds the
 * panel, and initPanelPage wires two BackgroundWorkers. preProcessing starts the waiter worker.
 * The waiter checks the network, gets the web-method object, starts the executer worker and
 * advances a shared counter that drives the progress bar. The executer calls the injected
 * IFAuthLicense and IFHandleUserInfo objects with values taken from ActionInfoLicense.Instance.
 * Its completion sets the counter to 100 and clears the shared run flag, which ends the waiter,
 * and the waiter's completion calls doNextEvent.
 */
namespace TelriVik.License
{
    using System;
    using System.Windows.Forms;   

    using System.ComponentModel;  // BackgroundWorker

    using NorreRa;
    using EllerenException = NorreRa.MiwsExcept.MiwsException;
    using NorreRa.ComConst;
    using NorreRa.Properties.Resource;
    using NorreRa.Localize;
    using NorreRa.Network.WinNetworkCtrl;

    using BelroRa;
    
    /// <summary>
    /// Wizard step whose page number is 11 and whose next page is 3. It runs without any user input
    /// because all navigation buttons are disabled and hidden. The three private methods at the end
    /// call the web-method object directly and store their converted results in the PropResource
    /// stores.
    /// </summary>
    class WzdCtrlUserProgress : AbWzdCtrl
    {
        /// <summary>
        /// Prefix passed to every EllerenException created here, so each log line is tagged with
        /// this value plus the method name in parentheses.
        /// </summary>
        string i_className = "WzdCtrlProgress";

        // BackgroundWorker
        private System.ComponentModel.BackgroundWorker i_BkWkWaitter;
        /// <summary>
        /// The waiter (i_BkWkWaitter) only animates the progress bar and waits for a flag. This
        /// executer does the actual license work, and the waiter starts it from inside its own
        /// DoWork.
        /// </summary>
        private System.ComponentModel.BackgroundWorker i_BkWkExecuter;

        /// <summary>
        /// Progress value shared by both workers. The waiter's loop raises it from 0 to 90.
        /// bkWkExecuter_RunWorkerCompleted sets it to 100, which makes the loop report a full bar.
        /// </summary>
        private int i_processCounter;
        /// <summary>
        /// Keeps the waiter's loop running. It is set to true in preProcessing and at the start of
        /// bkWkWaitter_DoWork, and only bkWkExecuter_RunWorkerCompleted sets it to false, so the
        /// executer's completion is what ends the wait.
        /// </summary>
        private bool i_IsbkWkExecuterRun = true;
        /// <summary>
        /// Web-method object refreshed on every run of bkWkWaitter_DoWork. The private check and
        /// registration methods use it, so they depend on that handler having run first.
        /// </summary>
        private miws.miws i_webMethod;
        /// <summary>
        /// Created on the first run of the waiter and reused on later runs, so GetEllerenInstance
        /// is always called on the same ComWebMethod.
        /// </summary>
        private ComWebMethod i_comMethod;

        /// <summary>
        /// Injected by the constructor. When null, bkWkExecuter_DoWork skips the license check and
        /// the user-info registration, and just waits out its delay.
        /// </summary>
        private IFAuthLicense i_AuthLicense;
        /// <summary>
        /// Injected by the constructor. Registration runs only when this and i_AuthLicense are both
        /// non-null.
        /// </summary>
        private IFHandleUserInfo i_UserInfo;

        #region " " + "Constructor/Destructor"

        /// <summary>
        /// Sets the fixed page settings the wizard base class reads. Button captions are still
        /// loaded from the localized literals, even though every button is disabled and hidden on
        /// this page.
        /// </summary>
        public WzdCtrlUserProgress(IFAuthLicense authlicense, IFHandleUserInfo userinfo)
        {
            // Page number that postProcessing copies into propNextPanelPageNo, so the wizard moves
            // from page 11 to page 3 when this step ends.
            this.wzdPnlPangeNextNo = 3;
            this.wzdPnlPageNo = 11;
            this.isBackground = true;
            this.isLastPanel = false;
            this.isNextButton = false;
            this.isBackButton = false;
            this.isCancelButton = false;
            this.isNextBtnVisible = false;
            this.isBackBtnVisible = false;
            this.isCancelBtnVisible = false;
            // Each caption is looked up by key in the localized literal table.
            this.nameNextButton = PropLocalize.propLiteral.getString("btnNext");
            this.nameBackButton = PropLocalize.propLiteral.getString("btnBack");
            this.nameCancelButton = PropLocalize.propLiteral.getString("btnCancel");
            this.isDisplayBackCtrl = false;
            // Either argument may be null; bkWkExecuter_DoWork checks both before use.
            i_AuthLicense = authlicense;
            i_UserInfo = userinfo;
        }

        #endregion

        #region " " + " Virtual / Overlid event"

        /// <summary>
        /// create panelpage
        /// </summary>
        protected override bool createPanelPage()
        {
            // Stays false unless the panel is created, so the caller can tell that creation
            // failed.
            bool ret = false;
            EllerenException ellerenExcept = new EllerenException(i_className + "(createPanelPage)");

            try
            {
                ellerenExcept.NtLogOut(1, "Start--->");

                // initPanelPage and bkWkWaitter_ProgressChanged cast objUserControl to
                // WzdPanelPageProgress, so this method must run before them.
                this.objUserControl = new WzdPanelPageProgress();

                // Any exception skips this assignment and goes to the catch blocks, so failure is
                // reported by returning false.
                ret = true;

            }
            catch (EllerenException e)
            {
                // An EllerenException already carries its own output mode and message, so it is
                // shown as it stands. Any other exception is wrapped with its message and shown as
                // an error dialog.
                e.NtOutwithMode();
            }
            catch (Exception e)
            {
                ellerenExcept.SetParameter(e.Message);
                ellerenExcept.NtErrOutWithDialog();
            }
            finally
            {
                // Runs on both success and failure, so every "Start" log entry gets a matching
                // "End" entry.
                ellerenExcept.NtLogOut(1, "End <---");
            }
            return ret;
        }

        /// <summary>
        /// init panelpage
        /// </summary>
        protected override bool initPanelPage()
        {
            // Set to true only after both workers are built and the status label is set.
            bool ret = false;
            WzdPanelPageProgress panelpage = null;
            EllerenException ellerenExcept = new EllerenException(i_className + "(initPanelPage)");

            try
            {
                ellerenExcept.NtLogOut(1, "Start--->");

                //----------------------------------------
                // dowork  progressbar
                //----------------------------------------
                i_BkWkWaitter = new System.ComponentModel.BackgroundWorker();
                // ReportProgress throws if WorkerReportsProgress is false, so this must be set
                // before bkWkWaitter_DoWork calls ReportProgress.
                i_BkWkWaitter.WorkerReportsProgress = true;
                // Each call to initPanelPage creates new workers with fresh handlers, so handlers
                // are never attached twice to the same worker.
                i_BkWkWaitter.DoWork += new System.ComponentModel.DoWorkEventHandler(bkWkWaitter_DoWork);
                i_BkWkWaitter.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bkWkWaitter_RunWorkerCompleted);
                i_BkWkWaitter.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(bkWkWaitter_ProgressChanged);

                //----------------------------------------
                // dowork  execute
                //----------------------------------------
                i_BkWkExecuter = new System.ComponentModel.BackgroundWorker();
                // This worker never reports progress itself. Its ProgressChanged handler only
                // creates an exception object, so the flag matters only if reporting is added
                // later.
                i_BkWkExecuter.WorkerReportsProgress = true;
                i_BkWkExecuter.DoWork += new System.ComponentModel.DoWorkEventHandler(bkWkExecuter_DoWork);
                i_BkWkExecuter.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bkWkExecuter_RunWorkerCompleted);
                i_BkWkExecuter.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(bkWkExecuter_ProgressChanged);

                // init lavbel coption
                panelpage = (WzdPanelPageProgress)this.objUserControl;
                // Sets the status text from the AUTH_Progress1 literal before the waiter starts.
                panelpage.localizeLbStatus(PropLocalize.propLiteral.getString("AUTH_Progress1"));
                ret = true;
            }
            catch (EllerenException e)
            {
                e.NtOutwithMode();
            }
            catch (Exception e)
            {
                ellerenExcept.SetParameter(e.Message);
                ellerenExcept.NtErrOutWithDialog();
            }
            finally
            {
                ellerenExcept.NtLogOut(1, "End <---");
            }
            return ret;
        }

        /// <summary>
        /// post procrssing
        /// </summary>
        public override bool postProcessing()
        {
            // Returns true only when the next page number and finish mode were both set without an
            // exception.
            bool ret = false;
            EllerenException ellerenExcept = new EllerenException(i_className + "(postProcessing)");

            try
            {
                ellerenExcept.NtLogOut(1, "Start--->");
                // Copies the fixed next-page number (3) to the base class, so the wizard goes
                // there next.
                base.propNextPanelPageNo = wzdPnlPangeNextNo;
                // Sets the finish mode to normal whenever this method runs without an exception,
                // whatever the executer recorded earlier.
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_NORMAL;
                ret = true;
            }
            catch (EllerenException e)
            {
                // Either catch marks the finish mode as error before the failure is shown.
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                e.NtOutwithMode();
            }
            catch (Exception e)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                ellerenExcept.SetParameter(e.Message);
                ellerenExcept.NtErrOutWithDialog();
            }
            finally
            {
                ellerenExcept.NtLogOut(1, "End <---");
            }
            return ret;
        }

        /// <summary>
        /// pre procrssing
        /// </summary>
        /// <returns>
        /// true			
        ///		finish process and not return this method
        /// false
        ///		stay process and return this method.
        /// 
        /// default no action
        /// </returns>
        public override bool preProcessing()
        {
            bool ret = false;
            EllerenException ellerenExcept = new EllerenException(i_className + "(preProcessing)");

            try
            {
                ellerenExcept.NtLogOut(1, "Start--->");
                // Clears the re-input request before the background run. checkLicenseKind may set
                // it to true again.
                ActionInfoLicense.Instance.IsReInputSerialkey = false;
                // Starts the waiter, which in turn starts the executer. If the waiter is still
                // busy from an earlier run, RunWorkerAsync throws InvalidOperationException, and
                // the general catch shows it as an error dialog.
                i_BkWkWaitter.RunWorkerAsync();
                ret = true;
            }
            catch (EllerenException e)
            {
                e.NtOutwithMode();
            }
            catch (Exception e)
            {
                ellerenExcept.SetParameter(e.Message);
                ellerenExcept.NtErrOutWithDialog();
            }
            finally
            {
                // Re-arms the loop flag whether or not the start succeeded, so a later start finds
                // it true.
                i_IsbkWkExecuterRun = true;
                ellerenExcept.NtLogOut(1, "End <---");
            }
            return ret;
        }


        #endregion

        #region " " + "BackgroundWorker EventHandler"

        /// <summary>
        /// Runs on the waiter's worker thread. After the network check it starts the executer and
        /// then loops until i_IsbkWkExecuterRun turns false. Every failure is caught here, so
        /// bkWkWaitter_RunWorkerCompleted still runs and the wizard moves on even when nothing was
        /// executed.
        /// </summary>
        private void bkWkWaitter_DoWork(object sender, DoWorkEventArgs e)
        {
            EllerenException ellerenExcept = new EllerenException(i_className + "(bkWkWaitter_DoWork)");

            try
            {
                ellerenExcept.NtLogOut(1, "Start--->");

                // With no network the exception is thrown before the executer starts. The loop is
                // skipped, the WCOM:003 warning is shown, and the wizard still advances through
                // the completed handler.
                if (!WinNetworkCtrl.IsNetworkAvailable())
                {
                    ellerenExcept.SetParameter(EllerenException.OUT_MODE_WARNDIALG, 
                                            PropLocalize.propMessage.getString("WCOM:003"));
                    throw ellerenExcept;
                }

                // Resets the shared state before the executer starts. If the flag were cleared
                // after the executer's completion, the loop below would exit at once.
                i_IsbkWkExecuterRun = true;
                i_processCounter = 0;
                // Creates the ComWebMethod only once. Later runs reuse it, but still fetch a new
                // web-method object on the next line.
                if (i_comMethod == null)
                {
                    i_comMethod = new ComWebMethod();

                }
                // Must be assigned before the executer starts, because the private methods called
                // from that path read i_webMethod.
                i_webMethod = i_comMethod.GetEllerenInstance();

                // The executer is started from this worker thread rather than from the UI thread.
                // Its completion ends the loop below through i_IsbkWkExecuterRun.
                i_BkWkExecuter.RunWorkerAsync();

                // Each pass takes at least the 50 ms sleep. The counter therefore rises by 1 per
                // pass to 90, which takes about 4.5 s, and then holds with no reports. Once the
                // executer's completion sets it to 100, every later pass reports 100 until the
                // flag turns false. Values from 91 to 99 are never reported.
                while (i_IsbkWkExecuterRun)
                {
                    // Example: with the executer still running after 90 passes, the counter stops
                    // at 90 and the bar stays at 90% until the counter becomes 100.
                    if (i_processCounter < 90)
                    {
                        i_processCounter++;
                        i_BkWkWaitter.ReportProgress(i_processCounter);

                    }
                    else if (i_processCounter == 100)
                    {
                        // Repeats the 100% report on each pass while
                        // bkWkExecuter_RunWorkerCompleted sleeps for one second before clearing
                        // the flag.
                        i_BkWkWaitter.ReportProgress(i_processCounter);
                    }

                    // Application message loop is available -------
                    Application.DoEvents();
                    // Application message loop is available -------

                    System.Threading.Thread.Sleep(50);  // 50 miri second

                }
            }
            catch (EllerenException err)
            {
                // Covers the network-warning exception thrown above and any EllerenException
                // raised while setting up the executer.
                err.NtOutwithMode();
            }
            catch (Exception err)
            {
                // Any other exception, including one from RunWorkerAsync, is wrapped with its
                // message and shown as an error dialog.
                ellerenExcept.SetParameter(err.Message);
                ellerenExcept.NtErrOutWithDialog();
            }
            finally
            {
                // Logged whether the loop ended normally or failed.
                ellerenExcept.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        /// Report Progress
        /// </summary>
        /// <remarks>
        /// progress set
        /// </remarks>
        private void bkWkWaitter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            int pcent;
            EllerenException ellerenExcept = new EllerenException(i_className + "(bkWkWaitter_ProgressChanged)");

            try
            {
                // Values above 100 are clamped, so setProgressValue receives at most 100. Values
                // at or below 100 pass unchanged, for example 45 stays 45.
                pcent = e.ProgressPercentage;
                if (pcent > 100)
                {
                    pcent = 100;
                }
                ((WzdPanelPageProgress)this.objUserControl).setProgressValue(pcent);

            }
            catch (EllerenException err)
            {
                err.NtOutwithMode();
            }
            catch (Exception err)
            {
                ellerenExcept.SetParameter(err.Message);
                ellerenExcept.NtErrOutWithDialog();
            }
        }

        /// <summary>
        /// Completed RunWorker
        /// </summary>
        /// <remarks>
        /// wizard do next
        /// </remarks>
        private void bkWkWaitter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            EllerenException ellerenExcept = new EllerenException(i_className + "(bkWkWaitter_RunWorkerCompleted)");

            try
            {
                ellerenExcept.NtLogOut(1, "Start--->");
            }
            catch (EllerenException err)
            {
                err.NtOutwithMode();
            }
            catch (Exception err)
            {
                ellerenExcept.SetParameter(err.Message);
                ellerenExcept.NtErrOutWithDialog();
            }
            finally
            {
                // Placed in the finally block so that the wizard always moves to its next step
                // once the waiter ends, whether the check succeeded, failed or never started.
                InstanceMainForm.WzdMainFormInterrupt.doNextEvent();
                ellerenExcept.NtLogOut(1, "End <---");
            }
        }

        // ----------------------------------------

        /// <summary>
        /// dowork execute
        /// </summary>
        private void bkWkExecuter_DoWork(object sender, DoWorkEventArgs e)
        {
            EllerenException ellerenExcept = new EllerenException(i_className + "(bkWkExecuter_DoWork)");

            try
            {
                ellerenExcept.NtLogOut(1, "Start--->");

                // With a null license handler nothing is checked or registered. Only the
                // five-second delay in the finally block runs.
                if (i_AuthLicense != null)
                {
                    // Collects the version, product code, PC ID, serial key and locale from the
                    // shared ActionInfoLicense state into one LicenseParam. The same object is
                    // later passed to the user-info registration.
                    LicenseParam licenseParam = new LicenseParam();
                    licenseParam.ProductVersion = ActionInfoLicense.Instance.regRIPVersion;
                    licenseParam.ProductCode = ActionInfoLicense.Instance.regProductCode;
                    licenseParam.PcID = ActionInfoLicense.Instance.PcID;
                    licenseParam.SerialKey = ActionInfoLicense.Instance.Serialkey;
                    licenseParam.Locale = ActionInfoLicense.Instance.LocaleID;
                    // The following condition reads BootFlag and LicenseState from the same
                    // licenseParam, so it relies on CheckLicense to fill them in.
                    i_AuthLicense.CheckLicense(licenseParam);
                    // Auth runs only when both parts hold. For example, BootFlag "0" skips it, and
                    // BootFlag "1" with a LicenseState equal to the demo status text also skips
                    // it. BootFlag "1" with any other state calls Auth and sets the finish mode to
                    // normal.
                    if (licenseParam.BootFlag != "0" &&
                        licenseParam.LicenseState != AbComConst.LICENSE_STATUS_DEMO.ToString() )
                    {
                        // The finish mode is set to normal only after Auth returns. An exception
                        // from Auth goes to the catch blocks, which set it to error instead.
                        i_AuthLicense.Auth(licenseParam);
                        ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_NORMAL;
                    }

                    // Registration runs whether Auth was called or skipped, and it receives the
                    // licenseParam as updated by CheckLicense and Auth.
                    if (i_UserInfo != null)
                    {
                        UserInfoParam userinfo = new UserInfoParam();
                        userinfo.SerialKey = ActionInfoLicense.Instance.Serialkey;
                        userinfo.Address = ActionInfoLicense.Instance.propAddress;
                        userinfo.CompanyName = ActionInfoLicense.Instance.propCompanyName;
                        userinfo.DivisionName = ActionInfoLicense.Instance.propDivisionName;
                        userinfo.MailAddress = ActionInfoLicense.Instance.propMailAddress;
                        userinfo.PrinterProtter = ActionInfoLicense.Instance.propPrnPlotter;
                        userinfo.UserId = ActionInfoLicense.Instance.propUserID;
                        // An exception thrown by Regist is handled like a license failure and sets
                        // the finish mode to error.
                        i_UserInfo.Regist(userinfo,licenseParam);
                    }
                    
                    
                }
            }
            catch (EllerenException err)
            {
                // Marks the finish mode as error so that the shared state records the failure for
                // later wizard steps.
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                err.NtOutwithMode();
            }
            catch (Exception err)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                ellerenExcept.SetParameter(err.Message);
                ellerenExcept.NtErrOutWithDialog();
            }
            finally
            {
                // Holds the worker for five seconds on every path, success or failure, before
                // completion fires. This keeps the progress page on screen for at least that long.
                System.Threading.Thread.Sleep(5000);
                ellerenExcept.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        /// Report Progress RunWorkerExecuter
        /// </summary>
        private void bkWkExecuter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Body only creates an exception object, so any progress reported by the executer
            // changes nothing on the page.
            EllerenException ellerenExcept = new EllerenException(i_className + "(bkWkExecuter_ProgressChanged)");
        }

        /// <summary>
        /// Completed RunWorker RunWorkerExecuter
        /// </summary>
        private void bkWkExecuter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            EllerenException ellerenExcept = new EllerenException(i_className + "(bkWkExecuter_RunWorkerCompleted)");

            try
            {
                ellerenExcept.NtLogOut(1, "Start--->");
                // Signals the waiter's loop to report 100 on its next passes.
                i_processCounter = 100;
                // Holds the flag true for one more second, so the waiter has time to report the
                // full bar before the loop stops.
                System.Threading.Thread.Sleep(1000);
            }
            catch (EllerenException err)
            {
                err.NtOutwithMode();
            }
            catch (Exception err)
            {
                ellerenExcept.SetParameter(err.Message);
                ellerenExcept.NtErrOutWithDialog();
            }
            finally
            {
                // The only place the loop flag turns false. It is set in the finally block, so the
                // waiter always stops after the executer completes.
                i_IsbkWkExecuterRun = false;
                ellerenExcept.NtLogOut(1, "End <---");
            }
        }
    
        #endregion

        #region " " + "private method"

        /// <summary>
        /// checkLicenceKind
        /// </summary>
        /// <param name="pr_codeSerialkey">
        /// serial key(client code)
        /// </param>
        /// <param name="pr_codelocaleID">
        /// lacalID(client code)
        /// </param>
        /// <param name="pr_bootFlag">
        /// flag 0:license ok
        ///      other:license error
        /// </param>
        /// <returns>
        /// true    boot flag is not license ok
        /// false   otherwise
        /// </returns>
        private bool checkLicenseKind(string pr_codeSerialkey, string pr_codelocaleID, out string pr_bootFlag)
        {
            // True only when the server's boot flag converts to something other than "0". In that
            // case, IsExpires is set to true and no result code is examined.
            bool ret = false;
            string logOut;
            string recstate = null;
            string code_expitydate = null;
            string code_result = null;
            string code_resultMsg = null;
            string code_licenseKind = null;
            string code_serialNo = null;
            string code_localeID = null;
            string code_productno = null;
            string code_pcID = null;
            string code_bootFlag = null;

            // Defaults to "0", so a server response without a boot flag goes through the
            // result-code checks below.
            string pbootFlag = "0";
            string code_resultCode = null;
            string code_resultMsgDispStr = null;
            string code_decExpityDate = null;
            string code_productNo = null;

            EllerenException ellerenExcept = new EllerenException(i_className + "(checkLicenseKind)");

            try
            {
                ellerenExcept.NtLogOut(1, "Start--->");

                // With no network the warning exception is thrown before any server call. The
                // catch sets the finish mode to error, and the finally block still returns "0"
                // through pr_bootFlag.
                if (!WinNetworkCtrl.IsNetworkAvailable())
                {
                    ellerenExcept.SetParameter(EllerenException.OUT_MODE_WARNDIALG,
                                            PropLocalize.propMessage.getString("WCOM:003"));
                    throw ellerenExcept;
                }

                // The server returns the license kind directly and fills in six out values. Each
                // non-null value is then passed through CodeString with false and CODE_FLG1_NW. A
                // null value leaves its converted variable null, except for the boot flag, which
                // keeps "0".
                code_licenseKind = i_webMethod.getLicenseKind(pr_codeSerialkey,
                                                                pr_codelocaleID,
                                                                out code_productno,
                                                                out code_expitydate,
                                                                out code_bootFlag,
                                                                out code_result,
                                                                out code_resultMsg);
                //-----------------------------------
                // code string analyze
                //-----------------------------------
                if (code_bootFlag != null)
                {
                    // Later checks compare the converted values, not the raw ones returned by the
                    // server.
                    NorreRa.Code.CodeCtrl.CodeString(false,
                                                            AbComConst.CODE_FLG1_NW,
                                                            code_bootFlag,
                                                            out pbootFlag);
                }
                if (code_productno != null)
                {
                    NorreRa.Code.CodeCtrl.CodeString(false,
                                                            AbComConst.CODE_FLG1_NW,
                                                            code_productno,
                                                            out code_productNo);
                }
                if (code_expitydate != null)
                {
                    NorreRa.Code.CodeCtrl.CodeString(false,
                                                            AbComConst.CODE_FLG1_NW,
                                                            code_expitydate,
                                                            out code_decExpityDate);
                }
                if (code_result != null)
                {
                    NorreRa.Code.CodeCtrl.CodeString(false,
                                                            AbComConst.CODE_FLG1_NW,
                                                            code_result,
                                                            out code_resultCode);
                }
                if (code_resultMsg != null)
                {
                    NorreRa.Code.CodeCtrl.CodeString(false,
                                                            AbComConst.CODE_FLG1_NW,
                                                            code_resultMsg,
                                                            out code_resultMsgDispStr);
                }
                if (code_licenseKind != null)
                {
                    // recstate starts as the converted license kind. It may be overwritten in the
                    // boot-flag "0" branch, and it later decides whether the stored auth mode is
                    // the demo status or the none status.
                    NorreRa.Code.CodeCtrl.CodeString(false,
                                                            AbComConst.CODE_FLG1_NW,
                                                            code_licenseKind,
                                                            out recstate);
                }
                // Rejects a response whose product number converts to something other than the
                // registered product code. Throwing here skips the result-code handling and all
                // storage, sets the finish mode to error, and requests re-entry of the serial key.
                // When the server sends no product number, this check is skipped.
                if (code_productno != null && ActionInfoLicense.Instance.regProductCode != code_productNo)
                {
                    // Requests that the serial key be entered again. The doubled semicolon is an
                    // empty statement and has no effect.
                    ActionInfoLicense.Instance.IsReInputSerialkey = true;;
                    ellerenExcept.SetParameter(      EllerenException.OUT_MODE_WARNDIALG,
                                                PropLocalize.propMessage.getString("WLISE:010")
                                           );
                    throw ellerenExcept;
                }
                // change destroy license
                if (pbootFlag == "0")
                {
                    // The converted message and result code, for example "text[B004]", are logged
                    // only after the result code has been handled without a throw.
                    logOut = code_resultMsgDispStr  + "[" + code_resultCode + "]";
                    // For B001 a warning is shown, but processing continues: the license is marked
                    // as expiring, and the non-demo auth mode is stored below.
                    if (code_resultCode == "B001")
                    {
                        recstate = "1";
                        ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_TRUE;
                        ellerenExcept.SetParameter(EllerenException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WLISE:005"));
                        ellerenExcept.NtOutwithMode();
                    }
                    else if(code_resultCode == "B005")
                    {
                        // B005 is the only result code that sets recstate to "0", which leads to
                        // the demo status in key6. It also marks the license as not expiring and
                        // still asks for the serial key again.
                        recstate = "0";
                        ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_FALSE;
                        ActionInfoLicense.Instance.IsReInputSerialkey = true;
                    }
                    else
                    {
                        // A006 and A001 stop processing. The serial key is requested again, and
                        // the exception skips the log line and all storage below, which leaves the
                        // finish mode at error.
                        if (code_resultCode == "A006" ||
                            code_resultCode == "A001")
                        {
                            ActionInfoLicense.Instance.IsReInputSerialkey = true;
                            ellerenExcept.SetParameter(EllerenException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WLISE:011"));
                            throw ellerenExcept;
                        }
                        // For B004 only a warning is shown. It then falls through to the same
                        // default handling as every other unlisted code.
                        if (code_resultCode == "B004")
                        {
                            ellerenExcept.SetParameter(EllerenException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WLISE:008"));
                            ellerenExcept.NtOutwithMode();
                        }
                        // Default for every result code not handled above: non-demo auth mode,
                        // license marked as expiring, and re-entry of the serial key requested.
                        recstate = "1";
                        ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_TRUE;
                        ActionInfoLicense.Instance.IsReInputSerialkey = true;
                    }
                    
                    ellerenExcept.NtLogOut(1, logOut);
                }
                else
                {
                    // A non-"0" boot flag skips the result-code checks and leaves recstate as the
                    // converted license kind from the server.
                    ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_TRUE;
                    // Set before the storage steps below, so a true result means only that the
                    // boot flag was not "0".
                    ret = true;
                }

                //-----------------------------------
                // code translater and properties store
                //-----------------------------------
                string codeOut = null;
                
                // key1.   RIPVersion
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                 AbComConst.CODE_FLG3_PARAM,
                                                 ActionInfoLicense.Instance.regRIPVersion,
                                                 out codeOut);
                // Each stored key is converted with CodeString in true mode using CODE_FLG3_PARAM
                // and written only when the result is neither null nor empty. The previous store
                // value is left unchanged otherwise.
                if (codeOut != null && codeOut != "")
                {
                    // The version, product number, serial key, locale and PC ID each go to both
                    // propCopyCat and propRipPrn, so the two stores hold the same values.
                    PropResource.propCopyCat.propRipVersion = codeOut;
                    PropResource.propRipPrn.propRipVersion = codeOut;
                }

                // key2.   Productcode
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                 AbComConst.CODE_FLG3_PARAM,
                                                 code_productNo,
                                                 out code_productno);
                // The product number stored here comes from the server's converted value, not from
                // regProductCode. It is written into the variable that held the raw server value.
                if (code_productno != null && code_productno != "")
                {
                    PropResource.propCopyCat.propProductNo = code_productno;
                    PropResource.propRipPrn.propProductNo = code_productno;
                }

                // key3.   SerialNo
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                 AbComConst.CODE_FLG3_PARAM,
                                                 ActionInfoLicense.Instance.Serialkey,
                                                 out code_serialNo);
                if (code_serialNo != null && code_serialNo != "")
                {
                    PropResource.propCopyCat.propSerialKey = code_serialNo;
                    PropResource.propRipPrn.propSerialKey = code_serialNo;
                }

                // key4.   LocaleID
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                 AbComConst.CODE_FLG3_PARAM,
                                                 ActionInfoLicense.Instance.LocaleID,
                                                 out code_localeID);
                if (code_localeID != null && code_localeID != "")
                {
                    PropResource.propCopyCat.propLocaleID = code_localeID;
                    PropResource.propRipPrn.propLocaleID = code_localeID;
                }

                // key5.   PcID
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                 AbComConst.CODE_FLG3_PARAM,
                                                 ActionInfoLicense.Instance.PcID,
                                                 out code_pcID);
                if (code_pcID != null && code_pcID != "")
                {
                    PropResource.propCopyCat.propPcID = code_pcID;
                    PropResource.propRipPrn.propPcID = code_pcID;
                }

                // key6.  USER code
                string addAuthMod = "0";
                // Example: B005 sets recstate to "0", so the demo status is stored. B001 sets it
                // to "1", so the none status is stored. On the non-"0" boot-flag path the server's
                // converted license kind decides.
                if (recstate == "0")
                {
                    addAuthMod = AbComConst.LICENSE_STATUS_DEMO.ToString();
                }
                else
                {
                    addAuthMod = AbComConst.LICENSE_STATUS_NONE.ToString();
                }
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                 AbComConst.CODE_FLG3_PARAM,
                                                 addAuthMod,
                                                 out code_licenseKind);
                // Unlike the keys above, the auth mode is stored without an empty check, and only
                // in propCopyCat.
                PropResource.propCopyCat.propAuthMode = code_licenseKind;

                // key.8   ExpityDate
                if (code_decExpityDate != null)
                {
                    // Stored only when the server returned an expiry date, and only in
                    // propCopyCat.
                    NorreRa.Code.CodeCtrl.CodeString(true,
                                                AbComConst.CODE_FLG3_PARAM,
                                                code_decExpityDate,
                                                out code_expitydate);
                    PropResource.propCopyCat.propExpityDate = code_expitydate;
                }
            }
            catch (EllerenException err)
            {
                // The catch for EllerenException sets the finish mode to error. The general catch
                // only shows the error dialog.
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                err.NtOutwithMode();
            }
            catch (Exception err)
            {
                ellerenExcept.SetParameter(err.Message);
                ellerenExcept.NtErrOutWithDialog();
            }
            finally
            {
                // Assigned in the finally block so that the out parameter is set on every path,
                // including early throws.
                pr_bootFlag = pbootFlag;
                ellerenExcept.NtLogOut(1, "End <---");
            }
            // False whenever an exception occurred or the boot flag was "0".
            return ret;
        }

        /// <summary>
        /// processAuthLicense
        /// </summary>
        /// <param name="pr_codeSerialkey">
        /// serial key(client code)
        /// </param>
        /// <param name="pr_codelocaleID">
        /// lacalID(client code)
        /// </param>
        /// <returns>
        /// true    ok
        /// false   ng
        /// </returns>
        private bool processAuthLicense(string pr_codeSerialkey, string pr_codelocaleID)
        {
            // Stays false only when an exception occurs. A server refusal is handled inside the
            // try block and still returns true.
            bool ret = false;
            string errermsg;
            string code_pcid = null;
            string code_status = null;
            string code_result = null;
            string code_resultMsg = null;
            string code_cancelkey = null;
            string code_decStatus = null;
            string code_decs = null;
            string code_info1 = null;
            string code_info2 = null;

            EllerenException ellerenExcept = new EllerenException(i_className + "(processAuthLicense)");

            try
            {
                ellerenExcept.NtLogOut(1, "Start--->");

                //-----------------------------------
                // encode code from PCid
                //-----------------------------------
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                        AbComConst.CODE_FLG1_NW,
                                                        ActionInfoLicense.Instance.PcID,
                                                        out code_pcid);
                
                // The PC ID has already been converted with CodeString in true mode and
                // CODE_FLG1_NW before this network check. Without a network, the warning is thrown
                // and the finish mode is set to error.
                if (!WinNetworkCtrl.IsNetworkAvailable())
                {
                    ellerenExcept.SetParameter(EllerenException.OUT_MODE_WARNDIALG, 
                                            PropLocalize.propMessage.getString("WCOM:003"));
                    throw ellerenExcept;
                }

                // Sends the caller's serial key and locale as given, together with the converted
                // PC ID. The returned status and three out values are then each passed through
                // CodeString in false mode, and a null value stays null.
                code_status = i_webMethod.athLicense(pr_codeSerialkey,
                                                        code_pcid,
                                                        pr_codelocaleID,
                                                        out code_result,
                                                        out code_resultMsg,
                                                        out code_cancelkey
                                                        );
                
                //-----------------------------------
                // code string analyze
                //-----------------------------------
                if (code_result != null)
                {
                    // code_decs, the converted result, is what is later stored as the auth date.
                    NorreRa.Code.CodeCtrl.CodeString(false,
                                                            AbComConst.CODE_FLG1_NW,
                                                            code_result,
                                                            out code_decs);
                }
                if (code_resultMsg != null)
                {
                    NorreRa.Code.CodeCtrl.CodeString(false,
                                                            AbComConst.CODE_FLG1_NW,
                                                            code_resultMsg,
                                                            out code_info1);
                }
                if (code_cancelkey != null)
                {
                    NorreRa.Code.CodeCtrl.CodeString(false,
                                                            AbComConst.CODE_FLG1_NW,
                                                            code_cancelkey,
                                                            out code_info2);
                }
                if (code_status != null)
                {
                    NorreRa.Code.CodeCtrl.CodeString(false,
                                                            AbComConst.CODE_FLG1_NW,
                                                            code_status,
                                                            out code_decStatus);
                }

                // A missing converted status or result counts as a refusal. The converted message
                // selects the warning: B001 gives WLISE:005, B007 gives WLISE:006, and anything
                // else, including null, gives WLISE:007.
                if (code_decStatus == null || code_decs == null)
                {
                    // error
                    if (code_info1 == "B001")
                    {
                        errermsg = PropLocalize.propMessage.getString("WLISE:005");
                    }
                    else if(code_info1 == "B007")
                    {
                        errermsg = PropLocalize.propMessage.getString("WLISE:006");
                    }
                    else
                    {
                        errermsg = PropLocalize.propMessage.getString("WLISE:007");
                    }

                    // error out go main
                    ellerenExcept.SetParameter(EllerenException.OUT_MODE_WARNDIALG, errermsg);
                    // The warning is shown without a throw, so the method continues, stores the
                    // error status and returns true.
                    ellerenExcept.NtOutwithMode();

                    string codeOut = null;
                    // key6. AuthStatus - NG
                    NorreRa.Code.CodeCtrl.CodeString(true,
                                                     AbComConst.CODE_FLG3_PARAM,
                                                     AbComConst.LICENSE_STATUS_ERR.ToString(),
                                                     out codeOut);
                    // Only propCopyCat receives the error auth mode. Dates and the cancel key are
                    // left unchanged.
                    PropResource.propCopyCat.propAuthMode = codeOut;
                }
                else
                {
                    //-----------------------------------
                    // code translater and properties store
                    //-----------------------------------
                    string codeOut = null;

                    // key6. AuthStatus - OK
                    NorreRa.Code.CodeCtrl.CodeString(true,
                                                     AbComConst.CODE_FLG3_PARAM,
                                                     AbComConst.LICENSE_STATUS_OK.ToString(),
                                                     out codeOut);
                    // On success the OK status is written to propCopyCat whenever its converted
                    // form is not empty.
                    if (codeOut != null && codeOut != "")
                    {
                        PropResource.propCopyCat.propAuthMode = codeOut;
                    }

                    // key9.   AuthDate
                    NorreRa.Code.CodeCtrl.CodeString(true,
                                                     AbComConst.CODE_FLG3_PARAM,
                                                     code_decs,
                                                     out code_result);
                    // The auth date comes from the converted result field and goes to propCopyCat
                    // and propRipPrn.
                    if (code_result != null && code_result != "")
                    {
                        PropResource.propCopyCat.propAuthDate = code_result;
                        PropResource.propRipPrn.propAuthDate = code_result;
                    }

                    // key7.   CancelKey
                    NorreRa.Code.CodeCtrl.CodeString(true,
                                                     AbComConst.CODE_FLG3_PARAM,
                                                     code_decStatus,
                                                     out code_status);
                    // The cancel key comes from the converted status and is written to all three
                    // stores, including propRipCut.
                    if (code_status != null && code_status != "")
                    {
                        PropResource.propCopyCat.propCancelKey = code_status;
                        PropResource.propRipPrn.propCancelKey = code_status;
                        PropResource.propRipCut.propCancelKey = code_status;
                    }

                    // The usage date and expiry date are reset from the defaults in
                    // propResourceDef rather than taken from the server.
                    PropResource.propCopyCat.propUsageDate = PropResource.propResourceDef.propUsageDate;
                    PropResource.propCopyCat.propExpityDate = PropResource.propResourceDef.propExpityDate;
                    // Every successful authorization marks the license as expiring.
                    ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_TRUE;
                }

                // Reached in both the refusal branch and the success branch, so true means the
                // call completed without an exception.
                ret = true;
            }
            catch (EllerenException err)
            {
                // Both catch blocks set the finish mode to error before the failure is shown.
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                err.NtOutwithMode();
            }
            catch (Exception err)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                ellerenExcept.SetParameter(err.Message);
                ellerenExcept.NtErrOutWithDialog();
            }
            finally
            {
                ellerenExcept.NtLogOut(1, "End <---");
            }
            return ret;
        }


        /// <summary>
        /// proceccAuthUserInfo
        /// </summary>
        /// <param name="codeLocaleID">
        /// 認証言語ID
        /// </param>
        /// <returns>
        /// true    ok
        /// false   ng
        /// </returns>
        private bool processAuthUserInfo(string codeLocaleID)
        {
            // Stays false only when an exception occurs. A server refusal still returns true after
            // its warning is shown.
            bool ret = false;
            string errermsg;
            string prm_serialNo;
            string prm_userID;
            string prm_mailaddress;
            string prm_companyname;
            string prm_divisionname;
            string prm_address;
            string prm_printerPrtter;
            string code_serialNo;
            string code_userID;
            string code_mailaddress;
            string code_companyname;
            string code_divisionname;
            string code_address;
            string code_printerPrtter;
            // Registration mode sent to the server. It is the literal "true", converted with
            // CODE_FLG1_NW only.
            string code_regMode = "true";

            string code_status = null;
            string code_resultMsg = null;
            string code_resultMsg1 = null;
            string code_resultMsgDispStr = null;

            EllerenException ellerenExcept = new EllerenException(i_className + "(processAuthUserInfo)");

            try
            {
                ellerenExcept.NtLogOut(1, "Start--->");
                
                // param in code
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                         AbComConst.CODE_FLG3_PARAM,
                                                         ActionInfoLicense.Instance.Serialkey,
                                                         out prm_serialNo);
                // Each user field goes through two conversions: first CODE_FLG3_PARAM, then
                // CODE_FLG1_NW on that result. For example, Serialkey becomes prm_serialNo and
                // then code_serialNo, which is sent. The first-stage values of the user fields are
                // the ones stored in propCopyCat at the end.
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                         AbComConst.CODE_FLG1_NW,
                                                         prm_serialNo,
                                                         out code_serialNo);
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                         AbComConst.CODE_FLG3_PARAM,
                                                         ActionInfoLicense.Instance.propUserID,
                                                         out prm_userID);
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                         AbComConst.CODE_FLG1_NW,
                                                         prm_userID,
                                                         out code_userID);
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                         AbComConst.CODE_FLG3_PARAM,
                                                         ActionInfoLicense.Instance.propMailAddress,
                                                         out prm_mailaddress);
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                         AbComConst.CODE_FLG1_NW,
                                                         prm_mailaddress,
                                                         out code_mailaddress);
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                         AbComConst.CODE_FLG3_PARAM,
                                                         ActionInfoLicense.Instance.propCompanyName,
                                                         out prm_companyname);
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                         AbComConst.CODE_FLG1_NW,
                                                         prm_companyname,
                                                         out code_companyname);
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                         AbComConst.CODE_FLG3_PARAM,
                                                         ActionInfoLicense.Instance.propDivisionName,
                                                         out prm_divisionname);
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                         AbComConst.CODE_FLG1_NW,
                                                         prm_divisionname,
                                                         out code_divisionname);
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                         AbComConst.CODE_FLG3_PARAM,
                                                         ActionInfoLicense.Instance.propAddress,
                                                         out prm_address);
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                         AbComConst.CODE_FLG1_NW,
                                                         prm_address,
                                                         out code_address);
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                         AbComConst.CODE_FLG3_PARAM,
                                                         ActionInfoLicense.Instance.propPrnPlotter,
                                                         out prm_printerPrtter);
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                         AbComConst.CODE_FLG1_NW,
                                                         prm_printerPrtter,
                                                         out code_printerPrtter);

                // Uses the same variable for input and output, so the literal "true" is replaced
                // by its converted form before the call.
                NorreRa.Code.CodeCtrl.CodeString(true,
                                                         AbComConst.CODE_FLG1_NW,
                                                         code_regMode,
                                                         out code_regMode);

                //-------------------------------------
                // check userinfo to auth server
                //-------------------------------------
                code_status = i_webMethod.athUserInfo(
                                                 codeLocaleID,      // codeLocaleID
                                                 code_serialNo,     // code_serialNo       codemode3
                                                 code_userID,       // code_userID         codemode3
                                                 code_mailaddress,  // code_mailaddress    codemode3
                                                 code_companyname,  // code_companyname    codemode3
                                                 code_divisionname, // code_divisionname   codemode3
                                                 code_address,      // code_address        codemode3
                                                 code_printerPrtter,// code_printerPrtter  codemode3
                                                 code_regMode,      // code_regMode        codemode3
                                                 out code_resultMsg);

                //-----------------------------------
                // code string analyze
                //-----------------------------------
                if (code_status != null || code_resultMsg != null)
                {
                    // The server call returns a status and a result message. Success requires both
                    // to be null. Either one being non-null leads here, and both are passed
                    // through CodeString in false mode.
                    NorreRa.Code.CodeCtrl.CodeString(false,
                                                            AbComConst.CODE_FLG1_NW,
                                                            code_resultMsg,
                                                            out code_resultMsgDispStr);
                    NorreRa.Code.CodeCtrl.CodeString(false,
                                                            AbComConst.CODE_FLG1_NW,
                                                            code_status,
                                                            out code_resultMsg1);

                    // error code
                    if (code_resultMsg1 == "A013")
                    {
                        // A converted status of A013 selects the WLISE:013 warning. Every other
                        // status selects WLISE:007.
                        errermsg = PropLocalize.propMessage.getString("WLISE:013");
                    }
                    else
                    {
                        errermsg = PropLocalize.propMessage.getString("WLISE:007");
                    }

                    // error out go main
                    ellerenExcept.SetParameter(EllerenException.OUT_MODE_WARNDIALG, errermsg);
                    // Shown as a warning without a throw, so the user fields below are still
                    // stored and the method returns true.
                    ellerenExcept.NtOutwithMode();


                    string codeOut = null;
                    // key6. AuthStatus - NG
                    NorreRa.Code.CodeCtrl.CodeString(true,
                                                     AbComConst.CODE_FLG3_PARAM,
                                                     AbComConst.LICENSE_STATUS_ERR.ToString(),
                                                     out codeOut);
                    // A refusal overwrites the auth mode in propCopyCat with the error status,
                    // replacing any value stored by the license steps.
                    PropResource.propCopyCat.propAuthMode = codeOut;
                }

                // Stores the first-stage CODE_FLG3_PARAM values of the user fields in propCopyCat,
                // on both the success and refusal paths. The serial number is not stored here.
                PropResource.propCopyCat.propUserid = prm_userID;
                PropResource.propCopyCat.propMailAddress = prm_mailaddress;
                PropResource.propCopyCat.propComapanyName = prm_companyname;
                PropResource.propCopyCat.propDivisionName = prm_divisionname;
                PropResource.propCopyCat.propAddress = prm_address;
                PropResource.propCopyCat.propPrnPlotter = prm_printerPrtter;
                
                // True means no exception occurred, not that the server accepted the registration.
                ret = true;
            }
            catch (EllerenException err)
            {
                // Both catch blocks set the finish mode to error. In that case the user fields are
                // not stored.
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                err.NtOutwithMode();
            }
            catch (Exception err)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                ellerenExcept.SetParameter(err.Message);
                ellerenExcept.NtErrOutWithDialog();
            }
            finally
            {
                ellerenExcept.NtLogOut(1, "End <---");
            }
            return ret;
        }

        #endregion
        
    }
}
