/*
 * Handles the program update on the launcher side. checkMiwsMonitor looks for a downloaded update
 * package, unpacks it, and records the outcome in AppSettings.Instance.CheckDLProgram. PreAppExec
 * removes the temporary unpack folder under the system temp path. Both methods log at the start
 * and in finally, and they report failures in a dialog instead of throwing.
 */
using System;
using System.IO;

using NorreRa.ComConst;
using NorreRa.MiwsExcept;

namespace AppLauncher {
    partial class LauncherApp {
        /// <summary>
        /// ダウンロード済みのプログラム更新パッケージを探し、あれば展開する
        /// </summary>
        /// <returns>true: 更新パッケージを展開した / false: 更新なし</returns>
        private bool checkMiwsMonitor () {
            bool ret = false;
            string strFolder;
            string[] files;

            MiwsException excep = new MiwsException( FileName + ".checkMiwsMonitor" );   // エラー出力用インスタンス生成

            try {
                excep.NtLogOut( 1 , StringTable.GetText002() );    // (ログファイル出力)

                // The program-download tool leaves its package in the download folder under the
                // client folder.
                strFolder = AppSettings.Instance.ZenravikClientPath + AbComConst.DOWNLOAD_FOLDER_PROGRAM;
                // A missing folder or no matching file is not an error: the result stays false and
                // no failure is reported.
                if ( Directory.Exists( strFolder ) ) {
                    // Only files[0] is unpacked, and Directory.GetFiles gives no fixed order, so
                    // with several packages the chosen one is not determined by this code.
                    files = Directory.GetFiles( strFolder , "*" + AbComConst.UPDATE_FILE_NAME_EXTENSION );
                    if ( files.Length > 0 ) {
                        if ( !unCompressProgram( files[0] ) ) {
                            excep.SetParameter( MiwsException.OUT_MODE_ERROUT , "Failed to unpack the downloaded program: " + files[0] );
                            throw excep;
                        }
                        ret = true;
                    }
                }
            } catch( MiwsException wrexp ) {
                wrexp.NtOutwithMode();
            } catch( Exception exp ) {
                excep.SetParameter( exp.Message );
                excep.NtErrOutWithDialog();
            } finally {
                // Written in finally, so CheckDLProgram is false after any failure as well as when
                // no package was found.
                AppSettings.Instance.CheckDLProgram = ret;
                excep.NtLogOut( 1 , StringTable.GetText003() );    // (ログファイル出力)
            }
            return ret;
        }

        /// <summary>
        /// プロセス起動の前処理：前回の更新で展開した一時フォルダを削除する
        /// </summary>
        private void PreAppExec () {
            string unzipPath;

            MiwsException excep = new MiwsException( FileName + ".PreAppExec" );   // エラー出力用インスタンス生成

            try {
                excep.NtLogOut( 1 , StringTable.GetText002() );    // (ログファイル出力)

                unzipPath = Path.GetTempPath() + AbComConst.UNZIP_TEMP_FOLDER;
                if ( Directory.Exists( unzipPath ) ) {
                    // Deletes recursively. A locked file makes Delete throw; the error is shown in
                    // a dialog and the method still returns normally.
                    Directory.Delete( unzipPath , true );
                }
            } catch( Exception exp ) {
                excep.SetParameter( exp.Message );
                excep.NtErrOutWithDialog();
            } finally {
                excep.NtLogOut( 1 , StringTable.GetText003() );    // (ログファイル出力)
            }
        }
    }
}
