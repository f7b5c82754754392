/*
 * Runs a backup/update executable unpacked into a temporary folder and, once processing ends,
 * deletes the downloaded program file. The three AbAppExecute overrides pass the launcher to
 * static methods of the nested Runner, which can then read its title. The static searchPattern is
 * filled by the static constructor before any instance exists. RunBackupUpdate finds the
 * executable, builds one argument string from AppSettings values and this launcher's own path, and
 * runs it through the inherited RunProcess. Failures are shown in MiwsException dialogs rather
 * than thrown, and success means RunProcess returned exactly 1.
 */
namespace AppLauncher
{
    using System;
    using TelriVik.Launcher;

    internal partial class BackupUpdateLauncher : AbAppExecute
    {
        /// <summary>
        /// Caption prefix for the MiwsException built in RunBackupUpdate; the instance constructor
        /// fills it from the string table.
        /// </summary>
        private string title = null;
        /// <summary>
        /// File name pattern used to find the unpacked executable; shared by all instances and set
        /// once by the static constructor.
        /// </summary>
        private static string searchPattern = null;

        public override bool initializeApp()
        {
            // The result of PrepareBackup is passed back unchanged as the initialization outcome.
            return Runner.PrepareBackup(this);
        }
        public override bool processStart()
        {
            // True only when the backup process was started and RunProcess returned 1; every error
            // path yields false.
            return Runner.RunBackupUpdate(this);
        }
        public override void processFinish()
        {
            // Runs after processing and removes the downloaded program at
            // AppSettings.Instance.DLProgramPath if it is still there.
            Runner.CleanupDownloadedProgram(this);
        }

        public BackupUpdateLauncher()
        {
            this.title = StringTable.GetText059();
        }
        /// <summary>
        /// The runtime runs the static constructor before the type is first used, so searchPattern
        /// is set before RunBackupUpdate reads it.
        /// </summary>
        static BackupUpdateLauncher()
        {
            BackupUpdateLauncher.searchPattern = StringTable.GetText058();
        }

