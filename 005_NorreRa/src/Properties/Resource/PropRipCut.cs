/*
 * Keeps one shared PropRipCut, built on the first read of Instance through the private
 * constructor. The constructor stores CLASS_NAME in ar and sets the cancel key to its AbComConst
 * default.
 */
using System;
using NorreRa.NtComDll;
using NorreRa.ComConst;
using NorreRa.MiwsExcept;
using NorreRa.Initialize;

namespace NorreRa.Properties.Resource
{
    /// <summary>
    /// PropRipCut
    /// RipCutプロパティ設定クラス
    /// </summary>
    public partial class PropRipCut : AbPropResouece
    {
        /// <summary>自クラス名</summary>
        private String CLASS_NAME = ActionInfo.u.ji();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private PropRipCut() : base()
        {
            ar = CLASS_NAME;
            this.mMyFormatVersion = ActionInfo.u.iy();
            this._cancelKey = AbComConst.INI_CANCELLEY;
            // Comes after the mMyFormatVersion assignment, so _formatVersion receives the iy()
            // value that PropCopyCat also uses.
            this._formatVersion = mMyFormatVersion;
        }

        #region Singleton処理

        /// <summary>INSTANCE</summary>
        private static PropRipCut instance = null;

        /// <summary>
        /// INSTANCE生成
        /// </summary>
        public static PropRipCut Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PropRipCut();
                }
                return instance;
            }
        }

        #endregion
    }
}
