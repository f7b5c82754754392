/*
 * Holds launch settings for the whole process. The static constructor loads argument templates
 * from StringTable, and a lazily created singleton carries paths and flags that other code
 * assigns. Each get method fills a template with string.Format, using either its parameter or a
 * value from InitData.Instance. The two registry variants return an empty string when InitData
 * holds the default key. ZenravikWebInfoExecute reads RipPath and ZenravikClientPath from the
 * singleton, so those values must be assigned before it runs.
 */
using NorreRa.ComConst;
using NorreRa.Initialize;

namespace AppLauncher
{
    /**
	* @brief AppSettingsクラス
	* @note  起動引数の作成と起動先パスの保持を行う
	*/
    internal class AppSettings
    {
        /// <summary>
        /// Format templates for command-line arguments. Any template used with string.Format below
        /// needs a {0} placeholder; without one the value is silently dropped and the bare template
        /// is returned.
        /// </summary>
        public static string ARG_REG_RIP;
        public static string ARG_REG_WEB;
        public static string ARG_MIWS_MODE;
        public static string ARG_BAT_ARG;
        public static string ARG_BKFILE_ARG;
        public static string ARG_THISPATH_ARG;
        public static string ARG_KEYWORD;
        /// <summary>
        /// Used as a finished argument without formatting; see getArgHiderun.
        /// </summary>
        public static string ARG_HIDE;
        public static string ARG_PF_INST_LIST;
        public static string ARG_PRODUCTINFO;
        public static string ARG_NOTACSHKLM;
        public static string ARG_AUTH_RLP;
        public static string ARG_SERIALKEY;
        public static string ARG_USERID;
        public static string ARG_EXE_CHECK;
        public static string ZIP_BACKUP_FOLDER;
        public static string dtFormat;
        public static string AGENCY_URL_DEV;
        public static string AGENCY_URL;
        public static string DEFAULT_USERID;

        /// <summary>
        /// Created on the first read of Instance and then kept, because nothing else in the shown
        /// code assigns it.
        /// </summary>
        private static AppSettings m_instance;
        private string m_zenravikClientPath;
        private string m_ripPath;
        private string m_dlProgramPath;
        private string m_backupProgramFilePath;
        private bool m_checkLicense;
        private bool m_checkDLProgram;

        private AppSettings()
        {
        }

        public static AppSettings Instance
        {
            get
            {
                // The first reader builds the instance, and every later reader gets that same
                // object, so values set through one reference are seen through all of them.
                if (m_instance == null)
                {
                    m_instance = new AppSettings();
                }
                return m_instance;
            }
        }

        // 起動モード引数
        public string getArgMode(string argMode)
        {
            // Substitutes argMode for the template's {0}. A null argMode is formatted as an empty
            // string, not rejected.
            return string.Format(ARG_MIWS_MODE, argMode);
        }

        // RIPレジストリ引数（既定値ならば空文字）
        public string getArgRipReg()
        {
            // Both registry getters follow the same rule, this one for the RLP key and
            // getArgMiwsReg for the Web key. Only a value other than the default is formatted into
            // its template.
            if (AbComConst.REG_KEY_DEF_RLP == InitData.Instance.ArgRegRLP)
            {
                return "";
            }
            return string.Format(ARG_REG_RIP, InitData.Instance.ArgRegRLP);
        }

        // Webレジストリ引数（既定値ならば空文字）
        public string getArgMiwsReg()
        {
            if (AbComConst.REG_KEY_DEF_WEB == InitData.Instance.ArgRegWeb)
            {
                return "";
            }
            return string.Format(ARG_REG_WEB, InitData.Instance.ArgRegWeb);
        }

        // バッチ引数
        public string getArgBat()
        {
            // Takes its value from InitData rather than from a parameter, unlike getArgBackupPath
            // and getArgKeyWord.
            return string.Format(ARG_BAT_ARG, InitData.Instance.ArgBat);
        }

        // バックアップファイル引数
        public string getArgBackupPath(string path)
        {
            return string.Format(ARG_BKFILE_ARG, path);
        }

        // キーワード引数
        public string getArgKeyWord(string key)
        {
            return string.Format(ARG_KEYWORD, key);
        }

        // 非表示実行引数
        public string getArgHiderun()
        {
            // Returned as is, so this argument carries no value.
            return ARG_HIDE;
        }

        /// <summary>
        /// A plain flag with no checks, false until some caller sets it.
        /// </summary>
        public bool CheckLicense
        {
            get { return m_checkLicense; }
            set { m_checkLicense = value; }
        }

        public bool CheckDLProgram
        {
            get { return m_checkDLProgram; }
            set { m_checkDLProgram = value; }
        }

        /// <summary>
        /// Null until assigned; neither accessor validates or normalizes the path.
        /// </summary>
        public string DLProgramPath
        {
            get { return m_dlProgramPath; }
            set { m_dlProgramPath = value; }
        }

        public string BackupProgramFilePath
        {
            get { return m_backupProgramFilePath; }
            set { m_backupProgramFilePath = value; }
        }

        /// <summary>
        /// Set by other code before a launcher runs; ZenravikWebInfoExecute concatenates it without
        /// checking, so null yields a path made of the suffix only.
        /// </summary>
        public string ZenravikClientPath
        {
            get { return m_zenravikClientPath; }
            set { m_zenravikClientPath = value; }
        }

        /// <summary>
        /// Read by ZenravikWebInfoExecute, which appends a StringTable suffix to this path to build
        /// the argument for the client process.
        /// </summary>
        public string RipPath
        {
            get { return m_ripPath; }
            set { m_ripPath = value; }
        }

        /// <summary>
        /// Runs once, before the first use of any static member or of Instance. This guarantees the
        /// templates are loaded before any get method formats them.
        /// </summary>
        static AppSettings()
        {
            ARG_REG_RIP = StringTable.GetText102();
            ARG_REG_WEB = StringTable.GetText103();
            ARG_MIWS_MODE = StringTable.GetText104();
            ARG_BAT_ARG = StringTable.GetText105();
            ARG_BKFILE_ARG = StringTable.GetText106();
            ARG_THISPATH_ARG = StringTable.GetText107();
            ARG_KEYWORD = StringTable.GetText108();
            ARG_HIDE = StringTable.GetText109();
            ARG_PF_INST_LIST = StringTable.GetText110();
            ARG_PRODUCTINFO = StringTable.GetText111();
            ARG_NOTACSHKLM = StringTable.GetText112();
            ARG_AUTH_RLP = StringTable.GetText113();
            ARG_SERIALKEY = StringTable.GetText114();
            ARG_USERID = StringTable.GetText115();
            ARG_EXE_CHECK = StringTable.GetText116();
            ZIP_BACKUP_FOLDER = "";
            dtFormat = StringTable.GetText117();
            AGENCY_URL_DEV = StringTable.GetText118();
            AGENCY_URL = StringTable.GetText119();
            DEFAULT_USERID = StringTable.GetText120();
            m_instance = null;
        }
    }
}
