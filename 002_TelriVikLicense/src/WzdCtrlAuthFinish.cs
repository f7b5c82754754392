/*
 * Drives the final page of the license wizard. preProcessing decodes the stored auth mode, usage
 * date and expiry date. It downgrades an OK auth mode to NONE when ConfirmLicense finds no
 * license. It then checks and writes the expiry and usage date through ActionLicense, and shows a
 * two-line message made from the license kind and expiry text. postProcessing saves the resource
 * properties and, when a registry entry exists and a license is issued, deletes that entry. Every
 * method logs Start and End, sends a MiwsException to NtOutwithMode and any other exception to an
 * error dialog, and returns false unless it reaches its last step.
 */
using System;
using System.Windows.Forms;
using BelroRa;
using NorreRa.ComConst;
using NorreRa.Localize;
using NorreRa.MiwsExcept;
using NorreRa.Initialize;
using NorreRa.Properties.Resource;
using NorreRa.Code;
using NorreRa.RegFile;
using NorreRa.License.Confirm;

namespace TelriVik.License
{
    /// <summary>
    /// 挙動制御(Miwsの認証完了)
    /// </summary>
    class WzdCtrlAuthFinish : AbWzdCtrl
    {
        /// <summary>
        /// Captured once in the constructor, so checkExpires, setExpires and setUsageDate in
        /// preProcessing all compare against and write the same instant instead of reading the
        /// clock separately.
        /// </summary>
        private DateTime i_NowTime;                     // ライセンスファイルで使用する日時(現在の状態)
        /// <summary>
        /// Registry accessor used only by postProcessing to test for and delete the entry named by
        /// RLP_ADMIN_CHECK_USERS.
        /// </summary>
        private RegFileAccess i_oRegFileAccess;
        /// <summary>
        /// Prefix for the source name given to every MiwsException created here, e.g.
        /// "WzdCtrlAuthFinish(preProcessing)".
        /// </summary>
        private string i_className = "WzdCtrlAuthFinish";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WzdCtrlAuthFinish()
        {
            //画面ページの情報
            this.wzdPnlPangeNextNo = 3; 
            // This page's number and its next number are both 3, and postProcessing copies
            // wzdPnlPangeNextNo into propNextPanelPageNo, so the finish page names itself as its
            // successor.
            this.wzdPnlPageNo = 3;

            //遷移情報
            this.isBackground = false;
            // Marked as the last panel, with only the Next button enabled and visible and labelled
            // with the btnFinish literal.
            this.isLastPanel = true;

            //コントロールボタンの情報
            this.isNextButton = true;
            // Back starts disabled and hidden; changeFormButtun turns it on only when
            // IsReInputSerialkey is true.
            this.isBackButton = false;
            this.isCancelButton = false;

            //コントロールボタンの情報
            this.isNextBtnVisible = true;
            this.isBackBtnVisible = false;
            this.isCancelBtnVisible = false;

            //コントロールボタンの情報(ローカライズ)
            this.nameNextButton = PropLocalize.propLiteral.getString("btnFinish");
            this.nameBackButton = PropLocalize.propLiteral.getString("btnBack");
            this.nameCancelButton = PropLocalize.propLiteral.getString("btnCancel");

            //表示すべきバックボタン(出力情報ウィンドウ)
            this.isDisplayBackCtrl = true;

            // Created here rather than per call, so postProcessing's existence check and delete go
            // through the same instance.
            i_oRegFileAccess = new RegFileAccess();
 
           i_NowTime = DateTime.Now;
        }


        /// <summary>
        /// Must run before initPanelPage and preProcessing, because both cast objUserControl to
        /// WzdPanelPageFinish; the panel is always built with argument 0.
        /// </summary>
        protected override bool createPanelPage()
        {
            bool ret = false;
            // The same object serves as the logger for Start/End and as the error dialog source
            // for unexpected exceptions.
            MiwsException moMiwsExcept = new MiwsException(i_className + "(createPanelPage)");
            try
            {
                moMiwsExcept.NtLogOut(1, "Start--->");

                // 認証モードで、表示するパネルが異なる
                this.objUserControl = new WzdPanelPageFinish(0);
                ret = true;
            }
            catch (MiwsException e) { e.NtOutwithMode(); }
            catch (Exception e)
            {
                moMiwsExcept.SetParameter(e.Message);
                moMiwsExcept.NtErrOutWithDialog();
            }
            finally
            {
                moMiwsExcept.NtLogOut(1, "End <---");
            }
            return ret;
        }

