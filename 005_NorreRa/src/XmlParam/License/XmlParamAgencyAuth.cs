/*
 * Holds the four agency-authentication values (serial, PC ID, locale ID and product number) in the
 * base class's hashTable, keyed by tag names from ActionInformation. The constructor sets the root
 * name, creates the table and seeds it through setDefNode. After that, the properties read and
 * write the table entries directly, so the private val fields, never assigned, only supply initial
 * null values.
 */
using System.Collections;



namespace NorreRa.XmlParam.License
{
    //......................................................
    /// <summary>
    /// Xmlパラメータクラス(開始処理 認証範囲パラメータ)
    /// </summary>
    /// <remarks>
    /// エージェント認証を行うためのパラメータ
    ///
    /// ・ターミナル認証、又はサーバ認証(FlexNet/ライセンス認証 or ライセンス認識)が必須
    /// 
    /// </remarks>
    public class XmlParamAgencyAuth : AbXmlParam
    {
        /// <summary>
        /// Copied into XmlRootName by the constructor; assigning this field later does not change
        /// XmlRootName.
        /// </summary>
        public string XML_ROOTNAME;

        public static string XML_TAG_SERIAL = ActionInfo.ActionInformation.XML_TAG_SERIAL;
        public static string XML_TAG_PCID = ActionInfo.ActionInformation.XML_TAG_PCID;
        public static string XML_TAG_LOCALSEID = ActionInfo.ActionInformation.XML_TAG_LOCALSEID;
        public static string XML_TAG_PRODUCTNO = ActionInfo.ActionInformation.XML_TAG_PRODUCTNO;

        #region メンバ変数
        /// <summary>
        /// シリアルNO 保有数
        /// </summary>
        private string valSerialKey;
        /// <summary>
        /// PC-ID
        /// </summary>
        private string valPcId;
        /// <summary>
        /// ロケールID
        /// </summary>
        private string valLocaleId;
        /// <summary>
        /// 商品NO
        /// </summary>
        private string valProductNo;
        #endregion


        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XmlParamAgencyAuth()
        {
            this.XML_ROOTNAME = ActionInfo.ActionInformation.NAME_XML_ROOT_AGENCY_AUTH;

            assemblyName = ActionInfo.ActionInformation.NAME_ASSEMBLY;
            XmlRootName = XML_ROOTNAME;
            // The table must exist before setDefNode runs, and XmlRootName takes its value from
            // XML_ROOTNAME, which is assigned above.
            hashTable = new Hashtable();

            // ハッシュテーブル初期化
            this.setDefNode();
        }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// ハッシュテーブル初期化
        /// </summary>
        public void setDefNode()
        {
            // ハッシュテーブルにノードを追加
            hashTable.Add(XML_TAG_SERIAL,     valSerialKey);
            // Hashtable.Add throws ArgumentException on an existing key, so setDefNode can run
            // only once per table without throwing, and the four tag constants must differ.
            hashTable.Add(XML_TAG_PCID,       valPcId);
            hashTable.Add(XML_TAG_LOCALSEID,  valLocaleId);
            hashTable.Add(XML_TAG_PRODUCTNO,  valProductNo);
        }
        #endregion

        #region プロパティ

        // シリアルNO 保有数
        public string SerialKey
        {
            // The cast gives null for a missing or null entry and throws InvalidCastException if a
            // non-string was stored; the setter adds the key or replaces its value.
            get { return  (string)hashTable[XML_TAG_SERIAL]; }
            set { hashTable[XML_TAG_SERIAL] = value; }
        }
        // PC-ID
        public string PcID
        {
            get { return (string)hashTable[XML_TAG_PCID];}
            set { hashTable[XML_TAG_PCID] = value;    }
        }
        // ロケールID
        public string LocaleID
        {
            get { return (string)hashTable[XML_TAG_LOCALSEID]; }
            set { hashTable[XML_TAG_LOCALSEID] = value; }
        }
        // 商品NO
        public string ProductNo
        {

            get { return (string)hashTable[XML_TAG_PRODUCTNO];}
            set { hashTable[XML_TAG_PRODUCTNO] = value;    }
        }

        #endregion
    }

}
