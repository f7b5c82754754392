namespace AppLauncher
{
    using System;
    using TelriVik.Launcher;

    /// <summary>
    /// Launches the companion program with the two registration arguments, no mode argument, and
    /// false for both run flags.
    /// </summary>
    internal class PlainWebLauncher : AbAppExecute
    {
        private string title = null;
        /// <summary>
        /// Set once by the static constructor and shared by all instances.
        /// </summary>
        private static string exeFileName = null;

        public override bool processStart()
        {
            return Runner.RunPlainRegistration(this);
        }
        public PlainWebLauncher()
        {
            this.title = (string)StringTable.GetText063();
        }
        static PlainWebLauncher()
        {
            PlainWebLauncher.exeFileName = (string)StringTable.GetText062();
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
            internal static string ConcatPair(string x, string y)
            { return x + y; }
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
            /// Failures are shown and swallowed; the caller gets true only when the run reports 1.
            /// </summary>
            internal static bool RunPlainRegistration(object x)
            {
                string app;
                string arg;
                // Stays 0 when an exception occurs before the run, giving false.
                int val = 0;
                // Built before the try so the finally block can log the finish.
                NorreRa.MiwsExcept.MiwsException mwe =
                 new NorreRa.MiwsExcept.MiwsException(
                  BuildCaption(((PlainWebLauncher)x).title, (string)StringTable.у()));
                try
                {
                    try
                    {
                        LogStart((object)mwe, 1, (string)StringTable.GetText002());

                        // Plain concatenation, so the pieces must already contain their path
                        // separators.
                        app = BuildClientPath(
                         AppSettings.Instance.ZenravikClientPath
                         , (string)StringTable.GetText011()
                         , (string)PlainWebLauncher.exeFileName);

                        // The two formatted pieces are joined with no spacing added.
                        arg = ConcatPair(
                         FormatRipArg(
                          AppSettings.ARG_REG_RIP
                          , (object)GetRegRipArg(
                           GetInitData()
                           ))
                         , FormatWebArg(
                          AppSettings.ARG_REG_WEB
                          , (object)GetRegWebArg(
                           GetInitDataForWeb()
                          )
                        ));


                        val = ((AbAppExecute)x).RunProcess(
                                    app
                                    , arg
                                    , null
                                    , false
                                    , false);
                    }
                    catch (NorreRa.MiwsExcept.MiwsException mwe1)
                    {
                        ShowModeDialog((object)mwe1);
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions are reported under this launcher's caption with the
                        // original message.
                        SetExceptionParam((object)mwe, GetErrorMessage((object)ex));
                        ShowErrorDialog((object)mwe);
                    }
                }
                finally
                {
                    // Always logs the finish, on success or failure.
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
