using System.Windows.Forms;
using System.Security.Cryptography;

namespace NorreRa.ActionInfo {
    /// <summary>
    /// No state is held here; only the public parameterless constructor is declared.
    /// </summary>
    public class AbActionInfo
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AbActionInfo()
        {
        }

    }

}
