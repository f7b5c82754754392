/*
 * Builds the license-authentication wizard: createWzdCtrl picks a user-info handler, creates one
 * controller per page and registers them all, and preProcessing forwards to the current page's own
 * preProcessing. One AuthLicense object is shared by WzdCtrlProgress and WzdCtrlUserProgress. One
 * user-info handler is shared by WzdCtrlUserInfo, WzdCtrlUserProgress, WzdCtrlAgUserInfo and
 * WzdCtrlAgUserProgress, so the pages of one run see the same instances. The panelPageNo values,
 * cast to int, are the page numbers the controllers use for themselves and their successors.
 */
using System;
using NorreRa;
using NorreRa.ComConst;
using NorreRa.Localize;
using EllerenException = NorreRa.MiwsExcept.MiwsException;
using NorreRa.Initialize;
using NorreRa.Properties.Resource;
using BelroRa;

namespace TelriVik.License
{
    class WzdCtrlAuthManager : AbWzdCtrlManager
    {
        private string i_className = "WzdCtrlAuthManager";

        //パネルページ一覧
        public enum panelPageNo
        {
            /// <summary>
            /// Values run from 0 in declaration order: pnStart is 0, pnOptionProxy 4, pnAgFinish 9,
            /// pnAgUserProgress 12 and pnAgUserInfo 13. Inserting a member shifts every number
            /// after it.
            /// </summary>
            pnStart,
            pnSerialKey,
            pnProgress,
            pnAuthFinish,
            pnOptionProxy,
            //代理店モード
            pnAgStart,
            pnAgSerialKey,
            pnAgProgress,
            pnAgProgressAuth,
            pnAgFinish,
            //ユーザ情報
            pnUserInfo,
            pnUserProgress,
            //代理店ユーザー情報
            pnAgUserProgress,
            pnAgUserInfo
        }

        public WzdCtrlAuthManager()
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
                ellerenEx.NtLogOut(1, "Start--->");
                //ユーザーハンドリングの振り分け
                IFHandleUserInfo UserInfo = null;
                // HandleRequireUserInfo is chosen when the AppWebcLicense_IsRequiredUserInfo
                // setting is on or the mode is one of the six listed SIMPLEPOP or CAMLINK2 modes;
                // every other case gets HandleAnyUserInfo.
                if (Properties.Settings.Default.AppWebcLicense_IsRequiredUserInfo ||
                    InitData.Instance.ModeElleren == AbComConst.MODE_SIMPLEPOPEXE ||
                    InitData.Instance.ModeElleren == AbComConst.MODE_SIMPLEPOP_LICENSE ||
                    InitData.Instance.ModeElleren == AbComConst.MODE_SIMPLEPOP_UNINST_LICENSE ||
                    InitData.Instance.ModeElleren == AbComConst.MODE_CAMLINK2EXE ||
                    InitData.Instance.ModeElleren == AbComConst.MODE_CAMLINK2_LICENSE ||
                    InitData.Instance.ModeElleren == AbComConst.MODE_CAMLINK2_UNINST_LICENSE)
                {
                    UserInfo = new HandleRequireUserInfo();
                }
                else
                {
                    UserInfo = new HandleAnyUserInfo();
                }
                // Created once and passed to both WzdCtrlProgress and WzdCtrlUserProgress, so both
                // pages work on the same license object.
                IFAuthLicense authLicense = new AuthLicense();
                //スタートウィザードページ
                AbWzdCtrl wzdCtrlStart = new WzdCtrlStart();

                
                //シリアル入力
                AbWzdCtrl wzdCtrlSerialKey = new WzdCtrlSerialKey();
                
                //認証中ウィザードページ
                AbWzdCtrl wzdCtrlProgress = new WzdCtrlProgress(authLicense);
                
                //認証終了ウィザードページ
                AbWzdCtrl wzdCtrlAuthFinish = new WzdCtrlAuthFinish();
                
                //プロクシオプション
                WzdCtrlOptionProxy OptionProxy = new WzdCtrlOptionProxy(1);

                //前生成パネルページ番号をセット(スタート画面から)
                OptionProxy.setPageNo(((int)panelPageNo.pnOptionProxy),((int)panelPageNo.pnStart));

                //代理＆認証
                //スタートウィザードページ
                AbWzdCtrl wzdCtrlAgStart = new WzdCtrlAgStart();
                //シリアル入力
                AbWzdCtrl wzdCtrlAgSerialKey = new WzdCtrlAgSerialKey();

                //認証中ウィザードページ
                AbWzdCtrl wzdCtrlAgProgress = new WzdCtrlAgProgress();
                //認証意中ウィザードページ
                AbWzdCtrl wzdCtrlAgProgressAuth = new WzdCtrlAgProgressAuth();

                //認証終了ウィザードページ
                AbWzdCtrl wzdCtrlAuthAgFinish = new WzdCtrlAgFinish();
                //ユーザ情報画面
                AbWzdCtrl wzdCtrlAuthUserInfo = new WzdCtrlUserInfo(UserInfo);
                //認証中ページ
                AbWzdCtrl wzdCtrlAuthUserProgress = new WzdCtrlUserProgress(authLicense , UserInfo);

                //代理＆認証
                //ユーザ情報画面
                AbWzdCtrl wzdCtrlAgAuthUserInfo = new WzdCtrlAgUserInfo(UserInfo);
                //認証中ページ
                AbWzdCtrl wzdCtrlAgAuthUserProgress = new WzdCtrlAgUserProgress(UserInfo);


                //ウィザードコントローラの登録
                
                registerWzdCtrls(wzdCtrlStart);
                // Fourteen controllers are registered in all, matching the fourteen panelPageNo
                // members. OptionProxy was given its own number (pnOptionProxy, 4) and its
                // previous page (pnStart, 0) before it was registered.
                registerWzdCtrls(wzdCtrlSerialKey);
                registerWzdCtrls(wzdCtrlProgress);
                registerWzdCtrls(wzdCtrlAuthFinish);
                registerWzdCtrls(OptionProxy);
                registerWzdCtrls(wzdCtrlAgStart);
                registerWzdCtrls(wzdCtrlAgSerialKey);
                registerWzdCtrls(wzdCtrlAgProgress);
                registerWzdCtrls(wzdCtrlAgProgressAuth);
                registerWzdCtrls(wzdCtrlAuthAgFinish);
                registerWzdCtrls(wzdCtrlAuthUserInfo);
                registerWzdCtrls(wzdCtrlAuthUserProgress);
                registerWzdCtrls(wzdCtrlAgAuthUserInfo);
                registerWzdCtrls(wzdCtrlAgAuthUserProgress);

               
                //処理成功
                result = true;
            }
            catch (EllerenException ex1)
            {
                //認証システムで制御するため、終了モードは認証システム画面系で実行。
                ex1.NtOutwithMode();
            }
            catch (Exception ex2)
            {
                // A failure in any constructor or registration leaves result false once the dialog
                // has been shown.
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
                // Returns true only when the controller from getPanelRoute reports success; if
                // that controller is null, the call throws and the generic catch returns false.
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
                //認証システムで制御するため、終了モードは認証システム画面系で実行。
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
