/*
 * Runs the license wizard's background progress page, which shows a progress bar while the license
 * data is prepared and stored. preProcessing starts the waiter worker. The waiter starts the
 * executer and advances the bar until the executer's completion handler clears
 * i_IsbkWkExecuterRun. When the waiter completes, it tells the main form to move to the next page,
 * the finish page. The executer records success or failure in
 * ActionInfoLicense.FinishPanelPageMode, and the finish page reads that value to choose its
 * message. initPanelPage must run before preProcessing, because it creates both workers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using NorreRa.ComConst;
using BelroRa;
using NorreRa.Localize;
using NorreRa.MiwsExcept;
using NorreRa.XmlParam.License;
using NorreRa.Code;
using NorreRa.Properties.Resource;
using NorreRa.Initialize;

namespace TelriVik.License
{
    internal class WzdCtrlAgProgress : AbWzdCtrl
    {
        /// <summary>
        /// Drives the progress bar and moves the wizard on when it finishes.
        /// </summary>
        private BackgroundWorker i_BkWkWaitter;
        /// <summary>
        /// Does the license work. Its completion handler ends the waiter's loop.
        /// </summary>
        private BackgroundWorker i_BkWkExecuter;
        /// <summary>
        /// Written by both the waiter loop and the executer's completion handler. The waiter counts
        /// 0 to 90, and the handler sets it to 100 to mark the end.
        /// </summary>
        private int i_processCounter;
        private String i_className                      = "WzdCtrlAgProgress";
        /// <summary>
        /// Loop condition for the waiter. It is set false only in bkWkExecuter_RunWorkerCompleted.
        /// </summary>
        private Boolean i_IsbkWkExecuterRun             = true;
        public WzdCtrlAgProgress() : base()
        {
            // The next page is PAGE_NO_09, the finish page, and this page is PAGE_NO_07.
            wzdPnlPangeNextNo       = PanelFormNo.PAGE_NO_09;
            wzdPnlPageNo            = PanelFormNo.PAGE_NO_07;

            //バックグラウンド有りのページ
            isBackground            = true;

            //最終ページではない
            isLastPanel             = false;

            //押せるボタンはない
            isNextButton            = false;
            isBackButton            = false;
            isCancelButton          = false;

            //表示しない
            isNextBtnVisible        = false;
            isBackBtnVisible        = false;
            isCancelBtnVisible      = false;

            //Wizardコントロールのボタン名
            nameNextButton          = PropLocalize.propLiteral.getString("btnNext");
            nameBackButton          = PropLocalize.propLiteral.getString("btnBack");
            nameCancelButton        = PropLocalize.propLiteral.getString("btnCancel");

            isDisplayBackCtrl       = false;

        }
        protected override Boolean createPanelPage()
        {
            Boolean i_bRtn              = false;
            MiwsException   mex         = new MiwsException(i_className + "(createPanelPage)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                objUserControl      = new WzdPanelPageProgress();
                i_bRtn              = true;
            }
            catch (MiwsException miex)
            {
                miex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mex.SetParameter(ex.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                mex.NtLogOut(1, "End <---");
            }
            return i_bRtn;
        }
        protected override Boolean initPanelPage()
        {
            Boolean i_bRtn                      = false;
            WzdPanelPageProgress sbPanelPage    = null;
            MiwsException   mex                 = new MiwsException(i_className + "(initPanelPage)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                // Both workers are created here with their handlers attached. Progress reporting
                // is turned on because ReportProgress throws InvalidOperationException when
                // WorkerReportsProgress is false.
                i_BkWkWaitter = new BackgroundWorker();
                i_BkWkWaitter.WorkerReportsProgress = true;

                i_BkWkWaitter.DoWork += new DoWorkEventHandler(bkWkWaitter_DoWork);
                i_BkWkWaitter.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bkWkWaitter_RunWorkerCompleted);
                i_BkWkWaitter.ProgressChanged += new ProgressChangedEventHandler(bkWkWaitter_ProgressChanged);

                i_BkWkExecuter = new BackgroundWorker();
                i_BkWkExecuter.WorkerReportsProgress = true;

                i_BkWkExecuter.DoWork                   += new DoWorkEventHandler(bkWkExecuter_DoWork);
                i_BkWkExecuter.RunWorkerCompleted       += new RunWorkerCompletedEventHandler(bkWkExecuter_RunWorkerCompleted);
                i_BkWkExecuter.ProgressChanged          += new ProgressChangedEventHandler(bkWkExecuter_ProgressChanged);

                sbPanelPage = (WzdPanelPageProgress)objUserControl;
                // Sets the status label shown while the workers run.
                sbPanelPage.localizeLbStatus(PropLocalize.propLiteral.getString("AUTH_AgProgress1")); //ライセンスキーを取得中です。(Activation key)   
                                
                i_bRtn      = true;
            }
            catch (MiwsException miex)
            {
                miex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mex.SetParameter(ex.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                mex.NtLogOut(1, "End <---");
            }
            return i_bRtn;
        }
        public override Boolean postProcessing()
        {
            Boolean i_bRtn      = true;
            MiwsException   mex = new MiwsException(i_className + "(postProcessing)");
            try
            {
                mex.NtLogOut(1, "Start--->");


                // Only records the finish page as next. The actual move to it is triggered by
                // doNextEvent when the waiter completes.
                base.propNextPanelPageNo        = wzdPnlPangeNextNo;
                i_bRtn  = true;
            }
            catch (MiwsException miex)
            {
                miex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mex.SetParameter(ex.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                mex.NtLogOut(1, "End <---");
            }
            return i_bRtn;
        }

        public override Boolean preProcessing()
        {
            Boolean i_bRtn      = false;
            MiwsException   mex = new MiwsException(i_className + "(preProcessing)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                // Starts only the waiter; the waiter starts the executer itself, so the two always
                // run in that order.
                i_BkWkWaitter.RunWorkerAsync();

                i_bRtn              = true;
            }
            catch (MiwsException miex)
            {
                miex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mex.SetParameter(ex.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                // Sets the flag true again after starting the waiter. The waiter's DoWork also
                // sets it true before starting the executer.
                i_IsbkWkExecuterRun = true;

                mex.NtLogOut(1, "End <---");
            }
            return i_bRtn;
        }

        /// <summary>
        /// Starts the executer and then loops every 50 ms until the executer has completed. The bar
        /// rises one step per pass up to 90, roughly 4.5 seconds, and then stays there until the
        /// executer finishes.
        /// </summary>
        private void bkWkWaitter_DoWork(Object sender, DoWorkEventArgs e)
        {
            MiwsException mex   = new MiwsException(i_className + "(bkWkWaitter_DoWork)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                i_IsbkWkExecuterRun     = true;
                i_processCounter        = 0;
                i_BkWkExecuter.RunWorkerAsync();        //処理実行

                while (i_IsbkWkExecuterRun)
                {
                    // Example: after 90 passes the counter is 90, so neither branch runs and the
                    // bar holds at 90. Once the completion handler sets the counter to 100, each
                    // pass reports 100 until the flag is cleared.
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
                    System.Threading.Thread.Sleep(50);
                }

            }
            catch (MiwsException miex)
            {
                miex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mex.SetParameter(ex.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                mex.NtLogOut(1, "End <---");
            }
        }

        private void bkWkWaitter_ProgressChanged(Object sender, ProgressChangedEventArgs e)
        {
            Int32 currentProgress;
            MiwsException   mex = new MiwsException(i_className + "(bkWkWaitter_ProgressChanged)");
            try
            {
                currentProgress = e.ProgressPercentage;
                // Caps the value at 100, so the bar is never set above its full value.
                if (currentProgress > 100)
                {
                    currentProgress = 100;
                }
                ((WzdPanelPageProgress)objUserControl).setProgressValue(currentProgress);
            }
            catch (MiwsException miex)
            {
                miex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mex.SetParameter(ex.Message);
                mex.NtErrOutWithDialog();
            }

        }

        private void bkWkWaitter_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            MiwsException mex   = new MiwsException(i_className + "(bkWkWaitter_RunWorkerCompleted)");
            try
            {
                mex.NtLogOut(1, "Start--->");


            }
            catch (MiwsException miex)
            {
                miex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mex.SetParameter(ex.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                // In finally, so the wizard advances to the next page even if the loop above
                // failed. The finish page then shows success or error text based on
                // FinishPanelPageMode.
                InstanceMainForm.WzdMainFormInterrupt.doNextEvent();

                mex.NtLogOut(1, "End <---");
            }
        }


        /// <summary>
        /// For activation (AUTH_CREATE) only, it copies the serial key, PC ID, locale ID and
        /// product code into the XML parameters and saves them. It then stores the same four values
        /// as properties, with the auth mode set to LICENSE_STATUS_PROXY. In the other agency mode,
        /// only the finish mode is set.
        /// </summary>
        private void bkWkExecuter_DoWork(Object sender, DoWorkEventArgs e)
        {
            String strTempData;
            String serialKey;
            String pcId;
            String localeId;
            String regProductCode;
            MiwsException mex   = new MiwsException(i_className + "(bkWkExecuter_DoWork)");

            try
            {
                mex.NtLogOut(1, "Start--->");
                
                //アクティベーション時
                if (ActionInfoLicense.Instance.ModeAgency == ActionInfoLicense.AGENCY_MODE_AUTH_CREATE)
                {
                    // These four values use the CODE_FLG1_NW setting for the XML parameters. The
                    // property values below use CODE_FLG3_PARAM instead, so the XML and property
                    // copies are converted differently.
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, ActionInfoLicense.Instance.Serialkey, out serialKey);
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, ActionInfoLicense.Instance.PcID, out pcId);
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, ActionInfoLicense.Instance.LocaleID, out localeId);
                    
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, ActionInfoLicense.Instance.regProductCode, out regProductCode);


                    ((XmlParamAgencyAuth)ActionInfoLicense.Instance.xmlParam).SerialKey        = serialKey;
                    ((XmlParamAgencyAuth)ActionInfoLicense.Instance.xmlParam).PcID             = pcId;
                    ((XmlParamAgencyAuth)ActionInfoLicense.Instance.xmlParam).LocaleID         = localeId;

                    ((XmlParamAgencyAuth)ActionInfoLicense.Instance.xmlParam).ProductNo       = regProductCode;

                    // The XML parameters are saved before any property is changed. An exception
                    // here skips the property updates and sets the error mode.
                    InitData.Instance.XmlParmIOInstance.SaveXmlParam( ActionInfoLicense.Instance.xmlParam, false );


                    // The auth mode is written only to propCopyCat. The key, PC ID, locale and
                    // product number go to both propCopyCat and propRipPrn; propRipCut is not
                    // changed here.
                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, AbComConst.LICENSE_STATUS_PROXY.ToString(), out strTempData);
                    PropResource.propCopyCat.propAuthMode       = strTempData;

                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.Serialkey, out strTempData);
                    PropResource.propCopyCat.propSerialKey  = strTempData;
                    PropResource.propRipPrn.propSerialKey   = strTempData;

                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.PcID, out strTempData);
                    PropResource.propCopyCat.propPcID   = strTempData;
                    PropResource.propRipPrn.propPcID    = strTempData;

                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.LocaleID, out strTempData);
                    PropResource.propCopyCat.propLocaleID   = strTempData;
                    PropResource.propRipPrn.propLocaleID    = strTempData;

                    CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, ActionInfoLicense.Instance.regProductCode, out strTempData);
                    PropResource.propCopyCat.propProductNo      = strTempData;
                    PropResource.propRipPrn.propProductNo       = strTempData;
                }

                // Reached only if every step above succeeded. Any exception sets FINISH_MODE_ERROR
                // in the catch blocks instead.
                ActionInfoLicense.Instance.FinishPanelPageMode  = ActionInfoLicense.FINISH_MODE_NORMAL;

                
            }
            catch (MiwsException miex)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                miex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                mex.SetParameter(ex.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                // This runs on both success and failure, so this page is always shown for at least
                // about five seconds before the executer completes.
                System.Threading.Thread.Sleep(5000);      //5秒待機させる
                
                mex.NtLogOut(1, "End <---");
            }
        }

        private void bkWkExecuter_ProgressChanged(Object sender, ProgressChangedEventArgs e)
        {
            MiwsException mex   = new MiwsException(i_className + "(bkWkExecuter_ProgressChanged)");
        }
        private void bkWkExecuter_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            MiwsException mex   = new MiwsException(i_className + "(bkWkExecuter_RunWorkerCompleted)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                // Signals the waiter loop to report 100. It then waits one second before the loop
                // is stopped, so the full bar can be shown.
                i_processCounter = 100;
                System.Threading.Thread.Sleep(1000);
            }
            catch (MiwsException miex)
            {
                miex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mex.SetParameter(ex.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                // In finally, so the waiter loop always ends and the wizard advances, even if this
                // handler throws.
                i_IsbkWkExecuterRun         = false;

                mex.NtLogOut(1, "End <---");
            }
        }
    }
}
