/*
 * Stores the cut settings' cancel key and format version in plain read-write properties and
 * exposes mMyFormatVersion read-only, with no setter for callers.
 */
using NorreRa.ComConst;

namespace NorreRa.Properties.Resource
{
    /// <summary>
    /// Acess class for CutSettingFile.
    /// </summary>
    public partial class PropRipCut
    {
        private string mMyFormatVersion;
        private string _cancelKey;
        private string _formatVersion;

        //--------Define property
        public string propCancelKey
        {
            get { return _cancelKey; }
            set { _cancelKey = value; }
        }

        public string propFormatVersion
        {
            get { return _formatVersion; }
            set { _formatVersion = value; }
        }

        public string propMyFormatVersion { get { return mMyFormatVersion; } }
    }
}
