namespace AppLauncher
{
    using System;
    using TelriVik.Launcher;

    /// <summary>
    /// Launches the companion program under the client folder with registration and mode arguments,
    /// reporting failures through dialogs and the log.
    /// </summary>
    internal class WebLauncher : AbAppExecute
    {
        private string title = null;
        /// <summary>
        /// Shared by all instances and set once by the static constructor before any instance is
        /// created.
        /// </summary>
        private static string exeFileName = null;

        public override bool processStart()
        {
            // Returns true only when the process run reports exactly 1.
            return Runner.RunRegistration(this);
        }
        public WebLauncher()
        {
            this.title = (string)StringTable.GetText068();
        }
        static WebLauncher()
        {
            WebLauncher.exeFileName = (string)StringTable.GetText031();
        }

        internal class Runner
        {
            public Runner()
            {
            }
            internal static string BuildCaption(string x, string y)
            { return x + y; }
            internal static void LogStart(object x, int y, string z)
            { ((NorreRa.MiwsExcept.MiwsException)x).NtLogOut(y, z); }
            internal static string BuildClientPath(string x, string y, string z)
            { return x + y + z; }
            internal static object GetInitData()
            { return NorreRa.Initialize.InitData.Instance; }
            internal static string GetRegRipArg(object x)
            { return ((NorreRa.Initialize.InitData)x).ArgRegRLP; }
            internal static string FormatRipArg(string x, object y)
            { return string.Format(x, y); }
            internal static object GetInitDataForWeb()
            { return NorreRa.Initialize.InitData.Instance; }
            internal static string GetRegWebArg(object x)
            { return ((NorreRa.Initialize.InitData)x).ArgRegWeb; }
            internal static string FormatWebArg(string x, object y)
            { return string.Format(x, y); }
            internal static object GetInitDataForMode()
            { return NorreRa.Initialize.InitData.Instance; }
            internal static string GetMiwsModeArg(object x)
            { return ((NorreRa.Initialize.InitData)x).ModeMiws; }
            internal static string FormatModeArg(string x, object y)
            { return string.Format(x, y); }
            internal static string JoinArgs(string x, string y, string z)
            { return x + y + z; }
            internal static System.Windows.Forms.DialogResult ShowModeDialog(object x)
            { return ((NorreRa.MiwsExcept.MiwsException)x).NtOutwithMode(); }
            internal static string GetErrorMessage(object x)
            { return ((Exception)x).Message; }
            internal static void SetExceptionParam(object x, string y)
            { ((NorreRa.MiwsExcept.MiwsException)x).SetParameter(y); }
            internal static System.Windows.Forms.DialogResult ShowErrorDialog(object x)
            { return ((NorreRa.MiwsExcept.MiwsException)x).NtErrOutWithDialog(); }
            internal static void LogException(object x, int y, string z)
            { ((NorreRa.MiwsExcept.MiwsException)x).NtLogOut(y, z); }
            /// <summary>
            /// Every failure is shown to the user and swallowed here, so the caller only ever sees
            /// false, never an exception.
            /// </summary>
            internal static bool RunRegistration(object x)
            {
                string app;
                string arg;
                // Stays 0 if anything throws before the process runs, which makes the method
                // return false.
                int val = 0;
                // Created before the try so the finally block can always write the closing log
                // entry through it.
                NorreRa.MiwsExcept.MiwsException mwe =
                 new NorreRa.MiwsExcept.MiwsException(
                  BuildCaption(((WebLauncher)x).title, (string)StringTable.у()));
                try
                {
                    try
                    {
                        LogStart((object)mwe, 1, (string)StringTable.GetText002());

                        // Plain concatenation with no separator logic, so the settings path and
                        // the middle text must supply any path separators themselves.
                        app = BuildClientPath(
                         AppSettings.Instance.ZenravikClientPath
                         , (string)StringTable.GetText011()
                         , (string)WebLauncher.exeFileName);

                        // The three formatted pieces are joined with no spaces in between, so each
                        // format string must carry its own leading or trailing spacing.
                        arg = JoinArgs(
                         FormatRipArg(
                          AppSettings.ARG_REG_RIP
                          , (object)GetRegRipArg(
                           GetInitData()
                           ))
                         , FormatWebArg(
                          AppSettings.ARG_REG_WEB
                          , (object)GetRegWebArg(
                           GetInitDataForWeb()
                          ))
                         , FormatModeArg(
                          AppSettings.ARG_MIWS_MODE
                          , (object)GetMiwsModeArg(
                           GetInitDataForMode()
                          )
                        ));

                        val = ((AbAppExecute)x).RunProcess(
                         app
                         , arg
                         , null
                         , true
                         , false);
                    }
                    catch (NorreRa.MiwsExcept.MiwsException mwe1)
                    {
                        ShowModeDialog((object)mwe1);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception has its message copied into the prepared exception,
                        // so the dialog uses this launcher's caption.
                        SetExceptionParam((object)mwe, GetErrorMessage((object)ex));
                        ShowErrorDialog((object)mwe);
                    }
                }
                finally
                {
                    // Runs on success and on every failure, so the closing log line always follows
                    // the starting one.
                    LogException((object)mwe, 1, (string)StringTable.GetText003());
                }

                if (val != 1)
                { return false; }
                else
                { return true; }

            }
        }
    }
}
