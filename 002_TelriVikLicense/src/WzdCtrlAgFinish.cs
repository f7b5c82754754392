/*
 * Runs the final page of the license wizard, which shows how the license step ended and then saves
 * the settings. createPanelPage builds the finish panel and records the current time in i_dtNow;
 * preProcessing must run after it, because it casts the panel and uses that time to check and
 * update the expiry and usage dates. preProcessing also picks the message from the agency mode and
 * from FinishPanelPageMode, which the progress page sets. postProcessing writes the three property
 * sets to storage and can remove the install-info registry entry. Each method reports errors
 * through MiwsException and returns false instead of throwing.
 */
using System;

using NorreRa.ComConst;
using BelroRa;
using NorreRa.Properties.Resource;
using NorreRa.Localize;
using NorreRa.MiwsExcept;
using NorreRa.Initialize;
using NorreRa.Code;
using NorreRa.RegFile;

namespace TelriVik.License
{
    internal class WzdCtrlAgFinish : AbWzdCtrl
    {
        /// <summary>
        /// Set once in createPanelPage, so the expiry check, the expiry update and the usage-date
        /// update in preProcessing all use the same instant.
        /// </summary>
        private DateTime i_dtNow;
        private String i_className = "WzdCtrlAgFinish";

        /// <summary>
        /// Created in the constructor and used only by postProcessing to test for and delete the
        /// install-info registry entry.
        /// </summary>
        private RegFileAccess i_oRegFileAccess;

