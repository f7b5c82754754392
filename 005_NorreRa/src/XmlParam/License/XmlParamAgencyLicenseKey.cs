/*
 * Defines two parameter holders on AbXmlParam for license data, each mapping XML node names to
 * string values in the inherited XmlHashTable. In each class a static constructor fills the
 * node-name fields from ActionDefine. The instance constructor sets the version and root name,
 * creates the table and calls setDefNode to add every key with a null value, and the properties
 * then read and write those entries by key. The serial, auth date and cancel key node names come
 * from the same ActionDefine constants in both classes, so those nodes are named alike in both
 * documents.
 */
using System;
using NorreRa.ActionInfo;
using NorreRa;
using NorreRa.Network.WinNetworkCtrl;
using EllerenException = NorreRa.MiwsExcept.MiwsException;
using NorreRa.XmlCtrl;
using NorreRa.ComConst;
using System.Collections;

namespace NorreRa.XmlParam.License
{
    /// <summary>
    /// 検証結果情報
    /// </summary>
    public class XmlParamAgencyLicenseKey : AbXmlParam
    {
        /////////////////////////////////////////////////////////////////
        // Xml：ノード名の定数
        /////////////////////////////////////////////////////////////////
        //-------------------------------------------------------
        // 製品基本情報
        //-------------------------------------------------------
        // シリアルID
        public static string XML_TAG_SERIAL;
        // 認証日付	
        public static string XML_TAG_AUTHDATE;		
        // 解除キー
        public static string XML_TAG_CANCELLATIONKEY;
        // ユーザID/代理店ID	
        public const string XML_TAG_USERID = "ud";
        // 不適合メディア使用数
        public const string XML_TAG_BROKENCNT = "bc";
        // 最大使用メディア数	
        public const string XML_TAG_MEDIACNT = "Media";
        // 有効期限
        public const string XML_TAG_EXPIRYDATE = "ed";

        /////////////////////////////////////////////////////////////////
        // 各種フィールド	
        /////////////////////////////////////////////////////////////////
        public string XML_ROOTNAME;

        //-------------------------------------------------------
        // 初期値
        //-------------------------------------------------------
        // シリアルID
        private string szVal_SerialVal;
        // 認証日付
        private string szVal_AuthDate;
        // 解除キー
        private string szVal_CancelKey;

        /// <summary>
        /// ノード名の初期化
        /// </summary>
        static XmlParamAgencyLicenseKey()
        {
            // シリアル情報
            XML_TAG_SERIAL = ActionDefine.XML_TAG_AG_SERIAL;
            // The static constructor runs before the first instance, so setDefNode adds entries
            // under these ActionDefine names, while the user ID, broken count, media and expiry
            // tags are literal constants fixed at compile time.
            XML_TAG_AUTHDATE = ActionDefine.XML_TAG_AG_AUTHDATE;
            XML_TAG_CANCELLATIONKEY = ActionDefine.XML_TAG_AG_CANCELLATIONKEY;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XmlParamAgencyLicenseKey()
        {
            //------------------------------------------------------------------------
            // 定数情報
            //------------------------------------------------------------------------
            // ルート名
            XML_ROOTNAME = ActionDefine.XML_ROOTNAME_AG_PRD_LICENSEKEY;
            // バージョン定数
            XmlVersion = ActionDefine.XML_VERSION;

            //------------------------------------------------------------------------
            // フィールド
            //------------------------------------------------------------------------
            // ルート名
            XmlRootName = XML_ROOTNAME;
            // ハッシュテーブル
            XmlHashTable = new Hashtable();
            //------------------------------------------------------------------------
            // 初期設定
            //      XmlNodePath へセット
            //------------------------------------------------------------------------
            setDefNode();
        }

        /// <summary>
        /// 初期設定
        /// </summary>
        public void setDefNode()
        {
            //------------------------------------------------------------------------
            // 変数取得
            //------------------------------------------------------------------------
            String szVal_UserIdVal = null;
            // These locals are null, so the user ID, media count and broken count entries start
            // unset.
            String szVal_MediaCnt = null;
            String szVal_BrokenCnt = null;

            //------------------------------------------------------------------------
            // 初期値設定
            //------------------------------------------------------------------------
            XmlHashTable.Add(XML_TAG_SERIAL, szVal_SerialVal);
            // szVal_SerialVal, szVal_AuthDate and szVal_CancelKey are not assigned before the
            // constructor calls this method, so these entries also start as null.
            XmlHashTable.Add(XML_TAG_AUTHDATE, szVal_AuthDate);
            XmlHashTable.Add(XML_TAG_CANCELLATIONKEY, szVal_CancelKey);

            // Hashtable accepts null values, so each key exists with a null value and each getter
            // returns null until its setter is used.
            XmlHashTable.Add(XML_TAG_USERID, szVal_UserIdVal);
            XmlHashTable.Add(XML_TAG_MEDIACNT, szVal_MediaCnt);
            XmlHashTable.Add(XML_TAG_BROKENCNT, szVal_BrokenCnt);
            // Add throws ArgumentException for a key that is already present, so calling
            // setDefNode again on the same instance fails at the first key.
            XmlHashTable.Add(XML_TAG_EXPIRYDATE, null);

        }

        /// <summary>
        /// シリアルID
        /// </summary>
        public String SerialKey
        {
            set
            {
                // Indexer assignment replaces the value, or adds the key if it is absent, without
                // the duplicate check that Add makes.
                XmlHashTable[XML_TAG_SERIAL] = value;
            }
            get
            {
                // A null entry casts to a null String, but a non-string value stored under the key
                // would make the cast throw.
                return (String)XmlHashTable[XML_TAG_SERIAL];
            }
        }
        /// <summary>
        /// 認証日付
        /// </summary>
        public String AuthDate
        {
            set
            {
                XmlHashTable[XML_TAG_AUTHDATE] = value;
            }
            get
            {
                return (String)XmlHashTable[XML_TAG_AUTHDATE];
            }
        }
        /// <summary>
        /// 解除キー
        /// </summary>
        public String CancelKey
        {
            set
            {
                XmlHashTable[XML_TAG_CANCELLATIONKEY] = value;
            }
            get
            {
                return (String)XmlHashTable[XML_TAG_CANCELLATIONKEY];
            }
        }
        /// <summary>
        /// ユーザID
        /// </summary>
        public String UserId
        {
            set
            {
                // Stored under the literal tag XML_TAG_USERID rather than a name taken from
                // ActionDefine.
                XmlHashTable[XML_TAG_USERID] = value;
            }
            get
            {
                return (String)XmlHashTable[XML_TAG_USERID];
            }
        }
        /// <summary>
        /// 最大使用メディア数
        /// </summary>
        public String MediaCnt
        {
            set
            {
                // Counts are kept as strings, and nothing in this class parses or checks them.
                XmlHashTable[XML_TAG_MEDIACNT] = value;
            }
            get
            {
                return (String)XmlHashTable[XML_TAG_MEDIACNT];
            }
        }
        /// <summary>
        /// 不適合メディア使用数
        /// </summary>
        public String BrokenCnt
        {
            set
            {
                XmlHashTable[XML_TAG_BROKENCNT] = value;
            }
            get
            {
                return (String)XmlHashTable[XML_TAG_BROKENCNT];
            }
        }
        /// <summary>
        /// 有効期限
        /// </summary>
        public String ExpiryDate
        {
            set
            {
                // This entry is seeded with a literal null in setDefNode, without a backing field.
                XmlHashTable[XML_TAG_EXPIRYDATE] = value;
            }
            get
            {
                return (String)XmlHashTable[XML_TAG_EXPIRYDATE];
            }
        }

    }


