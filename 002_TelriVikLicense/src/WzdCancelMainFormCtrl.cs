using System.Windows.Forms;

using NorreRa;
using NorreRa.MiwsExcept;
using NorreRa.Localize;
using BelroRa;

namespace TelriVik.License
{
    //
    // Wizardキャンセル部処理
    //
    class WzdCancelMainFormCtrl : AbWzdMainFormCtrl
    {
        /// <summary>コンストラクタ</summary>
        public WzdCancelMainFormCtrl()
        {
        }
    }
}