        public  WzdCtrlAgFinish() : base()
        {
            wzdPnlPangeNextNo       = PanelFormNo.PAGE_NO_09;
            wzdPnlPageNo            = PanelFormNo.PAGE_NO_09;

            isBackground            = false;
            // Last panel: only the Next button is active and visible, and it is labelled with the
            // "btnFinish" text.
            isLastPanel             = true;

            isNextButton            = true;
            isBackButton            = false;
            isCancelButton          = false;

            isNextBtnVisible        = true;
            isBackBtnVisible        = false;
            isCancelBtnVisible      = false;

            nameNextButton          = PropLocalize.propLiteral.getString("btnFinish");
            nameBackButton          = PropLocalize.propLiteral.getString("btnBack");
            nameCancelButton        = PropLocalize.propLiteral.getString("btnCancel");

            isDisplayBackCtrl       = true;

            i_oRegFileAccess        = new RegFileAccess();
        }
        /// <summary>
        /// objUserControl and i_dtNow must be set here before preProcessing runs, because
        /// preProcessing casts the panel to WzdPanelPageFinish and passes i_dtNow to ActionLicense.
        /// </summary>
        protected override Boolean createPanelPage()
        {
            Boolean i_bRtn              = false;
            MiwsException   mex         = new MiwsException(i_className + "(createPanelPage)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                objUserControl      = new WzdPanelPageFinish(0);
                i_dtNow = DateTime.Now;

                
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
        /// <summary>
        /// propNextPanelPageNo is set only when saving and any registry cleanup succeed; on failure
        /// the method returns false and the next page number is left as it was.
        /// </summary>
        public override Boolean postProcessing()
        {
            Boolean i_bRtn                  = false;
            String strErrMsg                = null;
            String strAuthMode              = null;
            MiwsException   mex             = new MiwsException(i_className + "(postProcessing)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                PropResourceIO propResourceIO = new PropResourceIO();
                // CopyCat is saved with ModeMiws, while RipPrn and RipCut are both saved with
                // RegRLP.
                propResourceIO.SavePropCopyCat( InitData.Instance.ModeMiws );
                propResourceIO.SavePropRipPrn( InitData.Instance.RegRLP );
                propResourceIO.SavePropRipCut( InitData.Instance.RegRLP );


                // Cleanup is tried only when the entry exists; if it is absent, the method goes
                // straight on to success.
                if (i_oRegFileAccess.IsExistEntry(AbComConst.RLP_ADMIN_CHECK_USERS, AbComConst.REG_LOCAL_MACHINE, AbComConst.REG_KEY_ROOT, AbComConst.REG_KEY_MIWS_SETTING))
                {
                    strAuthMode = null;
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propAuthMode, out strAuthMode);

                    // The && chain short-circuits, so DelEntry runs only when the auth mode is not
                    // LICENSE_STATUS_INIT and all three cancel keys match. If any of those tests
                    // is false, the entry is kept and no error occurs. An error is thrown only
                    // when the delete is attempted and does not return NT_SUCCESS.
                    if (strAuthMode.CompareTo(AbComConst.LICENSE_STATUS_INIT.ToString()) != 0
                     && PropResource.propCopyCat.propCancelKey.CompareTo(PropResource.propRipCut.propCancelKey) == 0
                     && PropResource.propCopyCat.propCancelKey.CompareTo(PropResource.propRipPrn.propCancelKey) == 0
                     && i_oRegFileAccess.DelEntry(AbComConst.RLP_ADMIN_CHECK_USERS, AbComConst.REG_LOCAL_MACHINE, AbComConst.REG_KEY_ROOT, AbComConst.REG_KEY_MIWS_SETTING) != AbComConst.NT_SUCCESS)
                    {
                        strErrMsg = "Error : Delete registry(Install info)";
                        mex.SetParameter(MiwsException.OUT_MODE_ERROUT, strErrMsg);
                        // The thrown mex is caught by the catch just below, which logs it through
                        // NtOutwithMode, so the method returns false.
                        throw mex;
                    }
                }


                base.propNextPanelPageNo        = wzdPnlPangeNextNo;
                i_bRtn                          = true;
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
        /// <summary>
        /// Runs three license steps in order: check expiry, set expiry, set usage date. The first
        /// one that fails throws and skips the rest, and the panel text is then not set. After that
        /// it builds the message text for the panel.
        /// </summary>
        public override Boolean preProcessing()
        {
            Boolean i_bRtn                  = false;
            String strErrMsg                = null;
            String strAuthMode              = null;
            String strUsageDate             = null;
            String strExpityDate            = null;
            WzdPanelPageFinish sbPanelPage  = null;
            MiwsException   mex             = new MiwsException(i_className + "(preProcessing)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                // The stored values are passed through CodeString with false before use. The same
                // CODE_FLG3_PARAM setting is used with true when the progress page stores them.
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propAuthMode, out strAuthMode);
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propUsageDate, out strUsageDate);
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propExpityDate, out strExpityDate);

                // The check runs before the two set calls, so it sees the expiry and usage dates
                // as they were before this page changed them.
                if (!ActionLicense.checkExpires(strAuthMode, strExpityDate, strUsageDate, i_dtNow))
                {
                    mex.SetParameter(MiwsException.OUT_MODE_ERROUT, "Error check expities Date.");
                    throw mex;
                }

                if (!ActionLicense.setExpires(strAuthMode, i_dtNow))
                {
                    mex.SetParameter(MiwsException.OUT_MODE_ERROUT, "Error set expities Date.");
                    throw mex;
                }

                if (!ActionLicense.setUsageDate(strAuthMode, i_dtNow))
                {
                    mex.SetParameter(MiwsException.OUT_MODE_ERROUT, "Error set usageDate.");
                    throw mex;
                }

                // Four messages are possible: for activation (AUTH_CREATE) or for the other agency
                // mode, each as a success text or an error text, depending on FinishPanelPageMode.
                if (ActionInfoLicense.Instance.ModeAgency == ActionInfoLicense.AGENCY_MODE_AUTH_CREATE)
                {
                    if (ActionInfoLicense.Instance.FinishPanelPageMode == ActionInfoLicense.FINISH_MODE_NORMAL)
                    {
                        strErrMsg   = PropLocalize.propLiteral.getString("AUTH_AgFinishMsg1");  //ライセンスキー登録完了
                        // The "\n" is passed as format argument {0}, so the message can break its
                        // line at the point the localized text chooses.
                        strErrMsg   = String.Format(strErrMsg, "\n");
                    }
                    else
                    {
                        strErrMsg = PropLocalize.propLiteral.getString("AUTH_AgFinishErr1");     //処理異常<UA>が発生しました。 システムは最初から始めてください。
                    }
                }
                else
                {
                    if (ActionInfoLicense.Instance.FinishPanelPageMode == ActionInfoLicense.FINISH_MODE_NORMAL)
                    {
                        strErrMsg   = PropLocalize.propLiteral.getString("AUTH_AgFinishMsg2");     //ライセンスキー取得完了
                        // The limit line is added only when the stored expiry differs from the
                        // default resource value. The comparison uses the raw stored values, not
                        // the converted strExpityDate.
                        if (PropResource.propCopyCat.propExpityDate != PropResource.propResourceDef.propExpityDate)
                        {
                            // Assumes strExpityDate has at least eight characters laid out as
                            // YYYYMMDD and reformats it as YYYY/MM/DD. A shorter value throws
                            // ArgumentOutOfRangeException, which the general catch shows in a
                            // dialog.
                            String strTmpExpityDate = strExpityDate.Substring(0, 4) + "/" + strExpityDate.Substring(4, 2) + "/" + strExpityDate.Substring(6, 2);
                            strErrMsg = strErrMsg + "\n" + String.Format(PropLocalize.propLiteral.getString("AUTH_Limit1"), strTmpExpityDate);
                        }
                    }
                    else
                    {
                        strErrMsg = PropLocalize.propLiteral.getString("AUTH_AgFinishErr2");
                    }
                }
                // Cast to the concrete panel type that createPanelPage built, so its label can be
                // set.
                sbPanelPage = (WzdPanelPageFinish)objUserControl;
                sbPanelPage.localizeLbFinishMsg(strErrMsg);

                i_bRtn                  = true;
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
    }
}
