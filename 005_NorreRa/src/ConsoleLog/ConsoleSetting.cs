/*
 * Sends all later Console output to a per-application log file in the folder of the executing
 * assembly's first module. SetLogFile builds the file name from the application id and opens a
 * writer that flushes on every write. It then installs that writer with Console.SetOut and returns
 * false if any step throws.
 */
using System;
using System.IO;
using System.Reflection;

using NorreRa.ComConst;

using EllerenSeal = NorreRa.ActionInfo.u;

namespace NorreRa.ConsoleLog
{
    public class ConsoleSetting
    {
        /// <summary>
        /// Used as the format string that SetLogFile fills with the application id to form the log
        /// file name.
        /// </summary>
        private static string CONSOLE_LOG_FILE = EllerenSeal.mb();

        /*
         * コンストラクタ
         */
        public ConsoleSetting()
        {


        }

        /*
         *  コンソールログファイル設定
         */
        public bool SetLogFile(int pr_appID)
        {
            bool ret = false;
            
            try
            {
                Module[] mdls = Assembly.GetExecutingAssembly().GetModules(false);
                Module m = mdls[0];
                string curDir = Path.GetDirectoryName(m.FullyQualifiedName);
                string clFileName = string.Format(CONSOLE_LOG_FILE, pr_appID);
                string consoleDataPath = string.Format(EllerenSeal.ij(), curDir, clFileName);
                StreamWriter writer = new StreamWriter(consoleDataPath);
                writer.AutoFlush = true;
                // The synchronized wrapper serializes writes from several threads. The
                // StreamWriter stays open because it becomes the console's output.
                TextWriter tw = TextWriter.Synchronized(writer);
                Console.SetOut(tw);
                ret = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(EllerenSeal.lz() + ex.Message + EllerenSeal.lg());
            }
            
            return ret;
        }
    }
}
