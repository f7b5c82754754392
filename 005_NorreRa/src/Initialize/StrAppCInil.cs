/*
 * Holds log function suffixes, error texts and message sheet keys for client start-up, the
 * parameter file, property setup and shutdown, plus two path templates and the default locale. The
 * templates are composite format strings: formatting StrZENRAVIKWinIniPathCreate with C:\App gives
 * C:\App\win.ini, and a folder that already ends in a backslash gives a doubled backslash.
 */
namespace NorreRa.Initialize
{
    /// <summary>
    /// 初期化クラスのログ・エラー文字列
    /// </summary>
    public static class StrAppCInil
    {
        /// <summary>{0}: 解析できなかった引数のエラー</summary>
        public static string StrArgNativeInitArgErr = "Invalid argument: {0}";
        /// <summary>
        /// StrArgNativeInitArgErr is the only text above the path templates with a placeholder;
        /// formatting these other texts with arguments leaves them unchanged.
        /// </summary>
        public static string StrArgNativeInitLogErr = "Failed to initialize the log.";
        public static string StrArgNativeInitCaption = "Error";
        public static string StrInitClientAppLogNamePre = ".InitilizeClientApp";
        public static string StrInitClientAppCommandXmlErr = "Failed to read the parameter file.";
        public static string StrInitClientAppCommandLocErr = "Failed to initialize the localization.";
        /// <summary>既定のロケールID</summary>
        public static string StrInitClientAppLocaleDefault = "en";
        public static string StrXmlPamIOLogNamePre = ".XmlParamIO";
        public static string StrXmlPamIOCommandInitErr = "Failed to initialize the proxy parameter file.";
        public static string StrPropCopyRipIOLogNamePre = ".PropCopyRipIO";
        /// <summary>{0}: 製品フォルダ</summary>
        public static string StrZENRAVIKWinIniPathCreate = "{0}\\win.ini";
        /// <summary>{0}: 製品フォルダ</summary>
        public static string StrZENRAVIKWorkFilePathCreate = "{0}\\work.ini";
        public static string StrProSetLogNamePre = ".PropSetup";
        public static string StrFinalizeClientAppLogNamePre = ".FinalizeClientApp";
        /// <summary>リテラルシートのキー：エラーダイアログの見出し</summary>
        public static string StrErrorMessageBox = "ErrorMessageBox";
        /// <summary>リテラルシートのキー：警告ダイアログの見出し</summary>
        public static string StrWornMessageBox = "WarningMessageBox";
    }
}