        /// <summary>
        /// Sets the finish label to an empty string; preProcessing later replaces it with the
        /// license and expiry lines.
        /// </summary>
        protected override bool initPanelPage()
        {
            bool ret = false;
            string sFinishMsg = "";
            MiwsException moMiwsExcept = new MiwsException(i_className + "(initPanelPage)");
            try
            {
                moMiwsExcept.NtLogOut(1, "Start--->");

                ((WzdPanelPageFinish)this.objUserControl).localizeLbFinishMsg(sFinishMsg);
                ret = true;
            }
            catch (MiwsException e) { e.NtOutwithMode(); }
            catch (Exception e)
            {
                moMiwsExcept.SetParameter(e.Message);
                moMiwsExcept.NtErrOutWithDialog();
            }
            finally
            {
                moMiwsExcept.NtLogOut(1, "End <---");
            }
            return ret;
        }

        /// <summary>
        /// 後処理
        /// </summary>
        /// <returns>boolean:true=正常、false=異常</returns>
        public override bool postProcessing()
        {

            // Returns true only when the properties are saved and any required registry delete
            // succeeds; on failure propNextPanelPageNo is left unchanged.
            bool ret = false;
            string strMessage = null;
            ConfirmLicense oConfirmLicense;
            MiwsException moMiwsExcept = new MiwsException(i_className + "(postProcessing)");
            try
            {
                moMiwsExcept.NtLogOut(1, "Start--->");


                // Moduleパスの保存、リソース領域の保存
                PropResourceIO objPropIO = new PropResourceIO();
                // Saves three property sets: the copy set keyed by ModeMiws, and the print and cut
                // sets both keyed by RegRLP.
                objPropIO.SavePropCopyCat(InitData.Instance.ModeMiws);
                objPropIO.SavePropRipPrn(InitData.Instance.RegRLP);
                objPropIO.SavePropRipCut(InitData.Instance.RegRLP);
               

                // The delete happens only when both hold: the entry exists and ConfirmLicense
                // reports an issued license; without a license the entry is kept.
                if (i_oRegFileAccess.IsExistEntry(AbComConst.RLP_ADMIN_CHECK_USERS, AbComConst.REG_LOCAL_MACHINE, AbComConst.REG_KEY_ROOT, AbComConst.REG_KEY_MIWS_SETTING) == true)
                {
                    oConfirmLicense = new ConfirmLicense();

                    //管理者制限が必要な場合、ライセンスレジストリ削除に管理者権限を取得する必要が出てくる。
                    if (oConfirmLicense.IsLicense() == true)
                    {
                        //ライセンスが発行されている場合、ライセンスレジストリ削除に管理者権限を取得する。
                        if (i_oRegFileAccess.DelEntry(AbComConst.RLP_ADMIN_CHECK_USERS, AbComConst.REG_LOCAL_MACHINE, AbComConst.REG_KEY_ROOT, AbComConst.REG_KEY_MIWS_SETTING) != AbComConst.NT_SUCCESS)
                        {
                            // A DelEntry result other than NT_SUCCESS throws moMiwsExcept, which
                            // the MiwsException catch below reports through NtOutwithMode, so ret
                            // stays false.
                            strMessage = "Error : Delete registry(Install info)";
                            moMiwsExcept.SetParameter(MiwsException.OUT_MODE_ERROUT, strMessage);
                            throw moMiwsExcept;
                        }
                    }
                }

                // Reached only when no error was thrown; the next page is 3, this page itself.
                this.propNextPanelPageNo = this.wzdPnlPangeNextNo;
                ret = true;
            }
            catch (MiwsException e) { e.NtOutwithMode(); }
            catch (Exception e)
            {
                moMiwsExcept.SetParameter(e.Message);
                moMiwsExcept.NtErrOutWithDialog();
            }
            finally
            {
                moMiwsExcept.NtLogOut(1, "End <---");
            }
            return ret;
        }

        /// <summary>
        /// 前処理
        /// </summary>
        /// <returns>boolean:true=正常、false=異常</returns>
        /// <remarks>ライセンス管理の代表パネルページである。</remarks>
        public override bool preProcessing()
        {
            // Order matters: the auth mode is resolved first, because the expiry check, both
            // writes and both message helpers all depend on the resolved value.
            bool ret = false;
            string authVal = null;
            string usageVal = null;
            string expVal = null;
            string licenseVal = null;
            string expireVal = null;
            ConfirmLicense objConfirmLic;
            WzdPanelPageFinish objFnsh = null;

            MiwsException moMiwsExcept = new MiwsException(i_className + "(preProcessing)");
            try
            {
                moMiwsExcept.NtLogOut(1, "Start--->");

                //--------------------------
                // 認証判定
                //--------------------------
                //AuthModeの取得
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propAuthMode, out authVal);
                // All three values are read with CodeString(false, CODE_FLG3_PARAM, …) from the
                // copy properties into locals; the stored properties are not changed here.
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propUsageDate, out usageVal); 
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propExpityDate, out expVal);

