/*
 * Launches the uninstall path only when a license is present and returns false otherwise.
 * initializeApp always succeeds, and processStart picks a launcher from the shared InitData mode:
 * ArgLauncher for the simple-popup uninstall mode, or WebLauncher after switching the mode to
 * MODE_MPM_LICENSE. It returns whatever the chosen launcher returns.
 */
using TelriVik.Launcher;
using NorreRa.ComConst;
using NorreRa.Initialize;
using NorreRa.License.Confirm;
using NorreRa.MiwsExcept;
using System.Windows.Forms;

namespace AppLauncher
{
    class UninstallLauncher : AbAppExecute
    {
        private string clazz;
        private bool exec_with_lic_chek;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UninstallLauncher()
        {
            this.clazz = StringTable.GetText004();
            this.exec_with_lic_chek = true;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pr_licenseCheck">ライセンスチェック</param>
        public UninstallLauncher(bool pr_licenseCheck)
        {
            this.clazz = StringTable.GetText004();
            this.exec_with_lic_chek = true;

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

            // 常にtrue
            return true;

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

            // ミワス例外
            MiwsException axMiwsException = new MiwsException(this.clazz + StringTable.у());

            // Debug 開始
            axMiwsException.NtLogOut(1, StringTable.GetText002());

            // Stays false when IsLicense reports no license, so nothing is launched and the caller
            // sees failure.
            bool blRes = false;
            // ライセンスチェック
            ConfirmLicense axConfLicense = new ConfirmLicense();
            // No try block wraps these calls, so an exception from a launcher leaves the method
            // without writing the closing log entry.
            if (axConfLicense.IsLicense())
            {
                // 起動モード取得
                // モード判定
                if (InitData.Instance.ModeMiws == AbComConst.MODE_SIMPLEPOP_UNINST_LICENSE)
                {
                    // 簡単ポップアップ（ライセンスあり）
                    AbAppExecute clsSimplePop = new ArgLauncher();

                    // アプリケーションを呼び出し
                    blRes = clsSimplePop.processStart();
                }
                else
                {
                    // サブ起動
                    InitData.Instance.ModeMiws = AbComConst.MODE_MPM_LICENSE;

                    // The mode was overwritten just before, so WebLauncher runs in license mode
                    // and later readers of InitData see MODE_MPM_LICENSE too.
                    WebLauncher clsUninst = new WebLauncher();
                    blRes = clsUninst.processStart();
                }

            }

            // デバッグ
            axMiwsException.NtLogOut(1, StringTable.GetText003());

            return blRes;
        }
    }
}
