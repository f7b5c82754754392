/*
 * Holds eight notification settings as string entries of a Hashtable keyed by XML tag names, so
 * they can be loaded from and saved to an XML file as one flat element list. The constructor sets
 * the root name and single-quote prefix on the base class, replaces the table with an empty one
 * and seeds every tag through setDefNode. Unlike a null-seeded table, each value starts as an
 * empty string. The properties keep no state of their own: each reads or writes one table entry,
 * and intervals, flags and dates all stay text.
 */
using System.Collections;

namespace NorreRa.XmlParam.Notify
{
    using ActionInfo;

    /// <summary>
    /// 説明:通知情報XMLファイルクラス
    /// </summary>
    public class XmlParamNotify : AbXmlParam
    {
        //--------------------------------
        // 定数宣言
        //--------------------------------
        /// <summary>XMLルート名</summary>
        public string XML_ROOTNAME;
        /// <summary>
        /// The tag constants are the Hashtable keys. setDefNode puts every tag in the table, so
        /// each is written to the file and read back from it.
        /// </summary>
        public static string XML_TAG_NOTIFY = P_NOTIFY_XML_TAG_NOTIFY;
        public static string XML_TAG_INTERVAL = P_NOTIFY_XML_TAG_INTERVAL;
        public static string XML_TAG_PROGRAM = P_NOTIFY_XML_TAG_PROGRAM;
        public static string XML_TAG_PROFILE = P_NOTIFY_XML_TAG_PROFILE;
        public static string XML_TAG_PRF_TYPE = P_NOTIFY_XML_TAG_PRF_TYPE;
        public static string XML_TAG_STARTUP = P_NOTIFY_XML_TAG_STARTUP;
        public static string XML_TAG_DATE = P_NOTIFY_XML_TAG_DATE;
        public static string XML_TAG_PRF_DATE = P_NOTIFY_XML_TAG_PRF_DATE;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public XmlParamNotify()
        {
            //初期化
            XML_ROOTNAME = P_NOTIFY_XML_ROOTNAME;
            //デフォルト頭文字設定 ' 
            SetStartSingleQuart(P_STR_SINGLEQUART);
            // The root name and quote prefix are set before the table is replaced. Because
            // setDefNode then starts from a table with no keys, its Add calls never meet a
            // duplicate.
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
            // Seeding with "" means a getter on a new object returns an empty string, not null.
            // Add throws on a key already present, so this method can run only once per table.
            p_elementData.Add(XML_TAG_NOTIFY, "");
            p_elementData.Add(XML_TAG_INTERVAL, "");
            p_elementData.Add(XML_TAG_PROGRAM, "");
            p_elementData.Add(XML_TAG_PROFILE, "");
            p_elementData.Add(XML_TAG_PRF_TYPE, "");
            p_elementData.Add(XML_TAG_STARTUP, "");
            p_elementData.Add(XML_TAG_DATE, "");
            p_elementData.Add(XML_TAG_PRF_DATE, "");
        }

        #region "プロパティ"
        /// <summary>
        /// 通知有無フラグ
        /// </summary>
        public string Notify
        {
            get
            {
                // An unset or unloaded value reads as the empty text setDefNode put in.
                return (string)p_elementData[XML_TAG_NOTIFY];
            }
            set
            {
                // Setting through the indexer replaces the value setDefNode put in.
                p_elementData[XML_TAG_NOTIFY] = value;
            }
        }

        /// <summary>
        /// 通知間隔
        /// </summary>
        public string Interval
        {
            get
            {
                // The interval is stored as text and nothing here checks that it is a number, so
                // callers must parse it themselves.
                return (string)p_elementData[XML_TAG_INTERVAL];
            }
            set
            {
                p_elementData[XML_TAG_INTERVAL] = value;
            }
        }

        /// <summary>
        /// プログラム更新日
        /// </summary>
        public string Program
        {
            get
            {
                return (string)p_elementData[XML_TAG_PROGRAM];
            }
            set
            {
                p_elementData[XML_TAG_PROGRAM] = value;
            }
        }

        /// <summary>
        /// プロファイル更新日
        /// </summary>
        public string Profile
        {
            get
            {
                return (string)p_elementData[XML_TAG_PROFILE];
            }
            set
            {
                p_elementData[XML_TAG_PROFILE] = value;
            }
        }
        /// <summary>
        /// Reads and writes the entry under XML_TAG_PRF_TYPE, which is seeded as "" like the other
        /// entries.
        /// </summary>
        public string ProfileTyep
        {
            get
            {
                return (string)p_elementData[XML_TAG_PRF_TYPE];
            }
            set
            {
                p_elementData[XML_TAG_PRF_TYPE] = value;
            }
        }

        /// <summary>
        /// 自動実行
        /// </summary>
        public string Startup
        {
            get
            {
                return (string)p_elementData[XML_TAG_STARTUP];
            }
            set
            {
                p_elementData[XML_TAG_STARTUP] = value;
            }
        }

        /// <summary>
        /// プログラム更新実施日
        /// </summary>
        public string DateProgram
        {
            get
            {
                // DateProgram is keyed by XML_TAG_DATE, while DateProfile uses XML_TAG_PRF_DATE.
                // Program and Profile are separate entries under their own tags.
                return (string)p_elementData[XML_TAG_DATE];
            }
            set
            {
                p_elementData[XML_TAG_DATE] = value;
            }
        }

        /// <summary>
        /// プロファイル更新実施日
        /// </summary>
        public string DateProfile
        {
            get
            {
                return (string)p_elementData[XML_TAG_PRF_DATE];
            }
            set
            {
                p_elementData[XML_TAG_PRF_DATE] = value;
            }
        }
        #endregion
    }
}
