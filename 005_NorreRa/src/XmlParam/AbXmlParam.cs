/*
 * Abstract base for XML parameter classes that keeps a root element name, a file path and a
 * Hashtable of element values. It also holds static root and tag names for an agency
 * authentication file and a notify settings file. Derived classes reach those three fields through
 * several alias properties, and the public prop accessors read the same fields, so a write through
 * any name is seen by all. The constructor captures the current version from
 * ErrorInfo.CODE_SEED_VERSION(). CheckVersion later reads the version-type entry of the element
 * table and replaces it with that captured value when it matches the seed. The table has to be
 * assigned before CheckVersion or propElementDataCount runs.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using NorreRa.ActionInfo;
using NorreRa.ComConst;
using NorreRa.MiwsExcept;
using NorreRa.Localize;

namespace NorreRa.XmlParam
{
    /// <summary>
    /// XMLパラメータ抽象クラス
    /// </summary>
    public abstract class AbXmlParam
    {
        /// <summary>バージョン種別</summary>
        protected static string sVersion_type = ErrorInfo.GET_VERSION_TYPE();
        /// <summary>バージョン値</summary>
        protected static string sVersion_value = ErrorInfo.GET_VERSION_VALUE();
        /// <summary>バージョン値:本番</summary>
        protected static string sVersion_value_PROD = ErrorInfo.GET_VERSION_VALUE_PROD();

        /// <summary>XMLパラメータ : 開始要素（ルート名）</summary>
        protected string mStartElement;
        /// <summary>XMLパラメータ : ファイルパス</summary>
        protected string mFilePath;
        /// <summary>XMLパラメータ : 要素データのハッシュテーブル</summary>
        protected Hashtable mElementData;
        /// <summary>XMLパラメータ : 現在のバージョン</summary>
        protected string cCurrentVersion;

        /// <summary>真偽値を表す要素値</summary>
        public static string VALUE_TRUE = "true";
        public static string VALUE_FALSE = "false";
        /// <summary>バージョン要素のタグ名</summary>
        public static string XML_ROOTNAME_VERSION = ErrorInfo.GET_VERSION_TYPE();
        /// <summary>ファイル名要素のタグ名</summary>
        protected static string XPF_NAME = "Name";
        /// <summary>値の頭文字（既定値 '）</summary>
        protected static string P_STR_SINGLEQUART = "'";

        /// <summary>代理店認証（ユーザー情報付き）ファイルのルート名とタグ名</summary>
        protected static string P_AGENCYAUTHUSER_XML_ROOTNAME = "AgencyAuthUser";
        /// <summary>
        /// As XML names are case-sensitive, each tag string must match the file's element text
        /// exactly, e.g. "PcId" will not match "PCID".
        /// </summary>
        protected static string P_AGENCYAUTHUSER_XML_TAG_SERIAL = "SerialKey";
        protected static string P_AGENCYAUTHUSER_XML_TAG_ENCSERIAL = "EncSerialKey";
        protected static string P_AGENCYAUTHUSER_XML_TAG_PCID = "PcId";
        protected static string P_AGENCYAUTHUSER_XML_TAG_LOCALSEID = "LocaleId";
        protected static string P_AGENCYAUTHUSER_XML_TAG_PRODUCTNO = "ProductNo";
        protected static string P_AGENCYAUTHUSER_XML_TAG_USERID = "UserId";
        protected static string P_AGENCYAUTHUSER_XML_TAG_MAILADDRESS = "MailAddress";
        protected static string P_AGENCYAUTHUSER_XML_TAG_COMPANY = "Company";
        protected static string P_AGENCYAUTHUSER_XML_TAG_DIVISION = "Division";
        protected static string P_AGENCYAUTHUSER_XML_TAG_ADDRESS = "Address";
        protected static string P_AGENCYAUTHUSER_XML_TAG_PRNPLOTTER = "PrnPlotter";
        protected static string P_AGENCYAUTHUSER_XML_TAG_ACCOUNTFLG = "AccountFlag";

        /// <summary>通知設定ファイルのルート名とタグ名</summary>
        protected static string P_NOTIFY_XML_ROOTNAME = "NotifySetting";
        protected static string P_NOTIFY_XML_TAG_NOTIFY = "Notify";
        protected static string P_NOTIFY_XML_TAG_INTERVAL = "Interval";
        protected static string P_NOTIFY_XML_TAG_PROGRAM = "Program";
        protected static string P_NOTIFY_XML_TAG_PROFILE = "Profile";
        protected static string P_NOTIFY_XML_TAG_PRF_TYPE = "ProfileType";
        protected static string P_NOTIFY_XML_TAG_STARTUP = "Startup";
        protected static string P_NOTIFY_XML_TAG_DATE = "Date";
        protected static string P_NOTIFY_XML_TAG_PRF_DATE = "ProfileDate";

        /// <summary>XMLパラメータ : バージョン</summary>
        protected string XmlVersion;
        /// <summary>XMLパラメータ : ファイル名要素の値</summary>
        protected string filename;
        /// <summary>XMLパラメータ : アセンブリ名</summary>
        protected string assemblyName;
        /// <summary>XMLパラメータ : 値の頭文字</summary>
        protected string mStartQuart;

        // 派生クラスの呼び名：開始要素（ルート名）とファイルパス
        protected string XmlRootName { get { return mStartElement; } set { mStartElement = value; } }
        protected string XmlFilePath { get { return mFilePath; } set { mFilePath = value; } }
        // 派生クラスの呼び名：要素データのハッシュテーブルは mElementData
        protected Hashtable XmlHashTable { get { return mElementData; } set { mElementData = value; } }
        /// <summary>
        /// hashTable, ht and p_elementData are more aliases of mElementData; assigning any of them
        /// replaces the table for every alias and for propElementData, which has no setter of its
        /// own.
        /// </summary>
        protected Hashtable hashTable { get { return mElementData; } set { mElementData = value; } }
        protected Hashtable ht { get { return mElementData; } set { mElementData = value; } }
        protected Hashtable p_elementData { get { return mElementData; } set { mElementData = value; } }

        /// <summary>
        /// 値の頭文字を設定
        /// </summary>
        protected void SetStartSingleQuart(string quart)
        {
            // Stores the prefix as given, with no check for null or empty; P_STR_SINGLEQUART holds
            // the default single quote.
            mStartQuart = quart;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AbXmlParam()
        {
            // Captured once per instance; IsVersionTypeCheck writes this captured value back into
            // the table rather than making a fresh call.
            cCurrentVersion = ErrorInfo.CODE_SEED_VERSION();
        }

        /// <summary>
        /// バージョンチェック
        /// </summary>
        public void CheckVersion()
        {
            // バージョン種別チェック
            this.IsVersionTypeCheck();
        }

        /// <summary>
        /// XMLパラメータ : 開始要素 参照処理
        /// </summary>
        public string propStartElement
        {
            // 開始要素参照
            get
            {
                return mStartElement;
            }
            // 開始要素登録
            set
            {
                // Shares mStartElement with XmlRootName, so setting either name changes both.
                mStartElement = value;
            }
        }

        /// <summary>
        /// XMLパラメータ : ファイルパス 参照処理
        /// </summary>
        public string propFilePath
        {
            // ファイルパス参照
            get
            {
                return mFilePath;
            }
            // ファイルパス登録
            set
            {
                // Shares mFilePath with XmlFilePath; no path validation happens on assignment.
                mFilePath = value;
            }
        }

        /// <summary>
        /// XMLパラメータ : 要素データのハッシュテーブル 参照処理
        /// </summary>
        public Hashtable propElementData
        {
            // 要素データのハッシュテーブル 参照
            get { return mElementData; }
        }

        /// <summary>
        /// XMLパラメータ : 要素データのハッシュテーブル 要素数参照処理
        /// </summary>
        public int propElementDataCount
        {
            // 要素データのハッシュテーブル 要素数参照
            get { return mElementData.Count; }
        }

        /// <summary>
        /// XMLパラメータ : 現在のバージョン
        /// </summary>
        public string propCurrentVersion
        {
            // 現在のバージョン 参照
            get
            {
                // Only the constructor in this class sets cCurrentVersion, so this returns the
                // value captured then unless a derived class changes it.
                return cCurrentVersion;
            }
        }

        /// <summary>
        /// バージョンの種別を判定
        /// </summary>
        protected void IsVersionTypeCheck()
        {

            // バージョン種別の取得
            String sVersionType = (String)mElementData[sVersion_type];

            // The lookup key sVersion_type comes from GET_VERSION_TYPE, the same source as
            // XML_ROOTNAME_VERSION, so the version element's tag is also its table key. The table
            // must be assigned and hold a string under that key: a missing entry yields null and
            // Equals then throws NullReferenceException, while a non-string value fails the cast.
            if (sVersionType.Equals(ErrorInfo.CODE_SEED_VERSION())) {
                // Only an exact match of the seed is replaced; any other version-type value is
                // left untouched.
                mElementData[sVersion_type] = cCurrentVersion;
            }

        }
    }
}
