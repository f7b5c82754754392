/*
 * Starts a client executable under the configured client folder with two registration arguments
 * and reports whether the launch succeeded. processStart passes the launcher to
 * Runner.RunPlainRegistration, which reads the title set by the instance constructor and the
 * executable name set by the static constructor. The path is ZenravikClientPath, then a
 * string-table subfolder, then that name. The arguments come from InitData.Instance, formatted
 * into AppSettings templates. A start and an end log entry bracket the run, errors are shown in
 * MiwsException dialogs, and the result is true only when RunProcess returns 1.
 */
namespace AppLauncher
{
    using System;
    using TelriVik.Launcher;

    internal class PlainWebLauncher : AbAppExecute
    {
        private string title = null;
        /// <summary>
        /// Executable name shared by all instances, set once by the static constructor before first
        /// use.
        /// </summary>
        private static string exeFileName = null;

        public override bool processStart()
        {
            return Runner.RunPlainRegistration(this);
        }
        public PlainWebLauncher()
        {
            this.title = StringTable.GetText063();
        }
        static PlainWebLauncher()
        {
            PlainWebLauncher.exeFileName = StringTable.GetText062();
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
            /// Plain concatenation with no separator inserted, so the parts must supply their own.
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
            internal static bool RunPlainRegistration(PlainWebLauncher launcher)
            {
                string app;
                string arg;
                // Stays 0 if anything fails before RunProcess returns, which makes the result
                // false.
                int val = 0;
                NorreRa.MiwsExcept.MiwsException mwe =
                 new NorreRa.MiwsExcept.MiwsException(
                  BuildCaption(launcher.title, StringTable.у()));
                // The outer try exists only for its finally, so the end log is written even if a
                // dialog shown in a catch block throws.
                try
                {
                    try
                    {
                        LogStart(mwe, 1, StringTable.GetText002());

                        app = BuildClientPath(
                         AppSettings.Instance.ZenravikClientPath
                         , StringTable.GetText011()
                         , PlainWebLauncher.exeFileName);

                        // Two formatted pieces joined with nothing between them: ARG_REG_RIP
                        // filled with ArgRegRLP, then ARG_REG_WEB filled with ArgRegWeb.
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


                        // Unlike the launchers that add a mode argument, this one passes false for
                        // both trailing flags.
                        val = launcher.RunProcess(
                                    app
                                    , arg
                                    , null
                                    , false
                                    , false);
                    }
                    catch (NorreRa.MiwsExcept.MiwsException mwe1)
                    {
                        // A MiwsException raised during the launch is shown with its own mode
                        // dialog.
                        ShowModeDialog(mwe1);
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions are copied into the shared mwe by message and shown as
                        // an error; nothing propagates to processStart.
                        SetExceptionParam(mwe, GetErrorMessage(ex));
                        ShowErrorDialog(mwe);
                    }
                }
                finally
                {
                    LogEnd(mwe, 1, StringTable.GetText003());
                }

                // For example, RunProcess returning 1 gives true; any other value, or an exception
                // before it returned, gives false.
                if (val != 1)
                { return false; }
                else
                { return true; }

            }
        }
    }
}
