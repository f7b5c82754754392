#define TRACE

namespace AppLauncher
{
    using System;
    using TelriVik.Launcher;

    /// <summary>
    /// Same launch as the untraced variant but writes the resolved path and arguments to the trace
    /// listeners and passes true as the last run flag.
    /// </summary>
    internal class TracedWebLauncher : AbAppExecute
    {
        private string title = null;
        /// <summary>
        /// Shared by all instances and set once by the static constructor.
        /// </summary>
        private static string exeFileName = null;

        public override bool processStart()
        {
            return Runner.RunTracedRegistration(this);
        }
        public TracedWebLauncher()
        {
            this.title = (string)StringTable.GetText067();
        }
        static TracedWebLauncher()
        {
            TracedWebLauncher.exeFileName = (string)StringTable.GetText066();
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
            internal static void TracePath(string x)
            { System.Diagnostics.Trace.WriteLine(x); }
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
            internal static void WriteTraceLine(string x)
            { System.Diagnostics.Trace.WriteLine(x); }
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
            /// Failures are shown and swallowed here, so the caller sees only true or false.
            /// </summary>
            internal static bool RunTracedRegistration(object x)
            {
                string app;
                string arg;
                // Stays 0 when an exception occurs before the run, giving false.
                int val = 0;
                // Built before the try so the finally block can log the finish even when setup
                // fails.
                NorreRa.MiwsExcept.MiwsException mwe =
                 new NorreRa.MiwsExcept.MiwsException(
                  BuildCaption(((TracedWebLauncher)x).title, (string)StringTable.у()));
                try
                {
                    try
                    {
                        LogStart((object)mwe, 1, (string)StringTable.GetText002());

                        app = BuildClientPath(
                         AppSettings.Instance.ZenravikClientPath
                         , (string)StringTable.GetText011()
                         , (string)TracedWebLauncher.exeFileName);
                        // Output appears only because this file defines the trace symbol; without
                        // it the trace calls would not be compiled.
                        TracePath(app);

                        // No separators are inserted between the pieces, so the format strings
                        // must supply spacing.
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
                        // Written before the run, so the arguments appear in the trace even if the
                        // process fails to start.
                        WriteTraceLine(arg);

                        val = ((AbAppExecute)x).RunProcess(
                         app
                         , arg
                         , null
                         , true
                         , true);
                    }
                    catch (NorreRa.MiwsExcept.MiwsException mwe1)
                    {
                        ShowModeDialog((object)mwe1);
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions are reported under this launcher's caption with the
                        // original message as parameter.
                        SetExceptionParam((object)mwe, GetErrorMessage((object)ex));
                        ShowErrorDialog((object)mwe);
                    }
                }
                finally
                {
                    // Always logs the finish, whether the run succeeded or threw.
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
