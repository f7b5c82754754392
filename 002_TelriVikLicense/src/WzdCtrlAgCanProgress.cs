/*
 * Runs the progress step of the agency cancellation wizard, with no input from the user.
 * initPanelPage builds two BackgroundWorkers, and preProcessing starts the waiter. The waiter
 * starts the executor and moves the progress bar while the executor works. The executor reads
 * license values from PropResource.propCopyCat and converts each of them twice through
 * CodeCtrl.CodeString. It writes the results into the XmlParamAgencyCancel held by
 * ActionInfoLicense, saves it, and then resets license properties to their propResourceDef
 * defaults. The two workers share i_processCounter and i_IsbkWkExecuterRun, and the executor's
 * completion ends the waiter loop.
 */
using System;
using System.Linq;
using BelroRa;
using EllerenException = NorreRa.MiwsExcept.MiwsException;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using NorreRa.Localize;
using NorreRa.Code;
using NorreRa.Initialize;
using NorreRa.ComConst;
using NorreRa.Properties.Resource;

namespace TelriVik.License
{
    /// <summary>
    /// Page 5 of the wizard, with page 6 next; every button is disabled and hidden because the page
    /// advances by itself.
    /// </summary>
    class WzdCtrlAgCanProgress : AbWzdCtrl
    {
        /// <summary>
        /// Drives the progress bar and starts i_BkWkExecuter itself; its completion handler
        /// triggers the page change.
        /// </summary>
        private BackgroundWorker i_BkWkWaitter;
        /// <summary>
        /// Does the cancellation work; its completion handler is what stops the waiter loop.
        /// </summary>
        private BackgroundWorker i_BkWkExecuter;
        /// <summary>
        /// Shared by both workers: the waiter raises it to at most 90, and only the executor's
        /// completion handler sets it to 100.
        /// </summary>
        private int i_processCounter;
        private string i_className = "WzdCtrlAgCanProgress";
        /// <summary>
        /// Keeps the waiter loop running; set to true at the start of each waiter run and cleared
        /// in the executor's completion handler.
        /// </summary>
        private bool i_IsbkWkExecuterRun = true;

        public WzdCtrlAgCanProgress()
        {
            // postProcessing passes wzdPnlPangeNextNo on as the next page, so 6 is where the
            // wizard goes after this page.
            wzdPnlPangeNextNo = 6;
            wzdPnlPageNo = 5;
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

        #region PROTECTED_METHOD
        /// <summary>
        /// パネルページを生成する。
        /// </summary>
        /// <returns>true：成功　false：失敗</returns>
        protected override bool createPanelPage()
        {
            bool bRet = false;
            // If building the panel throws, the error dialog is shown, the method returns false
            // and objUserControl is not assigned.
            EllerenException mwex = new EllerenException(i_className + "(createPanelPage)");
            try
            {
                mwex.NtLogOut(1, "Start--->");
                // initPanelPage and the progress handler cast objUserControl to
                // WzdPanelPageProgress, so this must run before them.
                objUserControl = new WzdPanelPageProgress();
                bRet = true;
            }
            catch (EllerenException mwe)
            {
                mwe.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mwex.SetParameter(ex.Message);
                mwex.NtErrOutWithDialog();
            }
            finally
            {
                mwex.NtLogOut(1, "End <---");
            }
            return bRet;
        }

        /// <summary>
        /// パネルページを初期化する。
        /// </summary>
        /// <returns>true：成功　false：失敗</returns>
        protected override bool initPanelPage()
        {
            bool bRet = false;
            WzdPanelPageProgress wzdPnlPageProgress = null;
            EllerenException mwex = new EllerenException(i_className + "(initPanelPage)");
            try
            {
                mwex.NtLogOut(1, "Start--->");

                // The workers are built here and not in the constructor, so preProcessing called
                // before this method hits a null i_BkWkWaitter; the general catch reports it and
                // preProcessing returns false.
                i_BkWkWaitter = new BackgroundWorker();
                // Without this, the ReportProgress calls in the waiter loop would throw
                // InvalidOperationException.
                i_BkWkWaitter.WorkerReportsProgress = true;
                i_BkWkWaitter.DoWork += new DoWorkEventHandler(bkWkWaitter_DoWork);
                i_BkWkWaitter.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bkWkWaitter_RunWorkerCompleted);
                i_BkWkWaitter.ProgressChanged += new ProgressChangedEventHandler(bkWkWaitter_ProgressChanged);

                i_BkWkExecuter = new BackgroundWorker();
                i_BkWkExecuter.WorkerReportsProgress = true;
                i_BkWkExecuter.DoWork += new DoWorkEventHandler(bkWkExecuter_DoWork);
                i_BkWkExecuter.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bkWkExecuter_RunWorkerCompleted);
                i_BkWkExecuter.ProgressChanged += new ProgressChangedEventHandler(bkWkExecuter_ProgressChanged);

                // Only the status label is set here; the bar value changes later through
                // bkWkWaitter_ProgressChanged.
                wzdPnlPageProgress = (WzdPanelPageProgress)objUserControl;
                wzdPnlPageProgress.localizeLbStatus(PropLocalize.propLiteral.getString("CAN_AgProgress1"));
                bRet = true;
            }
            catch (EllerenException mwe)
            {
                mwe.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mwex.SetParameter(ex.Message);
                mwex.NtErrOutWithDialog();
            }
            finally
            {
                mwex.NtLogOut(1, "End <---");
            }
            return bRet;
        }

