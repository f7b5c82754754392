/*
 * Holds pieces of an input/output error line, each carrying its own spacing, such as the trailing
 * space after the error tag.
 */
namespace NorreRa.XmlCtrl
{
    /// <summary>
    /// 入出力エラーメッセージの部品
    /// </summary>
    public static class LcIoMessage
    {
        public static string MSG_COMMON_ERR = "[ERROR] ";
        public static string MSG_REG = "registry ";
        public static string MSG_GET = " get ";
        public static string MSG_FAILED = "failed: ";
        public static string MSG_PERIOD = ".";
    }
}
