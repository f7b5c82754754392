/*
 * Runs a licensed application as a child process after confirming or setting up its license.
 * initializeApp stores whether the license is valid in the shared
 * AppSettings.Instance.CheckLicense, or stores true when the check is turned off. processStart
 * reads that flag, so initializeApp must run first. When the flag is false, processStart sets the
 * shared InitData mode and runs WebLauncher and three PropResourceIO setup steps, any of which can
 * abort. It then passes a command line built from a decoded user id, a random check value and an
 * optional decoded serial key to RunProcess, and shows errors through MiwsException.
 */
using System;
using System.Text;
using System.Windows.Forms;
using TelriVik.Launcher;
using NorreRa.Code;
using NorreRa.ComConst;
using NorreRa.Initialize;
using NorreRa.License.Confirm;
using NorreRa.MiwsExcept;
using NorreRa.NtComDll;
using NorreRa.Properties.Resource;

namespace AppLauncher
{
    class LicensedAppLauncher : AbAppExecute
    {
        /// <summary>
        /// Prefix for the MiwsException messages and log entries; each method appends its own
        /// suffix to it.
        /// </summary>
        private string clazz;
        /// <summary>
        /// When false, initializeApp skips ConfirmLicense.IsLicense and treats the license as
        /// valid.
        /// </summary>
        private bool exec_with_lic_chek;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LicensedAppLauncher()
        {
            this.clazz = StringTable.GetText013();
            this.exec_with_lic_chek = true;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pr_licenseCheck">ライセンスチェック</param>
        public LicensedAppLauncher(bool pr_licenseCheck)
        {
            this.clazz = StringTable.GetText013();
            this.exec_with_lic_chek = true;

            // The argument replaces the default true, so passing false lets initializeApp mark the
            // license valid without checking it.
            this.exec_with_lic_chek = pr_licenseCheck;
        }


        /// <summary>
        /// アプリケーションの初期化
        /// </summary>
        /// <returns>true == 成功 / false == 失敗</returns>
        public override bool initializeApp()
        {
            // ********************
            // コールバック
            // ********************
            bool blRes = false;

            // ミワス例外
            MiwsException axMiwsException = new MiwsException(this.clazz + StringTable.GetText012());

            try
            {
                // Debug 開始
                axMiwsException.NtLogOut(1, StringTable.GetText002());

                // CheckLicense value is setting.
                ConfirmLicense axConfLicense = new ConfirmLicense();
                // The result goes into the shared AppSettings singleton, where processStart reads
                // it to decide whether license setup is needed.
                if (this.exec_with_lic_chek)
                {
                    AppSettings.Instance.CheckLicense = axConfLicense.IsLicense();
                }
                else
                {
                    AppSettings.Instance.CheckLicense = true;
                }

                // Reached only if nothing above threw, so every catch path returns false.
                blRes = true;

            }
            catch (MiwsException axEx)
            {
                // Whichever button the user picks, control falls through to return blRes, which is
                // still false here.
                switch (axEx.NtOutwithMode())
                {
                    case DialogResult.Cancel:   // 中断
                        break;
                    case DialogResult.Retry:    // リトライ
                        break;
                    case DialogResult.OK:       // はい
                        break;
                    case DialogResult.Ignore:   // 続ける
                        break;
                    case DialogResult.None:     // オーガナイザへ
                        break;
                    default:
                        break;
                }
            }
            catch (Exception axException)
            {
                // エラーメッセージ
                axMiwsException.SetParameter(axException.Message);
                // A non-Miws exception has its message put into the prepared MiwsException and is
                // shown as an error dialog; the result is still false.
                switch (axMiwsException.NtErrOutWithDialog())
                {
                    case DialogResult.Cancel:   // 中断
                        break;
                    case DialogResult.Retry:    // リトライ
                        break;
                    case DialogResult.OK:       // はい
                        break;
                    case DialogResult.Ignore:   // 続ける
                        break;
                    case DialogResult.None:     // オーガナイザへ
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                // Debug 終了
                axMiwsException.NtLogOut(1, StringTable.GetText003());
            }

            return blRes;
        }

        /// <summary>
        /// プロセス開始
        /// </summary>
        /// <returns>true == 成功 / false == 失敗</returns>
        public override bool processStart()
        {
            // ********************
            // コールバック
            // ********************
            int iRes = 0;

            // ミワス例外
            MiwsException axMiwsException = new MiwsException(this.clazz + StringTable.у());

            try
            {
                // Debug 開始
                axMiwsException.NtLogOut(1, StringTable.GetText002());

                #region ライセンスチェック
                // This is the flag set by initializeApp; when it is false the license is set up
                // here before launching.
                if (!AppSettings.Instance.CheckLicense)
                {
                    // License process set
                    InitData.Instance.ModeMiws = AbComConst.MODE_MPM_LICENSE;

                    // The mode is assigned first so the shared InitData already holds
                    // MODE_MPM_LICENSE when WebLauncher.processStart runs.
                    WebLauncher axConfirm = new WebLauncher();
                    // A false result throws the prepared exception, which the catch below
                    // displays; iRes stays 0, so processStart returns false.
                    if (!axConfirm.processStart())
                    {
                        axMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText005());
                        throw axMiwsException;
                    }

                    // =====
                    // ダウンロードポイント取得処理

                    // [KEY99] PropResourceIOを先行実施
                    PropResourceIO aePropIO = new PropResourceIO();

                    // The three setup steps run in this order; the first failure throws with its
                    // own message and skips the rest, and the last two take the same RegRLP value
                    // used for the registry access below.
                    if (!aePropIO.SetupPropCopyCat())
                    {
                        axMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText006());
                        throw axMiwsException;
                    }

                    if (!aePropIO.SetupPropRipPrn(InitData.Instance.RegRLP))
                    {
                        axMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText007());
                        throw axMiwsException;
                    }

                    if (!aePropIO.SetupPropRipCut(InitData.Instance.RegRLP))
                    {
                        axMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText008());
                        throw axMiwsException;
                    }
                }

