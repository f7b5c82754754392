/*
 * Gives static access to the four resource-setting objects: PropCopyCat, PropRipPrn, PropRipCut
 * and PropResourceDef. Each getter calls that class's Instance on the first read and keeps the
 * reference in a static field, so later reads skip the call. Because each Instance already returns
 * one shared object, the cached field and a direct Instance call give the same object. The private
 * constructor keeps PropResource itself from being instantiated.
 */
using NorreRa.Properties.Resource;
using NorreRa.MiwsExcept;

namespace NorreRa.Properties.Resource
{
    /// <summary>
    /// PropResource
    /// Resource設定クラス群統合クラス
    /// </summary>
    public class PropResource
    {
        /// <summary>PropCopyCat</summary>
        private static PropCopyCat propcopycat = null;
        /// <summary>PropRipPrn</summary>
        private static PropRipPrn propripprn = null;
        /// <summary>PropRipCut</summary>
        private static PropRipCut propripcut = null;
        /// <summary>PropResourceDef</summary>
        private static PropResourceDef propresdef = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private PropResource()
        {
            // 処理なし
        }

        /// <summary>
        /// PropCopyCat
        /// </summary>
        public static PropCopyCat propCopyCat
        {
            get
            {
                if (propcopycat == null)
                {
                    // ProfilemdbCtrl.beforeProc reads propLocaleID from this object to choose its
                    // preset setting.
                    propcopycat = PropCopyCat.Instance;
                }
                return propcopycat;
            }
        }

        /// <summary>
        /// PropRipPrn
        /// </summary>
        public static PropRipPrn propRipPrn
        {
            get
            {
                if (propripprn == null)
                {
                    propripprn = PropRipPrn.Instance;
                }
                return propripprn;
            }
        }

        /// <summary>
        /// PropRipCut
        /// </summary>
        public static PropRipCut propRipCut
        {
            get
            {
                if (propripcut == null)
                {
                    propripcut = PropRipCut.Instance;
                }
                return propripcut;
            }
        }

        /// <summary>
        /// PropResourceDef
        /// </summary>
        public static PropResourceDef propResourceDef
        {
            get
            {
                if (propresdef == null)
                {
                    propresdef = PropResourceDef.Instance;
                }
                return propresdef;
            }
        }
    }
}
