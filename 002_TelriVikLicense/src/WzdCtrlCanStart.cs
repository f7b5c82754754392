/*
 * Drives the first page of the license-cancellation wizard. It builds and labels the start panel
 * and keeps the shared authentication mode at AUTH whenever the page is set up, shown or restored.
 * On leaving, it records the serial-key checkbox and picks the next page from that mode.
 * GenerateEvent handles the panel's two option-link events by setting the next page and calling
 * the main form's doNextEvent.
 */
using System;
using NorreRa.MiwsExcept;
using NorreRa.Localize;
using BelroRa;

namespace TelriVik.License
{
    class WzdCtrlCanStart : AbWzdCtrl
    {
        private string i_className = "WzdCtrlCanStart";

        /// <summary>
        /// Page 0, moving to page 1 by default. Next and Cancel are enabled and shown, Back is
        /// disabled and hidden, and the page runs in the foreground.
        /// </summary>
        public WzdCtrlCanStart()
            : base()
        {
            wzdPnlPangeNextNo = 1;
            wzdPnlPageNo = 0;
            isBackground = false;
            isLastPanel = false;
            isNextButton = true;
            isBackButton = false;
            isCancelButton = true;
            isNextBtnVisible = true;
            isBackBtnVisible = false;
            isCancelBtnVisible = true;
            nameNextButton = PropLocalize.propLiteral.getString("btnNext");
            nameBackButton = PropLocalize.propLiteral.getString("btnBack");
            nameCancelButton = PropLocalize.propLiteral.getString("btnCancel");
            isDisplayBackCtrl = true;
        }