    /// <summary>
    /// 登録取消(代理店)情報
    /// </summary>
    public class XmlParamAgencyCancel : AbXmlParam
    {
        /////////////////////////////////////////////////////////////////
        // Xml：ノード名の定数
        /////////////////////////////////////////////////////////////////
        //-------------------------------------------------------
        // 製品基本情報
        //-------------------------------------------------------
        // シリアルID
        public static string XML_TAG_SERIAL;
        // ID/代理店ID
        public static string XML_TAG_PCID;
        // 端末識別番号
        public static string XML_TAG_LOCALSEID;
        // 認証日付			
        public static string XML_TAG_AUTHDATE;
        // 解除キー
        public static string XML_TAG_CANCELLATIONKEY;
        // 製品コード
        public static string XML_TAG_PRODUCT;
        // RIPバージョン
        public static string XML_TAG_RIPVERSION;
        // 使用メディア数
        public static string XML_TAG_MEDIACNT;

        /////////////////////////////////////////////////////////////////
        // 各種フィールド	
        /////////////////////////////////////////////////////////////////
        public string XML_ROOTNAME;

        //-------------------------------------------------------
        // 初期値
        //-------------------------------------------------------
        private string szVal_SerialVal;
        /// <summary>
        /// These fields are not assigned anywhere in this class, so setDefNode adds each key with
        /// null.
        /// </summary>
        private string szVal_PcId;
        private string szVal_LocalSeqId;
        private string szVal_AuthDate;
        private string szVal_CancelKey;
        private string szVal_ProductCode;
        private string szVal_RipVersion;
        private string szVal_MediaCnt;

