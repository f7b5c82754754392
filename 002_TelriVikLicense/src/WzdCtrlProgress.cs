/*
 * Runs the licence wizard's progress page, which checks and authenticates the licence on
 * background threads while a progress bar moves. preProcessing starts a waiter worker. The waiter
 * checks the network, starts an executer worker, then loops and reports progress until the
 * executer's completion handler clears the shared run flag. The waiter's completion handler then
 * forces the wizard to its next page. createPanelPage must run before initPanelPage, and
 * initPanelPage before preProcessing, because each step uses what the previous one created. Two
 * private helpers call the licence web service: one for the licence kind and one for
 * authentication.
 */
using System;
using System.Windows.Forms;
using BelroRa;
using NorreRa;
using NorreRa.ComConst;
using NorreRa.Code;
using NorreRa.Initialize;
using NorreRa.Localize;
using NorreRa.MiwsExcept;
using NorreRa.NtComDll;
using NorreRa.Network.WinNetworkCtrl;
using NorreRa.Properties.Resource;

namespace TelriVik.License
{
    /// <summary>
    /// Wizard page controller that sits between page 2 and page 3; it has no user buttons and
    /// leaves the page by itself when the background work ends.
    /// </summary>
    class WzdCtrlProgress : AbWzdCtrl
    {
        //------------------------------------
        #region[field1]
        private System.ComponentModel.BackgroundWorker i_BkWkWaitter;
        /// <summary>
        /// Worker that runs the licence calls. It is started from inside the waiter's DoWork, not
        /// from the UI code.
        /// </summary>
        private System.ComponentModel.BackgroundWorker i_BkWkExecuter;
        /// <summary>
        /// Progress value shared by both workers. The waiter raises it to 90 at most; the
        /// executer's completion handler sets it to 100, and the waiter only reports 100 after
        /// that.
        /// </summary>
        private int i_processCounter;
        /// <summary>
        /// Loop flag read by the waiter. It is cleared only in the executer's completion handler,
        /// and that is what lets the waiter finish.
        /// </summary>
        private bool i_IsbkWkExecuterRun = true;

        //------------------------------------
        private miws.miws i_webMethod;
        /// <summary>
        /// Created on the first waiter run and reused by later runs; the web method instance is
        /// fetched from it again on every run.
        /// </summary>
        private ComWebMethod i_comMethod;
        /// <summary>
        /// Licence service passed in by the caller. If it is null, the executer does no licence
        /// work but still waits and completes normally.
        /// </summary>
        private IFAuthLicense i_AuthLicense;

