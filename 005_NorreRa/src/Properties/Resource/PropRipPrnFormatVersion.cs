namespace NorreRa.Properties.Resource
{
    /// <summary>
    /// Acess class for PrnSettingFile.
    /// </summary>
    public partial class PropRipPrn : AbPropResouece
    {
        /// <summary>
        /// Format version this build writes, fixed at construction; the base class's formatVersion
        /// starts equal to it.
        /// </summary>
        private string mMyFormatVersion;
        //--------Define property
        public string propMyFormatVersion { get { return mMyFormatVersion; } }
    }
}