        /// <summary>
        /// ノード名の初期化
        /// </summary>
        static XmlParamAgencyCancel()
        {
            // シリアル情報
            XML_TAG_SERIAL = ActionDefine.XML_TAG_AG_SERIAL;
            // Serial, auth date and cancel key reuse the license key class's ActionDefine
            // constants. The terminal ID node comes from XML_TAG_TERMINAL_SEQ and the media count
            // from XML_TAG_MEDIA_CNT, a different source from the license key class's literal
            // media tag.
            XML_TAG_PCID = ActionDefine.XML_TAG_PCID;
            XML_TAG_LOCALSEID = ActionDefine.XML_TAG_TERMINAL_SEQ;
            XML_TAG_AUTHDATE = ActionDefine.XML_TAG_AG_AUTHDATE;
            XML_TAG_CANCELLATIONKEY = ActionDefine.XML_TAG_AG_CANCELLATIONKEY;
            XML_TAG_PRODUCT = ActionDefine.XML_TAG_PRODUCT;
            XML_TAG_RIPVERSION = ActionDefine.XML_TAG_RIP_VERSION;
            XML_TAG_MEDIACNT = ActionDefine.XML_TAG_MEDIA_CNT;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XmlParamAgencyCancel()
        {
            //------------------------------------------------------------------------
            // 定数情報
            //------------------------------------------------------------------------
            // ルート名
            XML_ROOTNAME = ActionDefine.XML_ROOTNAME_AG_PRD_CANCEL;
            // バージョン定数
            XmlVersion = ActionDefine.XML_VERSION;

            //------------------------------------------------------------------------
            // フィールド
            //------------------------------------------------------------------------
            // ルート名
            XmlRootName = XML_ROOTNAME;
            // ハッシュテーブル
            XmlHashTable = new Hashtable();
            //------------------------------------------------------------------------
            // 初期設定
            //      XmlNodePath へセット
            //------------------------------------------------------------------------
            setDefNode();
        }

        /// <summary>
        /// 初期設定
        /// </summary>
        public void setDefNode()
        {
            //------------------------------------------------------------------------
            // 初期値設定
            //------------------------------------------------------------------------
            XmlHashTable.Add(XML_TAG_SERIAL, szVal_SerialVal);
            // Add rejects duplicate keys, so if two of these ActionDefine names were equal the
            // constructor would throw here.
            XmlHashTable.Add(XML_TAG_PCID, szVal_PcId);
            XmlHashTable.Add(XML_TAG_LOCALSEID, szVal_LocalSeqId);
            XmlHashTable.Add(XML_TAG_AUTHDATE, szVal_AuthDate);
            XmlHashTable.Add(XML_TAG_CANCELLATIONKEY, szVal_CancelKey);
            XmlHashTable.Add(XML_TAG_PRODUCT, szVal_ProductCode);
            XmlHashTable.Add(XML_TAG_RIPVERSION, szVal_RipVersion);
            XmlHashTable.Add(XML_TAG_MEDIACNT, szVal_MediaCnt);
        }

        /// <summary>
        /// シリアルID
        /// </summary>
        public String SerialKey
        {
            set
            {
                XmlHashTable[XML_TAG_SERIAL] = value;
            }
            get
            {
                return (String)XmlHashTable[XML_TAG_SERIAL];
            }
        }
        /// <summary>
        /// PCID/代理店ID
        /// </summary>
        public String PcID
        {
            set
            {
                XmlHashTable[XML_TAG_PCID] = value;
            }
            get
            {
                return (String)XmlHashTable[XML_TAG_PCID];
            }
        }
        /// <summary>
        /// 端末識別番号
        /// </summary>
        public String LocaleID
        {
            set
            {
                // LocaleID maps to XML_TAG_LOCALSEID, which the static constructor sets from
                // ActionDefine.XML_TAG_TERMINAL_SEQ.
                XmlHashTable[XML_TAG_LOCALSEID] = value;
            }
            get
            {
                return (String)XmlHashTable[XML_TAG_LOCALSEID];
            }
        }
        /// <summary>
        /// 認証日付
        /// </summary>
        public String AuthDate
        {
            set
            {
                XmlHashTable[XML_TAG_AUTHDATE] = value;
            }
            get
            {
                return (String)XmlHashTable[XML_TAG_AUTHDATE];
            }
        }
        /// <summary>
        /// 解除キー
        /// </summary>
        public String CancelKey
        {
            set
            {
                XmlHashTable[XML_TAG_CANCELLATIONKEY] = value;
            }
            get
            {
                return (String)XmlHashTable[XML_TAG_CANCELLATIONKEY];
            }
        }
        /// <summary>
        /// 製品コード
        /// </summary>
        public String ProductCode
        {
            set
            {
                XmlHashTable[XML_TAG_PRODUCT] = value;
            }
            get
            {
                // Returns null until set, because every entry in this class is seeded as null.
                return (String)XmlHashTable[XML_TAG_PRODUCT];
            }
        }
        /// <summary>
        /// RIPバージョン
        /// </summary>
        public String RipVersion
        {
            set
            {
                // Stored as given, with no format check.
                XmlHashTable[XML_TAG_RIPVERSION] = value;
            }
            get
            {
                return (String)XmlHashTable[XML_TAG_RIPVERSION];
            }
        }
        /// <summary>
        /// 最大使用メディア数
        /// </summary>
        public String MediaCnt
        {
            set
            {
                XmlHashTable[XML_TAG_MEDIACNT] = value;
            }
            get
            {
                // Reads this class's XML_TAG_MEDIACNT, not the license key class's constant of the
                // same name, and the two may name different nodes.
                return (String)XmlHashTable[XML_TAG_MEDIACNT];
            }
        }
    }

}
