/*
 * Two fixed marker strings, one for entering a function and one for leaving it.
 */
namespace NorreRa.XmlCtrl
{
    /// <summary>
    /// 関数の入口・出口ログ文字列
    /// </summary>
    public static class LcWcErrMsg
    {
        public static string MSG_C_ENTER_FUNC = "Start--->";
        public static string MSG_C_LEAVE_FUNC = "End <---";
    }
}
