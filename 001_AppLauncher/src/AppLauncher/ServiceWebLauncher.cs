namespace AppLauncher
{
    using System;
    using TelriVik.Launcher;

    /// <summary>
    /// Launches the companion program with only the two registration arguments and no mode
    /// argument, passing false for both run flags.
    /// </summary>
    internal class ServiceWebLauncher : AbAppExecute
    {
        private string title = null;
        /// <summary>
        /// Set once by the static constructor and shared by all instances.
        /// </summary>
        private static string exeFileName = null;

        public override bool processStart()
        {
            return Runner.RunServiceRegistration(this);
        }
        public ServiceWebLauncher()
        {
            this.title = (string)StringTable.GetText065();
        }
        static ServiceWebLauncher()
        {
            ServiceWebLauncher.exeFileName = (string)StringTable.GetText064();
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
            /// Failures are shown and swallowed; the result is true only when the run reports 1.
            /// </summary>
            internal static bool RunServiceRegistration(object x)
            {
                string app;
                string arg;
                // Stays 0 if anything throws before the run, so the method returns false.
                int val = 0;
                // Created before the try so the closing log entry can always be written.
                NorreRa.MiwsExcept.MiwsException mwe =
                 new NorreRa.MiwsExcept.MiwsException(
                  BuildCaption(((ServiceWebLauncher)x).title, (string)StringTable.у()));
                try
                {
                    try
                    {
                        LogStart((object)mwe, 1, (string)StringTable.GetText002());
                        ((AbAppExecute)x).ZenravikWebInfoExecute();

                        // Joined by plain concatenation, so separators must come from the settings
                        // path and the middle text.
                        app = BuildClientPath(
                         AppSettings.Instance.ZenravikClientPath
                         , (string)StringTable.GetText011()
                         , (string)ServiceWebLauncher.exeFileName);

                        // Only two pieces are joined, with no spacing added between them.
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
                        // Other exceptions are reported under this launcher's caption, carrying
                        // the original message.
                        SetExceptionParam((object)mwe, GetErrorMessage((object)ex));
                        ShowErrorDialog((object)mwe);
                    }
                }
                finally
                {
                    // Runs on every path, so each start log line is matched by a finish line.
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
