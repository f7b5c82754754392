using NorreRa.ComConst;

namespace NorreRa.Properties.Resource
{
    /// <summary>
    /// Acess class for CutSettingFile.
    /// </summary>
    public class PropRipCut
    {
        private string mMyFormatVersion;
        private static PropRipCut _instance;
        private string _cancelKey;
        private string _formatVersion;

        private PropRipCut()
        {
            this.mMyFormatVersion = ActionInfo.u.iy();
            this._cancelKey = AbComConst.INI_CANCELLEY;
            this._formatVersion = mMyFormatVersion;
        }

        //--------Define methods
        #region Method

        public static PropRipCut Instance
        {
            get
            {
                // Lazy creation with no lock; concurrent first calls can construct more than one
                // instance.
                if (_instance == null)
                {
                    _instance = new PropRipCut();
                }
                return _instance;
            }
        }
        #endregion

        //--------Define property
        public string propCancelKey
        {
            get { return _cancelKey; }
            set { _cancelKey = value; }
        }

        /// <summary>
        /// Starts equal to propMyFormatVersion but is settable, so it can later hold a different
        /// version than the one this build writes.
        /// </summary>
        public string propFormatVersion
        {
            get { return _formatVersion; }
            set { _formatVersion = value; }
        }

        /// <summary>
        /// Read-only copy of the build's own format version, kept even after propFormatVersion is
        /// overwritten.
        /// </summary>
        public string propMyFormatVersion { get { return mMyFormatVersion; } }
    }
}
