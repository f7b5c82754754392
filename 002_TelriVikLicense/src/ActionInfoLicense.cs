/*
 * Holds the state of a license-authentication flow in one shared object: the chosen authentication
 * mode, serial key, locale, PC and product identifiers, user details, finish and expiry status,
 * and an XML parameter object. Callers reach it only through Instance, which creates the object on
 * first use and returns that same object afterwards, so a value set by one part of the flow is
 * seen by every later reader. The public int fields name the values used by the mode and status
 * properties, but those properties store whatever int they are given. User-detail properties read
 * and write through a UserInfoParam object created in the constructor.
 */
using NorreRa.XmlParam;

namespace TelriVik.License
{
    class ActionInfoLicense
    {
        /// <summary>
        /// Values for AuthExecuteMode. AUTH_MODE_NOTSETTING is 0, so it is what the property reads
        /// before anything sets it.
        /// </summary>
        public static int AUTH_MODE_NOTSETTING = 0;
        public static int AUTH_MODE_AUTH = 1;
        public static int AUTH_MODE_NONE = 2;
        public static int AUTH_MODE_OPTION = 3;
        public static int AUTH_MODE_AGENCY = 4;

        /// <summary>
        /// Named values for the finish-mode properties. Both properties start at 0, which equals
        /// FINISH_MODE_NORMAL, and neither checks that a stored value is one of these.
        /// </summary>
        public static int FINISH_MODE_NORMAL = 0;
        public static int FINISH_MODE_RESETTING = 1;
        public static int FINISH_MODE_ERROR = 2;
        public static int FINISH_MODE_CANCEL = 3;

        /// <summary>
        /// Values for IsExpires. EXPIRES_TRUE is 0, so without the initializer on i_isExpires a new
        /// instance would read as expired.
        /// </summary>
        public static int EXPIRES_TRUE = 0;
        public static int EXPIRES_FALSE = 1;
        public static int EXPIRES_ERR = 2;

        /// <summary>
        /// Values for ModeAgency. An unset ModeAgency reads 0, which equals
        /// AGENCY_MODE_AUTH_CREATE.
        /// </summary>
        public static int AGENCY_MODE_AUTH_CREATE = 0;
        public static int AGENCY_MODE_AUTH_INPUTKEY = 1;
        public static int AGENCY_MODE_CAN_CREATE = 2;

        /// <summary>
        /// 代理店認証のページ番号（WzdCtrlAuthManager の panelPageNo）
        /// </summary>
        public static int AGSTART = 5;
        /// <summary>
        /// Further page numbers alongside AGSTART, each a fixed value rather than an offset from
        /// it.
        /// </summary>
        public static int AGAUTH = 6;
        public static int AGLICENSE = 8;
        public static int AGAUTH_USERINFO = 13;

        /// <summary>
        /// Backing fields for the identification properties. Each string stays null until a caller
        /// sets it.
        /// </summary>
        private int i_Auth_mode;
        private string i_Serialkey;
        private string i_LocaleID;
        private string i_pcID;
        private string i_productCode;
        private string i_ripVersion;

        /// <summary>
        /// Flow-status fields. Apart from i_isExpires, they start at the type defaults of 0 or
        /// false.
        /// </summary>
        private int i_finishPageMode;
        private int i_isExpires = EXPIRES_FALSE;
        private int i_finishAppMode;
        private bool i_deleteSerialkey;
        private bool i_isReinputSerialkey;
        private int i_modeAgency;

        /// <summary>
        /// Holds the user-detail values. Because the constructor always creates it, the prop*
        /// properties never reach a null container.
        /// </summary>
        private UserInfoParam i_UserInfoPatam;
        private AbXmlParam i_xmlParam;
        /// <summary>
        /// The shared instance, created lazily by Instance and never replaced or cleared in this
        /// class.
        /// </summary>
        private static ActionInfoLicense instance = null;

        /// <summary>
        /// Private, so Instance is the only way to obtain an object. It creates the UserInfoParam
        /// that the user-detail properties depend on.
        /// </summary>
        private ActionInfoLicense()
        {
            i_UserInfoPatam = new UserInfoParam();
        }

        public static ActionInfoLicense Instance
        {
          get
          {
              // The first access creates the object, and every later access returns that same
              // object.
              if (instance == null)
              {
                  instance = new ActionInfoLicense();
              }
              return instance;
          }
        }

        /// <summary>
        /// 認証モードのゲッター・セッター。
        /// </summary>
        public int AuthExecuteMode
        {
            get
            {
                return i_Auth_mode;
            }
            set
            {
                // Stores the value unchecked, so any int is kept, not only the AUTH_MODE_
                // constants.
                i_Auth_mode = value;
            }
        }