                // Auth modes are compared as strings against the ToString form of the status
                // constants.
                if (authVal == AbComConst.LICENSE_STATUS_OK.ToString())
                {
                    // AuthMode内容は正常である。
                    // 偽造防止のライセンスキーは特定のレジストリに格納されるため、
                    // レジストリが無い場合は、不当入力と判定する。
                    objConfirmLic = new ConfirmLicense();
                    // A stored OK mode without a license in the registry is treated as NONE; only
                    // the local authVal changes, and that downgraded value drives every later
                    // step.
                    if (objConfirmLic.IsLicense() == false)
                    {
                        // ライセンスキーは無いため、定期利用と判定する。
                        authVal = AbComConst.LICENSE_STATUS_NONE.ToString(); 
                    }
                }

                //有効期限の判定(リソースの保存で使用する)
                if (ActionLicense.checkExpires(authVal, expVal, usageVal, i_NowTime) == false)
                {
                    // checkExpires is given the decoded expiry and usage strings; a false result
                    // throws, so neither set call runs and the panel message is not updated.
                    moMiwsExcept.SetParameter(MiwsException.OUT_MODE_ERROUT, "Error check expities Date.");
                    throw moMiwsExcept;
                }

                // Runs only after a successful check; a failure here also skips setUsageDate and
                // the message.
                if (ActionLicense.setExpires(authVal, i_NowTime) == false)
                {
                    moMiwsExcept.SetParameter(MiwsException.OUT_MODE_ERROUT, "Error set expities Date.");
                    throw moMiwsExcept;
                }

                // Last of the three ActionLicense steps; all three receive the same authVal and
                // i_NowTime.
                if (ActionLicense.setUsageDate(authVal, i_NowTime) == false)
                {
                    moMiwsExcept.SetParameter(MiwsException.OUT_MODE_ERROUT, "Error set usageDate.");
                    throw moMiwsExcept;
                }

                // Both helpers return "" on an exception, so the concatenation below never sees a
                // null from a failed lookup.
                licenseVal = this._licenseKindMessage(authVal);
                expireVal = this._expiresMessage(authVal);

                objFnsh = (WzdPanelPageFinish)this.objUserControl;
                // The two texts are joined with a newline, e.g. the kind text, then "\n", then ""
                // when an OK license has the default expiry.
                objFnsh.localizeLbFinishMsg(licenseVal + '\n' + expireVal);

