/*
 * Names the XML nodes and default values of the proxy settings, the tags of the agency licence-key
 * and cancel documents, and the strings used in proxy logs.
 */
namespace NorreRa.XmlCtrl
{
    /// <summary>
    /// XMLパラメータのノード名・既定値・ログ文字列
    /// </summary>
    public static class ActionDefine
    {
        public static string XML_PROXY = "ProxySetting";
        public static string XML_PROXY_USE = "Use";
        public static string XML_PROXY_ADDRESS = "Address";
        public static string XML_PROXY_PORTNUMBER = "PortNumber";
        public static string XML_PROXY_ACCOUNT = "Account";
        public static string XML_PROXY_USER = "User";
        public static string XML_PROXY_PASSWORD = "Password";
        /// <summary>
        /// The defaults are kept as strings, the form XML text takes: proxy off and port 8080.
        /// </summary>
        public static string XML_PROXY_DEF_FLAG = "false";
        public static string XML_PROXY_DEF_PORT = "8080";
        public static string XML_VERSION = "1";
        /// <summary>
        /// The method names start with a dot, so appended to the class name they give
        /// XmlParamProxy.Init and XmlParamProxy.GetProxyInfo.
        /// </summary>
        public static string NTWEBC_CLS_PARAM_PROXY = "XmlParamProxy";
        public static string NTWEBC_FUNC_INIT = ".Init";
        public static string NTWEBC_FUNC_GETPROXYINFO = ".GetProxyInfo";
        /// <summary>
        /// Despite the MSGID prefix, these hold the message text itself, not an ID.
        /// </summary>
        public static string MSGID_PROXY_NOT_USE = "The proxy server is not used.";
        public static string MSGID_PROXY_FAILED = "Failed to resolve the proxy server address.";
        public static string XML_ROOTNAME_AG_PRD_LICENSEKEY = "AgencyLicenseKey";
        public static string XML_ROOTNAME_AG_PRD_CANCEL = "AgencyCancel";
        public static string XML_TAG_AG_SERIAL = "SerialKey";
        public static string XML_TAG_AG_AUTHDATE = "AuthDate";
        public static string XML_TAG_AG_CANCELLATIONKEY = "CancellationKey";
        public static string XML_TAG_PCID = "PcId";
        public static string XML_TAG_TERMINAL_SEQ = "TerminalSeq";
        public static string XML_TAG_PRODUCT = "Product";
        public static string XML_TAG_RIP_VERSION = "RipVersion";
        public static string XML_TAG_MEDIA_CNT = "MediaCnt";
    }
}