        /// <summary>
        /// シリアルキーのゲッター・セッター。
        /// </summary>
        public string Serialkey
        {
            get
            {
                return i_Serialkey;
            }
            set
            {
                i_Serialkey = value;
            }
        }

        /// <summary>
        /// ロケールIDのゲッター・セッター。
        /// </summary>
        public string LocaleID
        {
            get
            {
                return i_LocaleID;
            }
            set
            {
                i_LocaleID = value;
            }
        }

        /// <summary>
        /// PCIDのゲッター・セッター。
        /// </summary>
        public string PcID
        {
            get
            {
                return i_pcID;
            }
            set
            {
                i_pcID = value;
            }
        }

        /// <summary>
        /// 製品コードのゲッター・セッター。
        /// </summary>
        public string regProductCode
        {
            get
            {
                return i_productCode;
            }
            set
            {
                i_productCode = value;
            }
        }

        /// <summary>
        /// 商品バージョンのゲッター・セッター。
        /// </summary>
        public string regRIPVersion
        {
            get
            {
                return i_ripVersion;
            }
            set
            {
                i_ripVersion = value;
            }
        }

        /// <summary>
        /// ユーザーIDのゲッター・セッター。
        /// </summary>
        public string propUserID
        {
            get
            {
                // Reads through to the shared UserInfoParam. The same object backs all six
                // user-detail properties.
                return i_UserInfoPatam.UserId;
            }
            set
            {
                i_UserInfoPatam.UserId = value;
            }
        }

        /// <summary>
        /// メールアドレスのゲッター・セッター。
        /// </summary>
        public string propMailAddress
        {
            get
            {
                return i_UserInfoPatam.MailAddress;
            }
            set
            {
                i_UserInfoPatam.MailAddress = value;
            }
        }

        /// <summary>
        /// 会社名のゲッター・セッター。
        /// </summary>
        public string propCompanyName
        {
            get
            {
                return i_UserInfoPatam.CompanyName;
            }
            set
            {
                i_UserInfoPatam.CompanyName = value;
            }
        }

        /// <summary>
        /// 部署名の
        /// </summary>
        public string propDivisionName
        {
            get
            {
                return i_UserInfoPatam.DivisionName;
            }
            set
            {
                i_UserInfoPatam.DivisionName = value;
            }
        }

        /// <summary>
        /// 住所のゲッター・セッター。
        /// </summary>
        public string propAddress
        {
            get
            {
                return i_UserInfoPatam.Address;
            }
            set
            {
                i_UserInfoPatam.Address = value;
            }
        }

        /// <summary>
        /// プリンタ/プロッタのゲッター・セッター。
        /// </summary>
        public string propPrnPlotter
        {
            get
            {
                return i_UserInfoPatam.PrinterProtter;
            }
            set
            {
                i_UserInfoPatam.PrinterProtter = value;
            }
        }

        /// <summary>
        ///  終了画面モード状態のゲッター・セッター。
        /// </summary>
        public int FinishPanelPageMode
        {
            get
            {
                return i_finishPageMode;
            }
            set
            {
                i_finishPageMode = value;
            }
        }

        /// <summary>
        ///  終了方法モード状態のゲッター・セッター。
        /// </summary>
        public int FinishAppMode
        {
            get
            {
                return i_finishAppMode;
            }
            set
            {
                i_finishAppMode = value;
            }
        }

        /// <summary>
        ///  期限切れフラグ状態のゲッター・セッター。
        /// </summary>
        public int IsExpires
        {
            get
            {
                // Returns EXPIRES_FALSE until a caller stores another value.
                return i_isExpires;
            }
            set
            {
                i_isExpires = value;
            }
        }

        /// <summary>
        ///  CancelBtn押下後のシリアルキーを再入力するフラグ。
        /// </summary>
        public bool IsReInputSerialkey
        {
          get
          {
              return i_isReinputSerialkey;
          }
          set
          {
              i_isReinputSerialkey = value;
          }
        }

        /// <summary>
        ///  代理店用のシリアルキーを再入力するフラグ。
        /// </summary>
        public int ModeAgency
        {
          get
          {
              return i_modeAgency;
          }
          set
          {
              i_modeAgency = value;
          }
        }

        /// <summary>
        /// Xmlパラメータ。
        /// </summary>
        public AbXmlParam xmlParam
        {
            get
            {
              // Null until a caller assigns an AbXmlParam, because the constructor creates no
              // object for it.
              return i_xmlParam;
            }

            set
            {
              i_xmlParam = value;
            }
        }

        /// <summary>
        /// シリアルキーを抹消しているか判定する。
        /// </summary>
        public bool isDeleteSerialkey
        {
            get
            {
              // False until set. Setting it does not change Serialkey.
              return i_deleteSerialkey;
            }
            set
            {
              i_deleteSerialkey = value;
            }
        }
    }
}
