// STAND-IN for the maker's native log DLL and its wrapper NorreRa.NtLogDll.NtLogDllCtrl, which are
// not in this repository and can't be had. It appends the entries to a log file in the "logs"
// folder under the folder that Initialize leads to: the INSTALLDIR value of the given HKLM key
// (mode 1), or the given folder itself (mode 0).
using System;
using System.IO;
using System.Text;
using NorreRa.NtComDll;

namespace NorreRa.NtLogDll
{
    public static class NtLogDllCtrl
    {
        private const int MODE_REGISTRY = 1;
        private const int REG_LOCAL_MACHINE = 1;

        /// <summary>Folder the entries are written to; null before Initialize.</summary>
        private static string logFolder;

        public static bool NtWebClientLog_Initialize(string regKeyOrFolder, int mode)
        {
            string folder = regKeyOrFolder;
            if (mode == MODE_REGISTRY)
            {
                StringBuilder installDir = new StringBuilder();
                if (NtComDllCtrl.GetSzEntry(REG_LOCAL_MACHINE, regKeyOrFolder, "INSTALLDIR", installDir) != 0)
                {
                    return false;
                }
                folder = installDir.ToString();
            }
            try
            {
                logFolder = Directory.CreateDirectory(Path.Combine(folder, "logs")).FullName;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void NtWebClientLog_Finalize()
        {
            logFolder = null;
        }

        /// <summary>
        /// A log entry; one whose level is above the log level is not written.
        /// </summary>
        public static void WebClientMsgLogW(int level, string message, string methodName, int reserved, IntPtr logStringId)
        {
            if (level <= NtComDllCtrl.GetLogLevel(null))
            {
                Write(logStringId, "L" + level, methodName, message);
            }
        }

        /// <summary>
        /// An error entry, written whatever the log level.
        /// </summary>
        public static void WebClientMsgErrW(int reserved1, int reserved2, string message, string methodName, int reserved3, IntPtr logStringId)
        {
            Write(logStringId, "ERR", methodName, message);
        }

        private static void Write(IntPtr logStringId, string kind, string methodName, string message)
        {
            if (logFolder == null)
            {
                return;
            }
            string path = Path.Combine(logFolder, "NtWebClient" + logStringId.ToInt32() + ".log");
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + kind + "] " + methodName + ": " + message;
            lock (typeof(NtLogDllCtrl))
            {
                File.AppendAllText(path, line + Environment.NewLine, Encoding.UTF8);
            }
        }
    }
}
