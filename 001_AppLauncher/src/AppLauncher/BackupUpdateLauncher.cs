namespace AppLauncher
{
    using System;
    using TelriVik.Launcher;

    internal partial class BackupUpdateLauncher : AbAppExecute
    {
        private string title = null;
        /// <summary>
        /// File pattern used to find the unpacked updater, set once by the static constructor.
        /// </summary>
        private static string searchPattern = null;

        public override bool initializeApp()
        {
            return Runner.PrepareBackup(this);
        }
        public override bool processStart()
        {
            return Runner.RunBackupUpdate(this);
        }
        /// <summary>
        /// Deletes the downloaded package after the run.
        /// </summary>
        public override void processFinish()
        {
            Runner.CleanupDownloadedProgram(this);
        }

        public BackupUpdateLauncher()
        {
            this.title = (string)StringTable.GetText059();
        }
        static BackupUpdateLauncher()
        {
            BackupUpdateLauncher.searchPattern = (string)StringTable.GetText058();
        }

        internal partial class Runner
        {
            public Runner()
            {
            }
            internal static DateTime GetNow()
            { return System.DateTime.Now; }
            internal static string ConcatPair(string x, string y)
            { return x + y; }
            internal static string GetBackupProgramFolder()
            { return NorreRa.ComConst.AbComConst.BACKUP_PROGRAM_FOLDER; }
            internal static string ConcatFour(string x, string y, string z, string b)
            { return x + y + z + b; }
            internal static object CreateFolder(string x)
            { return System.IO.Directory.CreateDirectory(x); }
            internal static string GetFileNameOf(string x)
            { return System.IO.Path.GetFileName(x); }
            internal static string ConcatThree(string x, string y, string z)
            { return x + y + z; }
            internal static void CopyFile(string x, string y)
            { System.IO.File.Copy(x, y); }
            internal static System.Windows.Forms.DialogResult ShowModeDialog(object x)
            { return ((NorreRa.MiwsExcept.MiwsException)x).NtOutwithMode(); }
            internal static string GetErrorMessage(object x)
            { return ((Exception)x).Message; }
            internal static void SetExceptionParam(object m, string x)
            { ((NorreRa.MiwsExcept.MiwsException)m).SetParameter(x); }
            internal static System.Windows.Forms.DialogResult ShowErrorDialog(object x)
            { return ((NorreRa.MiwsExcept.MiwsException)x).NtErrOutWithDialog(); }
            internal static void LogBackup(object m, int y, string x)
            { ((NorreRa.MiwsExcept.MiwsException)m).NtLogOut(y, x); }
            internal static string BuildCaption(string x, string y)
            { return x + y; }
            internal static void LogBackupException(object m, int num, string x)
            { ((NorreRa.MiwsExcept.MiwsException)m).NtLogOut(num, x); }
            internal static object GetEntryAssemblyRef()
            { return System.Reflection.Assembly.GetEntryAssembly(); }
            internal static string GetAssemblyLocation(object x)
            { return ((System.Reflection.Assembly)x).Location; }
            internal static string GetTempFolder()
            { return System.IO.Path.GetTempPath(); }
            internal static string GetUnzipTempFolder()
            { return NorreRa.ComConst.AbComConst.UNZIP_TEMP_FOLDER; }
            internal static string JoinTempPath(string x, string y)
            { return x + y; }
            internal static string[] FindFiles(string x, string y, System.IO.SearchOption z)
            { return System.IO.Directory.GetFiles(x, y, z); }
            internal static int GetErrOutMode()
            { return NorreRa.MiwsExcept.MiwsException.OUT_MODE_ERROUT; }
            internal static void SetExceptionModeParam(object m, int x, string y)
            { ((NorreRa.MiwsExcept.MiwsException)m).SetParameter(x, y); }
            internal static string GetRipExeMode()
            { return NorreRa.ComConst.AbComConst.MODE_RIPEXE; }
            internal static string JoinRegArgs(string x, string y)
            { return x + y; }
            internal static string FormatArg(string x, object y)
            { return string.Format(x, y); }
            internal static string ConcatAll(string[] x)
            { return string.Concat(x); }
            internal static System.Windows.Forms.DialogResult ShowExceptionModeDialog(object x)
            { return ((NorreRa.MiwsExcept.MiwsException)x).NtOutwithMode(); }
            internal static string GetExceptionMessage(object x)
            { return ((Exception)x).Message; }
            internal static void SetExceptionText(object m, string x)
            { ((NorreRa.MiwsExcept.MiwsException)m).SetParameter(x); }
            internal static System.Windows.Forms.DialogResult ShowErrorOutDialog(object x)
            { return ((NorreRa.MiwsExcept.MiwsException)x).NtErrOutWithDialog(); }
            internal static void LogBackupFinish(object m, int y, string x)
            { ((NorreRa.MiwsExcept.MiwsException)m).NtLogOut(y, x); }
            internal static bool FileExists(string x)
            { return System.IO.File.Exists(x); }
            internal static void DeleteFile(string x)
            { System.IO.File.Delete(x); }
            /// <summary>
            /// Runs the first unpacked file matching the pattern, passing this program's own path
            /// so the updater can act on it.
            /// </summary>
            internal static bool RunBackupUpdate(object x)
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
                // Stays 0 on any failure before the run, so the method returns false.
                int val = 0;

                NorreRa.MiwsExcept.MiwsException mwe =
                 new NorreRa.MiwsExcept.MiwsException(
                  BuildCaption(((BackupUpdateLauncher)x).title, (string)StringTable.у()));

                try
                {

                    LogBackupException((object)mwe, 1, (string)StringTable.GetText002());
                    System.Reflection.Assembly assemThis =
                     (System.Reflection.Assembly)
                     GetEntryAssemblyRef();

                    // The entry assembly's location is this running executable, passed on as the
                    // path argument.
                    DLdstFileName =
                     GetAssemblyLocation((object)assemThis);

                    DLsrcTempPath =
                     JoinTempPath(
                      GetTempFolder(),
                      GetUnzipTempFolder());

                    // Searches every subfolder, so a match at any depth counts.
                    string[] files =
                     FindFiles(
                      DLsrcTempPath,
                      (string)BackupUpdateLauncher.searchPattern,
                      System.IO.SearchOption.AllDirectories);

                    // With no match, an error-output exception is thrown and lands in the first
                    // catch, which shows its message.
                    if (files.Length <= 0)
                    {
                        SetExceptionModeParam((object)mwe,
                               GetErrOutMode(),
                               (string)StringTable.GetText060());

                        throw mwe;
                    }

                    // If several files match, only the first returned is used; the order comes
                    // from the file system and is not guaranteed.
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
                      (string)StringTable.GetText061());

                    args =
                     FormatArg(
                      AppSettings.ARG_THISPATH_ARG,
                      (object)DLdstFileName);

                    // Concatenated with no separators, so each setting string must carry its own
                    // spacing; the hide argument always comes last.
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

                    val = ((AbAppExecute)x).RunProcess(
                 DLEXE,
                 args,
                 null,
                 false,
                 false);

                }
                catch (NorreRa.MiwsExcept.MiwsException mwe1)
                {
                    ShowExceptionModeDialog((object)mwe1);
                }
                catch (Exception ex)
                {
                    SetExceptionText((object)mwe, GetExceptionMessage((object)ex));
                    ShowErrorOutDialog((object)mwe);
                }
                finally
                {
                    // Logged on every path, including when no updater was found.
                    LogBackupFinish((object)mwe, 1, (string)StringTable.GetText003());
                }

                if (val != 1)
                { return false; }
                else
                { return true; }

            }
            /// <summary>
            /// Does nothing when the package is already gone, so running it twice is harmless.
            /// </summary>
            internal static void CleanupDownloadedProgram(object x)
            {
                if (FileExists(AppSettings.Instance.DLProgramPath))
                {
                    DeleteFile(AppSettings.Instance.DLProgramPath);
                }
            }
        }
    }
}
