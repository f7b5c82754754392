/*
 * Holds the process-wide startup settings as one lazily created object: registry key parts, the
 * HKLM read flag, shared XML parameter objects and folder paths. The private constructor fills the
 * defaults once, and callers then read or replace them through the properties of Instance.
 */
using NorreRa.ComConst;
using System.IO;
using NorreRa.Localize;
using NorreRa.XmlParam.EllerenProxy;
using NorreRa.XmlParam.Firmware;
using NorreRa.XmlParam;

namespace NorreRa.Initialize
{
    /// <summary>
    /// 共通クラスの初期設定情報クラス
    /// </summary>
    public class InitData
    {
        private InitData()
        {
            _mRegKeyRoot = AbComConst.REG_KEY_ROOT;
            _mRegKeyRLP = AbComConst.REG_KEY_DEF_RLP;
            _mRegKeyWeb = AbComConst.REG_KEY_DEF_WEB;
            // Reading HKLM is allowed by default until AcsHKLM is set to false.
            _mAcsHKLM = true;
            _mXmlParamProxy = new XmlParamProxy();
            // XmlParamIO receives the web subkey as it stands here; a later RegWeb assignment
            // replaces only the field, not the string already passed.
            _xmlParamIO = new XmlParamIO(_mRegKeyWeb);
            _xmlParamUndoInfo = new XmlParamUndoInfo();
            // Looks up an environment variable name in ApplicationCast.Items and keeps only the
            // drive root of its value, e.g. C:\Program Files gives C:\. If the variable is unset,
            // GetPathRoot returns null and Path.Combine throws ArgumentNullException, so
            // construction fails.
            string xDriStr = Path.GetPathRoot(System.Environment.GetEnvironmentVariable(NorreRa.ActionInfo.ApplicationCast.Items["$M$sys_program_files"]));
            _galtenexProductsPath = Path.Combine(xDriStr, NorreRa.ComConst.AbComConst.GALTENEX_PRODUCTS_NAME);
        }

        private static InitData _instance = null;

        public static InitData Instance
        {
            get
            {
                // Created on first access; every later call returns the same object.
                if (_instance == null)
                {
                    _instance = new InitData();
                }
                return _instance;
            }
        }

        private XmlParamProxy _mXmlParamProxy;
        public XmlParamProxy ParamProxyInstance
        {
            set { _mXmlParamProxy = value; }
            get { return _mXmlParamProxy; }
        }

        private XmlParamUndoInfo _xmlParamUndoInfo;
        public XmlParamUndoInfo ParamUndoInfoInstance
        {
            set { _xmlParamUndoInfo = value; }
            get { return _xmlParamUndoInfo; }
        }

        private XmlParamIO _xmlParamIO;
        public XmlParamIO XmlParmIOInstance
        {
            set { _xmlParamIO = value; }
            get { return _xmlParamIO; }
        }

        /// <summary>
        /// ログアウト機能拡張　LogOutInstance
        /// </summary>
        private AbAppInitialize _logOutInstance;
        public AbAppInitialize LogOutInstance
        {
            set { _logOutInstance = value; }
            get { return _logOutInstance; }
        }


        private string _argBat;
        public string ArgBat
        {
            get { return _argBat; }
            set { _argBat = value; }
        }

        private string _argModeMiws;
        public string ModeMiws
        {
            get { return _argModeMiws; }
            set { _argModeMiws = value; }
        }
        /// <summary>
        /// Read-only view of the same field that ModeMiws sets.
        /// </summary>
        public string ModeElleren
        {
            get { return _argModeMiws; }
        }


        /* レジストリ情報 */
        private string _mRegKeyRoot;

        private string _mRegKeyRLP;

        public string RegRLP
        {
            // Root and subkey are joined by plain concatenation with no separator inserted; the
            // setter replaces only the subkey, so the root stays fixed.
            get { return _mRegKeyRoot + _mRegKeyRLP; }
            set { _mRegKeyRLP = value; }
        }
        /// <summary>
        /// Returns the subkey alone, without the root that RegRLP prepends.
        /// </summary>
        public string ArgRegRLP
        {
            get { return _mRegKeyRLP; }
        }

        private string _mRegKeyWeb;

        public string RegWeb
        {
            // Built like RegRLP: root plus the web subkey.
            get { return _mRegKeyRoot + _mRegKeyWeb; }
            set { _mRegKeyWeb = value; }
        }
        public string ArgRegWeb
        {
            get { return _mRegKeyWeb; }
        }

        /* GaltenexProductsフォルダのパス -モニタ-*/
        private string _galtenexProductsPath;

        /// <summary>
        /// Read-only; set once by the constructor.
        /// </summary>
        public string GaltenexProductsPath
        {
            get { return _galtenexProductsPath; }
        }

        /* プロダクト情報格納フォルダのパス */
        private string _productsInfoDirPath;

        public string ProductsInfoDirPath
        {
            get { return _productsInfoDirPath; }
            set { _productsInfoDirPath = value; }
        }



        /* HKLMの読込許可フラグ */
        private bool _mAcsHKLM;

        public bool AcsHKLM
        {
            get { return _mAcsHKLM; }
            set { _mAcsHKLM = value; }
        }

        /* アドバンス表示 引数*/
        private string _modeAdvance;

        public string ModeAdvance
        {
            get { return _modeAdvance; }
            set { _modeAdvance = value; }
        }
    }
}
