/*
 * Gathers method names with their start and end markers, the WMI scope, query and property for
 * IP-enabled network adapters, and the element names of the agency authentication XML.
 */
namespace NorreRa.ActionInfo
{
    /// <summary>
    /// ネットワーク制御・代理店認証XMLの名前
    /// </summary>
    public static class ActionInformation
    {
        public static string NAME_ASSEMBLY = "NorreRa";
        public static string NAME_GET_MAC_ADDRESS_BY_PRIORITY = "getMacAddress";
        public static string NAME_GET_WMI_OBJECT = "getWmiDescription";
        public static string NAME_GET_MAC_ADDRESS_LIST = "getMacAddressList";
        public static string NAME_GET_NW_INTERFACE_LIST = "getNetworkInterfaceList";
        /// <summary>
        /// This value is spelled GetIpAdress, and several names start in lower case; match each
        /// value exactly as written.
        /// </summary>
        public static string NAME_GET_IP_ADDRESS = "GetIpAdress";
        public static string NAME_CHECK_IP_ADDRESS = "isIpAddress";
        public static string NAME_CONVERT_IP_ADDRESS = "convertIpAddress";
        public static string NAME_GET_DOMAIN_NAME = "getDomainName";
        public static string PROC_BLOCK_START = "Start--->";
        public static string PROC_BLOCK_END = "End <---";
        /// <summary>WMI のスコープ</summary>
        public static string QUERY_NETWORK_ADAPTER_CONFIGURATION = "root\\CIMV2";
        /// <summary>WMI の問い合わせ</summary>
        public static string QUERY_IP_ENABLED_TRUE = "SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = TRUE";
        /// <summary>
        /// This is the Description property of the Win32_NetworkAdapterConfiguration rows that the
        /// query above selects.
        /// </summary>
        public static string WMI_DESCRIPTION = "Description";
        public static string NAME_XML_ROOT_AGENCY_AUTH = "AgencyAuth";
        public static string XML_TAG_SERIAL = "SerialKey";
        public static string XML_TAG_PCID = "PcId";
        /// <summary>
        /// The field is named LOCALSEID, but the element text is LocaleId.
        /// </summary>
        public static string XML_TAG_LOCALSEID = "LocaleId";
        public static string XML_TAG_PRODUCTNO = "ProductNo";
    }
}