                ret = true;
            }
            catch (MiwsException e) { e.NtOutwithMode(); }
            catch (Exception e)
            {
                moMiwsExcept.SetParameter(e.Message);
                moMiwsExcept.NtErrOutWithDialog();
            }
            finally
            {
                moMiwsExcept.NtLogOut(1, "End <---");
            }
            return ret;
        }

        /// <summary>
        /// フォームのボタンの状態を補正する。
        /// </summary>
        public override void changeFormButtun()
        {
            // Only sets the Back flags from IsReInputSerialkey; applying them to the form is left
            // to the caller.
            MiwsException moMiwsExcept = new MiwsException(i_className + "(changeFormButtun)");
            try
            {
                moMiwsExcept.NtLogOut(1, "Start--->");

                if (ActionInfoLicense.Instance.IsReInputSerialkey == true)
                {
                    // シリアルキーを再入力を可能にする
                    isBackButton = true;
                    isBackBtnVisible = true;
                }
                else
                {
                    // シリアルキーを再入力を禁止する
                    isBackButton = false;
                    isBackBtnVisible = false;
                }
            }
            catch (MiwsException e) { e.NtOutwithMode(); }
            catch (Exception e)
            {
                moMiwsExcept.SetParameter(e.Message);
                moMiwsExcept.NtErrOutWithDialog();
            }
            finally
            {
                moMiwsExcept.NtLogOut(1, "End <---");
            }
        }

        /// <summary>
        /// liceseKind文字列の取得を行う。
        /// </summary>
        /// <returns></returns>
        private string _licenseKindMessage(string AuthMode)
        {
            // Maps the auth mode to one of four literals: OK gives AUTH_FinishMsg1, DEMO gives
            // AUTH_FinishMsg2, INIT gives AUTH_FinishMsg3, and any other value, including NONE
            // after the downgrade in preProcessing, gives AUTH_FinishMsg4.
            string ret = null;

            MiwsException moMiwsExcept = new MiwsException(i_className + "(_licenseKindMessage)");
            try
            {
                moMiwsExcept.NtLogOut(1, "Start--->");


                if (AuthMode == AbComConst.LICENSE_STATUS_OK.ToString())
                {
                    ret = PropLocalize.propLiteral.getString("AUTH_FinishMsg1");
                }
                else if (AuthMode == AbComConst.LICENSE_STATUS_DEMO.ToString())
                {
                    ret = PropLocalize.propLiteral.getString("AUTH_FinishMsg2");
                }
                else if (AuthMode == AbComConst.LICENSE_STATUS_INIT.ToString())
                {
                    ret = PropLocalize.propLiteral.getString("AUTH_FinishMsg3");
                }
                else
                {
                    ret = PropLocalize.propLiteral.getString("AUTH_FinishMsg4");
                }
            }
            catch (MiwsException e)
            {
                // Returns "" on error instead of null, so preProcessing can still build the
                // message.
                ret = "";
                e.NtOutwithMode();
            }
            catch (Exception e)
            {
                ret = "";
                moMiwsExcept.SetParameter(e.Message);
                moMiwsExcept.NtErrOutWithDialog();
            }
            finally
            {
                moMiwsExcept.NtLogOut(1, "End <---");
            }
            return ret;
        }

        /// <summary>
        /// Expires情報メッセージ用の文字列の取得を行う。
        /// </summary>
        /// <returns></returns>
        private string _expiresMessage(string AuthMode)
        {
            // Builds the expiry line from the stored expiry, decoded again here independently of
            // preProcessing's copy.
            string ret = null;
            string expVal = null;
            string msg1, msg2, msg3, msg4;

            MiwsException moMiwsExcept = new MiwsException(i_className + "(_expiresMessage)");
            try
            {
                moMiwsExcept.NtLogOut(1, "Start--->");


                // The decoded value is sliced as at least eight characters; a shorter value makes
                // Substring throw, which the general catch turns into "" plus an error dialog.
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propExpityDate, out expVal);

                if (AuthMode == AbComConst.LICENSE_STATUS_OK.ToString())
                {
                    // For OK, the stored encoded expiry is compared with the default resource
                    // value; when they match, no expiry line is shown.
                    if (PropResource.propCopyCat.propExpityDate == PropResource.propResourceDef.propExpityDate)
                    {
                        ret = "";
                    }
                    else
                    {
                        // Splits the first eight characters 4/2/2 and joins them with slashes,
                        // e.g. "abcdefgh" becomes "abcd/ef/gh", which is inserted into the
                        // AUTH_Limit1 format.
                        msg1 = expVal.Substring(0, 4);
                        msg2 = expVal.Substring(4, 2);
                        msg3 = expVal.Substring(6, 2);
                        msg4 = msg1 + "/" + msg2 + "/" + msg3;

                        ret = string.Format(PropLocalize.propLiteral.getString("AUTH_Limit1"), msg4); 
                    }
                }
                else if (AuthMode == AbComConst.LICENSE_STATUS_DEMO.ToString())
                {
                    // For DEMO, the date line is used only when IsExpires equals EXPIRES_TRUE;
                    // otherwise the fixed AUTH_Limit2 text is shown.
                    if (ActionInfoLicense.Instance.IsExpires == ActionInfoLicense.EXPIRES_TRUE)
                    {
                        msg1 = expVal.Substring(0, 4);
                        msg2 = expVal.Substring(4, 2);
                        msg3 = expVal.Substring(6, 2);
                        msg4 = msg1 + "/" + msg2 + "/" + msg3;

                        ret = string.Format(PropLocalize.propLiteral.getString("AUTH_Limit1"), msg4); 
                    }
                    else
                    {
                        ret = PropLocalize.propLiteral.getString("AUTH_Limit2");
                    }
                }
                else
                {
                    // Every mode other than OK and DEMO follows the same rule as DEMO, keyed on
                    // IsExpires.
                    if (ActionInfoLicense.Instance.IsExpires == ActionInfoLicense.EXPIRES_TRUE)
                    {
                        msg1 = expVal.Substring(0, 4);
                        msg2 = expVal.Substring(4, 2);
                        msg3 = expVal.Substring(6, 2);
                        msg4 = msg1 + "/" + msg2 + "/" + msg3;

                        ret = string.Format(PropLocalize.propLiteral.getString("AUTH_Limit1"), msg4); 
                    }
                    else
                    {
                        ret = PropLocalize.propLiteral.getString("AUTH_Limit2");
                    }
                }
            }
            catch (MiwsException e)
            {
                ret = "";
                e.NtOutwithMode();
            }
            catch (Exception e)
            {
                ret = "";
                moMiwsExcept.SetParameter(e.Message);
                moMiwsExcept.NtErrOutWithDialog();
            }
            finally
            {
                moMiwsExcept.NtLogOut(1, "End <---");
            }
            return ret;
        }
    }
}
