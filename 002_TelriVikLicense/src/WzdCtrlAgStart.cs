/*
 * Drives the wizard step where the user picks between creating an agency authentication file and
 * entering a license key. The constructor sets the page numbers and the footer buttons.
 * createPanelPage must run first, because it creates the panel that initPanelPage and
 * postProcessing later cast from objUserControl. postProcessing reads the user's choice and file
 * path from that panel and stores them in the shared ActionInfoLicense singleton as an XML
 * parameter object. It then picks the next page. Every method logs its start and end, reports
 * errors through the exception helper instead of throwing, and returns false on failure.
 */
using System;

using System.Windows.Forms;

using BelroRa;
using EllerenException = NorreRa.MiwsExcept.MiwsException;
using NorreRa.Localize;
using TelriVik.License.Properties;
using NorreRa.Initialize;
using NorreRa.ComConst;

using NorreRa.XmlParam;
using NorreRa.XmlParam.License;

namespace TelriVik.License
{
    class WzdCtrlAgStart : AbWzdCtrl
    {
        /// <summary>
        /// Used as the prefix for each method's exception and log context, for example
        /// "WzdCtrlAgStart(postProcessing)".
        /// </summary>
        private string i_className = "WzdCtrlAgStart";

        //----------------------------------------------------------------------
        // Constructor
        //----------------------------------------------------------------------
        #region "Constractor"
        public WzdCtrlAgStart()
        {
            //Define Bottom Control position
            wzdPnlPangeNextNo = ActionInfoLicense.AGAUTH;
            // AGAUTH is only the default next page; postProcessing overwrites it through
            // propNextPanelPageNo depending on the chosen mode.
            wzdPnlPageNo = ActionInfoLicense.AGSTART;

            //Bottom Control status
            isBackground = false;
            isLastPanel = false;
            // Next, Back and Cancel are all enabled and visible from the start, because this page
            // has nothing the user must confirm before moving on.
            isNextButton = true;
            isBackButton = true;
            isCancelButton = true;

            //Bottom Control status
            isNextBtnVisible = true;
            isBackBtnVisible = true;
            isCancelBtnVisible = true;

            //Bottom Control name
            nameNextButton = PropLocalize.propLiteral.getString("btnNext");
            nameBackButton = PropLocalize.propLiteral.getString("btnBack");
            nameCancelButton = PropLocalize.propLiteral.getString("btnCancel");

            //Bottom Control method
            isDisplayBackCtrl = true;
        }
        #endregion //Constractor

        //----------------------------------------------------------------------
        // Public Method
        //----------------------------------------------------------------------
        #region "PublicMethod"