        internal partial class Runner
        {
            public Runner()
            {
            }
            internal static DateTime GetNow()
            { return System.DateTime.Now; }
            internal static string ConcatPair(string first, string second)
            { return first + second; }
            internal static string GetBackupProgramFolder()
            { return NorreRa.ComConst.AbComConst.BACKUP_PROGRAM_FOLDER; }
            internal static string ConcatFour(string first, string second, string third, string fourth)
            { return first + second + third + fourth; }
            /// <summary>
            /// Directory.CreateDirectory returns the DirectoryInfo and does not fail when the
            /// folder already exists.
            /// </summary>
            internal static object CreateFolder(string path)
            { return System.IO.Directory.CreateDirectory(path); }
            internal static string GetFileNameOf(string path)
            { return System.IO.Path.GetFileName(path); }
            internal static string ConcatThree(string first, string second, string third)
            { return first + second + third; }
            /// <summary>
            /// File.Copy without the overwrite flag throws if the destination file already exists.
            /// </summary>
            internal static void CopyFile(string source, string destination)
            { System.IO.File.Copy(source, destination); }
            internal static System.Windows.Forms.DialogResult ShowModeDialog(NorreRa.MiwsExcept.MiwsException log)
            { return log.NtOutwithMode(); }
            internal static string GetErrorMessage(Exception error)
            { return error.Message; }
            internal static void SetExceptionParam(NorreRa.MiwsExcept.MiwsException log, string message)
            { log.SetParameter(message); }
            internal static System.Windows.Forms.DialogResult ShowErrorDialog(NorreRa.MiwsExcept.MiwsException log)
            { return log.NtErrOutWithDialog(); }
            internal static void LogBackup(NorreRa.MiwsExcept.MiwsException log, int level, string message)
            { log.NtLogOut(level, message); }
            internal static string BuildCaption(string title, string suffix)
            { return title + suffix; }
            internal static void LogBackupStart(NorreRa.MiwsExcept.MiwsException log, int level, string message)
            { log.NtLogOut(level, message); }
            internal static System.Reflection.Assembly GetEntryAssemblyRef()
            { return System.Reflection.Assembly.GetEntryAssembly(); }
            internal static string GetAssemblyLocation(System.Reflection.Assembly assembly)
            { return assembly.Location; }
            internal static string GetTempFolder()
            { return System.IO.Path.GetTempPath(); }
            internal static string GetUnzipTempFolder()
            { return NorreRa.ComConst.AbComConst.UNZIP_TEMP_FOLDER; }
            /// <summary>
            /// Plain concatenation with no separator added; Path.GetTempPath returns a path ending
            /// in a directory separator, so the constant is appended directly below it.
            /// </summary>
            internal static string JoinTempPath(string folder, string subFolder)
            { return folder + subFolder; }
            /// <summary>
            /// Directory.GetFiles throws when the folder does not exist; RunBackupUpdate reports
            /// that through its general catch.
            /// </summary>
            internal static string[] FindFiles(string folder, string pattern, System.IO.SearchOption option)
            { return System.IO.Directory.GetFiles(folder, pattern, option); }
            internal static int GetErrOutMode()
            { return NorreRa.MiwsExcept.MiwsException.OUT_MODE_ERROUT; }
            internal static void SetExceptionModeParam(NorreRa.MiwsExcept.MiwsException log, int mode, string message)
            { log.SetParameter(mode, message); }
            internal static string GetRipExeMode()
            { return NorreRa.ComConst.AbComConst.MODE_RIPEXE; }
            internal static string JoinRegArgs(string first, string second)
            { return first + second; }
            internal static string FormatArg(string format, object value)
            { return string.Format(format, value); }
            /// <summary>
            /// string.Concat puts nothing between the parts, so each argument piece must bring its
            /// own spacing.
            /// </summary>
            internal static string ConcatAll(string[] parts)
            { return string.Concat(parts); }
            internal static System.Windows.Forms.DialogResult ShowExceptionModeDialog(NorreRa.MiwsExcept.MiwsException log)
            { return log.NtOutwithMode(); }
            internal static string GetExceptionMessage(Exception error)
            { return error.Message; }
            internal static void SetExceptionText(NorreRa.MiwsExcept.MiwsException log, string message)
            { log.SetParameter(message); }
            internal static System.Windows.Forms.DialogResult ShowErrorOutDialog(NorreRa.MiwsExcept.MiwsException log)
            { return log.NtErrOutWithDialog(); }
            internal static void LogBackupFinish(NorreRa.MiwsExcept.MiwsException log, int level, string message)
            { log.NtLogOut(level, message); }
            internal static bool FileExists(string path)
            { return System.IO.File.Exists(path); }
            internal static void DeleteFile(string path)
            { System.IO.File.Delete(path); }
            internal static bool RunBackupUpdate(BackupUpdateLauncher launcher)
            {
                string DLEXE;
                string DLdstFileName;
                string DLsrcTempPath;
                string DLBatFile;
                string DLBackupPath;
                string DLKeyWord;
                string DLMode;
                string DLargs;
                string args;
                // Starts at 0, so any failure before or inside the launch leaves the method
                // returning false.
                int val = 0;

                // Created before the try so both catch blocks and the finally log use the same
                // instance and caption.
                NorreRa.MiwsExcept.MiwsException mwe =
                 new NorreRa.MiwsExcept.MiwsException(
                  BuildCaption(launcher.title, StringTable.у()));

                try
                {

                    LogBackupStart(mwe, 1, StringTable.GetText002());
                    System.Reflection.Assembly assemThis =
                     GetEntryAssemblyRef();

                    // Path of the running entry assembly, later handed to the child process
                    // through ARG_THISPATH_ARG.
                    DLdstFileName =
                     GetAssemblyLocation(assemThis);

                    DLsrcTempPath =
                     JoinTempPath(
                      GetTempFolder(),
                      GetUnzipTempFolder());

                    // Searches every subdirectory of the unzip folder, not just its top level.
                    string[] files =
                     FindFiles(
                      DLsrcTempPath,
                      BackupUpdateLauncher.searchPattern,
                      System.IO.SearchOption.AllDirectories);

                    // With no match, the shared mwe is set to error-out mode and thrown. The first
                    // catch below receives it and shows the mode dialog, and val stays 0.
                    if (files.Length <= 0)
                    {
                        SetExceptionModeParam(mwe,
                               GetErrOutMode(),
                               StringTable.GetText060());

                        throw mwe;
                    }

                    // When several files match, only the first one returned is run.
                    DLEXE = files[0];

                    DLMode =
                     AppSettings.Instance.getArgMode(
                      GetRipExeMode());

                    DLargs =
                     JoinRegArgs(
                      AppSettings.Instance.getArgRipReg(),
                      AppSettings.Instance.getArgMiwsReg()
                     );

                    DLBatFile =
                     AppSettings.Instance.getArgBat();

                    DLBackupPath =
                     AppSettings.Instance.getArgBackupPath(
                      AppSettings.Instance.BackupProgramFilePath);

                    DLKeyWord =
                     AppSettings.Instance.getArgKeyWord(
                      StringTable.GetText061());

                    // At first args holds only the formatted launcher path. The next step
                    // overwrites it with the full string, in which that value is the sixth of
                    // seven pieces.
                    args =
                     FormatArg(
                      AppSettings.ARG_THISPATH_ARG,
                      DLdstFileName);

                    // The pieces go in this order: run mode, batch file, the two registration
                    // args, backup path, keyword, launcher path, then the hide flag.
                    args =
                     ConcatAll(
                      new string[]
                      {
                       DLMode,
                       DLBatFile,
                       DLargs,
                       DLBackupPath,
                       DLKeyWord,
                       args,
                       AppSettings.ARG_HIDE
                      }
                     );

                    // val keeps what RunProcess returns and is the only input to the method's
                    // result.
                    val = launcher.RunProcess(
                 DLEXE,
                 args,
                 null,
                 false,
                 false);

                }
                catch (NorreRa.MiwsExcept.MiwsException mwe1)
                {
                    // Also receives the mwe thrown for an empty search result.
                    ShowExceptionModeDialog(mwe1);
                }
                catch (Exception ex)
                {
                    // Any other exception has its message copied into mwe and is shown with the
                    // error dialog; nothing is rethrown.
                    SetExceptionText(mwe, GetExceptionMessage(ex));
                    ShowErrorOutDialog(mwe);
                }
                finally
                {
                    // Runs on every path, so each start log entry is paired with a finish entry.
                    LogBackupFinish(mwe, 1, StringTable.GetText003());
                }

                // For example, RunProcess returning 1 gives true. Returning 0, or an exception
                // that skipped the call, gives false.
                if (val != 1)
                { return false; }
                else
                { return true; }

            }
            internal static void CleanupDownloadedProgram(BackupUpdateLauncher launcher)
            {
                // Only the existence check guards the delete; an exception from File.Delete is not
                // caught here and reaches the caller.
                if (FileExists(AppSettings.Instance.DLProgramPath))
                {
                    DeleteFile(AppSettings.Instance.DLProgramPath);
                }
            }
        }
    }
}
