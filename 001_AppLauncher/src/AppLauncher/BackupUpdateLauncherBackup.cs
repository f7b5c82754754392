/*
 * Runs as one guarded step: it builds and creates the backup folder, copies the downloaded file
 * into it under a time-stamped name, then publishes that name through
 * AppSettings.Instance.BackupProgramFilePath. Failures are shown in a dialog rather than thrown.
 * The start and finally log calls both use the same exception object.
 */
namespace AppLauncher
{
    using System;

    internal partial class BackupUpdateLauncher
    {
        internal partial class Runner
        {
            /// <summary>
            /// Copies the downloaded package into the program backup folder under the client
            /// folder, named by the time of the copy, before the updater runs.
            /// </summary>
            internal static bool PrepareBackup(BackupUpdateLauncher launcher)
            {
                string backupFolder;
                string backupFile;
                bool ret = false;

                // Created before the try so that the finally can log on it even when an early step
                // fails.
                NorreRa.MiwsExcept.MiwsException mwe =
                 new NorreRa.MiwsExcept.MiwsException(
                  BuildCaption(launcher.title, StringTable.у()));

                try
                {
                    LogBackup(mwe, 1, StringTable.GetText002());

                    backupFolder =
                     ConcatThree(
                      AppSettings.Instance.ZenravikClientPath,
                      GetBackupProgramFolder(),
                      AppSettings.ZIP_BACKUP_FOLDER);

                    CreateFolder(backupFolder);

                    // The parts are passed in this order: the folder, a backslash, the current
                    // time formatted with AppSettings.dtFormat, then the downloaded file's name.
                    backupFile =
                     ConcatFour(
                      backupFolder,
                      "\\",
                      GetNow().ToString(AppSettings.dtFormat),
                      GetFileNameOf(AppSettings.Instance.DLProgramPath));

                    // The path is published only after this copy returns, so a failed copy leaves
                    // BackupProgramFilePath unchanged and the result false.
                    CopyFile(AppSettings.Instance.DLProgramPath, backupFile);

                    // The updater is told where the backup is.
                    AppSettings.Instance.BackupProgramFilePath = backupFile;
                    ret = true;
                }
                catch (NorreRa.MiwsExcept.MiwsException mwe1)
                {
                    ShowModeDialog(mwe1);
                }
                catch (Exception ex)
                {
                    SetExceptionParam(mwe, GetErrorMessage(ex));
                    ShowErrorDialog(mwe);
                }
                finally
                {
                    LogBackup(mwe, 1, StringTable.GetText003());
                }

                return ret;
            }
        }
    }
}