        //----------------------------------------------------------------------
        /// <summary>
        /// createPanel
        /// </summary>
        /// <returns>
        /// success    true
        /// false      false
        /// Exception  false
        /// </returns>
        //----------------------------------------------------------------------
        protected override bool createPanelPage()
        {
            bool isSuccess = false;
            // Created before the try block so that the finally block can still log the end,
            // whichever path is taken.
            EllerenException mie
                = new EllerenException(i_className + "(createPanelPage)");
            try
            {
                mie.NtLogOut(1,
                             "Start--->");

                // Every later cast of objUserControl in this class expects this exact panel type,
                // so this assignment has to happen before initPanelPage or postProcessing runs.
                objUserControl = new WzdPanelPageAgStart();

                isSuccess = true;
            }
            catch (EllerenException mie2)
            {
                // An exception of the helper type already carries its own output mode, so it
                // reports itself as it is; any other exception is wrapped into mie below and shown
                // in a dialog.
                mie2.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mie.SetParameter(ex.Message);
                mie.NtErrOutWithDialog();
            }
            finally
            {
                mie.NtLogOut(1,
                             "End <---");
            }
            // isSuccess is set only after the last step succeeds, so any caught exception leaves
            // it false.
            return isSuccess;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// initPanel
        /// </summary>
        /// <returns>
        /// success    true
        /// false      false
        /// Exception  false
        /// </returns>
        //----------------------------------------------------------------------
        protected override bool initPanelPage()
        {
            bool isSuccess = false;
            WzdPanelPageAgStart ufs = null;
            EllerenException mie
                = new EllerenException(i_className + "(initPanelPage)");
            try
            {
                mie.NtLogOut(1,
                             "Start--->");

                ///////////////////////////////////////////
                //Localize controls
                ///////////////////////////////////////////
                ufs = (WzdPanelPageAgStart)objUserControl;
                // Each panel control gets its text from the localized literal table by key.
                ufs.localizeLbSelProc(
                    PropLocalize.propLiteral.getString("AUTH_AgStartMsg1"));
                ufs.localizeRbntCreFile(
                    PropLocalize.propLiteral.getString("AUTH_AgStartMsg2"));
                ufs.localizeRbntInputKey(
                    PropLocalize.propLiteral.getString("AUTH_AgStartMsg3"));
                ufs.localizeBntSave(
                    PropLocalize.propLiteral.getString("AUTH_AgOpen"));
                ufs.localizeBntOpen(
                    PropLocalize.propLiteral.getString("AUTH_AgSave"));

                isSuccess = true;
            }
            catch (EllerenException mie2)
            {
                mie2.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mie.SetParameter(ex.Message);
                mie.NtErrOutWithDialog();
            }
            finally
            {
                mie.NtLogOut(1,
                             "End <---");
            }
            return isSuccess;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// preProcessing
        /// </summary>
        /// <returns>
        /// success    true
        /// false      false
        /// Exception  false
        /// </returns>
        //----------------------------------------------------------------------
        public override bool preProcessing()
        {
            bool isSuccess = false;
            EllerenException mie
                = new EllerenException(i_className + "(preProcessing)");
            try
            {
                mie.NtLogOut(1,
                             "Start--->");

                // There is no work here beyond logging, so success is returned unless the log call
                // itself throws inside the try block.
                isSuccess = true;
            }
            catch (EllerenException mie2)
            {
                mie2.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mie.SetParameter(ex.Message);
                mie.NtErrOutWithDialog();
            }
            finally
            {
                mie.NtLogOut(1,
                             "End <---");
            }
            return isSuccess;
        }

        //----------------------------------------------------------------------
        // Name       : postProcessing
        // Parameter  :
        // Return     : success true, otherwise false
        //----------------------------------------------------------------------
        public override bool postProcessing()
        {
            bool isSuccess = false;
            string fileName = null;
            AbXmlParam inXmlParam = null;
            EllerenException mie
                = new EllerenException(i_className + "(postProcessing)");
            try
            {
                mie.NtLogOut(1,
                             "Start--->");

                // Check user operation.
                ActionInfoLicense.Instance.ModeAgency
                    = ((WzdPanelPageAgStart)objUserControl).getCheckMode();

                // ModeAgency is written to the singleton first, because getFilePath takes it as
                // input and the branch below reads it back from the singleton.
                fileName = ((WzdPanelPageAgStart)objUserControl).getFilePath(
                                 ActionInfoLicense.Instance.ModeAgency);

                // File select Error.
                if (fileName == null)
                {
                    // A null path means no usable file was returned. The exception is set to
                    // log-only mode and caught below, so the method returns false, with ModeAgency
                    // already updated but xmlParam and the next page unchanged.
                    mie.SetParameter(
                        EllerenException.OUT_MODE_LOGOUT,
                        "file path error.");
                    throw mie;
                }

                // The create mode builds an authentication parameter; every other mode falls to
                // the license-key branch.
                if (ActionInfoLicense.Instance.ModeAgency
                    == ActionInfoLicense.AGENCY_MODE_AUTH_CREATE)
                {
                    // The extra user-info page is inserted when the product mode is one of these
                    // two license modes, or when the setting asks for user info. For example,
                    // MODE_CAMLINK2_LICENSE with the setting false still leads to
                    // XmlParamAgencyAuthUser and AGAUTH_USERINFO.
                    if ((InitData.Instance.ModeElleren == AbComConst.MODE_SIMPLEPOP_LICENSE)
                        || (InitData.Instance.ModeElleren == AbComConst.MODE_CAMLINK2_LICENSE)
                        || (Settings.Default.AppWebcLicense_IsUserInfo == true))
                    {
                        // Parameter for license create.
                        inXmlParam = new XmlParamAgencyAuthUser();

                        // The next page becomes the user-info step instead of going straight to
                        // authentication.
                        base.propNextPanelPageNo = ActionInfoLicense.AGAUTH_USERINFO;
                    }
                    else
                    {
                        // Parameter for license create.
                        inXmlParam = new XmlParamAgencyAuth();

                        base.propNextPanelPageNo = ActionInfoLicense.AGAUTH;
                    }

                    // The path is set after the concrete parameter type is chosen, so both create
                    // variants carry the selected file.
                    inXmlParam.propFilePath = fileName;
                    // Later wizard steps read this parameter object from the singleton.
                    ActionInfoLicense.Instance.xmlParam = inXmlParam;
                }
                else
                {
                    // Parameter for license create.
                    inXmlParam = new XmlParamAgencyLicenseKey();
                    inXmlParam.propFilePath = fileName;
                    ActionInfoLicense.Instance.xmlParam = inXmlParam;

                    // The license-key choice goes on to the AGLICENSE page.
                    base.propNextPanelPageNo = ActionInfoLicense.AGLICENSE;
                }

                isSuccess = true;
            }
            catch (EllerenException ex)
            {
                // This covers the file-path error thrown above as well as any helper exception
                // raised inside the panel calls.
                ex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mie.SetParameter(ex.Message);
                mie.NtErrOutWithDialog();
            }
            finally
            {
                mie.NtLogOut(1,
                             "End <---");
            }
            // On true, the singleton holds the mode, the parameter with its file path, and the
            // next page number.
            return isSuccess;
        }
        #endregion //PublicMethod
    }
}