                #endregion ライセンスチェック

                #region シリアルキー取得

                // ライセンスいる場合
                string SerialKey = null;
                ConfirmLicense aeConfLicense = new ConfirmLicense();
                // IsLicense is asked again here instead of using the stored flag, so it sees the
                // state after the setup above; when unlicensed, SerialKey stays null and no serial
                // argument is added.
                if (aeConfLicense.IsLicense())
                {
                    // シリアルコード取得
                    string aeWk_SerialCode = PropResource.propCopyCat.propSerialKey;

                    // シリアルコード複合化
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, aeWk_SerialCode, out SerialKey);
                }

                #endregion

                // Used as is when unlicensed; otherwise replaced by the decoded registry value.
                string UserId = AppSettings.DEFAULT_USERID;

                ConfirmLicense aeConf = new ConfirmLicense();
                if (aeConf.IsLicense())
                {
                    // UserId Get
                    StringBuilder wk_sb = new StringBuilder(AbComConst.REG_MAX_KEY_SIZE);
                    // Reads the encoded user id as a string from the RegRLP key into a buffer
                    // sized REG_MAX_KEY_SIZE; an empty result aborts the launch with an error.
                    NtComDllCtrl.GetSzEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegRLP, AbComConst.REG_KEY_USERID, wk_sb);
                    if (string.IsNullOrEmpty(wk_sb.ToString()))
                    {
                            axMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText009());
                            throw axMiwsException;
                    }
                    // Decoded with CODE_FLG2_KEY, unlike the serial key, which uses
                    // CODE_FLG3_PARAM.
                    CodeCtrl.CodeString(false, AbComConst.CODE_FLG2_KEY, wk_sb.ToString(), out UserId);
                }

                // ExeCheck
                Random wk_iRandom = new Random();
                // Next(200) yields 0 to 199; the raw value goes to the registry, while the
                // argument carries it plus 33331, so a draw of 57 writes 57 and passes 33388.
                int iSetKeyValue = wk_iRandom.Next(200);
                NtComDllCtrl.SetDWordEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegRLP, AbComConst.REG_KEY_EXE_CHECK, (uint)iSetKeyValue);

                string wkParameterStr = String.Format(AppSettings.ARG_EXE_CHECK, iSetKeyValue + 33331);
                // Both paths are built on AppSettings.Instance.RipPath and both are handed to
                // RunProcess.
                string ePath_AppUninstPro = AppSettings.Instance.RipPath + StringTable.GetText010();
                string ePath_AppUninst = AppSettings.Instance.RipPath + StringTable.GetText011();
                // Arguments are joined as user id, then check value, then the serial key when
                // present.
                string sParameterStr = String.Format(AppSettings.ARG_USERID, UserId) + wkParameterStr;

                if (!string.IsNullOrEmpty(SerialKey))
                {
                    sParameterStr = sParameterStr + String.Format(AppSettings.ARG_SERIALKEY, SerialKey);
                }

                iRes = this.RunProcess(ePath_AppUninstPro, sParameterStr, ePath_AppUninst, false, true);

            }
            catch (MiwsException axEx)
            {
                switch (axEx.NtOutwithMode())
                {
                    case DialogResult.Cancel:   // 中断
                        break;
                    case DialogResult.Retry:    // リトライ
                        break;
                    case DialogResult.OK:       // はい
                        break;
                    case DialogResult.Ignore:   // 続ける
                        break;
                    case DialogResult.None:     // オーガナイザへ
                        break;
                    default:
                        break;
                }
            }
            catch (Exception axException)
            {
                // エラーメッセージ
                axMiwsException.SetParameter(axException.Message);
                switch (axMiwsException.NtErrOutWithDialog())
                {
                    case DialogResult.Cancel:   // 中断
                        break;
                    case DialogResult.Retry:    // リトライ
                        break;
                    case DialogResult.OK:       // はい
                        break;
                    case DialogResult.Ignore:   // 続ける
                        break;
                    case DialogResult.None:     // オーガナイザへ
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                // Debug 終了
                axMiwsException.NtLogOut(1, StringTable.GetText003());
            }

            // Only a RunProcess result of exactly 1 counts as success; the initial 0 left by any
            // exception path gives false.
            if (iRes != 1)
            {
                return false;
            }
            return true;
        }
    }
}
