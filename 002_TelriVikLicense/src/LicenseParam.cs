using System;

namespace TelriVik.License
{
    /// <summary>
    /// Licenceで使用するパラメータクラス
    /// </summary>
    public class LicenseParam
    {
        /// <summary>
        /// シリアルキー
        /// </summary>
        public String SerialKey;

        /// <summary>
        /// ロケール
        /// </summary>
        public String Locale;

        /// <summary>
        /// 製品コード
        /// </summary>
        public String ProductCode;

        /// <summary>
        /// 製品バージョン
        /// </summary>
        public String ProductVersion;

        /// <summary>
        /// PCを特定するID
        /// </summary>
        public String PcID;

        /// <summary>
        /// ライセンス状態
        /// </summary>
        public String LicenseState;

        /// <summary>
        /// シリアルキー有効期限
        /// </summary>
        public String SerialkeyExpityDate;
        /// <summary>
        /// BootFlag is given an empty string in the constructor, like the other fields.
        /// </summary>
        public String BootFlag;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LicenseParam()
        {
            // Every field is set to an empty string except ProductVersion, which stays null until
            // it is assigned.
            SerialKey = "";
            Locale = "";
            ProductCode = "";
            PcID = "";
            LicenseState = "";
            SerialkeyExpityDate = "";
            BootFlag = "";

        }
    }
}