        /// <summary>
        /// 後処理
        /// </summary>
        /// <returns>true：成功　false：失敗</returns>
        public override bool postProcessing()
        {
            bool bRet = true;

            EllerenException mwex = new EllerenException(i_className + "(postProcessing)");
            try
            {
                mwex.NtLogOut(1, "Start--->");
                // Passes on page 6 whether the executor succeeded or failed; that outcome is kept
                // separately in FinishPanelPageMode.
                propNextPanelPageNo = wzdPnlPangeNextNo;
                bRet = true;
            }
            catch (EllerenException mwe)
            {
                mwe.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mwex.SetParameter(ex.Message);
                mwex.NtErrOutWithDialog();
            }
            finally
            {
                mwex.NtLogOut(1, "End <---");
            }
            return bRet;
        }

        /// <summary>
        /// 前処理
        /// </summary>
        /// <returns>true：成功　false：失敗</returns>
        public override bool preProcessing()
        {
            bool bRet = false;

            EllerenException mwex = new EllerenException(i_className + "(preProcessing)");
            try
            {
                mwex.NtLogOut(1, "Start--->");
                // Returns at once; the page change comes later from
                // bkWkWaitter_RunWorkerCompleted.
                i_BkWkWaitter.RunWorkerAsync();
                bRet = true;
            }
            catch (EllerenException mwe)
            {
                mwe.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mwex.SetParameter(ex.Message);
                mwex.NtErrOutWithDialog();
            }
            finally
            {
                mwex.NtLogOut(1, "End <---");
            }
            return bRet;
        }

        private void bkWkWaitter_DoWork(object sender, DoWorkEventArgs e)
        {
            EllerenException mwex = new EllerenException(i_className + "(bkWkWaitter_DoWork)");

            try
            {
                mwex.NtLogOut(1, "Start--->");
                // Both shared values are reset before the executor starts, so a 100 or a cleared
                // flag left from an earlier run cannot end this loop at once.
                i_IsbkWkExecuterRun = true;
                i_processCounter = 0;
                i_BkWkExecuter.RunWorkerAsync();
                // The loop ends only when bkWkExecuter_RunWorkerCompleted clears the flag.
                while (i_IsbkWkExecuterRun)
                {
                    //プログレスバー
                    if (i_processCounter < 90)
                    {
                        // One step per pass, about 50 ms apart, so the bar reaches 90 after
                        // roughly 4.5 seconds and then holds there while the executor runs.
                        i_processCounter = i_processCounter + 1;
                        i_BkWkWaitter.ReportProgress(i_processCounter);
                    }
                    else
                    {
                        // Values 91 to 99 never occur, so nothing is reported while the counter
                        // sits at 90; 100 appears only after the executor's completion handler
                        // sets it.
                        if (100 == i_processCounter)
                        {
                            i_BkWkWaitter.ReportProgress(i_processCounter);
                        }
                    }
                    Application.DoEvents();

                    // Paces the loop; during the one-second sleep in the executor's completion
                    // handler, 100 is reported on every pass until the flag clears.
                    Thread.Sleep(50);
                }
            }
            catch (EllerenException mwe)
            {
                mwe.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mwex.SetParameter(ex.Message);
                mwex.NtErrOutWithDialog();
            }
            finally
            {
                mwex.NtLogOut(1, "End <---");
            }
        }

        private void bkWkWaitter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {            
            int iWork;
            EllerenException mwex = new EllerenException(i_className + "(bkWkWaitter_ProgressChanged)");

            try
            {
                // Caps the value at 100 before it reaches the progress control.
                iWork = e.ProgressPercentage;
                if (iWork > 100)
                {
                    iWork = 100;
                }
                ((WzdPanelPageProgress)objUserControl).setProgressValue(iWork);
            }
            catch (EllerenException mwe)
            {
                mwe.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mwex.SetParameter(ex.Message);
                mwex.NtErrOutWithDialog();
            }
        }