        /// <summary>
        /// WzdPanelPageCanStartのUserControlインスタンス生成
        /// </summary>
        /// <returns></returns>
        protected override bool createPanelPage()
        {
            bool result = false;
            MiwsException miwsException = new MiwsException(i_className + "(createPanelPage)");

            try
            {
                miwsException.NtLogOut(1, "Start--->");
                this.objUserControl = new WzdPanelPageCanStart();

                result = true;
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (System.Exception ex)
            {
                miwsException.SetParameter(ex.Message);
                miwsException.NtErrOutWithDialog();
            }
            finally
            {
                miwsException.NtLogOut(1, "End <---");
            }

            return result;
        }

        /// <summary>
        /// Run開始時の１回限り実行する、WzdPanelPageCanStartの初期化処理実行メソッド
        /// </summary>
        /// <returns></returns>
        protected override bool initPanelPage()
        {
            bool result = false;
            WzdPanelPageCanStart wizPanel = null;
            MiwsException miwsException = new MiwsException(i_className + "(initPanelPage)");

            try
            {
                miwsException.NtLogOut(1, "Start--->");
                // WzdPanelPageCanStartのインスタンス取得
                ((WzdPanelPageCanStart)this.objUserControl).setWzdCtrlInstance(this);
                wizPanel = (WzdPanelPageCanStart)(this.objUserControl);
                wizPanel.localizeLbSelCancelling(PropLocalize.propLiteral.getString("CAN_StartMsg1"));
                wizPanel.localizeLbCancelling(PropLocalize.propLiteral.getString("CAN_StartMsg2"));
                wizPanel.localizeLklbAgency(PropLocalize.propLiteral.getString("CAN_StartLinkLB1"));
                wizPanel.localizeLklbProxy(PropLocalize.propLiteral.getString("OptProxy"));
                wizPanel.localizeChkBxSerialkey(PropLocalize.propLiteral.getString("CAN_StartChkBoxMsg1"));
                // 認証実行モードを設定
                ActionInfoLicense.Instance.AuthExecuteMode = ActionInfoLicense.AUTH_MODE_AUTH;

                result = true;
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (System.Exception ex)
            {
                miwsException.SetParameter(ex.Message);
                miwsException.NtErrOutWithDialog();
            }
            finally
            {
                miwsException.NtLogOut(1, "End <---");
            }

            return result;
        }

        /// <summary>
        /// WzdPanelPageCanStartの開始時処理実行メソッド
        /// </summary>
        /// <returns></returns>
        public override bool preProcessing()
        {
            bool result = false;             // 正常終了判定用、（初期値：異常終了）をセット
            MiwsException miwsException = new MiwsException(i_className + "(preProcessing)");

            try
            {
                // Reset to AUTH each time the page is shown, so a mode picked on an earlier visit
                // does not carry into postProcessing.
                ActionInfoLicense.Instance.AuthExecuteMode = ActionInfoLicense.AUTH_MODE_AUTH;
                result = true;
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (System.Exception ex)
            {
                miwsException.SetParameter(ex.Message);
                miwsException.NtErrOutWithDialog();
            }
            finally
            {
                miwsException.NtLogOut(1, "End <---");
            }

            return result;
        }

        /// <summary>
        /// WzdPanelPageCanStartの終了時処理実行メソッド
        /// </summary>
        /// <returns></returns>
        public override bool postProcessing()
        {
            bool result = false;
            WzdPanelPageCanStart wizPanel = null;
            MiwsException miwsException = new MiwsException(i_className + "(postProcessing)");

            try
            {
                miwsException.NtLogOut(1, "Start--->");

                // Panelインスタンス取得
                wizPanel = (WzdPanelPageCanStart)(this.objUserControl);

                // シリアルキー削除のチェックボックスチェック
                ActionInfoLicense.Instance.isDeleteSerialkey = wizPanel.IsChkBxSerialkeySelect();

                // 代行申請画面・オプション画面の切替
                if (ActionInfoLicense.Instance.AuthExecuteMode == ActionInfoLicense.AUTH_MODE_AUTH)
                {
                    // AUTH and any unknown mode go to page 1, the progress page that performs the
                    // cancel; AGENCY goes to page 4 and OPTION to page 3. The checkbox value
                    // stored above is read later by the progress page's postProcessing.
                    this.propNextPanelPageNo = 1;
                }
                else if (ActionInfoLicense.Instance.AuthExecuteMode == ActionInfoLicense.AUTH_MODE_AGENCY)
                {
                    // [書面認証]-[キャンセルを行う場合 (代行申請の場合)]
                    this.propNextPanelPageNo = 4;
                }
                else if (ActionInfoLicense.Instance.AuthExecuteMode == ActionInfoLicense.AUTH_MODE_OPTION)
                {
                    // [オプションパック]-[シリアルキー等の入力方法選択]
                    this.propNextPanelPageNo = 3;
                }
                else
                {
                    this.propNextPanelPageNo = 1;
                }

                result = true;
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (System.Exception ex)
            {
                miwsException.SetParameter(ex.Message);
                miwsException.NtErrOutWithDialog();
            }
            finally
            {
                miwsException.NtLogOut(1, "End <---");
            }

            return result;
        }

        /// <summary>
        /// Panel復元実行メソッド
        /// 前画面ボタンで復元される場合や、プロセス切替の復元処理を実行する
        /// </summary>
        public override bool RestorationPanelPage()
        {
            // Puts the mode back to AUTH when the page returns, so the next postProcessing picks
            // page 1 unless the mode is changed again first.
            bool result = false;             // 正常終了判定用、（初期値：異常終了）をセット
            MiwsException miwsException = new MiwsException(i_className + "(RestorationPanelPage)");

            try
            {
                miwsException.NtLogOut(1, "Start--->");

                // 認証実行モードを設定
                ActionInfoLicense.Instance.AuthExecuteMode = ActionInfoLicense.AUTH_MODE_AUTH;

                result = true;
            }
            catch (MiwsException ex)
            {
                // Unlike the other hooks in this class, a failure here also sets the shared finish
                // mode to error.
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                ex.NtOutwithMode();
            }
            catch (System.Exception ex)
            {
                ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR;
                miwsException.SetParameter(ex.Message);
                miwsException.NtErrOutWithDialog();
            }
            finally
            {
                miwsException.NtLogOut(1, "End <---");
            }

            return result;
        }

        /// <summary>
        /// 画面遷移用のイベント取得用メソッド
        /// </summary>
        /// <param name="eventID">イベントID</param>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">戻り値</param>
        public override void GenerateEvent(int eventID, object sender, System.EventArgs e)
        {
            // Only the two option-link event IDs from WzdPanelPageStart are handled; any other ID
            // leaves the next page unchanged and only logs.
            MiwsException miwsException = new MiwsException(i_className + "(GenerateEvent)");

            try
            {
                miwsException.NtLogOut(1, "Start--->");

                if (eventID == WzdPanelPageStart.EVENTID_CLICK_OPT_PROXY)
                {
                    // オプションパック申請ボタン押下
                    this.propNextPanelPageNo = 3;
                    // doNextEvent runs postProcessing first, which moves on by the AuthExecuteMode
                    // that the page set before raising the event.
                    InstanceMainForm.WzdMainFormInterrupt.doNextEvent();
                }
                else if (eventID == WzdPanelPageStart.EVENTID_CLICK_OPT_ARGENCY)
                {
                    // 書面認証キャンセル前情報入力画面ボタン押下
                    this.propNextPanelPageNo = 4;
                    // Same steps as the proxy branch: set page 4, then let the main form run the
                    // page change.
                    InstanceMainForm.WzdMainFormInterrupt.doNextEvent();
                }
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (System.Exception ex)
            {
                miwsException.SetParameter(ex.Message);
                miwsException.NtErrOutWithDialog();
            }
            finally
            {
                miwsException.NtLogOut(1, "End <---");
            }
        }
    }
}
