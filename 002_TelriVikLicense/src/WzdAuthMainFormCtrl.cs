using System.Windows.Forms;

namespace TelriVik.License
{
    /// <summary>
    /// This class is class for setting wizard(Stepup navigator.)
    /// And It manage class with process method for start and quit.
    /// 
    /// </summary>
    internal class WzdAuthMainFormCtrl : BelroRa.AbWzdMainFormCtrl
    {
        /// <summary>
        /// Constractor.
        /// </summary>
        public WzdAuthMainFormCtrl()
            : base()
        {
        }
    }
}
