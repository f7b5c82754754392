/*
 * Holds the class name, start and end markers, method name suffixes and error messages for reading
 * and writing the licence, printer and cutter records.
 */
namespace NorreRa.ActionInfo
{
    /// <summary>
    /// PropResourceIO のログ・エラー文字列
    /// </summary>
    public static class ActConst
    {
        /// <summary>
        /// Each JP_ suffix begins with a dot, so adding one to this value gives a name such as
        /// "PropResourceIO.CheckWinInfo".
        /// </summary>
        public static string CLS_PROPRESOURCEIO = "PropResourceIO";
        /// <summary>
        /// ActionInfoMsg.MsgLog, ActionInformation and ErrorInfo keep their own copies of these
        /// marker texts, so changing one does not change the others.
        /// </summary>
        public static string IN = "Start--->";
        public static string OUT = "End <---";
        public static string JP_CHECWIN = ".CheckWinInfo";
        public static string JP_CHECMIWSENV = ".CheckMiwsEnvInfo";
        /// <summary>
        /// Go by the values: this field and the next two hold Setup names, and the JP_SET fields
        /// hold Save names.
        /// </summary>
        public static string JP_GETMIWSENV = ".SetupPropCopyCat";
        public static string JP_GETPRN = ".SetupPropRipPrn";
        public static string JP_GETCUT = ".SetupPropRipCut";
        public static string JP_SETMIWSENV = ".SavePropCopyCat";
        public static string JP_SETPRN = ".SavePropRipPrn";
        public static string JP_SETCUT = ".SavePropRipCut";
        public static string JP_CHECINITEMP = ".SetupPropCopyCatinWinIni";
        public static string RP_ININ = "Failed to read the licence record.";
        public static string RP_WININI = "Failed to read the licence record of win.ini.";
        public static string RG_GETBINDIR = "Failed to read BINDIR from the registry.";
        public static string RG_GETPRNINFO = "Failed to read the printer record.";
        public static string RG_GETCUTINFO = "Failed to read the cutter record.";
        public static string ST_SETINIT = "Failed to write the licence record.";
        public static string ST_SETPRNINFO = "Failed to write the printer record.";
        public static string ST_SETCUTINFO = "Failed to write the cutter record.";
    }
}
