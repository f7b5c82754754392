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
            internal static bool PrepareBackup(object x)
            {
                string backupFolder;
                string backupFile;
                bool ret = false;

                NorreRa.MiwsExcept.MiwsException mwe =
                 new NorreRa.MiwsExcept.MiwsException(
                  BuildCaption(((BackupUpdateLauncher)x).title, (string)StringTable.у()));

                try
                {
                    LogBackup((object)mwe, 1, (string)StringTable.GetText002());

                    backupFolder =
                     ConcatThree(
                      AppSettings.Instance.ZenravikClientPath,
                      GetBackupProgramFolder(),
                      AppSettings.ZIP_BACKUP_FOLDER);

                    CreateFolder(backupFolder);

                    backupFile =
                     ConcatFour(
                      backupFolder,
                      "\\",
                      GetNow().ToString(AppSettings.dtFormat),
                      GetFileNameOf(AppSettings.Instance.DLProgramPath));

                    CopyFile(AppSettings.Instance.DLProgramPath, backupFile);

                    // The updater is told where the backup is.
                    AppSettings.Instance.BackupProgramFilePath = backupFile;
                    ret = true;
                }
                catch (NorreRa.MiwsExcept.MiwsException mwe1)
                {
                    ShowModeDialog((object)mwe1);
                }
                catch (Exception ex)
                {
                    SetExceptionParam((object)mwe, GetErrorMessage((object)ex));
                    ShowErrorDialog((object)mwe);
                }
                finally
                {
                    LogBackup((object)mwe, 1, (string)StringTable.GetText003());
                }

                return ret;
            }
        }
    }
}
