/*
 * Launches a client executable with two registration arguments after first running the inherited
 * ZenravikWebInfoExecute step. processStart hands the launcher to Runner.RunServiceRegistration,
 * which uses the title from the instance constructor and the executable name from the static
 * constructor. The executable path is built from ZenravikClientPath, a string-table subfolder and
 * that name, and the arguments come from InitData.Instance. Errors are shown in MiwsException
 * dialogs rather than thrown, start and end are logged around the run, and the result is true only
 * when RunProcess returns 1.
 */
namespace AppLauncher
{
    using System;
    using TelriVik.Launcher;

    internal class ServiceWebLauncher : AbAppExecute
    {
        private string title = null;
        /// <summary>
        /// Executable name shared by all instances, set once by the static constructor.
        /// </summary>
        private static string exeFileName = null;

        public override bool processStart()
        {
            return Runner.RunServiceRegistration(this);
        }
        public ServiceWebLauncher()
        {
            this.title = StringTable.GetText065();
        }
        static ServiceWebLauncher()
        {
            ServiceWebLauncher.exeFileName = StringTable.GetText064();
        }

        internal class Runner
        {
            public Runner()
            {
            }
            internal static string BuildCaption(string title, string suffix)
            { return title + suffix; }
            internal static void LogStart(NorreRa.MiwsExcept.MiwsException log, int level, string message)
            { log.NtLogOut(level, message); }
            /// <summary>
            /// Joins the three parts with no separator, so any separator must already be in them.
            /// </summary>
            internal static string BuildClientPath(string folder, string subPath, string fileName)
            { return folder + subPath + fileName; }
            internal static NorreRa.Initialize.InitData GetInitData()
            { return NorreRa.Initialize.InitData.Instance; }
            internal static string GetRegRipArg(NorreRa.Initialize.InitData initData)
            { return initData.ArgRegRLP; }
            internal static string FormatRipArg(string format, object value)
            { return string.Format(format, value); }
            internal static NorreRa.Initialize.InitData GetInitDataForWeb()
            { return NorreRa.Initialize.InitData.Instance; }
            internal static string GetRegWebArg(NorreRa.Initialize.InitData initData)
            { return initData.ArgRegWeb; }
            internal static string FormatWebArg(string format, object value)
            { return string.Format(format, value); }
            internal static string ConcatPair(string first, string second)
            { return first + second; }
            internal static System.Windows.Forms.DialogResult ShowModeDialog(NorreRa.MiwsExcept.MiwsException log)
            { return log.NtOutwithMode(); }
            internal static string GetErrorMessage(Exception error)
            { return error.Message; }
            internal static void SetExceptionParam(NorreRa.MiwsExcept.MiwsException log, string message)
            { log.SetParameter(message); }
            internal static System.Windows.Forms.DialogResult ShowErrorDialog(NorreRa.MiwsExcept.MiwsException log)
            { return log.NtErrOutWithDialog(); }
            internal static void LogEnd(NorreRa.MiwsExcept.MiwsException log, int level, string message)
            { log.NtLogOut(level, message); }
            internal static bool RunServiceRegistration(ServiceWebLauncher launcher)
            {
                string app;
                string arg;
                // Remains 0 on every failure path, which the final check turns into false.
                int val = 0;
                NorreRa.MiwsExcept.MiwsException mwe =
                 new NorreRa.MiwsExcept.MiwsException(
                  BuildCaption(launcher.title, StringTable.у()));
                // The outer try only provides the finally, so the end log is written however the
                // inner block exits.
                try
                {
                    try
                    {
                        LogStart(mwe, 1, StringTable.GetText002());
                        // Runs before the path and arguments are built; if it throws, the catches
                        // below report it and no process is started.
                        launcher.ZenravikWebInfoExecute();

                        app = BuildClientPath(
                         AppSettings.Instance.ZenravikClientPath
                         , StringTable.GetText011()
                         , ServiceWebLauncher.exeFileName);

                        // ARG_REG_RIP formatted with ArgRegRLP, followed directly by ARG_REG_WEB
                        // formatted with ArgRegWeb, with nothing in between.
                        arg = ConcatPair(
                         FormatRipArg(
                          AppSettings.ARG_REG_RIP
                          , GetRegRipArg(
                           GetInitData()
                           ))
                         , FormatWebArg(
                          AppSettings.ARG_REG_WEB
                          , GetRegWebArg(
                           GetInitDataForWeb()
                          )
                        ));


                        // Both trailing flags are false here, the same as in the plain launcher.
                        val = launcher.RunProcess(
                 app
                 , arg
                 , null
                 , false
                 , false);
                    }
                    catch (NorreRa.MiwsExcept.MiwsException mwe1)
                    {
                        // A MiwsException, including one raised by ZenravikWebInfoExecute, is
                        // shown with its own mode dialog.
                        ShowModeDialog(mwe1);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception's message goes into the shared mwe and is shown as
                        // an error; nothing is rethrown.
                        SetExceptionParam(mwe, GetErrorMessage(ex));
                        ShowErrorDialog(mwe);
                    }
                }
                finally
                {
                    LogEnd(mwe, 1, StringTable.GetText003());
                }

                // For example, RunProcess returning 1 gives true; any other value, or an
                // exception, gives false.
                if (val != 1)
                { return false; }
                else
                { return true; }
            }
        }
    }
}
