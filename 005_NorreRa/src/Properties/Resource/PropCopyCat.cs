/*
 * Holds one process-wide object whose string settings (auth mode, expiry and usage dates, user ID,
 * mail, address, company, division and printer name) start from AbComConst defaults. They are read
 * and written through plain properties. The constructor is private, so Instance is the only way
 * in: it builds the object on the first read and returns that same object afterward. A value set
 * through one reference is therefore seen by every other reader. Construction also stores
 * CLASS_NAME in the ar member inherited from AbPropResouece.
 */
using System;
using NorreRa.ComConst;
using NorreRa.MiwsExcept;
using NorreRa.Properties.Resource;

namespace NorreRa.Properties.Resource
{
    /// <summary>
    /// PropCopyCat
    /// Copy-Catプロパティ設定クラス
    /// </summary>
    public class PropCopyCat : AbPropResouece
    {
        /// <summary>自クラス名</summary>
        private String CLASS_NAME = ActionInfo.u.iy();

        /// <summary>auth</summary>
        String _authMode = AbComConst.INI_AUTHMODE;
        /// <summary>期限日</summary>
        String _expitydate = AbComConst.INI_EXPITYDATE;
        /// <summary>有効日</summary>
        String _usagedate = AbComConst.INI_USAGEDATE;
        /// <summary>UserID</summary>
        String _userid = AbComConst.INI_USERINFO;
        /// <summary>MAIL</summary>
        String _mail = AbComConst.INI_USERINFO;
        /// <summary>Address</summary>
        String _address = AbComConst.INI_USERINFO;
        /// <summary>会社名</summary>
        String _companyname = AbComConst.INI_USERINFO;
        /// <summary>部署名</summary>
        String _divisionname = AbComConst.INI_USERINFO;
        /// <summary>プリンタ名</summary>
        String _printername = AbComConst.INI_USERINFO;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private PropCopyCat() : base()
        {
            // CLASS_NAME holds the ActionInfo.u.iy() value. propMyFormatVersion returns it, and
            // PropRipCut and PropRipPrn fetch the same value for their mMyFormatVersion.
            ar = CLASS_NAME;
        }

        #region Singleton処理 

        /// <summary>INSTANCE</summary>
        private static PropCopyCat instance = null;

        /// <summary>
        /// INSTANCE生成
        /// </summary>
        public static PropCopyCat Instance
        {
            get
            {
                if (instance == null)
                {
                    // The field is never reset, so each later read returns this object with
                    // whatever values callers have set.
                    instance = new PropCopyCat();
                }
                return instance;
            }
        }
         
        #endregion

        #region プロパティ処理

        /// <summary>
        /// authプロパティ
        /// </summary>
        public String propAuthMode
        {
            get
            {
                return _authMode;
            }
            set
            {
                // Stores the value as given, null or empty included, with no check; every setter
                // below does the same.
                _authMode = value;
            }
        }

        /// <summary>
        /// 期限日プロパティ
        /// </summary>
        public String propExpityDate
        {
            get
            {
                return _expitydate;
            }
            set
            {
                _expitydate = value;
            }
        }

        /// <summary>
        /// 有効日
        /// </summary>
        public String propUsageDate
        {
            get
            {
                return _usagedate;
            }
            set
            {
                _usagedate = value;
            }
        }

        /// <summary>
        /// MyFormatVersion
        /// </summary>
        public String propMyFormatVersion
        {
            get
            {
                // Read-only, with no field of its own; it returns CLASS_NAME.
                return CLASS_NAME;
            }
        }

        /// <summary>
        /// UserID
        /// </summary>
        public String propUserid
        {
            get
            {
                // _userid and the five fields declared after it all start from INI_USERINFO, so
                // until set they all read back the same string.
                return _userid;
            }
            set
            {
                _userid = value;
            }
        }

        /// <summary>
        /// E-Mail
        /// </summary>
        public String propMailAddress
        {
            get
            {
                return _mail;
            }
            set
            {
                _mail = value;
            }
        }

        /// <summary>
        /// Address
        /// </summary>
        public String propAddress
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
            }
        }

        /// <summary>
        /// 会社名
        /// </summary>
        public String propComapanyName
        {
            get
            {
                return _companyname;
            }
            set
            {
                _companyname = value;
            }
        }

        /// <summary>
        /// 部署名
        /// </summary>
        public String propDivisionName
        {
            get
            {
                return _divisionname;
            }
            set
            {
                _divisionname = value;
            }
        }

        /// <summary>
        /// プリンタ名
        /// </summary>
        public String propPrnPlotter
        {
            get
            {
                // propPrnPlotter reads and writes _printername.
                return _printername;
            }
            set
            {
                _printername = value;
            }
        }


        #endregion
    }
}
