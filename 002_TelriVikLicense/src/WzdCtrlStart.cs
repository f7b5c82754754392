/*
 * Controls the start page, page 0, where the user picks how to license. initPanelPage registers
 * this controller with the panel, disables the NONE and AGENCY choices in demo mode and localizes
 * the texts. preProcessing and RestorationPanelPage reset AuthExecuteMode to NOTSETTING.
 * postProcessing has the panel set the mode, then routes by it: AUTH goes to page 10 or 1, NONE
 * restores the default auth mode and goes to 3, OPTION goes to 4, AGENCY goes to 5, and anything
 * else goes to 1. GenerateEvent handles the proxy and agency links by setting the next page and
 * triggering Next on the main form.
 */
using System;
using System.Windows.Forms;
using BelroRa;
using NorreRa.ComConst;
using NorreRa.Localize;
using NorreRa.MiwsExcept;
using NorreRa.Initialize;
using NorreRa.Properties.Resource;
using NorreRa.NtComDll;
using NorreRa.License.Confirm;
using NorreRa.Code;

namespace TelriVik.License
{
    /// <summary>
    /// 挙動制御(スタート)
    /// </summary>
    class WzdCtrlStart : AbWzdCtrl
    {
        /// <summary>
        /// Prefix for the source names of the MiwsException objects created here.
        /// </summary>
        private string i_className = "WzdCtrlStart";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WzdCtrlStart()
        {
            //画面ページの情報
            this.wzdPnlPangeNextNo = 1;
            // Page 0 with next page 1; postProcessing and GenerateEvent override the next page.
            this.wzdPnlPageNo = 0;

            //遷移情報
            this.isBackground = false;
            this.isLastPanel = false;

            //コントロールボタンの情報
            this.isNextButton = true;
            this.isBackButton = false;
            this.isCancelButton = true;

            //コントロールボタンの情報
            this.isNextBtnVisible = true;
            this.isBackBtnVisible = false;
            this.isCancelBtnVisible = true;

            //コントロールボタンの情報(ローカライズ)
            this.nameNextButton = PropLocalize.propLiteral.getString("btnNext");
            this.nameBackButton = PropLocalize.propLiteral.getString("btnBack");
            this.nameCancelButton = PropLocalize.propLiteral.getString("btnCancel");

            //表示すべきバックボタン(出力情報ウィンドウ)
            this.isDisplayBackCtrl = true;
        }


