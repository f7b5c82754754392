/*
 * Gathers the fixed strings that startup code shares: launch-argument keys, log markers, and the
 * folder, file and message texts for finding the localize file. Every member is static or const,
 * and none of them holds logic.
 */
using System.Windows.Forms;
using System.Security.Cryptography;

namespace NorreRa.ActionInfo {
    /// <summary>
    /// The empty constructor sets nothing, since all state is static. The StrId… keys are const, so
    /// their values are copied into calling assemblies at compile time. The other strings are
    /// mutable static fields that any code can reassign at run time, which changes them for every
    /// reader.
    /// </summary>
    public class AbActionInfo
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AbActionInfo()
        {
        }

        /// <summary>起動引数：キーと値の区切り</summary>
        public static string StrParamAssign = "=";
        /// <summary>起動引数：バッチ引数の値から取り除く文字</summary>
        public static string StrParamReplacePre = "\"";
        /// <summary>起動引数キー：バッチ引数</summary>
        public const string StrIdParamArgBat = "/bat";
        /// <summary>起動引数キー：RLPレジストリキー</summary>
        public const string StrIdParamRegRLP = "/regrlp";
        /// <summary>起動引数キー：起動モード</summary>
        public const string StrIdParamModeMiws = "/mode";
        /// <summary>起動引数キー：Webレジストリキー</summary>
        public const string StrIdParamRegName = "/regname";
        /// <summary>起動引数キー：プロダクト情報格納フォルダ</summary>
        public const string StrIdParamProductInfoDir = "/prodinfo";
        /// <summary>起動引数キー：HKLMを読まない（値なし）</summary>
        public const string StrIdParamDisableAcsHKLM = "/nohklm";
        /// <summary>起動引数キー：アドバンス表示（値なし）</summary>
        public const string StrIdParamModeAdvance = "/advance";

        /// <summary>ログ用クラス名</summary>
        public static string StrClsLLTLNameWeb = "AbAppInitialize";
        /// <summary>ログ：入口</summary>
        public static string StrFuncLLTL0000 = "Start--->";
        /// <summary>ログ：出口</summary>
        public static string StrFuncLLTL0001 = "End <---";
        /// <summary>ログ：終了処理</summary>
        public static string StrFuncLLTL0014 = "FinalizeClientApp";

        /// <summary>
        /// ローカライズファイルの場所に関する名前
        /// </summary>
        public static class propNames
        {
            /// <summary>ローカライズフォルダを持つレジストリ値名</summary>
            public static string strLocalizeStringFolderPath = "LOCALIZEDIR";
            /// <summary>ローカライズフォルダ名</summary>
            public static string strLocalizeStringFolderName = "\\Localize";
            /// <summary>リソースフォルダ名</summary>
            public static string strDirectoryNameResource = "\\Resource\\";
            /// <summary>ローカライズファイル名</summary>
            public static string strLocalizeFileName = "NorroviaLocalize.xlsx";
            /// <summary>{0}.{1}: {2} is null.</summary>
            public static string strMessageNullReferenceException1 = "{0}.{1}: {2} is null.";
            /// <summary>
            /// A bare word with no placeholders; for example,
            /// string.Format(strMessageNullReferenceException1, "A", "B", strReferenceParam1) gives
            /// "A.B: folderPath is null."
            /// </summary>
            public static string strReferenceParam1 = "folderPath";
            /// <summary>{0}.{1}: {2} {3} does not exist.</summary>
            public static string strFileNotExistException1 = "{0}.{1}: {2} {3} does not exist.";
            /// <summary>
            /// Likewise, formatting strFileNotExistException1 with "A", "B", this value and a path
            /// p gives "A.B: file p does not exist."
            /// </summary>
            public static string strFilePathParam1 = "file";
        }

    }

}
