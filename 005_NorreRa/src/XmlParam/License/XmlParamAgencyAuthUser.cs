/*
 * Keeps the twelve values of one license and serial record as string entries of a Hashtable keyed
 * by XML tag names, so the record can be loaded from and saved to an XML file as one flat list of
 * elements. The constructor first sets the root name and the single-quote prefix on the base
 * class, then builds a new table and registers every tag through setDefNode. This gives the table
 * its full set of keys before any property or file operation touches it. Each property is a typed
 * view over one table entry and stores no value of its own. So a change made through a property
 * and a change made directly to the table are the same change.
 */
using System.Collections;

namespace NorreRa.XmlParam.License
{
    using ActionInfo;

    /// <summary>
    /// 説明:SERIAL情報XMLファイルクラス
    /// </summary>
    public class XmlParamAgencyAuthUser : AbXmlParam
    {
        //--------------------------------
        // 定数宣言
        //--------------------------------
        /// <summary>XMLルート名</summary>
        public string XML_ROOTNAME;
        /// <summary>
        /// Each tag is copied from a base-class value when the type is first used. These are public
        /// static fields that can be reassigned, so a tag changed after a table has been built no
        /// longer matches the key stored in that table.
        /// </summary>
        public static string XML_TAG_SERIAL = P_AGENCYAUTHUSER_XML_TAG_SERIAL;
        public static string XML_TAG_ENCSERIAL = P_AGENCYAUTHUSER_XML_TAG_ENCSERIAL;
        public static string XML_TAG_PCID = P_AGENCYAUTHUSER_XML_TAG_PCID;
        public static string XML_TAG_LOCALSEID = P_AGENCYAUTHUSER_XML_TAG_LOCALSEID;
        public static string XML_TAG_PRODUCTNO = P_AGENCYAUTHUSER_XML_TAG_PRODUCTNO;
        public static string XML_TAG_USERID = P_AGENCYAUTHUSER_XML_TAG_USERID;
        public static string XML_TAG_MAILADDRESS = P_AGENCYAUTHUSER_XML_TAG_MAILADDRESS;
        public static string XML_TAG_COMPANY = P_AGENCYAUTHUSER_XML_TAG_COMPANY;
        public static string XML_TAG_DIVISION = P_AGENCYAUTHUSER_XML_TAG_DIVISION;
        public static string XML_TAG_ADDRESS = P_AGENCYAUTHUSER_XML_TAG_ADDRESS;
        public static string XML_TAG_PRNPLOTTER = P_AGENCYAUTHUSER_XML_TAG_PRNPLOTTER;
        public static string XML_TAG_ACCOUNTFLG = P_AGENCYAUTHUSER_XML_TAG_ACCOUNTFLG;

        //--------------------------------
        // メンバ変数
        //--------------------------------
        private string p_strSerialkey;
        /// <summary>
        /// These fields only supply setDefNode's starting values, and this class assigns none of
        /// them. As string fields they are null when the constructor calls setDefNode, so every
        /// entry starts out as null and every getter returns null until the entry is set or loaded.
        /// </summary>
        private string p_strEncSerialkey;
        private string p_strPcID;
        private string p_strLocaleID;
        private string p_strProductNo;
        private string p_strUserId;
        private string p_strMailAddress;
        private string p_strCompany;
        private string p_strDivision;
        private string p_strAddress;
        private string p_strPrnPlotter;
        private string p_strAccountFlag;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public XmlParamAgencyAuthUser()
        {
            //初期化
            XML_ROOTNAME = P_AGENCYAUTHUSER_XML_ROOTNAME;
            //デフォルト頭文字設定 ' 
            SetStartSingleQuart(P_STR_SINGLEQUART);
            // XmlRootName receives the same value that was just stored in XML_ROOTNAME, so the
            // public field and the base-class root name agree after construction.
            XmlRootName = XML_ROOTNAME;
            //要素を保存するHashtableを新規作成
            p_elementData = new Hashtable();
            //デフォルトの要素を設定
            setDefNode();
        }

