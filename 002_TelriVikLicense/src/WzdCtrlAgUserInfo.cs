/*
 * Drives the wizard step that collects the serial key and user details. initPanelPage pre-fills
 * the panel from a stored serial key and from an optional IFHandleUserInfo handler, then localizes
 * the labels. Next starts disabled, and GenerateEvent turns it on or off as the privacy agreement
 * changes. postProcessing delegates to checkUserInfo. That method copies every input into the
 * ActionInfoLicense singleton, validates the serial key through NtComDllCtrl, and lets the handler
 * check and reformat the data. The page numbers and finish mode it sets tell the wizard where to
 * go next.
 */
using System;

using System.Windows.Forms;

using BelroRa;
using EllerenException = NorreRa.MiwsExcept.MiwsException;
using NorreRa.Localize;
using NorreRa.Code;
using NorreRa.ComConst;
using NorreRa.NtComDll;
using NorreRa.Properties.Resource;

namespace TelriVik.License
{
    class WzdCtrlAgUserInfo : AbWzdCtrl
    {
        /// <summary>
        /// When this is null, the user fields are not pre-filled, and the IsCorrect and Format
        /// steps in checkUserInfo are skipped.
        /// </summary>
        private IFHandleUserInfo i_userinfo = null;       

        /// <summary>
        /// Used only as the prefix for exception and log context strings in this class.
        /// </summary>
        private string i_className = "WzdCtrlUserInfo";

