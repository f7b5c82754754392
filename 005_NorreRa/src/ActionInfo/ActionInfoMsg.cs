/*
 * Holds the Init function suffix and start and end log markers whose texts match ActConst.IN and
 * ActConst.OUT.
 */
namespace NorreRa.ActionInfo
{
    /// <summary>
    /// ログ文字列
    /// </summary>
    public static class ActionInfoMsg
    {
        public static class MsgLog
        {
            public static string FuncNameInit = ".Init";
            public static string LogStart = "Start--->";
            public static string LogEnd = "End <---";
        }
    }
}
