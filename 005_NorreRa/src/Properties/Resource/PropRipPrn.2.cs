namespace NorreRa.Properties.Resource
{
    /// <summary>
    /// Acess class for PrnSettingFile.
    /// </summary>
    public class PropRipPrn : AbPropResouece
    {
        /// <summary>
        /// Format version this build writes, fixed at construction; the base class's _formatVersion
        /// starts equal to it.
        /// </summary>
        private string mMyFormatVersion;
        private static PropRipPrn _instance;

        private PropRipPrn()
        {
            this.mMyFormatVersion = ActionInfo.u.iy();
            this._formatVersion = mMyFormatVersion;
        }

        //--------Define methods
        #region Method

        public static PropRipPrn Instance
        {
            get
            {
                // Lazy creation with no lock, so two threads racing on first access can each
                // construct an instance.
                if (_instance == null)
                {
                    _instance = new PropRipPrn();
                }
                return (PropRipPrn)_instance;
            }
        }
        #endregion

        //--------Define property
        public string propMyFormatVersion { get { return mMyFormatVersion; } }
    }
}
