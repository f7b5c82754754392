/*
 * Controls the serial key entry page, page 1 of the wizard. initPanelPage fills the input from a
 * previously stored serial key, when one differs from the default, by splitting it on hyphens. It
 * also localizes the labels and clears the error display. postProcessing reads the typed key and
 * checks it with NtComDllCtrl.CheckSerialkey. A failed call marks the finish mode as error. A
 * result of 0 keeps the wizard on this page with a warning icon and message. Any other result
 * stores the key in ActionInfoLicense and moves to page 2.
 */
using System;
using System.Windows.Forms;
using BelroRa;
using NorreRa.ComConst;
using NorreRa.Localize;
using NorreRa.MiwsExcept;
using NorreRa.NtComDll;
using NorreRa.Properties.Resource;
using NorreRa.Code;

namespace TelriVik.License
{
    /// <summary>
    /// 挙動制御(シリアルキーの入力)
    /// </summary>
    class WzdCtrlSerialKey : AbWzdCtrl
    {
        /// <summary>
        /// Prefix for the source names of the MiwsException objects created in this class.
        /// </summary>
        private string i_className = "WzdCtrlSerialKey";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WzdCtrlSerialKey()
        {
            //画面ページの情報
            this.wzdPnlPangeNextNo = 2;
            // Page 1 with next page 2; postProcessing overrides the next page per check result.
            this.wzdPnlPageNo = 1;

            //遷移情報
            this.isBackground = false;
            this.isLastPanel = false;

            //コントロールボタンの情報
            this.isNextButton = true;
            // Back and Cancel are enabled and visible here, unlike on the finish page.
            this.isBackButton = true;
            this.isCancelButton = true;

            //コントロールボタンの情報
            this.isNextBtnVisible = true;
            this.isBackBtnVisible = true;
            this.isCancelBtnVisible = true;

            //コントロールボタンの情報(ローカライズ)
            this.nameNextButton = PropLocalize.propLiteral.getString("btnNext");
            this.nameBackButton = PropLocalize.propLiteral.getString("btnBack");
            this.nameCancelButton = PropLocalize.propLiteral.getString("btnCancel");

            //表示すべきバックボタン(出力情報ウィンドウ)
            this.isDisplayBackCtrl = true;
        }


        /// <summary>
        /// Must run before initPanelPage and postProcessing, which cast objUserControl to
        /// WzdPanelPageSerialKey.
        /// </summary>
        protected override bool createPanelPage()
        {
            bool ret = false;
            MiwsException moMiwsExcept = new MiwsException(i_className + "(createPanelPage)");
            try
            {
                moMiwsExcept.NtLogOut(1, "Start--->");

                this.objUserControl = new WzdPanelPageSerialKey();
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
        /// Returns true once the panel is filled and reset; any exception leaves ret false.
        /// </summary>
        protected override bool initPanelPage()
        {
            bool ret = false;
            string oSerialkey;
            string[] strArrySerialkey;
            WzdPanelPageSerialKey objSerial = null;
            MiwsException moMiwsExcept = new MiwsException(i_className + "(initPanelPage)");

            try
            {
                moMiwsExcept.NtLogOut(1, "Start--->");

                // The encoded stored key is compared with the default before decoding; only a
                // differing value is decoded and shown.
                if (PropResource.propCopyCat.propSerialKey != PropResource.propResourceDef.propSerialKey)
                {
                    // 保存項目に利用実績用のシリアルキーが保存される
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propSerialKey, out oSerialkey);
                    // Splitting on '-' gives one element per key segment, e.g. "AAAA-BBBB-CCCC"
                    // gives three strings for setInputSerialkey.
                    strArrySerialkey = oSerialkey.Split('-');
                    ((WzdPanelPageSerialKey)this.objUserControl).setInputSerialkey(strArrySerialkey);
                }

                // ユーザコントロールのローカライズ
                objSerial = (WzdPanelPageSerialKey)this.objUserControl;
                // Labels are localized and the error area is reset (no message, no image) each
                // time this runs, which clears a warning left by a rejected key.
                objSerial.localizeLbSerialkey(PropLocalize.propLiteral.getString("AUTH_Serialkey1"));
                objSerial.localizeLbSerialkeyCaption(PropLocalize.propLiteral.getString("AUTH_Serialkey2"));

                // エラー情報の初期化
                objSerial.setErrorInfo(false, "", null);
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
            // Returns true only when the key is accepted; a rejected key or a failed check leaves
            // ret false.
            bool ret = false;
            string serialkey = "";
            int iRet = 0;
            string strMessage;
            MiwsException moMiwsExcept = new MiwsException(i_className + "(postProcessing)");
            try
            {
                moMiwsExcept.NtLogOut(1, "Start--->");

                // シリアルキーの取得
                serialkey = ((WzdPanelPageSerialKey)this.objUserControl).getInputSerialkey();

                // NT_FAILED means the check call itself failed, which is separate from the verdict
                // returned in iRet.
                if (NtComDllCtrl.CheckSerialkey(serialkey, ref iRet) == AbComConst.NT_FAILED)
                {
                    ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_ERROR; // エラー情報をファイナルで使用する

                    strMessage = "Error Check serialkey.";
                    moMiwsExcept.SetParameter(MiwsException.OUT_MODE_ERROUT, strMessage);
                    throw moMiwsExcept;
                }

                switch (iRet)
                {
                    // A result of 0 sets the next page to this page's own number, 1, so the wizard
                    // stays here, and marks the finish mode as RESETTING.
                    case 0:
                        this.propNextPanelPageNo = this.wzdPnlPageNo;
                        ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_RESETTING; // 再入力

                        // 入力エラー情報を表示する
                        WzdPanelPageSerialKey objWzd = (WzdPanelPageSerialKey)this.objUserControl;

                        int IcoWidth = 0, IcoHeight = 0;
                        // The warning bitmap is sized to the panel's error icon size, so the drawn
                        // icon fills the rectangle below.
                        objWzd.getErrorIconsize(out IcoWidth, out IcoHeight);


                        //エラーの場合
                        strMessage = PropLocalize.propMessage.getString("WLISE:008");

                        // The Graphics object is disposed after drawing; the bitmap itself is
                        // handed to setErrorInfo.
                        System.Drawing.Bitmap ErrorBitmap = new System.Drawing.Bitmap(IcoWidth, IcoHeight);
                        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(ErrorBitmap);

                        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, IcoWidth, IcoHeight);

                        g.DrawIcon(System.Drawing.SystemIcons.Warning, rect);
                        g.Dispose();

                        objWzd.setErrorInfo(true, strMessage, ErrorBitmap);

                        moMiwsExcept.SetParameter(MiwsException.OUT_MODE_ERROUT, strMessage);
                        // Throws after the warning is shown, so the MiwsException catch logs the
                        // message and ret stays false.
                        throw moMiwsExcept;
                    default:
                        // Every non-zero result is accepted: page 2 is set explicitly, the key is
                        // kept in ActionInfoLicense for later pages, and the finish mode is
                        // NORMAL.
                        this.propNextPanelPageNo = 2;
                        ActionInfoLicense.Instance.Serialkey = serialkey;
                        ActionInfoLicense.Instance.FinishPanelPageMode = ActionInfoLicense.FINISH_MODE_NORMAL;
                        break;
                }
                ret = true;
            }
            catch (MiwsException e) { e.NtOutwithMode(); }
            catch (Exception e)
            {
                // An unexpected exception also marks the finish mode as ERROR.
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
    }
}