        //------------------------------------
        private readonly string i_className = "WzdCtrlProgress";
        #endregion
        //------------------------------------
        public WzdCtrlProgress( IFAuthLicense authlicense )
        {
            // Page 2 hands over to page 3; postProcessing copies this number into the base class's
            // next-page property.
            this.wzdPnlPangeNextNo = 3;
            this.wzdPnlPageNo = 2;
            // Every button is disabled and hidden because this page moves on by itself through
            // doNextEvent, not by user input.
            this.isBackground = true;
            this.isLastPanel = false;
            this.isNextButton = false;
            this.isBackButton = false;
            this.isCancelButton = false;
            this.isNextBtnVisible = false;
            this.isBackBtnVisible = false;
            this.isCancelBtnVisible = false;
            this.nameNextButton = PropLocalize.propLiteral.getString("btnNext");
            this.nameBackButton = PropLocalize.propLiteral.getString("btnBack");
            this.nameCancelButton = PropLocalize.propLiteral.getString("btnCancel");
            this.isDisplayBackCtrl = false;

            // Stored for the executer worker; nothing else in this class uses it.
            i_AuthLicense = authlicense;
        }
        //------------------------------------
        protected override bool createPanelPage()
        {
            bool result = false;
            // Each method makes its own MiwsException tagged with the class and method name; it is
            // used both for Start/End logging and as the error to throw or show.
            MiwsException l_msExcept = new MiwsException(this.i_className + "(createPanelPage)");
            try
            {
                l_msExcept.NtLogOut(1, "Start--->");
                // initPanelPage and the progress handler cast objUserControl to this type, so this
                // control must exist before either of them runs.
                objUserControl = new WzdPanelPageProgress();
                result = true;
            }
            catch (MiwsException l_mex)
            {
                // Exceptions are handled here and never rethrown; the method then returns false,
                // and the caller decides what to do with that.
                l_mex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                l_msExcept.SetParameter(ex.Message);
                l_msExcept.NtErrOutWithDialog();
            }
            finally
            {
                l_msExcept.NtLogOut(1, "End <---");
            }
            return result;
        }
        //------------------------------------
        protected override bool initPanelPage()
        {
            bool result = false;
            WzdPanelPageProgress l_puc = null;
            MiwsException l_msExcept = new MiwsException(this.i_className + "(initPanelPage)");

            try
            {
                l_msExcept.NtLogOut(1, "Start--->");
                //---
                this.i_BkWkWaitter = new System.ComponentModel.BackgroundWorker();
                // Both workers are created on every init; WorkerReportsProgress must be true, or
                // ReportProgress throws InvalidOperationException.
                this.i_BkWkWaitter.WorkerReportsProgress = true;
                this.i_BkWkWaitter.DoWork += bkWkWaitter_DoWork;
                this.i_BkWkWaitter.RunWorkerCompleted += bkWkWaitter_RunWorkerCompleted;
                this.i_BkWkWaitter.ProgressChanged += bkWkWaitter_ProgressChanged;

                this.i_BkWkExecuter = new System.ComponentModel.BackgroundWorker();
                this.i_BkWkExecuter.WorkerReportsProgress = true;
                this.i_BkWkExecuter.DoWork += bkWkExecuter_DoWork;
                this.i_BkWkExecuter.RunWorkerCompleted += bkWkExecuter_RunWorkerCompleted;
                this.i_BkWkExecuter.ProgressChanged += bkWkExecuter_ProgressChanged;

                // The cast fails with InvalidCastException, caught below, if createPanelPage did
                // not run first or put a different control in place.
                l_puc = (WzdPanelPageProgress)objUserControl;
                l_puc.localizeLbStatus(PropLocalize.propLiteral.getString("AUTH_Progress1"));
                result = true;
            }
            catch (MiwsException l_mex)
            {
                l_mex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                l_msExcept.SetParameter(ex.Message);
                l_msExcept.NtErrOutWithDialog();
            }
            finally
            {
                l_msExcept.NtLogOut(1, "End <---");
            }
            return result;
        }
        //------------------------------------
        public override bool postProcessing()
        {
            bool result = false;
            MiwsException l_msExcept = new MiwsException(this.i_className + "(postProcessing)");
            try
            {
                l_msExcept.NtLogOut(1, "Start--->");
                //---
                base.propNextPanelPageNo = this.wzdPnlPangeNextNo;
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_NORMAL;
                result = true;
            }
            catch (MiwsException l_mex)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                l_mex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                l_msExcept.SetParameter(ex.Message);
                l_msExcept.NtErrOutWithDialog();
            }
            finally
            {
                l_msExcept.NtLogOut(1, "End <---");
            }
            return result;
        }
        //------------------------------------
        public override bool preProcessing()
        {
            bool result = false;
            MiwsException l_msExcept = new MiwsException(this.i_className + "(preProcessing)");
            try
            {
                l_msExcept.NtLogOut(1, "Start--->");
                // Clears the re-input request before the run; checkLicenseKind and
                // processAuthLicense set it again if the server rejects the key.
                ActionInfoLicense.Instance.IsReInputSerialkey = false;
                //---
                #region[background start]
                this.i_BkWkWaitter.RunWorkerAsync();
                #endregion
                // RunWorkerAsync only starts the waiter, so this returns true right away, before
                // any licence work has finished; a second start while the waiter is still busy
                // throws and is caught below.
                result = true;
            }
            catch (MiwsException l_mex)
            {
                l_mex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                l_msExcept.SetParameter(ex.Message);
                l_msExcept.NtErrOutWithDialog();
            }
            finally
            {
                // Runs in finally, so the flag is set again even when the start failed; the waiter
                // sets it as well before it starts the executer.
                this.i_IsbkWkExecuterRun = true;
                l_msExcept.NtLogOut(1, "End <---");
            }
            return result;
        }

