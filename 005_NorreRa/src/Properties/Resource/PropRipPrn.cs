/*
 * Keeps one shared PropRipPrn, built on the first read of Instance through the private
 * constructor, which stores CLASS_NAME in ar.
 */
using System;
using NorreRa.NtComDll;
using NorreRa.ComConst;
using NorreRa.MiwsExcept;
using NorreRa.Initialize;

namespace NorreRa.Properties.Resource
{
    /// <summary>
    /// RipPrnプロパティ設定クラス
    /// </summary>
    public partial class PropRipPrn : AbPropResouece
    {
        /// <summary>自クラス名</summary>
        private String CLASS_NAME = ActionInfo.u.jh();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private PropRipPrn() : base()
        {
            ar = CLASS_NAME;
            this.mMyFormatVersion = ActionInfo.u.iy();
            // Comes after the mMyFormatVersion assignment, so formatVersion gets the same iy()
            // value as PropRipCut and PropCopyCat.
            this.formatVersion = mMyFormatVersion;
        }

        #region Singleton処理

        /// <summary>INSTANCE</summary>
        private static PropRipPrn instance = null;

        /// <summary>
        /// INSTANCE生成
        /// </summary>
        public static PropRipPrn Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PropRipPrn();
                }
                return instance;
            }
        }

        #endregion
    }
}
