/*
 * Controls wizard panel 6, where the user types a serial key, and sends the wizard to panel 7 once
 * the key is accepted. If a stored key differs from the default, initPanelPage decodes it, splits
 * it on '-' and fills the input fields. postProcessing checks the typed key with
 * NtComDllCtrl.CheckSerialkey. A failed check keeps the wizard on this panel with an error mode; a
 * rejected key also gets a warning icon and message. An accepted key is saved in
 * ActionInfoLicense. createPanelPage must run first, since both other methods cast objUserControl
 * to WzdPanelPageSerialKey.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;
using NorreRa.Localize;
using NorreRa.Properties.Resource;
using NorreRa.Initialize;
using NorreRa.ComConst;
using EllerenException = NorreRa.MiwsExcept.MiwsException;
using NorreRa.NtComDll;
using NorreRa.Code;
using BelroRa;


using NorreRa.Properties;

namespace TelriVik.License
{
    /// <summary>
    /// （Wizard）シリアルキー入力パネルの制御クラス
    /// </summary>
    class WzdCtrlAgSerialKey : AbWzdCtrl
    {

        private String i_className = "WzdCtrlAgSerialKey";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WzdCtrlAgSerialKey()
        {
            //　画面パネルの遷移先の指定
            //  >Cancel 遷移する画面パネルを決める。
            //  >Nextの値
            //    -1は次の画面がない場合、その場合はisEnableNextをfalseにする
            //    i_thisPanelNo＋1を記入しておけばよい。
            //    そうでない場合は遷移Noを記述する。
            //  >Backの値
            //    -1は前の画面がない場合、その場合はisEnableBackをfalseにする
            //    i_thisPanelNo－1を記入しておけばよい。
            //    そうでない場合は遷移Noを記述する。
            wzdPnlPangeNextNo = 7;
            // This is panel 6. postProcessing reuses this number to keep the user here after a
            // failed check, and uses 7 to move on.
            wzdPnlPageNo = 6;

            //　m_isbackground：パネル表示時、全部処理マネージャで行うのは false、
            //        部分的な処理はパネル自分に行う場合は trueとなる。
            //        trueの場合には、preProcessingとpostProcessingも親の呼び
            //        出しを行わない。
            //  m_islastPanel：最後画面パネルなら true。
            //  m_isNextButton, m_isBackButton, m_isCancel：
            //			パネル処理ボタンのEnable
            //  m_isNextBtnVisible, m_isBackBtnVisible, m_isCancelBtnVisible：
            //			パネル処理ボタン表示・非表示
            isBackground = false;
            // All three buttons are enabled and shown, and isDisplayBackCtrl is set true below, so
            // the user can go back or cancel from this panel.
            isLastPanel = false;
            isNextButton = true;
            isBackButton = true;
            isCancelButton = true;
            isNextBtnVisible = true;
            isBackBtnVisible = true;
            isCancelBtnVisible = true;

            //　画面の各ボタンの名前設定。
            nameNextButton = ((AbStrLocalizer)PropLocalize.propLiteral).getString("btnNext");
            nameBackButton = ((AbStrLocalizer)PropLocalize.propLiteral).getString("btnBack");
            nameCancelButton = ((AbStrLocalizer)PropLocalize.propLiteral).getString("btnCancel");

            //　このパネルでバック操作をする場合はtrueを設定する。
            isDisplayBackCtrl = true;
        }

        /// <summary>
        /// ウインドウズフォームを生成する。
        /// </summary>
        protected override bool createPanelPage()
        {
            bool isSuccess = false;
            EllerenException mi = new EllerenException(i_className + "(createPanelPage)");

            try
            {
                mi.NtLogOut(1, "Start--->");

                // コントロールクラスのインスタンスを生成し、ローカル変数に持つ。
                this.objUserControl = new WzdPanelPageSerialKey();

                //　生成成功したらtrueにする。
                isSuccess = true;
            }
			#region エラー処理
			catch (EllerenException e)
			{
                e.NtOutwithMode();
			}
			catch (Exception e)
			{
                mi.SetParameter(e.Message);
                mi.NtErrOutWithDialog();
			}
			#endregion
			#region 終了処理
			finally
			{
                mi.NtLogOut(1, "End <---");
			}
            #endregion

            return isSuccess;
        }

        /// <summary>
        /// ウインドウズフォームの初期化を行う。
        /// </summary>
        protected override bool initPanelPage()
        {
            bool isSuccess = false;
            string serialKey;
            string[] serialKeyArray;
            WzdPanelPageSerialKey panelpage = null;

            EllerenException mi = new EllerenException(i_className + "(initPanelPage)");

            try
            {
                mi.NtLogOut(1, "Start--->");

                // Fills the fields only when a serial key has been stored, detected by comparing
                // it with the default in propResourceDef; otherwise they stay empty.
                if (PropResource.propCopyCat.propSerialKey !=
                    PropResource.propResourceDef.propSerialKey)
                {

                    // レジストリから取得は必ず暗号化されている。復号化して表示
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM,
                        PropResource.propCopyCat.propSerialKey, out serialKey);
                    // The decoded key is split on '-' into the groups the panel shows; for
                    // example, "AAAA-BBBB-CCCC" gives three elements. If decoding yields null,
                    // Split throws, the generic catch handles it, and the method returns false.
                    serialKeyArray = serialKey.Split(new Char[] { '-' });

                    ((WzdPanelPageSerialKey)this.objUserControl).setInputSerialkey(
                        serialKeyArray);
                }
                // コントローラへ文字列渡し
                WzdPanelPageSerialKey ParentPanePage = (WzdPanelPageSerialKey)this.objUserControl;
                ParentPanePage.localizeLbSerialkey(
                    ((AbStrLocalizer)PropLocalize.propLiteral).getString("AUTH_Serialkey1"));
                // コントローラへ文字列渡し
                ParentPanePage.localizeLbSerialkeyCaption(
                    ((AbStrLocalizer)PropLocalize.propLiteral).getString("AUTH_Serialkey2"));

                // Clears any error text and icon left from an earlier failed attempt.
                ParentPanePage.setErrorInfo(false, "", null);

                //　処理に成功したらtrueにする。
                isSuccess = true;
            }
			#region エラー処理
			catch (EllerenException e)
			{
                e.NtOutwithMode();
			}
			catch (Exception e)
			{
                mi.SetParameter(e.Message);
                mi.NtErrOutWithDialog();
			}
			#endregion
			#region 終了処理
			finally
			{
                mi.NtLogOut(1, "End <---");
			}
            #endregion

            return isSuccess;
        }

        /// <summary>
        /// パネル処理後処理
        /// </summary>
        public override bool postProcessing()
        {
            bool isSuccess = false;
            string inputSerialKey = "";
            int result = 0;

            EllerenException mi = new EllerenException(i_className + "(postProcessing)");

            try
            {
                mi.NtLogOut(1, "Start--->");

                // The typed key arrives as one string, and CheckSerialkey fills result by ref.
                inputSerialKey = ((WzdPanelPageSerialKey)this.objUserControl).getInputSerialkey();

                // 入力したシリアルキーが正当かチェック
                if (NtComDllCtrl.CheckSerialkey(inputSerialKey, ref result) ==
                    AbComConst.NT_FAILED)
                {
                    // エラー終了
                    ActionInfoLicense.Instance.FinishPanelPageMode =
                        ActionInfoLicense.FINISH_MODE_ERROR;
                    // NT_FAILED means the check itself failed: the mode becomes FINISH_MODE_ERROR
                    // and the wizard stays on this panel.
                    this.propNextPanelPageNo = this.wzdPnlPageNo;

                    // In this branch the typed key appears only in the log text; no error text is
                    // set on the panel.
                    string strErrWrk = "Error Check serialkey. [{0}]";
                    mi.SetParameter(EllerenException.OUT_MODE_ERROUT,
                        String.Format(strErrWrk, inputSerialKey));

                    throw mi;
                }
                else
                {
                    // A result of 0 rejects the key: the mode becomes FINISH_MODE_RESETTING and
                    // the panel shows message WLISE:008 with a warning icon so the user can type
                    // it again.
                    if (result == 0)            // 異常なシリアルキー
                    {
                        // 異常終了、再入力を促す
                        ActionInfoLicense.Instance.FinishPanelPageMode =
                            ActionInfoLicense.FINISH_MODE_RESETTING;
                        this.propNextPanelPageNo = this.wzdPnlPageNo;

                        // 異常エラー処理

                        WzdPanelPageSerialKey ParentPanePage = (WzdPanelPageSerialKey)this.objUserControl;

                        int w = 0;
                        int h = 0;
                        string strErrWrk = ((AbStrLocalizer)PropLocalize.propMessage).getString("WLISE:008") ;
                        // The warning icon is drawn into a new bitmap at the size the panel
                        // reports. The Graphics is disposed here, and the bitmap is handed to the
                        // panel.
                        ParentPanePage.getErrorIconsize(out w, out h);
                        Bitmap b_icon = null;

                        b_icon = new Bitmap(w, h);
                        Graphics g = Graphics.FromImage(b_icon);
                        Rectangle rect = new Rectangle(0, 0, w, h);
                        g.DrawIcon(SystemIcons.Warning, rect);
                        g.Dispose();

                        ParentPanePage.setErrorInfo(true, strErrWrk ,b_icon);

                        // Throwing only routes the message through NtOutwithMode; isSuccess stays
                        // false, and the panel number set above keeps the user on this page.
                        mi.SetParameter(EllerenException.OUT_MODE_ERROUT, strErrWrk);

                        throw mi;
                    }
                    else
                    {
                        // Any nonzero result accepts the key: the typed form is stored in
                        // ActionInfoLicense and the wizard moves to panel 7.
                        ActionInfoLicense.Instance.Serialkey = inputSerialKey;
                        ActionInfoLicense.Instance.FinishPanelPageMode =
                            ActionInfoLicense.FINISH_MODE_NORMAL;
                        this.propNextPanelPageNo = this.wzdPnlPangeNextNo;

                        isSuccess = true;
                    }
                }
            }
			#region エラー処理
			catch (EllerenException e)
			{
                e.NtOutwithMode();
			}
			catch (Exception e)
			{
                // An unexpected exception records FINISH_MODE_ERROR but leaves propNextPanelPageNo
                // unchanged.
                ActionInfoLicense.Instance.FinishPanelPageMode =
                    ActionInfoLicense.FINISH_MODE_ERROR;
                mi.SetParameter(e.Message);
                mi.NtErrOutWithDialog();
			}
            #endregion
			#region 終了処理
			finally
			{
                mi.NtLogOut(1, "End <---");
			}
            #endregion

            return isSuccess;
        }
    }
}
