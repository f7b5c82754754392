using System;
using NorreRa.ComConst;
using NorreRa.MiwsExcept;

namespace NorreRa.Properties.Resource
{
    /// <summary>
    /// PropResourceDef
    /// ResourceDefプロパティ設定クラス
    /// </summary>
    public class PropResourceDef : AbPropResouece
    {
        /// <summary>自クラス名</summary>
        private String CLASS_NAME = ActionInfo.u.jj();
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private PropResourceDef() : base()
        {
            // The class name is passed to the base through ar; nothing else is set.
            ar = CLASS_NAME;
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
                // Created on first access without locking and kept for the rest of the process.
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