        /// <summary>
        /// Unlike the other methods here, this one writes no Start log entry, but the finally block
        /// still logs End.
        /// </summary>
        protected override bool createPanelPage()
        {
            bool ret = false;
            MiwsException moMiwsExcept = new MiwsException(i_className + "(createPanelPage)");
            try
            {
                this.objUserControl = new WzdPanelPageStart();
                ret = true;
            }
            catch (MiwsException oMiwsExcept) { oMiwsExcept.NtOutwithMode(); }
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
        /// Must run after createPanelPage, since every step casts objUserControl to
        /// WzdPanelPageStart.
        /// </summary>
        protected override bool initPanelPage()
        {
            bool ret = false;
            string authVal;
            WzdPanelPageStart objStart = null;
            MiwsException moMiwsExcept = new MiwsException(i_className + "(initPanelPage)");

            try
            {
                // 各メッセージの設定
                ((WzdPanelPageStart)this.objUserControl).setWzdCtrlInstance(this);
                // The decoded auth mode is compared with the DEMO status string; on a match the
                // panel disables the NONE and AGENCY modes, so in demo mode only the remaining
                // choices can be picked.
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propAuthMode, out authVal);
                //デモモードの場合は 「体験盤(AUTH_MODE_NONE)」と「認証局(AUTH_MODE_AGENCY)」の選択は禁止する
                if (authVal == AbComConst.LICENSE_STATUS_DEMO.ToString())
                {
                    ((WzdPanelPageStart)this.objUserControl).setDisabledMode(ActionInfoLicense.AUTH_MODE_NONE);
                    ((WzdPanelPageStart)this.objUserControl).setDisabledMode(ActionInfoLicense.AUTH_MODE_AGENCY);
                }
                // Six texts are set: the selection label, two radio buttons, a caption and the
                // proxy and agency link labels.
                objStart = (WzdPanelPageStart)this.objUserControl;
                objStart.localizeLbSelLicense(PropLocalize.propLiteral.getString("AUTH_StartMsg1"));
                objStart.localizeRbtnAuth(PropLocalize.propLiteral.getString("AUTH_StartMsg2"));
                objStart.localizeLbAuthCaption(PropLocalize.propLiteral.getString("AUTH_StartMsg3"));
                objStart.localizeRbtnNotAuth(PropLocalize.propLiteral.getString("AUTH_StartMsg4"));
                objStart.localizeLklbProxy(PropLocalize.propLiteral.getString("OptProxy"));
                objStart.localizeLklbAgency(PropLocalize.propLiteral.getString("AUTH_StartLinkLB1"));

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
        public override bool preProcessing()
        {
            // Resets the selected mode on entry, so a value left from an earlier visit does not
            // steer postProcessing.
            bool ret = false; ;
            MiwsException moMiwsExcept = new MiwsException(i_className + "(preProcessing)");
            try
            {
                // 初期化
                ActionInfoLicense.Instance.AuthExecuteMode = ActionInfoLicense.AUTH_MODE_NOTSETTING;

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
            // Returns true after routing; any exception marks the finish mode as ERROR and leaves
            // the next page unchanged.
            bool ret = false; ;
            MiwsException moMiwsExcept = new MiwsException(i_className + "(postProcessing)");
            try
            {
                ((WzdPanelPageStart)this.objUserControl).setProcessMode();

                // setProcessMode on the panel runs first, and the branches below read
                // AuthExecuteMode afterwards; a mode still at NOTSETTING falls through to the last
                // branch, page 1.
                if (ActionInfoLicense.Instance.AuthExecuteMode == ActionInfoLicense.AUTH_MODE_AUTH)
                {
                    // 認証方式
                    if (InitData.Instance.ModeMiws == AbComConst.MODE_SIMPLEPOP_LICENSE ||
                        InitData.Instance.ModeMiws == AbComConst.MODE_CAMLINK2_LICENSE ||
                        global::TelriVik.License.Properties.Settings.Default.AppWebcLicense_IsUserInfo)
                    {
                        // AUTH goes to page 10 when ModeMiws is SIMPLEPOP_LICENSE or
                        // CAMLINK2_LICENSE, or when the AppWebcLicense_IsUserInfo setting is true;
                        // otherwise it goes to page 1, the serial key page.
                        this.propNextPanelPageNo = 10;
                    }
                    else
                    {
                        this.propNextPanelPageNo = 1;
                    }
                }
                else if (ActionInfoLicense.Instance.AuthExecuteMode == ActionInfoLicense.AUTH_MODE_NONE)
                {
                    // デフォルト起動
                    PropResource.propCopyCat.propAuthMode = PropResource.propResourceDef.propAuthMode;

                    // The stored auth mode is replaced with the default resource value before
                    // going to page 3, the finish page, whose preProcessing decodes the auth mode
                    // again.
                    this.propNextPanelPageNo = 3;
                }
                else if (ActionInfoLicense.Instance.AuthExecuteMode == ActionInfoLicense.AUTH_MODE_OPTION)
                {
                    // プロキシ設定
                    this.propNextPanelPageNo = 4;
                }
                else if (ActionInfoLicense.Instance.AuthExecuteMode == ActionInfoLicense.AUTH_MODE_AGENCY)
                {
                    // 認証局方式
                    this.propNextPanelPageNo = 5;
                }
                else
                {
                    // 初期化
                    this.propNextPanelPageNo = 1;
                }
                // Set on every routing branch, including the fall-through to page 1.
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_NORMAL;

                ret = true;
            }
            catch (MiwsException e)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR; // エラー情報をファイナルで使用する

                e.NtOutwithMode();
            }
            catch (Exception e)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR; // エラー情報をファイナルで使用する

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
        /// パネルの復帰状態を設定する。
        /// </summary>
        /// <returns>boolean:true=正常、false=異常</returns>
        public override bool RestorationPanelPage()
        {
            // Like preProcessing, clears the selected mode when the panel is restored; on error it
            // also marks the finish mode as ERROR.
            bool ret = false;
            MiwsException moMiwsExcept = new MiwsException(i_className + "(RestorationPanelPage)");
            try
            {
                // 初期化
                ActionInfoLicense.Instance.AuthExecuteMode = ActionInfoLicense.AUTH_MODE_NOTSETTING;

                ret = true;
            }
            catch (MiwsException e)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR; // エラー情報をファイナルで使用する

                e.NtOutwithMode();
            }
            catch (Exception e)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR; // エラー情報をファイナルで使用する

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
        /// 内部イベント発生
        /// </summary>
        /// <param name="eventID">イベントID</param>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        /// <remarks>イベントIDの内容はアプリケーション単位で定義すること。
        /// ID:0-10は予約済であるため、アプリケーション単位では11以降を使用すること。</remarks>
        public override void GenerateEvent(int eventID, Object sender, EventArgs e)
        {
            // Only the proxy and agency link events are handled; any other eventID does nothing
            // besides the Start/End log.
            MiwsException moMiwsExcept = new MiwsException(i_className + "(GenerateEvent)");
            try
            {
                moMiwsExcept.NtLogOut(1, "Start--->");

                // Link clicks skip postProcessing: the next page is set directly, 4 for proxy and
                // 5 for agency, and then doNextEvent asks the main form to advance.
                if (eventID == WzdPanelPageStart.EVENTID_CLICK_OPT_PROXY)
                {
                    // プロキシ設定
                    this.propNextPanelPageNo = 4;
                    InstanceMainForm.WzdMainFormInterrupt.doNextEvent();
                }
                else if (eventID == WzdPanelPageStart.EVENTID_CLICK_OPT_ARGENCY)
                {
                    // 認証局方式
                    this.propNextPanelPageNo = 5;
                    InstanceMainForm.WzdMainFormInterrupt.doNextEvent();
                }
            }
            catch (MiwsException oMiwsExcept) { oMiwsExcept.NtOutwithMode(); }
            catch (Exception ex)
            {
                moMiwsExcept.SetParameter(ex.Message);
                moMiwsExcept.NtErrOutWithDialog();
            }
            finally
            {
                moMiwsExcept.NtLogOut(1, "End <---");
            }
        }
    }
}