        private void bkWkWaitter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs once the waiter loop has ended; its finally block asks the main form to
            // advance, so the page changes on success and on failure alike.
            EllerenException mwex = new EllerenException(i_className + "(bkWkWaitter_RunWorkerCompleted)");
            try
            {
                mwex.NtLogOut(1, "Start--->");
            }
            catch (EllerenException mwe)
            {
                mwe.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mwex.SetParameter(ex.Message);
                mwex.NtErrOutWithDialog();
            }
            finally
            {
                //画面遷移
                BelroRa.InstanceMainForm.WzdMainFormInterrupt.doNextEvent();
                mwex.NtLogOut(1, "End <---");
            }
        }

        private void bkWkExecuter_DoWork(object sender, DoWorkEventArgs e)
        {
            string sSerialKey = null;
            string sPcID = null;
            string sLocaleID = null;
            string sAuthDate = null;
            string sCancelKey = null;
            string sRipVersion = null;
            string sProductNo = null;
            string sEncSerialKey = null;
            string sEncPcID = null;
            string sEncLocaleID = null;
            string sEncAuthDate = null;
            string sEncCancelKey = null;
            string sEncRipVersion = null;
            string sEncProductNo = null;
            // Starts empty rather than null because, outside MPM mode, it is written to MediaCnt
            // unchanged.
            string sMediaCntDecode = "";
            string sLicenseStatus;

            EllerenException mwex = new EllerenException(i_className + "(bkWkExecuter_DoWork)");
            try
            {
                // The values are read from propCopyCat before the reset further down overwrites
                // several of them; moving the reset earlier would put the defaults into the saved
                // XML.
                mwex.NtLogOut(1, "Start--->");                

                //Encode
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propSerialKey, out sSerialKey);
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propPcID, out sPcID);
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propLocaleID, out sLocaleID);
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propAuthDate, out sAuthDate);
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propCancelKey, out sCancelKey);
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propRipVersion, out sRipVersion);
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propProductNo, out sProductNo);


                uint? dsMediaCnt = null;

                // The media count is read only in MPM mode, and a missing value there is an error.
                // In other modes MediaCnt is written empty.
                if (AbComConst.MODE_MPM_LICENSE == InitData.Instance.ModeElleren)
                {
                    // A null result throws mwex, which the EllerenException handler below catches;
                    // that handler sets FINISH_MODE_ERROR, and nothing is saved or reset.
                    dsMediaCnt = ActionLicense.GetLocalMediaCnt();

                    if (!dsMediaCnt.HasValue)
                    {
                        mwex.SetParameter(EllerenException.OUT_MODE_ERROUT, "[ERROR] Faild to media count from registry.");
                        throw (mwex);
                    }
                }

                //NW‗Encode
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, sSerialKey, out sEncSerialKey);
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, sPcID, out sEncPcID);
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, sLocaleID, out sEncLocaleID);
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, sAuthDate, out sEncAuthDate);
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, sCancelKey, out sEncCancelKey);
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, sRipVersion, out sEncRipVersion);
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, sProductNo, out sEncProductNo);

                if (dsMediaCnt.HasValue)
                {
                    // dsMediaCnt.ToString() gives the plain number text before conversion; for
                    // example, 3 becomes "3".
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, dsMediaCnt.ToString(), out sMediaCntDecode);
                }

                //XmlParam‗Save
                ((NorreRa.XmlParam.License.XmlParamAgencyCancel)ActionInfoLicense.Instance.xmlParam).SerialKey = sEncSerialKey;
                ((NorreRa.XmlParam.License.XmlParamAgencyCancel)ActionInfoLicense.Instance.xmlParam).PcID = sEncPcID;
                ((NorreRa.XmlParam.License.XmlParamAgencyCancel)ActionInfoLicense.Instance.xmlParam).LocaleID = sEncLocaleID;
                ((NorreRa.XmlParam.License.XmlParamAgencyCancel)ActionInfoLicense.Instance.xmlParam).AuthDate = sEncAuthDate;
                ((NorreRa.XmlParam.License.XmlParamAgencyCancel)ActionInfoLicense.Instance.xmlParam).CancelKey = sEncCancelKey;
                ((NorreRa.XmlParam.License.XmlParamAgencyCancel)ActionInfoLicense.Instance.xmlParam).RipVersion = sEncRipVersion;
                ((NorreRa.XmlParam.License.XmlParamAgencyCancel)ActionInfoLicense.Instance.xmlParam).ProductCode = sEncProductNo;
                ((NorreRa.XmlParam.License.XmlParamAgencyCancel)ActionInfoLicense.Instance.xmlParam).MediaCnt = sMediaCntDecode;

                // Saves into the XmlParamAgencyCancel that WzdCtrlAgCanStart.postProcessing stored
                // with the user's file path. If xmlParam holds another type, the casts above
                // throw, and the general catch sets FINISH_MODE_ERROR.
                InitData.Instance.XmlParmIOInstance.SaveXmlParam(ActionInfoLicense.Instance.xmlParam, false);

                //Register‗Save
                CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, AbComConst.LICENSE_STATUS_NONE.ToString(), out sLicenseStatus);
                // The auth mode becomes the converted LICENSE_STATUS_NONE. The following
                // properties take their propResourceDef values, and each format version takes its
                // own resource's propMyFormatVersion.
                PropResource.propCopyCat.propAuthMode = sLicenseStatus;
                PropResource.propRipPrn.propAuthDate = PropResource.propResourceDef.propAuthDate;
                PropResource.propRipPrn.propPcID = PropResource.propResourceDef.propPcID;
                PropResource.propCopyCat.propPcID = PropResource.propResourceDef.propPcID;
                PropResource.propRipPrn.propCancelKey = PropResource.propResourceDef.propCancelKey;
                PropResource.propCopyCat.propCancelKey = PropResource.propResourceDef.propCancelKey;
                PropResource.propRipCut.propCancelKey = PropResource.propResourceDef.propCancelKey;
                PropResource.propRipPrn.propLocaleID = PropResource.propResourceDef.propLocaleID;
                PropResource.propCopyCat.propLocaleID = PropResource.propResourceDef.propLocaleID;
                PropResource.propRipPrn.propFormatVersion = PropResource.propRipPrn.propMyFormatVersion;
                PropResource.propCopyCat.propFormatVersion = PropResource.propCopyCat.propMyFormatVersion;
                PropResource.propRipCut.propFormatVersion = PropResource.propRipCut.propMyFormatVersion;

                // Serial keys are reset only when the start page's checkbox was ticked; that page
                // copied its state into isDeleteSerialkey.
                if (ActionInfoLicense.Instance.isDeleteSerialkey)
                {
                    PropResource.propRipPrn.propSerialKey = PropResource.propResourceDef.propSerialKey;
                    PropResource.propCopyCat.propSerialKey = PropResource.propResourceDef.propSerialKey;
                }

                // Dates are reset in MPM and CAMLINK2 modes; in other modes they are reset only
                // when the expiry date differs from its default, so an untouched default stays as
                // it is.
                if ((AbComConst.MODE_MPM_LICENSE == InitData.Instance.ModeElleren)
                    || (AbComConst.MODE_CAMLINK2_LICENSE == InitData.Instance.ModeElleren)
                    || (PropResource.propCopyCat.propExpityDate != PropResource.propResourceDef.propExpityDate))
                {
                    // Converted with the same flag as the auth mode above, and the one result is
                    // used for both the expiry and the usage date.
                    string expityWork = "00010101";
                    String BaseZenravikDate = null;
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, expityWork, out BaseZenravikDate);
                    PropResource.propCopyCat.propExpityDate = BaseZenravikDate;
                    PropResource.propCopyCat.propUsageDate = BaseZenravikDate;
                }

                // Set last, so an exception at any earlier step leaves the error mode set by the
                // catch blocks instead.
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_NORMAL;
            }
            catch (EllerenException mwe)
            {
                mwe.NtOutwithMode();
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
            }
            catch (Exception ex)
            {
                mwex.SetParameter(ex.Message);
                mwex.NtErrOutWithDialog();
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
            }
            finally
            {
                // Runs on success and on failure; since the waiter gains 1 per 50 ms, these five
                // seconds exceed the roughly 4.5 seconds the bar needs to reach 90.
                Thread.Sleep(5000);
                mwex.NtLogOut(1, "End <---");
            }
        }

        private void bkWkExecuter_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            EllerenException mwex = new EllerenException(i_className + "(bkWkExecuter_ProgressChanged)");
        }

        private void bkWkExecuter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            EllerenException mwex = new EllerenException(i_className + "(bkWkExecuter_RunWorkerCompleted)");
            try
            {
                mwex.NtLogOut(1, "Start--->");
                // Setting 100 before clearing the flag lets the waiter report 100 during the
                // one-second sleep; clearing the flag in finally ends the waiter loop even if an
                // earlier step throws.
                i_processCounter = 100;
                Thread.Sleep(1000);
            }
            catch (EllerenException mwe)
            {
                mwe.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mwex.SetParameter(ex.Message);
                mwex.NtErrOutWithDialog();
            }
            finally
            {
                i_IsbkWkExecuterRun = false;
                mwex.NtLogOut(1, "End <---");
            }
        }

        #endregion PROTECTED_METHOD
    }
}
