/*
 * Entry point that prepares logging, initialization data, resources, registry values and install
 * paths in a fixed order, then lets AppModeFactory choose the launcher to run. Each setup step
 * returns a boolean, and on false its text is formatted into the shared GetText019 template and
 * thrown, which skips every later step. The first two failures throw a plain Exception that ends
 * in a message box, while later ones go through afInitEx with OUT_MODE_ERRDIALG. The chosen
 * launcher runs initializeApp, processStart and ZenravikWebInfoExecute in that order, and
 * processFinish runs at the end whenever a launcher was created.
 */
using System;

using System.Reflection;

using System.Windows.Forms;

using NorreRa;
using NorreRa.Code;
using NorreRa.License;
using NorreRa.Properties.Resource;
using NorreRa.Launcher;
using NorreRa.Initialize;
using NorreRa.ConsoleLog;
using NorreRa.Localize;
using NorreRa.MiwsExcept;
using NorreRa.ComConst;

using TelriVik.Launcher;
using TelriVik.Launcher.Properties;

namespace AppLauncher
{
	class Program
	{

		[STAThread]
		static void Main(String[] args)
		{
			AppInitializer appInitializer = null;
			ConsoleSetting consoleSetting = null;
            AbAppExecute oApplication = null;

			// The log prefix is built by reflection from the declaring type and the method name,
			// which gives "Program.Main " with a trailing space.
			MiwsException afInitEx = new MiwsException(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
												MethodInfo.GetCurrentMethod().Name + " ");
            try{
                /////////////////////////////////////////////////////
                // Consoleに表示するためのログを設定 
                /////////////////////////////////////////////////////
                consoleSetting = new ConsoleSetting();
                // A failure at this point throws a plain Exception, which the general catch below
                // shows in a message box rather than through afInitEx.
                if (!consoleSetting.SetLogFile(AbComConst.NT_LOG_ST_LANC))
                {
                    String strdata = String.Format(PropLocalize.propMessage.getString(StringTable.GetText019()), StringTable.GetText020());
                    throw (new Exception(strdata));
                }

                /// Appli初期設定    
                appInitializer = new AppInitializer();
                appInitializer.setModuleName();

                // The initializer is stored in the shared InitData singleton as its LogOutInstance
                // before the command line arguments are handed to it.
                InitData.Instance.LogOutInstance = appInitializer;

                // The raw command line arguments are handed over here. As with the step above, a
                // failure ends in the plain message box.
                if (!appInitializer.ArgNativeInitilize(AbComConst.NT_LOG_ST_LANC, args))
                {
                    String strdata = String.Format(PropLocalize.propMessage.getString(StringTable.GetText019()), StringTable.GetText021());
                    throw (new Exception(strdata));
                }

                /// ログ出力の準備 
                afInitEx.NtLogOut(1, Msg.NTLOG_STR0001_INITCOMPLATE);

                /// アプリケーション実行前の初期化 
                if (!appInitializer.InitilizeClientApp())
                {
                    String strdata = String.Format(PropLocalize.propMessage.getString(StringTable.GetText019()), StringTable.GetText023());
                    // From this step on, failures carry OUT_MODE_ERRDIALG and are reported by
                    // NtOutwithMode in the MiwsException catch.
                    afInitEx.SetParameter(MiwsException.OUT_MODE_ERRDIALG, strdata);
                    throw afInitEx;
                }

                if (!appInitializer.ResourceInitiallize())
                {
                    String strdata = String.Format(PropLocalize.propMessage.getString(StringTable.GetText019()), StringTable.GetText024());
                    afInitEx.SetParameter(MiwsException.OUT_MODE_ERRDIALG, strdata);
                    throw afInitEx;
                }

                /// レジストリーの初期化
                if (!appInitializer.RegistryInitialize())
                {
                    String strdata = String.Format(PropLocalize.propMessage.getString(StringTable.GetText019()), StringTable.GetText025());
                    afInitEx.SetParameter(MiwsException.OUT_MODE_ERRDIALG, strdata);
                    throw afInitEx;
                }

                if (!appInitializer.setupInstallFolderPath())
                {
                    String strdata = String.Format(PropLocalize.propMessage.getString(StringTable.GetText019()), StringTable.GetText026());
                    afInitEx.SetParameter(MiwsException.OUT_MODE_ERRDIALG, strdata);
                    throw afInitEx;
                }

                /// アプリケーション毎の処理の決定
                AppModeFactory appModeFactory = new AppModeFactory();
                oApplication = appModeFactory.createAppliMode();

                // A null result is reported like the setup failures. processFinish is then skipped
                // because oApplication stays null.
                if (oApplication == null)
                {
                    String strdata = String.Format(PropLocalize.propMessage.getString(StringTable.GetText019()), StringTable.GetText027());
                    afInitEx.SetParameter(MiwsException.OUT_MODE_ERRDIALG, strdata);
                    throw afInitEx;
                }

                if (oApplication.initializeApp()) {

                    // The boolean that processStart returns is not checked, so
                    // ZenravikWebInfoExecute below runs whether or not the launched program
                    // started. It is skipped only when initializeApp returns false or something
                    // throws.
                    oApplication.processStart();
                }
                else
                {
                    String strdata = String.Format(PropLocalize.propMessage.getString(StringTable.GetText019()), StringTable.GetText028());
                    afInitEx.SetParameter(MiwsException.OUT_MODE_ERRDIALG, strdata);
                    throw afInitEx;
                }
                // ライセンスに関する情報を表示 
                oApplication.ZenravikWebInfoExecute();

                afInitEx.NtLogOut(1, Msg.MSG_PRODUCT_VERSION);
            }
            catch (MiwsException mwsein)
            {
                mwsein.NtOutwithMode();
            }
            catch (Exception nterr)
            {
                MessageBox.Show(nterr.Message,
                                Msg.NTLOG_MSGSTR0003_SYSTEMERROR,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation
                                 );
            }
            finally
            {
                // Runs for any launcher the factory created, including after a failed
                // initializeApp or processStart.
                if (oApplication != null)
                {
                    oApplication.processFinish();
                }
                // Waits one second before Main returns and the process ends, on both the success
                // and the failure paths.
                System.Threading.Thread.Sleep(1000);
            }
		}
	}
}
