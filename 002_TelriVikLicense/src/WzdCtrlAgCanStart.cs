/*
 * Shows the first page of the agency cancellation flow and records the user's choices for the
 * progress page. postProcessing takes the file path from the panel, wraps it in a new
 * XmlParamAgencyCancel stored in ActionInfoLicense, and copies the checkbox state to
 * isDeleteSerialkey. WzdCtrlAgCanProgress later fills and saves that same object and reads the
 * flag.
 */
using System;
using BelroRa;
using EllerenException = NorreRa.MiwsExcept.MiwsException;
using NorreRa.Localize;
using NorreRa.XmlParam;
using NorreRa.XmlParam.License;

namespace TelriVik.License
{
    /// <summary>
    /// Page 4, leading to page 5, with all three buttons shown and enabled.
    /// </summary>
    class WzdCtrlAgCanStart : AbWzdCtrl
    {
        private string i_className = "WzdCtrlAgCanStart";

        public WzdCtrlAgCanStart()
        {
            wzdPnlPangeNextNo = 5;
            wzdPnlPageNo = 4;
            isBackground = false;
            isLastPanel = false;
            isNextButton = true;
            isBackButton = true;
            isCancelButton = true;
            isNextBtnVisible = true;
            isBackBtnVisible = true;
            isCancelBtnVisible = true;
            nameNextButton = PropLocalize.propLiteral.getString("btnNext");
            nameBackButton = PropLocalize.propLiteral.getString("btnBack");
            nameCancelButton = PropLocalize.propLiteral.getString("btnCancel");
            isDisplayBackCtrl = true;
        }

        #region PROTECTED_METHOD
        /// <summary>
        /// パネルページを生成する。
        /// </summary>
        /// <returns>true：成功　false：失敗</returns>
        protected override bool createPanelPage()
        {
            bool bRet = false;
            EllerenException mwex = new EllerenException(i_className + "(createPanelPage)");
            try
            {
                mwex.NtLogOut(1, "Start--->");
                // initPanelPage and postProcessing cast objUserControl to WzdPanelPageAgCanStart,
                // so they depend on this having run.
                objUserControl = new WzdPanelPageAgCanStart();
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
            WzdPanelPageAgCanStart wzdPnlPageProductType = null;
            EllerenException mwex = new EllerenException(i_className + "(initPanelPage)");
            try
            {
                mwex.NtLogOut(1, "Start--->");

                // Only texts are set here; no values are read from the panel until postProcessing.
                wzdPnlPageProductType = (WzdPanelPageAgCanStart)objUserControl;
                wzdPnlPageProductType.localizeLbSelProc(PropLocalize.propLiteral.getString("CAN_AgStartMsg1"));
                wzdPnlPageProductType.localizeRbntCreFile(PropLocalize.propLiteral.getString("CAN_AgStartMsg2"));
                wzdPnlPageProductType.localizeChkBxSerialKey(PropLocalize.propLiteral.getString("CAN_StartChkBoxMsg1"));
                wzdPnlPageProductType.localizeBntSave(PropLocalize.propLiteral.getString("CAN_AgSave"));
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
                // Nothing needs preparing before display, so this only logs and reports success.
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
            bool bRet = false;
            string sFilePath = null;

            EllerenException mwex = new EllerenException(i_className + "(postProcessing)");
            try
            {
                mwex.NtLogOut(1, "Start--->");
                sFilePath = ((WzdPanelPageAgCanStart)objUserControl).getFilePath();
                // A null path throws mwex with OUT_MODE_LOGOUT, which the handler below catches,
                // so the method returns false and leaves xmlParam and isDeleteSerialkey unchanged.
                if (null == sFilePath)
                {
                    mwex.SetParameter(EllerenException.OUT_MODE_LOGOUT, "file path error.");
                    throw mwex;
                }
                // Each pass replaces xmlParam with a new object, so values from an earlier pass
                // are not carried into the save.
                XmlParamAgencyCancel xmlParamAgency = new XmlParamAgencyCancel();
                xmlParamAgency.propFilePath = sFilePath;
                ActionInfoLicense.Instance.xmlParam = xmlParamAgency;
                ActionInfoLicense.Instance.isDeleteSerialkey = ((WzdPanelPageAgCanStart)objUserControl).IsChkBxSerialkeySelect();
                // 5 matches the wzdPnlPageNo of WzdCtrlAgCanProgress, the page that fills and
                // saves this object.
                propNextPanelPageNo = 5;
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
        #endregion PROTECTED_METHOD
    }
}
