/*
 * Defining TRACE makes the System.Diagnostics.Trace.WriteLine calls in this file compile in, so
 * the launch path and argument string are traced. The launcher starts a client executable with
 * three arguments: the two registration arguments and a mode argument taken from
 * InitData.ModeMiws. processStart hands the launcher to Runner.RunTracedRegistration, which reads
 * the title from the instance constructor and the executable name from the static constructor. The
 * run is logged at start and end, errors appear in MiwsException dialogs, and RunProcess is called
 * with both trailing flags true. The result is true only when RunProcess returns 1.
 */
#define TRACE

namespace AppLauncher
{
    using System;
    using TelriVik.Launcher;

    internal class TracedWebLauncher : AbAppExecute
    {
        private string title = null;
        /// <summary>
        /// Executable name shared by all instances, set once by the static constructor.
        /// </summary>
        private static string exeFileName = null;

        public override bool processStart()
        {
            return Runner.RunTracedRegistration(this);
        }
        public TracedWebLauncher()
        {
            this.title = StringTable.GetText067();
        }
        static TracedWebLauncher()
        {
            TracedWebLauncher.exeFileName = StringTable.GetText066();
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
            internal static string BuildClientPath(string folder, string subPath, string fileName)
            { return folder + subPath + fileName; }
            /// <summary>
            /// Compiled in only because TRACE is defined at the top of this file; Trace methods are
            /// conditional on that symbol.
            /// </summary>
            internal static void TracePath(string path)
            { System.Diagnostics.Trace.WriteLine(path); }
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
            /// Three pieces joined with nothing between them, so each must carry its own spacing.
            /// </summary>
            internal static string JoinArgs(string first, string second, string third)
            { return first + second + third; }
            internal static void WriteTraceLine(string line)
            { System.Diagnostics.Trace.WriteLine(line); }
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
            internal static bool RunTracedRegistration(TracedWebLauncher launcher)
            {
                string app;
                string arg;
                // Stays 0 unless RunProcess returns, so every failure leads to false.
                int val = 0;
                NorreRa.MiwsExcept.MiwsException mwe =
                 new NorreRa.MiwsExcept.MiwsException(
                  BuildCaption(launcher.title, StringTable.у()));
                // The outer try exists for its finally, so the end log is written however the
                // inner block exits.
                try
                {
                    try
                    {
                        LogStart(mwe, 1, StringTable.GetText002());

                        app = BuildClientPath(
                         AppSettings.Instance.ZenravikClientPath
                         , StringTable.GetText011()
                         , TracedWebLauncher.exeFileName);
                        // Writes the full executable path to the trace listeners before any
                        // arguments are built.
                        TracePath(app);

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
                        // Traces the final argument string exactly as it is passed to RunProcess.
                        WriteTraceLine(arg);

                        // The only launcher in this set that passes true for both trailing flags.
                        val = launcher.RunProcess(
                         app
                         , arg
                         , null
                         , true
                         , true);
                    }
                    catch (NorreRa.MiwsExcept.MiwsException mwe1)
                    {
                        // A MiwsException from the launch is shown with its own mode dialog.
                        ShowModeDialog(mwe1);
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions have their message copied into the shared mwe and are
                        // shown as an error; nothing propagates.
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
