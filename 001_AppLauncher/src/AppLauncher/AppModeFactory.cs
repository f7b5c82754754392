/*
 * Picks the AbAppExecute subclass for this run by comparing InitData.Instance.ModeMiws against the
 * AbComConst mode constants, and returns a new instance of the class that matches. A MiwsException
 * built up front handles logging. It writes an entry at the start and another in finally, and it
 * reports an error when no mode matches or when creating the object throws. Errors are reported
 * and not rethrown, so in those cases the caller receives null.
 */
using System;
using NorreRa.ComConst;
using NorreRa.MiwsExcept;
using NorreRa.Initialize;
using TelriVik.Launcher;

namespace AppLauncher 
{
    /**
	* @brief AppModeFactoryクラス
	* @note  起動モードに応じたアプリケーション実行オブジェクトを生成する
	*/
    internal class AppModeFactory
    {
        /// <summary>
        /// Prefix for the module name given to the MiwsException built in createAppliMode, read
        /// from StringTable when the factory is constructed.
        /// </summary>
        private string M_errModuleName;
        public AppModeFactory()
        {
            M_errModuleName = StringTable.GetText101();
        }




        /**
         * @brief   パラメタを元にして、起動するオブジェクトモードを決定する
         * @param   
         * @return  実行モードオブジェクト
         */
        public AbAppExecute createAppliMode()
        {
            // Stays null unless one of the branches below assigns it. This null is returned when
            // the mode is unknown or when a constructor throws before the assignment happens.
            AbAppExecute appMode = null;
            MiwsException moex = null;   //MIWSで出力する例外処理

            // Built before the try so that both catch blocks and the finally log entry use this
            // same object.
            moex = new MiwsException(M_errModuleName+StringTable.GetText099());

            try
            {
                moex.NtLogOut(1, StringTable.GetText002());
                // The checks run top to bottom and the first match wins. Several modes share a
                // class: the license and MPM license modes both get WebLauncher, and both
                // uninstall license modes get UninstallLauncher.
                if (InitData.Instance.ModeMiws == AbComConst.MODE_LICENSE)
                {
                    appMode = new WebLauncher();
                }
                else if (InitData.Instance.ModeMiws == AbComConst.MODE_MPM_LICENSE)
                {
                    appMode = new WebLauncher();
                }
                else if (InitData.Instance.ModeMiws == AbComConst.MODE_SIMPLEPOP_LICENSE)
                {
                    appMode = new ArgLauncher();
                }
                else if (InitData.Instance.ModeMiws == AbComConst.MODE_PROGRAMDL)
                {
                    appMode = new PlainWebLauncher();
                }
                else if (InitData.Instance.ModeMiws == AbComConst.MODE_PROFILEDL)
                {
                    appMode = new ServiceWebLauncher();
                }
                else if (InitData.Instance.ModeMiws == AbComConst.MODE_RIPEXE)
                {
                    appMode = new LauncherApp();
                }
                else if (InitData.Instance.ModeMiws == AbComConst.MODE_MPMEXE)
                {
                    appMode = new LicensedAppLauncher();
                }
                else if (InitData.Instance.ModeMiws == AbComConst.MODE_SIMPLEPOPEXE)
                {
                    appMode = new ClientLauncher();
                }
                else if ((InitData.Instance.ModeMiws == AbComConst.MODE_MPM_UNINST_LICENSE) ||
                         (InitData.Instance.ModeMiws == AbComConst.MODE_SIMPLEPOP_UNINST_LICENSE))
                {
                    appMode = new UninstallLauncher();
                }
                else if (InitData.Instance.ModeMiws == AbComConst.MODE_PRINTERMANAGER)
                {
                    // Printer manager and profile manager modes pass false to the LauncherApp
                    // constructor, while the RIP exe mode uses the constructor that takes no
                    // arguments.
                    appMode = new LauncherApp(false);
                }
                else if (InitData.Instance.ModeMiws == AbComConst.MODE_PROFILEMANAGER)
                {
                    appMode = new LauncherApp(false);
                }
                else if (InitData.Instance.ModeMiws == AbComConst.MODE_AGLICENSEPAGE)
                {
                    appMode = new AgencyUrlApp();
                }
                else if (InitData.Instance.ModeMiws == AbComConst.MODE_NOTIFYSETTING)
                {
                    appMode = new TracedWebLauncher();
                }
                else
                {
                    // An unmatched mode sets the error-output mode and message, then throws so the
                    // MiwsException catch below reports it. appMode is left null.
                    moex.SetParameter(MiwsException.OUT_MODE_ERROUT, StringTable.GetText100());
                    throw moex;
                }
            }
            catch (MiwsException mex)
            {
                mex.NtOutwithMode(); //MiwsExceptionの比較
            }
            catch (System.Exception ex)
            {
                moex.SetParameter(ex.Message);
                moex.NtErrOutWithDialog(); //エラーパターンをLogとダイアログで表示する
            }
            finally
            {
                // Runs on every path, so the closing log entry is written even after an error has
                // been reported.
                moex.NtLogOut(1, StringTable.GetText003());
            }

            return appMode;
        }


    }
}
