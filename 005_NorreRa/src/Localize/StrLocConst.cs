/*
 * Holds the text that wraps an exception message in the localizer's console output, and the text
 * that stands for an unknown key.
 */
namespace NorreRa.Localize
{
    /// <summary>
    /// ローカライズ関連の定数
    /// </summary>
    public static class StrLocConst
    {
        public static string CCHAR_STR_EXCEPTION_PRE = "Message:[";
        public static string CCHAR_STR_EXCEPTION_SUF = "]";
        /// <summary>キーが見つからないときの文字列</summary>
        public static string CCHAR_STR_KEYNAMES_INIT = "[Undefined character]";
    }
}