        //----------------------------------------------------------------------
        // Constructor
        //----------------------------------------------------------------------
        #region "Constractor"
        public WzdCtrlAgUserInfo(IFHandleUserInfo handleuserinfo)
        {
            //Define Bottom Control position
            wzdPnlPangeNextNo = 12;
            // The next page number 12 is also the value checkUserInfo sets on success, while this
            // page's own number is what it sets to stay here.
            wzdPnlPageNo = ActionInfoLicense.AGAUTH_USERINFO;

            //Bottom Control status
            isBackground = false;
            isLastPanel = false;
            // Next starts disabled. Only the EVENTID_AGREE_PRIVACY event in GenerateEvent enables
            // it.
            isNextButton = false;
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

            // The handler is kept as given and used both to pre-fill the fields and to validate
            // them.
            i_userinfo = handleuserinfo;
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
            EllerenException mie
                = new EllerenException(i_className + "(createPanelPage)");
            try
            {
                mie.NtLogOut(1,
                             "Start--->");

                // initPanelPage and checkUserInfo both cast objUserControl to this type, so this
                // panel must exist before either runs.
                objUserControl = new WzdPanelPageUserInfo();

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
            string _key = null;
            string[] _sKeys = null;
            WzdPanelPageUserInfo ufs = null;
            EllerenException mie
                = new EllerenException(i_className + "(initPanelPage)");
            try
            {
                mie.NtLogOut(1,
                             "Start--->");

                ((WzdPanelPageUserInfo)objUserControl).setWzdCtrlInstance(this);

                //////////////////////////////////////
                // Serialkey
                //////////////////////////////////////
                if (PropResource.propCopyCat.propSerialKey
                    != PropResource.propResourceDef.propSerialKey)
                {
                    // The serial key is pre-filled only when the stored copy differs from the
                    // resource default. It is converted by CodeString into _key.
                    CodeCtrl.CodeString(false,
                                        AbComConst.CODE_FLG3_PARAM,
                                        PropResource.propCopyCat.propSerialKey,
                                        out _key);

                    // The text is split on hyphens, one part per input field; for example,
                    // "AAAA-BBBB-CCCC" gives three parts. If _key were null, Split would throw,
                    // and the generic handler would report the error and return false.
                    _sKeys = _key.Split('-');

                    ((WzdPanelPageUserInfo)objUserControl).setInputSerialkey(_sKeys);
                }

                //////////////////////////////////////
                // UserInfo
                //////////////////////////////////////
                if (i_userinfo != null)
                {
                    // Create fills the empty parameter object, and its fields are then copied into
                    // the matching panel inputs.
                    UserInfoParam _user = new UserInfoParam();
                    i_userinfo.Create(_user);

                    ((WzdPanelPageUserInfo)objUserControl).setInputUserID(_user.UserId);
                    ((WzdPanelPageUserInfo)objUserControl).setInputCompanyName(_user.CompanyName);
                    ((WzdPanelPageUserInfo)objUserControl).setInputDivisionName(_user.DivisionName);
                    ((WzdPanelPageUserInfo)objUserControl).setInputAddress(_user.Address);
                    ((WzdPanelPageUserInfo)objUserControl).serInputPrinterPlotter(_user.PrinterProtter);
                }

                // Only the localize calls below use this typed reference; the earlier calls cast
                // inline.
                ufs = (WzdPanelPageUserInfo)objUserControl;

                //////////////////////////////////////
                //Localize controls
                //////////////////////////////////////
                ufs.localizeLbUserInfoCaption(
                    PropLocalize.propLiteral.getString("AUTH_UserInfoCaption"));
                ufs.localizeLbSerialkey(
                    PropLocalize.propLiteral.getString("AUTH_Serialkey"));
                // The label reads as user ID followed by mail address in parentheses, because
                // checkUserInfo stores this one input as both values.
                ufs.localizeLbUserid(
                    PropLocalize.propLiteral.getString("AUTH_UserID")
                    + "("
                    + PropLocalize.propLiteral.getString("AUTH_MailAddress")
                    + ")");
                ufs.localizeLbCompanyname(
                    PropLocalize.propLiteral.getString("AUTH_CompanyName"));
                ufs.localizeLbDivisionname(
                    PropLocalize.propLiteral.getString("AUTH_DivisionName"));
                ufs.localizeLbAddress(
                    PropLocalize.propLiteral.getString("AUTH_Address"));

                ufs.localizeLbPrinterPlotter(
                    PropLocalize.propLiteral.getString("AUTH_PrnPlotter"));
                // The format string takes the short product name as {0} and the major version as
                // {1}.
                ufs.localizeLbPrinterPlotterRep(
                    string.Format(PropLocalize.propLiteral.getString("AUTH_PrnPlotterRep"),
                    PropLocalize.propLiteral.getString("RLPShortName"),
                    PropLocalize.propLiteral.getString("RLPMajorVersion")));

                ufs.localizeChkbxPrivacy(
                    PropLocalize.propLiteral.getString("AUTH_Privacy"));
                ufs.localizeLnklbPrivacy(
                    PropLocalize.propLiteral.getString("AUTH_AgPrivacyLink"));

                // The privacy link is shown disabled, with its font size set to 10.
                ufs.setLinkLbPrivacyEnabled(false);
                ufs.setLinkLbPrivacyFont(10);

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
        /// GenerateEvent
        /// </summary>
        /// <returns>
        /// void
        /// </returns>
        //----------------------------------------------------------------------
        public override void GenerateEvent(int eventID, object sender, EventArgs e)
        {
            // Agreeing to the privacy terms enables Next, and disagreeing disables it; every other
            // event ID is ignored.
            if (eventID == WzdPanelPageUserInfo.EVENTID_AGREE_PRIVACY)
            {
                this.updateMainFormNextBtn(true);
            }
            else if (eventID == WzdPanelPageUserInfo.EVENTID_DISAGREE_PRIVACY)
            {
                this.updateMainFormNextBtn(false);
            }
        }

        //----------------------------------------------------------------------
        // Name       : postProcessing
        // Parameter  :
        // Return     : success true, otherwise false
        //----------------------------------------------------------------------
        public override bool postProcessing()
        {
            bool isSuccess = false;

            // The result comes entirely from checkUserInfo, including the page and finish-mode
            // decisions made there.
            isSuccess = this.checkUserInfo();

            return isSuccess;
        }
        #endregion //PublicMethod

        //----------------------------------------------------------------------
        // Private Method
        //----------------------------------------------------------------------
        #region "PrivateMethod"
        //----------------------------------------------------------------------
        // Name       : checkUserInfo
        // Parameter  :
        // Return     : success true, otherwise false
        //----------------------------------------------------------------------
        private bool checkUserInfo()
        {
            // This starts at true and only the catch blocks set it to false. A rejection by the
            // handler and the path with no handler therefore both return true.
            bool isSuccess = true;
            string inSerialkey = "";
            string inCompanyName = "";
            string inUserID = "";
            string inDivisionName = "";
            string inAddress = "";
            string inPrintPlotter = "";
            int chkResult = 0;
            EllerenException mie
                = new EllerenException(i_className + "(checkUserInfo)");
            try
            {
                mie.NtLogOut(1,
                             "Start--->");

                inSerialkey = ((WzdPanelPageUserInfo)objUserControl).getInputSerialkey();
                // Each input is stored in the singleton before any check runs, so the values
                // remain there even when a later check fails.
                ActionInfoLicense.Instance.Serialkey = inSerialkey;

                inUserID = ((WzdPanelPageUserInfo)objUserControl).getInputUserID();
                ActionInfoLicense.Instance.propUserID = inUserID;
                // The same user ID text is stored as both the user ID and the mail address.
                ActionInfoLicense.Instance.propMailAddress = inUserID;

                inCompanyName = ((WzdPanelPageUserInfo)objUserControl).getInputCompanyName();
                ActionInfoLicense.Instance.propCompanyName = inCompanyName;

                inDivisionName = ((WzdPanelPageUserInfo)objUserControl).getInputDivisionName();
                ActionInfoLicense.Instance.propDivisionName = inDivisionName;

                inAddress = ((WzdPanelPageUserInfo)objUserControl).getInputAddress();
                ActionInfoLicense.Instance.propAddress = inAddress;

                inPrintPlotter = ((WzdPanelPageUserInfo)objUserControl).getInputPrinterPlotter();
                ActionInfoLicense.Instance.propPrnPlotter = inPrintPlotter;

                // The defaults assume success, with a normal finish and next page 12. The checks
                // below overwrite both when they fail.
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_NORMAL;
                base.propNextPanelPageNo = 12;

                ////////////////////////////////////////////
                // DLL Call
                ////////////////////////////////////////////
                // Check serialkey.
                if (NtComDllCtrl.CheckSerialkey(inSerialkey, ref chkResult)
                    == AbComConst.NT_FAILED)
                {
                    // When the DLL call itself returns NT_FAILED, the finish mode becomes error
                    // and an error-output exception is thrown. It is caught below, so the method
                    // returns false.
                    ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;

                    string strMsg = string.Format("Error Check serialkey. [{0}]", inSerialkey);
                    mie.SetParameter(EllerenException.OUT_MODE_ERROUT, strMsg);
                    throw mie;
                }
                // Serialkey invalid.
                else if (chkResult == 0)
                {
                    // A check result of 0 means the key is not accepted. The stored key is
                    // cleared, the finish mode becomes resetting, and the next page points back to
                    // this page. A warning dialog then shows, and the method returns false.
                    ActionInfoLicense.Instance.Serialkey = "";
                    ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_RESETTING;
                    base.propNextPanelPageNo = wzdPnlPageNo;

                    mie.SetParameter(EllerenException.OUT_MODE_WARNDIALG,
                                     PropLocalize.propMessage.getString("WLISE:008"));
                    throw mie;
                }

                //----------------------------------
                // Check UserInfo
                //----------------------------------
                if (i_userinfo != null)
                {
                    // The handler receives the values as they are now held in the singleton, not
                    // as read directly from the panel.
                    UserInfoParam _user = new UserInfoParam();
                    _user.SerialKey = ActionInfoLicense.Instance.Serialkey;
                    _user.Address = ActionInfoLicense.Instance.propAddress;
                    _user.CompanyName = ActionInfoLicense.Instance.propCompanyName;
                    _user.DivisionName = ActionInfoLicense.Instance.propDivisionName;
                    _user.MailAddress = ActionInfoLicense.Instance.propMailAddress;
                    _user.PrinterProtter = ActionInfoLicense.Instance.propPrnPlotter;
                    _user.UserId = ActionInfoLicense.Instance.propUserID;

                    // When the handler rejects the data, the finish mode is set to resetting and
                    // the next page is set to this page's own number, but the method returns true.
                    if (i_userinfo.IsCorrect(_user) == false)
                    {
                        ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_RESETTING;
                        base.propNextPanelPageNo = wzdPnlPageNo;

                        return isSuccess;
                    }
                    else
                    {
                        // Format may change the fields, so every field is copied back into the
                        // singleton afterwards.
                        i_userinfo.Format(_user);

                        ActionInfoLicense.Instance.Serialkey = _user.SerialKey;
                        ActionInfoLicense.Instance.propAddress = _user.Address;
                        ActionInfoLicense.Instance.propCompanyName = _user.CompanyName;
                        ActionInfoLicense.Instance.propDivisionName = _user.DivisionName;
                        ActionInfoLicense.Instance.propMailAddress = _user.MailAddress;
                        ActionInfoLicense.Instance.propPrnPlotter = _user.PrinterProtter;
                        ActionInfoLicense.Instance.propUserID = _user.UserId;
                    }

                    return isSuccess;
                }
            }
            catch (EllerenException mie2)
            {
                // A helper exception thrown above reports itself using the mode set at its throw
                // site.
                mie2.NtOutwithMode();

                isSuccess = false;
            }
            catch (Exception ex)
            {
                // Only the generic handler forces the error finish mode; EllerenException paths
                // keep whatever mode was set before the throw.
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;

                mie.SetParameter(ex.Message);
                mie.NtErrOutWithDialog();

                isSuccess = false;
            }
            finally
            {
                mie.NtLogOut(1,
                             "End <---");
            }
            // This point is reached after a caught exception, or when there is no handler. With no
            // handler, the result is true, with the normal finish mode and next page 12.
            return isSuccess;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// updateMainFormNextBtn
        /// </summary>
        /// <returns>
        /// success    true
        /// false      false
        /// Exception  false
        /// </returns>
        //----------------------------------------------------------------------
        private bool updateMainFormNextBtn(bool IsEnable)
        {
            bool isSuccess = true;
            EllerenException mie
                = new EllerenException(i_className + "(updateMainFormNextBtn)");
            try
            {
                // The flag is changed before UpdateMainWindow is called, so that call sees the new
                // Next state.
                base.isNextButton = IsEnable;

                InstanceMainForm.WzdMainFormInterrupt.UpdateMainWindow();
            }
            catch (EllerenException mie2)
            {
                mie2.NtOutwithMode();

                isSuccess = false;
            }
            catch (Exception ex)
            {
                // A generic failure while updating the main window also sets the error finish
                // mode, as in checkUserInfo.
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;

                mie.SetParameter(ex.Message);
                mie.NtErrOutWithDialog();

                isSuccess = false;
            }
            finally
            {
                mie.NtLogOut(1,
                             "End <---");
            }
            return isSuccess;
        }
        #endregion //PrivateMethod
    }
}
