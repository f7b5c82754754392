/*
 * Holds the launcher's fixed log strings and the system-error dialog caption as static fields.
 */
namespace NorreRa.Launcher
{
    /// <summary>
    /// ランチャーのログ文字列とダイアログの見出し
    /// </summary>
    internal static class Msg
    {
        public static string NTLOG_STR0000_INIT = "initializeApp";
        public static string NTLOG_STR0001_INITCOMPLATE = "Initialization completed.";
        public static string NTLOG_STR0002_STARTBOX = "End <---";
        public static string NTLOG_MSGSTR0011 = "Start--->";
        public static string NTLOG_MSGSTR0020_STAR = "processStart";
        public static string NTLOG_STR0030 = "ClientLauncher::";
        /// <summary>
        /// Built once, when Msg is first used, from this assembly's version, so it reads "Product
        /// version " followed by four dot-separated numbers.
        /// </summary>
        public static string MSG_PRODUCT_VERSION = "Product version " + typeof(Msg).Assembly.GetName().Version;
        /// <summary>システムエラーのダイアログ見出し</summary>
        public static string NTLOG_MSGSTR0003_SYSTEMERROR = "System error";
    }
}
