using NorreRa.MiwsExcept;
using NorreRa.NtLogDll;
using NorreRa.NtComDll;
using NorreRa.ComConst;
using System.Diagnostics;
using NorreRa.Initialize;
using AppLauncher;

namespace TelriVik.Launcher
{
    /// <summary>
    /// Base for every start mode: subclasses implement processStart, and the shared RunProcess and
    /// ZenravikWebInfoExecute wrap their work in the same log-and-dialog error handling.
    /// </summary>
    public abstract class AbAppExecute
    {
        static string m_errModulName;
        private string M_errModuleName;

        /**
        *
        * @brief  フォルダ処理実行
        * @param  なし
        * @return true（OK) false（NG)
        *
        */
        public abstract bool processStart();

        public AbAppExecute()
        {
            M_errModuleName = StringTable.GetText128();
        }

        /**
        *
        * @brief  プロセス終了
        * @param  なし
        *
        */
        public virtual void processFinish()
        {
            NorreRa.NtComDll.NtComDllCtrl.NtWebClientCom_Finalize();
            NorreRa.NtLogDll.NtLogDllCtrl.NtWebClientLog_Finalize();
        }

        public virtual bool initializeApp()
        {
            return true;
        }
        
        /*
         * アプリケーションを実行する
         * @pram fp:アプリケーションファイル名
         * @pram argument：起動時に与える引数
         * @param workingdir: 作業ディレクトリ
         * @param waitExit: 終了を待って終了コードを返すならばtrue, 待たないならばfalse
         * @param noWindow: コンソールウィンドウを表示しないならばtrue, 表示するならばfalse
         * @return 0:エラー, 1:正常終了（終了を待つ場合は終了コード）
         */
        protected internal virtual int RunProcess(string fp, string argument, string workingdir, bool waitExit, bool noWindow)
        {
            // Stays 0 when anything throws, so callers that do not wait can tell a failed start
            // (0) from a launched one (1).
            int res = 0; //戻り値   //デフォルトでエラー。正常終了ならば下記で1にする
            Process p = null;
            MiwsException moex = null;   //MIWSで出力する例外処理

            moex = new MiwsException(M_errModuleName + StringTable.GetText127());

            try
            {
                moex.NtLogOut(1, StringTable.GetText002());
                p = new Process();
                // The child writes to the launcher's own output, so no pipe fills up unread; with
                // UseShellExecute false, fp must be an executable file, not a document or URL.
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = false;

                p.StartInfo.FileName = fp;//実行プログラムのファイル名
                p.StartInfo.Arguments = argument; //起動時に与える引数
                p.StartInfo.WorkingDirectory = workingdir;//作業ディレクトリ：実行するプログラムのあるフォルダ
                p.StartInfo.CreateNoWindow = noWindow;//trueならコマンドプロンプトを開かない

                p.Start();//起動
                if (waitExit)
                {
                    // Blocks the launcher until the child exits.
                    p.WaitForExit();
                    // When waiting, the child's own exit code is returned unchanged, so a child
                    // exiting with 0 looks the same as the error value 0 above.
                    res = p.ExitCode; //終了コード　「0」は正常終了、「0以外」はexitで終了させたときに指定した値
                }
                else
                {
                    res = 1;
                }

            }
            catch (MiwsException mex)
            {
                // Exceptions already built as MiwsException are reported through their own output
                // mode instead of being wrapped again.
                mex.NtOutwithMode(); //MiwsExceptionの比較
            }
            catch (System.Exception ex)
            {
                moex.SetParameter(ex.Message);
                moex.NtErrOutWithDialog(); //エラーパターンをLogとダイアログで表示する
            }
            finally
            {
                // The process handle is released; a child started without waiting runs on.
                if (p != null)
                {
                    p.Dispose();
                }
                // The end-of-run log entry is written whether the start succeeded or failed.
                moex.NtLogOut(1, StringTable.GetText003());
            }

            return res;
        }

        public void ZenravikWebInfoExecute()
        {
            // アプリケーション実行
            MiwsException moex = null;   //MIWSで出力する例外処理

            moex = new MiwsException(M_errModuleName + StringTable.GetText122());

            try
            {
                // Only the two download modes start the helper; every other mode makes this method
                // do nothing except log the end.
                if ((InitData.Instance.ModeMiws == AbComConst.MODE_PROFILEDL) ||
                     (InitData.Instance.ModeMiws == AbComConst.MODE_PROGRAMDL))
                {
                    string arg = AppSettings.Instance.RipPath + StringTable.GetText123();
                    string path = AppSettings.Instance.ZenravikClientPath + StringTable.GetText124();
                    string dir = AppSettings.Instance.ZenravikClientPath + StringTable.GetText125();
                    // Runs without waiting and without a console window; the result is ignored,
                    // because RunProcess has already reported any failure.
                    RunProcess(path, arg, dir, false, true);
                }
            }
            catch (MiwsException mex)
            {
                mex.NtOutwithMode(); //MiwsExceptionの比較
            }
            catch (System.Exception ex)
            {
                moex.SetParameter(ex.Message);
                moex.NtErrOutWithDialog(); //エラーパターンをLogとダイアログで表示する
            }
            finally
            {
                moex.NtLogOut(1, StringTable.GetText003());
            }
        }

        static AbAppExecute()
        {
            m_errModulName = StringTable.GetText121();
        }
    }
}
