using System;
using NorreRa.ComConst;

namespace NorreRa.Properties
{
    /// <summary>
    /// PropLocalInfo
    /// ローカル情報
    /// </summary>
    public class PropLocalInfo
    {
        /// <summary>mac address</summary>
        String _macAdd = "";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PropLocalInfo()
        {
            // 処理なし
        }

        /// <summary>
        /// macAdd
        /// </summary>
        public String propMacAdd
        {
            get
            {
                // Starts as an empty string rather than null, so reads before any set give "".
                return _macAdd;
            }

            set
            {
                _macAdd = value;
            }
        }
    }
}
