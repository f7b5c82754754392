/*
 * Starts a client executable under the configured client folder with three arguments: the two
 * registration values and a mode value, all from InitData.Instance. processStart hands the
 * launcher to Runner.RunRegistration, which reads the title set per instance and the executable
 * name set by the static constructor. The path joins ZenravikClientPath, a string-table subfolder
 * and that name. The run is logged at start and end, errors are shown in MiwsException dialogs
 * instead of thrown, and the method reports success only when RunProcess returns 1.
 */
namespace AppLauncher
{
    using System;
    using TelriVik.Launcher;

    internal class WebLauncher : AbAppExecute
    {
        private string title = null;
        /// <summary>
        /// Executable name shared by all instances, set once by the static constructor before first
        /// use.
        /// </summary>
        private static string exeFileName = null;

        public override bool processStart()
        {
            return Runner.RunRegistration(this);
        }
        public WebLauncher()
        {
            this.title = StringTable.GetText068();
        }
        static WebLauncher()
        {
            WebLauncher.exeFileName = StringTable.GetText031();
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
            /// Plain concatenation with no separator inserted between folder, subfolder and file
            /// name.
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
            internal static NorreRa.Initialize.InitData GetInitDataForMode()
            { return NorreRa.Initialize.InitData.Instance; }
            internal static string GetMiwsModeArg(NorreRa.Initialize.InitData initData)
            { return initData.ModeMiws; }
            internal static string FormatModeArg(string format, object value)
            { return string.Format(format, value); }
            /// <summary>
            /// Joins the three formatted pieces with nothing between them; spacing must come from
            /// the AppSettings templates.
            /// </summary>
            internal static string JoinArgs(string first, string second, string third)
            { return first + second + third; }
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
            internal static bool RunRegistration(WebLauncher launcher)
            {
                string app;
                string arg;
                // Remains 0 on every failure path, so the final check returns false.
                int val = 0;
                NorreRa.MiwsExcept.MiwsException mwe =
                 new NorreRa.MiwsExcept.MiwsException(
                  BuildCaption(launcher.title, StringTable.у()));
                // The outer try only supplies the finally, so the end log is written even if a
                // catch handler throws.
                try
                {
                    try
                    {
                        LogStart(mwe, 1, StringTable.GetText002());

                        app = BuildClientPath(
                         AppSettings.Instance.ZenravikClientPath
                         , StringTable.GetText011()
                         , WebLauncher.exeFileName);

                        // The argument order is ARG_REG_RIP with ArgRegRLP, ARG_REG_WEB with
                        // ArgRegWeb, then ARG_MIWS_MODE with ModeMiws.
                        arg = JoinArgs(
                         FormatRipArg(
                          AppSettings.ARG_REG_RIP
                          , GetRegRipArg(
                           GetInitData()
                           ))
                         , FormatWebArg(
                          AppSettings.ARG_REG_WEB
                          , GetRegWebArg(
                           GetInitDataForWeb()
                          ))
                         , FormatModeArg(
                          AppSettings.ARG_MIWS_MODE
                          , GetMiwsModeArg(
                           GetInitDataForMode()
                          )
                        ));

                        // Takes the same arguments as the traced launcher but passes false for the
                        // last flag, and nothing is traced.
                        val = launcher.RunProcess(
                         app
                         , arg
                         , null
                         , true
                         , false);
                    }
                    catch (NorreRa.MiwsExcept.MiwsException mwe1)
                    {
                        // A MiwsException from the launch is shown with its own mode dialog.
                        ShowModeDialog(mwe1);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception's message is copied into the shared mwe and shown as
                        // an error; nothing is rethrown.
                        SetExceptionParam(mwe, GetErrorMessage(ex));
                        ShowErrorDialog(mwe);
                    }
                }
                finally
                {
                    LogEnd(mwe, 1, StringTable.GetText003());
                }

                // For example, RunProcess returning 1 gives true; 0, any other value, or an
                // exception gives false.
                if (val != 1)
                { return false; }
                else
                { return true; }

            }
        }
    }
}