        #region[background Controller]
        /// <summary>
        /// Runs on a worker thread. It checks the network, starts the executer, then keeps
        /// reporting progress until the flag is cleared. Errors are logged or shown here and never
        /// reach e.Error.
        /// </summary>
        private void bkWkWaitter_DoWork(System.Object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            MiwsException l_msExcept = new MiwsException(this.i_className + "(bkWkWaitter_DoWork)");
            try
            {
                l_msExcept.NtLogOut(1, "Start--->");
                // With no network, the warning is thrown and caught below. The executer never
                // starts, but the completion handler still runs and forces the next page.
                if (!WinNetworkCtrl.IsNetworkAvailable())
                {
                    l_msExcept.SetParameter(MiwsException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WCOM:003"));
                    throw l_msExcept;
                }

                // The flag and the counter are reset here so that a later run of the page starts
                // from 0 with the loop enabled.
                this.i_IsbkWkExecuterRun = true;
                this.i_processCounter = 0;
                if (this.i_comMethod == null)
                {
                    this.i_comMethod = new ComWebMethod();
                }
                // The web method instance is fetched before the executer starts, so the licence
                // helpers find it already set.
                this.i_webMethod = this.i_comMethod.GetEllerenInstance();
                #region[execute processing start]
                i_BkWkExecuter.RunWorkerAsync();
                #endregion
                // The loop ends only when bkWkExecuter_RunWorkerCompleted clears the flag. If the
                // executer never completes, this loop does not end.
                while (this.i_IsbkWkExecuterRun)
                {
                    // Reports 1 to 90 at one step per 50 ms pass, which is about 4.5 s, then holds
                    // at 90. Counters from 91 to 99 are never reported. Once the counter is 100,
                    // 100 is reported on every pass until the flag is cleared, which is about one
                    // second later.
                    if (this.i_processCounter < 90)
                    {
                        this.i_processCounter++;
                        this.i_BkWkWaitter.ReportProgress(this.i_processCounter);
                    }
                    else if (this.i_processCounter == 100)
                    {
                        this.i_BkWkWaitter.ReportProgress(this.i_processCounter);
                    }
                    // Gives queued messages a chance to run between passes; the 50 ms sleep sets
                    // the pace of the progress bar.
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
            }
            catch (MiwsException l_mex)
            {
                l_mex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                l_msExcept.SetParameter(ex.Message);
                l_msExcept.NtErrOutWithDialog();
            }
            finally
            {
                l_msExcept.NtLogOut(1, "End <---");
            }
        }
        //------------------------------------
        private void bkWkWaitter_ProgressChanged(System.Object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            int progress;
            MiwsException l_msExcept = new MiwsException(this.i_className + "(bkWkWaitter_ProgressChanged)");
            try
            {
                // Caps the value at 100 before passing it to the panel; the waiter only reports 1
                // to 90 and 100.
                progress = e.ProgressPercentage;
                if (progress > 100)
                {
                    progress = 100;
                }
                ((WzdPanelPageProgress)objUserControl).setProgressValue(progress);

            }
            catch (MiwsException l_mex)
            {
                l_mex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                l_msExcept.SetParameter(ex.Message);
                l_msExcept.NtErrOutWithDialog();
            }
        }
        //------------------------------------
        private void bkWkWaitter_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Runs after the waiter's DoWork returns, whether the licence work succeeded or the
            // network check failed.
            MiwsException l_msExcept = new MiwsException(this.i_className + "(bkWkWaitter_RunWorkerCompleted)");
            try
            {
                l_msExcept.NtLogOut(1, "Start--->");
                //---
            }
            catch (MiwsException l_mex)
            {
                l_mex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                l_msExcept.SetParameter(ex.Message);
                l_msExcept.NtErrOutWithDialog();
            }
            finally
            {
                #region[force next event]
                // Placed in finally so the wizard always moves on, even if logging throws; the
                // outcome is read from FinishPanelPageMode and the other ActionInfoLicense values.
                InstanceMainForm.WzdMainFormInterrupt.doNextEvent();
                #endregion
                l_msExcept.NtLogOut(1, "End <---");
            }
        }
        //------------------------------------
        private void bkWkExecuter_DoWork(System.Object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs the licence check, and authentication when needed, on the executer thread. Any
            // failure sets FinishPanelPageMode to error and is shown through MiwsException.
            MiwsException l_msExcept = new MiwsException(this.i_className + "(bkWkExecuter_DoWork)");
            try
            {
                l_msExcept.NtLogOut(1, "Start--->");
                //---
                if (this.i_AuthLicense != null)
                {

                    // The parameters all come from the shared ActionInfoLicense instance, so the
                    // earlier wizard pages must have filled in the version, product code, PC ID,
                    // serial key and locale.
                    LicenseParam lp = new LicenseParam();
                    lp.ProductVersion = ActionInfoLicense.Instance.regRIPVersion;
                    lp.ProductCode = ActionInfoLicense.Instance.regProductCode;
                    lp.PcID = ActionInfoLicense.Instance.PcID;
                    lp.SerialKey = ActionInfoLicense.Instance.Serialkey;
                    lp.Locale = ActionInfoLicense.Instance.LocaleID;
                    // CheckLicense fills BootFlag and LicenseState on the same parameter object,
                    // and the next test reads them.
                    this.i_AuthLicense.CheckLicense(lp);
                    // Auth runs only when BootFlag is not "0" and the state is not the demo
                    // status. Otherwise FinishPanelPageMode is left as it was.
                    if (lp.BootFlag != "0" && lp.LicenseState != AbComConst.LICENSE_STATUS_DEMO.ToString())
                    {
                        this.i_AuthLicense.Auth(lp);      
                        ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_NORMAL;
                    }
                }
            }
            catch (MiwsException l_mex)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                l_mex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                l_msExcept.SetParameter(ex.Message);
                l_msExcept.NtErrOutWithDialog();
            }
            finally
            {
                // In finally, so every run takes at least 5 s; by then the waiter has usually
                // reached 90, and the bar then jumps to 100.
                System.Threading.Thread.Sleep(5000);
                l_msExcept.NtLogOut(1, "End <---");
            }
        }
        //------------------------------------
        private void bkWkExecuter_ProgressChanged(System.Object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // Nothing calls ReportProgress on the executer, so this handler body does nothing
            // beyond creating the logging object.
            MiwsException l_msExcept = new MiwsException(this.i_className + "(bkWkExecuter_ProgressChanged)");

        }
        //------------------------------------
        private void bkWkExecuter_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            MiwsException l_msExcept = new MiwsException(this.i_className + "(bkWkExecuter_RunWorkerCompleted)");
            try
            {
                // Setting 100 lets the waiter report a full bar; the one-second sleep keeps it
                // shown for a moment before the flag is cleared.
                l_msExcept.NtLogOut(1, "Start--->");
                //---
                this.i_processCounter = 100;
                System.Threading.Thread.Sleep(1000);
            }
            catch (MiwsException l_mex)
            {
                l_mex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                l_msExcept.SetParameter(ex.Message);
                l_msExcept.NtErrOutWithDialog();
            }
            finally
            {
                // Cleared in finally so the waiter's loop always ends, even if the steps above
                // throw.
                this.i_IsbkWkExecuterRun = false;
                l_msExcept.NtLogOut(1, "End <---");
            }
        }
        #endregion

        #region[Execute]
        //------------------------------------
        private bool checkLicenseKind( string pr_codeSerialkey, string pr_codelocaleID, out string pr_bootFlag, out string pr_serialkeyExpityDate )
        {
            // Asks the service for the licence kind and decodes the replies. It checks the product
            // number, sets the ActionInfoLicense flags from the state key, and stores the
            // parameters in encoded form. It returns true only when the decoded boot flag is not
            // "0".
            bool result = false;
            string l_eventMessage;
            string l_codeProductNoEVT = null;
            string l_codeLicenseState = null;
            string l_encodeLicenseStateMessageKey = null;
            string l_encodeSerialkeyLimitDate = null;
            string l_codeBootExe = null;
            string l_codeErrMessageKey = null;

            string l_codeProductVersion = null;
            string l_codeProductNo = null;
            string l_codeSerialkey = null;
            string l_codeLocale = null;
            string l_codePcID = null;
            // Starts as "0", so a null licence state counts as the "0" case below; it is copied to
            // the out parameter in finally, so every path assigns it.
            string l_bootFlag = "0";
            string l_decodeLicenseStateMessageKey= null;
            string l_decodeSerialkeyLimitDate = null;
            string l_decodeErrMessageKey = null;
            string l_decodeGetLicenseKind = null;
            // Stays null unless the service returned a limit date; callers use null to mean there
            // is no expiry value.
            pr_serialkeyExpityDate = null;

            MiwsException l_msExcept = new MiwsException(this.i_className + "(checkLicenseKind)");
            try
            {

                l_msExcept.NtLogOut(1, "Start--->");
                //---
                #region[Check Network Enable]
                if (!WinNetworkCtrl.IsNetworkAvailable())
                {
                    l_msExcept.SetParameter(MiwsException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WCOM:003"));
                    throw l_msExcept;
                }
                #endregion
                #region[Call MiWs(License)]
                // The service's return value is the encoded licence kind; the other results come
                // back as out values, and any of them may be null.
                l_codeBootExe = this.i_webMethod.getLicenseKind(pr_codeSerialkey, pr_codelocaleID,
                    out l_codeProductNo, out l_encodeSerialkeyLimitDate, out l_codeLicenseState,
                    out l_encodeLicenseStateMessageKey, out l_codeErrMessageKey);

                #region[code decode]
                // Each reply is converted with CodeString(false, ...) only when present; a missing
                // reply leaves its decoded variable null.
                if (l_codeLicenseState != null)
                {
                    // The boot flag comes from the licence state field, not from the return value.
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, l_codeLicenseState, out l_bootFlag);
                }
                if (l_codeProductNo != null)
                {
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, l_codeProductNo, out l_codeProductNoEVT);
                }
                if (l_encodeLicenseStateMessageKey != null)
                {
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, l_encodeLicenseStateMessageKey, out l_decodeLicenseStateMessageKey);
                }
                if (l_encodeSerialkeyLimitDate != null)
                {
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, l_encodeSerialkeyLimitDate, out l_decodeSerialkeyLimitDate);
                }
                if (l_codeErrMessageKey != null)
                {
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, l_codeErrMessageKey, out l_decodeErrMessageKey);
                }
                if (l_codeBootExe != null)
                {
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, l_codeBootExe, out l_decodeGetLicenseKind);
                }
                #endregion
                #region[product no check]
                // Runs only when the service returned a product number. A mismatch with the
                // registered code asks for a new serial key and throws, so the parameters below
                // are not stored.
                if ((l_codeProductNo != null) && (ActionInfoLicense.Instance.regProductCode != l_codeProductNoEVT))
                {
                    ActionInfoLicense.Instance.IsReInputSerialkey = true;
                    l_msExcept.SetParameter(MiwsException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WLISE:010"));
                    throw l_msExcept;
                }
                #endregion
                // In this branch result stays false. The state key decides the flags: "B001" and
                // the fallback set the kind to "1" and IsExpires true, "B005" sets IsExpires
                // false, and "A006"/"A001" throw.
                if (l_bootFlag == "0")
                {
                    l_eventMessage = l_decodeErrMessageKey + "[" + l_decodeLicenseStateMessageKey + "]";
                    // The warning is shown but not thrown, so the method goes on to store the
                    // parameters.
                    if (l_decodeLicenseStateMessageKey == "B001")
                    {//期限切れ
                        l_decodeGetLicenseKind = "1";
                        ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_TRUE;
                        l_msExcept.SetParameter(MiwsException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WLISE:005"));
                        l_msExcept.NtOutwithMode();
                    }
                    else if (l_decodeLicenseStateMessageKey == "B005")
                    {//利用あがり
                        // Only this key sets IsExpires to false, and it leaves the licence kind as
                        // the service returned it.
                        ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_FALSE;
                        ActionInfoLicense.Instance.IsReInputSerialkey = true;
                    }
                    else if ((l_decodeLicenseStateMessageKey == "A006") || (l_decodeLicenseStateMessageKey == "A001"))
                    {
                        // These two keys are the only ones in this branch that throw, which stops
                        // the method before anything is stored.
                        ActionInfoLicense.Instance.IsReInputSerialkey = true;
                        l_msExcept.SetParameter(MiwsException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WLISE:011"));
                        throw l_msExcept;
                    }
                    else
                    {
                        // This key only adds a warning; it then takes the same fallback as any
                        // unknown key.
                        if (l_decodeLicenseStateMessageKey == "B004")
                        {//MC無料体験
                            l_msExcept.SetParameter(MiwsException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WLISE:008"));
                            l_msExcept.NtOutwithMode();
                        }
                        // Forcing kind "1" makes the stored auth mode the none status, not demo.
                        l_decodeGetLicenseKind = "1";
                        ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_TRUE;
                        ActionInfoLicense.Instance.IsReInputSerialkey = true;
                    }
                    l_msExcept.NtLogOut(1, l_eventMessage);
                }
                else
                {
                    // A non-"0" boot flag is the only path that returns true.
                    ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_TRUE;
                    result = true;
                }
                #region[regist license param]
                // Each value is encoded with CodeString(true, CODE_FLG3_PARAM, ...) and written to
                // both propCopyCat and propRipPrn, but only when the result is non-empty, so an
                // empty result keeps the earlier stored value.
                string l_codeData = null;
                //---version
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.regRIPVersion, out l_codeData);
                if ((l_codeData != null) && (!l_codeData.Equals("")))
                {
                    PropResource.propCopyCat.propRipVersion = l_codeData;
                    PropResource.propRipPrn.propRipVersion = l_codeData;
                }
                //---productCode------
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, l_codeProductNoEVT, out l_codeProductVersion);
                if ((l_codeProductVersion != null) && (!l_codeProductVersion.Equals("")))
                {
                    PropResource.propCopyCat.propProductNo = l_codeProductVersion;
                    PropResource.propRipPrn.propProductNo = l_codeProductVersion;
                }
                //---serialKey
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.Serialkey, out l_codeSerialkey);
                if ((l_codeSerialkey != null) && (!l_codeSerialkey.Equals("")))
                {
                    PropResource.propCopyCat.propSerialKey = l_codeSerialkey;
                    PropResource.propRipPrn.propSerialKey = l_codeSerialkey;
                }
                //---localeId
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.LocaleID, out l_codeLocale);
                if ((l_codeLocale != null) && (!l_codeLocale.Equals("")))
                {
                    PropResource.propCopyCat.propLocaleID = l_codeLocale;
                    PropResource.propRipPrn.propLocaleID = l_codeLocale;
                }

                //---pcId
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.PcID, out l_codePcID);
                if ((l_codePcID != null) && (!l_codePcID.Equals("")))
                {
                    PropResource.propCopyCat.propPcID = l_codePcID;
                    PropResource.propRipPrn.propPcID = l_codePcID;
                }
                //---authMode
                string l_authMode = "0";
                // Kind "0" maps to demo; any other value, null included, maps to none. The
                // variable named for the product version is reused here to hold the encoded auth
                // mode.
                if (l_decodeGetLicenseKind == "0")
                {
                    l_authMode = AbComConst.LICENSE_STATUS_DEMO.ToString();
                }
                else
                {
                    l_authMode = AbComConst.LICENSE_STATUS_NONE.ToString();
                }
                // Unlike the fields above, the auth mode is written without an empty check, and
                // only to propCopyCat.
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, l_authMode, out l_codeProductVersion);
                PropResource.propCopyCat.propAuthMode = l_codeProductVersion;
                #endregion
                #region[regist serialkeyExpityDate]
                // The decoded date is returned through the out parameter; processAuthLicense takes
                // an expiry value of this kind.
                if (l_decodeSerialkeyLimitDate != null)
                {
                    //---serialKeyExpityDate
                    pr_serialkeyExpityDate = l_decodeSerialkeyLimitDate;
                }
                #endregion
                #endregion
            }
            catch (MiwsException l_mex)
            {
                // Only MiwsException paths set the error finish mode here; a general exception is
                // shown in a dialog but leaves the mode as it was.
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                l_mex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                l_msExcept.SetParameter(ex.Message);
                l_msExcept.NtErrOutWithDialog();
            }
            finally
            {
                // Assigned in finally so the out parameter is set even when an exception was
                // thrown; in that case it holds the value reached so far.
                pr_bootFlag = l_bootFlag;
                l_msExcept.NtLogOut(1, "End <---");
            }
            return result;
        }
        //------------------------------------
        private bool processAuthLicense(  string pr_codeSerialkey, string pr_codelocaleID, string pr_serialkeyExpityDate )
        {
            // Sends the encoded PC ID with the serial key for authentication. In MPM mode it also
            // syncs the user ID and media count with the registry and the server. It stores the OK
            // status or the error status and returns true unless an exception was thrown.
            bool result = false;
            string l_eventMessage;
            string l_pcID = null;                                   //PC Name
            string l_imputAthLicense = null;                        //AthLicense Return
            string l_codeErrMessageKey = null;                      //エラーメッセージID
            string l_encodeLicenseStateMessageKey = null;           //ライセンス状態管理用メッセージID
            string l_encodeAuthenticationDate = null;               //認証日

            string l_codeEncodeData = null;
            string l_decodeEventMessage = null;
            string l_decodeLicenseStateMessageKey = null;
            string l_decodeAuthenticationDate = null;
            string l_decodeCancelKey = null;

            MiwsException l_msExcept = new MiwsException(this.i_className + "(processAuthLicense)");

            try
            {
                l_msExcept.NtLogOut(1, "Start--->");
                //---           
                #region[PC Name]
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, ActionInfoLicense.Instance.PcID, out l_pcID);
                #endregion
                #region[Check Network Enable]
                // The PC ID is already encoded at this point; the network check throws a warning
                // before any service call.
                if (!WinNetworkCtrl.IsNetworkAvailable())
                {
                    l_msExcept.SetParameter(MiwsException.OUT_MODE_WARNDIALG, PropLocalize.propMessage.getString("WCOM:003"));
                    throw l_msExcept;
                }
                #endregion
                #region[Call MIWS(AthLicense)]
                // The return value is the encoded cancel key; together with the authentication
                // date it decides success below.
                l_imputAthLicense = this.i_webMethod.athLicense(pr_codeSerialkey, l_pcID, pr_codelocaleID,
                        out l_encodeAuthenticationDate, out l_encodeLicenseStateMessageKey, out l_codeErrMessageKey);

                // As in checkLicenseKind, each reply is converted only when non-null, so missing
                // values stay null.
                if (l_encodeAuthenticationDate != null)
                {
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, l_encodeAuthenticationDate, out l_decodeAuthenticationDate);
                }
                if (l_encodeLicenseStateMessageKey != null)
                {
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, l_encodeLicenseStateMessageKey, out l_decodeLicenseStateMessageKey);
                }
                if (l_codeErrMessageKey != null)
                {
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, l_codeErrMessageKey, out l_decodeEventMessage);
                }
                if (l_imputAthLicense != null)
                {
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG1_NW, l_imputAthLicense, out l_decodeCancelKey);
                }

                #region[MPM ライセンスモードのとき]
                // Only in MPM licence mode are the media count and user ID fetched and synced; the
                // out message keys from these calls overwrite the earlier ones.
                if (InitData.Instance.ModeMiws == AbComConst.MODE_MPM_LICENSE)
                {
                    int l_mediaCount = 0;
                    // result2 is the service's return value and is used as the server's media
                    // count; l_mediaCount is added to the user ID.
                    int result2 = this.i_webMethod.getMediaCountAndBrokenCount(pr_codeSerialkey, out l_mediaCount, out l_codeErrMessageKey, out l_encodeLicenseStateMessageKey);
                    string l_imputSearchUserIdFromSerial = this.i_webMethod.searchUserIdFromSerial(pr_codeSerialkey, out l_codeErrMessageKey, out l_encodeLicenseStateMessageKey);
                    // With an empty or null user ID nothing is written to the registry.
                    if (!String.IsNullOrEmpty(l_imputSearchUserIdFromSerial))
                    {
                        // A non-numeric reply throws FormatException, which the general catch
                        // below reports.
                        int l_intUserId = Convert.ToInt32(l_imputSearchUserIdFromSerial);
                        // For example, user ID "12" and media count 3 give 15, which is formatted
                        // as "00015" and encoded with CODE_FLG2_KEY before the registry write.
                        l_intUserId = l_intUserId + l_mediaCount;
                        CodeCtrl.CodeString(true, AbComConst.CODE_FLG2_KEY, l_intUserId.ToString("00000"), out l_imputSearchUserIdFromSerial);
                        // A failed registry write throws an error dialog, so authentication stops
                        // before anything is stored.
                        if (NtComDllCtrl.SetSzEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegRLP, AbComConst.REG_KEY_USERID, l_imputSearchUserIdFromSerial) != AbComConst.NT_SUCCESS)
                        {
                            l_eventMessage = PropLocalize.propMessage.getString("ELISE:002");
                            l_msExcept.SetParameter(MiwsException.OUT_MODE_ERRDIALG, l_eventMessage);
                            throw l_msExcept;
                        }
                    }
                    int l_localMediaCount = 0;
                    uint? retMediaCount;
                    // A null result counts as a local count of 0.
                    retMediaCount = ActionLicense.GetLocalMediaCnt();

                    if (retMediaCount.HasValue)
                    {
                        l_localMediaCount = ((int)retMediaCount);
                    }
                    // The higher count wins. For example, server 5 and local 3 writes 5 to the
                    // registry as a DWORD, while server 2 and local 4 sends the encoded "4" to the
                    // server.
                    if (result2 >= l_localMediaCount)
                    {
                        //---
                        if (NtComDllCtrl.SetDWordEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegRLP, AbComConst.REG_KEY_MEDIACNT, (uint)result2) != AbComConst.NT_SUCCESS)
                        {
                            l_eventMessage = PropLocalize.propMessage.getString("ELISE:002");
                            l_msExcept.SetParameter(MiwsException.OUT_MODE_ERRDIALG, l_eventMessage);
                            throw l_msExcept;
                        }
                    }
                    else
                    {
                        // The setMediaCount result and its out values are not checked.
                        string l_mediaCount_s = null;
                        CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, retMediaCount.ToString(), out l_mediaCount_s);
                        int result3 = this.i_webMethod.setMediaCount(pr_codeSerialkey, l_mediaCount_s, out l_codeErrMessageKey, out l_encodeLicenseStateMessageKey);
                    }
                }
                #endregion

                // Authentication counts as failed when either the cancel key or the date is
                // missing; the warning is chosen by state key, with "WLISE:007" for any other key.
                if ((l_decodeCancelKey == null) || (l_decodeAuthenticationDate == null))
                {
                    if (l_decodeLicenseStateMessageKey == "B001")
                    {//期限切れ
                        l_eventMessage = PropLocalize.propMessage.getString("WLISE:005");
                    }
                    else if (l_decodeLicenseStateMessageKey == "B007")
                    {//シリアルキー上限
                        l_eventMessage = PropLocalize.propMessage.getString("WLISE:006");
                    }
                    else
                    {
                        l_eventMessage = PropLocalize.propMessage.getString("WLISE:007");
                    }
                    // The warning is shown but not thrown, so the method still returns true after
                    // storing the error status.
                    l_msExcept.SetParameter(MiwsException.OUT_MODE_WARNDIALG, l_eventMessage);
                    l_msExcept.NtOutwithMode();
                    #region[regist license param]
                    //---authMode
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, AbComConst.LICENSE_STATUS_ERR.ToString(), out l_eventMessage);
                    // Stores the encoded error status in propCopyCat; when an expiry was passed
                    // in, it also writes the encoded fixed string "00010101" as the expiry.
                    PropResource.propCopyCat.propAuthMode = l_eventMessage;
                    if (pr_serialkeyExpityDate != null)
                    {
                        //---expityDate
                        CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, "00010101", out l_eventMessage);
                        PropResource.propCopyCat.propExpityDate = l_eventMessage;
                    }
                    #endregion
                }
                else
                {
                    // On success it stores the OK status and the authentication date. The cancel
                    // key also goes to propRipCut. Each value is written only when its encoding is
                    // non-empty.
                    l_codeEncodeData = null;
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, AbComConst.LICENSE_STATUS_OK.ToString(), out l_codeEncodeData);
                    if ((l_codeEncodeData != null) && (!l_codeEncodeData.Equals("")))
                    {
                        PropResource.propCopyCat.propAuthMode = l_codeEncodeData;
                    }
                    l_codeEncodeData = null;
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, l_decodeAuthenticationDate, out l_codeEncodeData);
                    if ((l_codeEncodeData != null) && (!l_codeEncodeData.Equals("")))
                    {
                        PropResource.propCopyCat.propAuthDate = l_codeEncodeData;
                        PropResource.propRipPrn.propAuthDate = l_codeEncodeData;
                    }
                    l_codeEncodeData = null;
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, l_decodeCancelKey, out l_codeEncodeData);
                    if ((l_codeEncodeData != null) && (!l_codeEncodeData.Equals("")))
                    {
                        PropResource.propCopyCat.propCancelKey = l_codeEncodeData;
                        PropResource.propRipPrn.propCancelKey = l_codeEncodeData;
                        PropResource.propRipCut.propCancelKey = l_codeEncodeData;
                    }
                    // A passed-in expiry is encoded and stored. Without one, the default resource
                    // expiry is copied, and the usage date is always reset to its default.
                    if (pr_serialkeyExpityDate != null)
                    {
                        //---expityDate
                        l_eventMessage = "";
                        CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, pr_serialkeyExpityDate, out l_eventMessage);
                        PropResource.propCopyCat.propExpityDate = l_eventMessage;
                    }
                    else
                    {
                        PropResource.propCopyCat.propExpityDate = PropResource.propResourceDef.propExpityDate;
                    }
                    PropResource.propCopyCat.propUsageDate = PropResource.propResourceDef.propUsageDate;
                    ActionInfoLicense.Instance.IsExpires = ActionInfoLicense.EXPIRES_TRUE;
                }
                // Reached on both the success and the failure branch, so true means no exception,
                // not a successful authentication.
                result = true;
                #endregion
            }
            catch (MiwsException l_mex)
            {
                // Both catch paths set the error finish mode here, so the next wizard page can
                // detect the failure.
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                l_mex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                l_msExcept.SetParameter(ex.Message);
                l_msExcept.NtErrOutWithDialog();
            }
            finally
            {
                l_msExcept.NtLogOut(1, "End <---");
            }

            return result;
        }
        #endregion
    }
}
