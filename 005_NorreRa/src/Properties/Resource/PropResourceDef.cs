/*
 * Builds the single PropResourceDef on the first read of Instance and returns that same object
 * afterward; the private constructor blocks any other instance. Construction stores CLASS_NAME in
 * ar and loads ten members from their AbComConst INI_ defaults.
 */
using System;
using NorreRa.ComConst;
using NorreRa.MiwsExcept;

namespace NorreRa.Properties.Resource
{
    /// <summary>
    /// PropResourceDef
    /// ResourceDefプロパティ設定クラス
    /// </summary>
    public partial class PropResourceDef : AbPropResouece
    {
        /// <summary>自クラス名</summary>
        private String CLASS_NAME = ActionInfo.u.jj();
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private PropResourceDef() : base()
        {
            ar = CLASS_NAME;
            ProductNo = AbComConst.INI_PRODUCTNO;
            RipVersion = AbComConst.INI_RIPVERSION;
            AuthDate = AbComConst.INI_AUTHDATE;
            SerialKey = AbComConst.INI_SERIALKEY;
            PcID = AbComConst.INI_PCID;
            CancelKey = AbComConst.INI_CANCELLEY;
            LocaleID = AbComConst.INI_LOCALID;
            // AuthMode, ExpityDate and UsageDate start from the same constants that PropCopyCat
            // uses for _authMode, _expitydate and _usagedate.
            AuthMode = AbComConst.INI_AUTHMODE;
            ExpityDate = AbComConst.INI_EXPITYDATE;
            UsageDate = AbComConst.INI_USAGEDATE;
        }

        #region Singleton処理

        /// <summary>INSTANCE</summary>
        private static PropResourceDef instance = null;

        /// <summary>
        /// INSTANCE生成
        /// </summary>
        public static PropResourceDef Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PropResourceDef();
                }
                return instance;
            }
        }

        #endregion
    }
}