        /// <summary>
        /// XMLに書き込むための空の要素をHashtableに入れる
        /// </summary>
        public void setDefNode()
        {
            //SERIAL情報ファイル
            p_elementData.Add(XML_TAG_SERIAL, p_strSerialkey);
            // Hashtable.Add throws ArgumentException for a key that is already present. A second
            // call to setDefNode on a filled table fails, and so would two tags with equal text.
            // The constructor avoids the first case by calling this method right after creating an
            // empty table.
            p_elementData.Add(XML_TAG_ENCSERIAL, p_strEncSerialkey);
            p_elementData.Add(XML_TAG_PCID, p_strPcID);
            p_elementData.Add(XML_TAG_LOCALSEID, p_strLocaleID);
            p_elementData.Add(XML_TAG_PRODUCTNO, p_strProductNo);
            p_elementData.Add(XML_TAG_USERID, p_strUserId);
            p_elementData.Add(XML_TAG_MAILADDRESS, p_strMailAddress);
            p_elementData.Add(XML_TAG_COMPANY, p_strCompany);
            p_elementData.Add(XML_TAG_DIVISION, p_strDivision);
            p_elementData.Add(XML_TAG_ADDRESS, p_strAddress);
            p_elementData.Add(XML_TAG_PRNPLOTTER, p_strPrnPlotter);
            p_elementData.Add(XML_TAG_ACCOUNTFLG, p_strAccountFlag);
        }

        /// <summary>
        /// シリアルキー
        /// </summary>
        public string propSerialKey
        {
            get
            {
                // The indexer returns null for a missing key. The cast to string throws
                // InvalidCastException only if other code stored a non-string under this tag.
                // Every getter below works the same way.
                return (string)p_elementData[XML_TAG_SERIAL];
            }
            set
            {
                // The indexer setter replaces the entry, or adds it if the key is absent, so
                // unlike Add it never throws on an existing key. A null value is stored as given.
                p_elementData[XML_TAG_SERIAL] = value;
            }
        }

        /// <summary>
        /// 暗号化シリアルキー
        /// </summary>
        public string propEncSerialkey
        {
            get
            {
                return (string)p_elementData[XML_TAG_ENCSERIAL];
            }
            set
            {
                p_elementData[XML_TAG_ENCSERIAL] = value;
            }
        }

        /// <summary>
        /// PCID
        /// </summary>
        public string propPcID
        {
            get
            {
                return (string)p_elementData[XML_TAG_PCID];
            }
            set
            {
                p_elementData[XML_TAG_PCID] = value;
            }
        }

        /// <summary>
        /// ロケールID
        /// </summary>
        public string propLocaleID
        {
            get
            {
                return (string)p_elementData[XML_TAG_LOCALSEID];
            }
            set
            {
                p_elementData[XML_TAG_LOCALSEID] = value;
            }
        }

        /// <summary>
        /// 製品番号
        /// </summary>
        public string propProductNo
        {
            get
            {
                return (string)p_elementData[XML_TAG_PRODUCTNO];
            }
            set
            {
                p_elementData[XML_TAG_PRODUCTNO] = value;
            }
        }

        /// <summary>
        /// ユーザID
        /// </summary>
        public string propUserid
        {
            get
            {
                return (string)p_elementData[XML_TAG_USERID];
            }
            set
            {
                p_elementData[XML_TAG_USERID] = value;
            }
        }

        /// <summary>
        /// メールアドレス
        /// </summary>
        public string propMailAddress
        {
            get
            {
                return (string)p_elementData[XML_TAG_MAILADDRESS];
            }
            set
            {
                p_elementData[XML_TAG_MAILADDRESS] = value;
            }
        }

        /// <summary>
        /// 会社
        /// </summary>
        public string propCompany
        {
            get
            {
                return (string)p_elementData[XML_TAG_COMPANY];
            }
            set
            {
                p_elementData[XML_TAG_COMPANY] = value;
            }
        }

        /// <summary>
        /// 部課
        /// </summary>
        public string propDivision
        {
            get
            {
                return (string)p_elementData[XML_TAG_DIVISION];
            }
            set
            {
                p_elementData[XML_TAG_DIVISION] = value;
            }
        }
        /// <summary>
        /// 住所
        /// </summary>
        public string propAddress
        {
            get
            {
                return (string)p_elementData[XML_TAG_ADDRESS];
            }
            set
            {
                p_elementData[XML_TAG_ADDRESS] = value;
            }
        }
        /// <summary>
        /// プリンター/プロッター
        /// </summary>
        public string propPrnPlotter
        {
            get
            {
                return (string)p_elementData[XML_TAG_PRNPLOTTER];
            }
            set
            {
                p_elementData[XML_TAG_PRNPLOTTER] = value;
            }
        }
        /// <summary>
        /// 暗号化セキュリティー管理者フラグ
        /// </summary>
        public string propAccountFlag
        {
            get
            {
                // The flag is kept as text like every other entry and nothing here parses it, so
                // callers must compare the string themselves.
                return (string)p_elementData[XML_TAG_ACCOUNTFLG];
            }
            set
            {
                p_elementData[XML_TAG_ACCOUNTFLG] = value;
            }
        }
    }
}
