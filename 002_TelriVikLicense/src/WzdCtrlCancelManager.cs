/*
 * Builds the wizard this cancel manager runs. createWzdCtrl creates seven page controllers, normal
 * and agency start, progress and finish plus one proxy option page, and registers each right after
 * creating it. preProcessing forwards to the current page's own preProcessing.
 */
using System;
using NorreRa;
using NorreRa.ComConst;
using NorreRa.Localize;
using EllerenException = NorreRa.MiwsExcept.MiwsException;
using NorreRa.Properties.Resource;
using BelroRa;

namespace TelriVik.License
{
    class WzdCtrlCancelManager : AbWzdCtrlManager
    {
        private string i_className = "WzdCtrlCancelManager";

        //パネルページ一覧
        public enum panelPageNo
        {
            /// <summary>
            /// pnStart is 0, pnOptionProxy 3 and pnAgFinish 6. These numbers are separate from
            /// WzdCtrlAuthManager.panelPageNo, where the same names can carry other values
            /// (pnOptionProxy is 4 there).
            /// </summary>
            pnStart,
            pnProgress,
            pnFinish,
            pnOptionProxy,
            //代理店モード
            pnAgStart,
            pnAgProgress,
            pnAgFinish
        }

        public WzdCtrlCancelManager()
        {
        }

        /// <summary>
        ///     ウィザードコントローラ作成
        ///     機　能：ウィザードコントローラの作成を行う。
        /// </summary>
        ///
        /// <returns>
        ///     true  : 作成成功
        ///     false : 作成失敗
        /// </returns>
        protected override bool createWzdCtrl()
        {
            //ローカル変数定義
            bool result = false;
            //クラス内共通変数定義
            //エクセプション
            EllerenException ellerenEx = new EllerenException(i_className + "(createWzdCtrl)");

            try
            {
                // Pages are registered one by one as they are built, so an exception partway
                // through stops all later registrations.
                ellerenEx.NtLogOut(1, "Start--->");
                
                //スタートウィザードページ
                AbWzdCtrl wzdCtrlStart = new WzdCtrlCanStart();
                //ウィザードコントローラの登録
                registerWzdCtrls(wzdCtrlStart);
                
                //認証中ウィザードページ
                AbWzdCtrl wzdCtrlProgress = new WzdCtrlCanProgress();
                //ウィザードコントローラの登録
                registerWzdCtrls(wzdCtrlProgress);
                
                //認証終了ウィザードページ
                AbWzdCtrl wzdCtrlFinish = new WzdCtrlCanFinish();
                //ウィザードコントローラの登録
                registerWzdCtrls(wzdCtrlFinish);
               
                //プロクシオプション
                WzdCtrlOptionProxy OptionProxy = new WzdCtrlOptionProxy(2);

                //前生成パネルページ番号をセット(スタート画面から)
                OptionProxy.setPageNo(((int)panelPageNo.pnOptionProxy),((int)panelPageNo.pnStart));
                //ウィザードコントローラの登録
                registerWzdCtrls(OptionProxy);

                //代理店モード＆認証
                //スタートウィザードページ
                AbWzdCtrl wzdCtrlAgStart = new WzdCtrlAgCanStart();
                //ウィザードコントローラの登録
                registerWzdCtrls(wzdCtrlAgStart);

                //認証中ウィザードページ
                AbWzdCtrl wzdCtrlAgProgress = new WzdCtrlAgCanProgress();
                //ウィザードコントローラの登録
                registerWzdCtrls(wzdCtrlAgProgress);

                //認証終了ウィザードページ
                AbWzdCtrl wzdCtrlAgFinish = new WzdCtrlAgCanFinish();
                //ウィザードコントローラの登録
                registerWzdCtrls(wzdCtrlAgFinish);

                //処理成功
                result = true;
            }
            catch (EllerenException ex1)
            {
                ex1.NtOutwithMode();
            }
            catch (Exception ex2)
            {
                // Any other exception is logged with this method's context and shown in a dialog;
                // nothing here undoes the registrations already made, and result stays false.
                ellerenEx.SetParameter(ex2.Message);
                ellerenEx.NtErrOutWithDialog();
            }
            finally
            {
                ellerenEx.NtLogOut(1, "End <---");
            }
            return result;
        }

        /// <summary>
        ///     ウィザードコントローラ内容初期化
        ///     機　能：ウィザードコントローラ内容初期化を行う。
        /// </summary>
        ///
        /// <returns>
        ///     true  : 初期化成功
        ///     false : 初期化失敗
        /// </returns>
        public override bool preProcessing()
        {
            //ローカル変数定義
            AbWzdCtrl wzdCtrl;
            bool result = false;
            //クラス内共通変数定義
            //エクセプション
            EllerenException ellerenEx = new EllerenException(i_className + "(preProcessing)");

            try
            {
                // The result is whatever the controller from getPanelRoute returns from its
                // preProcessing, or false if the lookup or that call throws.
                ellerenEx.NtLogOut(1, "Start--->");
                //現在のウィザードコントローラー取得
                wzdCtrl = getPanelRoute();
                //前処理実行
                if (wzdCtrl.preProcessing())
                {
                    result = true;
                }
            }
            catch (EllerenException ex1)
            {
                ex1.NtOutwithMode();
            }
            catch (Exception ex2)
            {
                ellerenEx.SetParameter(ex2.Message);
                ellerenEx.NtErrOutWithDialog();
            }
            finally
            {
                ellerenEx.NtLogOut(1, "End <---");
            }
            return result;
        }
    }
}
