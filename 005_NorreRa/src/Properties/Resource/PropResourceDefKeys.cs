using NorreRa.ComConst;
namespace NorreRa.Properties.Resource
{
    /// <summary>
    /// Holds the setting key names, not the stored licence values. Every field is copied once from
    /// AbComConst when the single instance is built and never changes after that, so a change to a
    /// constant takes effect only on the next process start.
    /// </summary>
    public partial class PropResourceDef
    {

        /// <summary>
        /// 製品No
        /// </summary>
        private string ProductNo;

        /// <summary>
        /// RIPバージョン
        /// </summary>
        private string RipVersion;

        /// <summary>
        /// 認証日数
        /// </summary>
        private string AuthDate;

        /// <summary>
        /// シリアルキー
        /// </summary>
        private string SerialKey;

        /// <summary>
        /// PC-ID
        /// </summary>
        private string PcID;

        /// <summary>
        /// キャンセルキー
        /// </summary>
        private string CancelKey;

        /// <summary>
        /// ロケールID
        /// </summary>
        private string LocaleID;
        /// <summary>
        /// 認証形式
        /// </summary>
        private string AuthMode;
        /// <summary>
        /// 認証キー有効期間
        /// </summary>
        private string ExpityDate;

        /// <summary>
        /// 使用期間
        /// </summary>
        private string UsageDate; 

        /// <summary>
        /// 静的コンストラクター
        /// </summary>
        static PropResourceDef()
        {
        }

        /// <summary>
        /// 製品Noのプロパティ
        /// </summary>
        public string propProductNo
        {
            get { return ProductNo; }
        }

        /// <summary>
        /// RIPバージョンのプロパティ
        /// </summary>
        public string propRipVersion
        {
            get { return RipVersion; }
        }

        /// <summary>
        /// 認証日数のプロパティ
        /// </summary>
        public string propAuthDate
        {
            get { return AuthDate; }
        }

        /// <summary>
        /// シリアルキーのプロパティ
        /// </summary>
        public string propSerialKey
        {
            get { return SerialKey; }
        }

        /// <summary>
        /// PC-IDのプロパティ
        /// </summary>
        public string propPcID
        {
            get { return PcID; }
        }

        /// <summary>
        /// キャンセルキーのプロパティ
        /// </summary>
        public string propCancelKey
        {
            get { return CancelKey; }
        }

        /// <summary>
        /// ロケールIDのプロパティ
        /// </summary>
        public string propLocaleID
        {
            get { return LocaleID; }
        }

        /// <summary>
        /// 認証形式のプロパティ
        /// </summary>
        public string propAuthMode
        {
            get { return AuthMode; }
        }

        /// <summary>
        /// 認証キー有効期間のプロパティ
        /// </summary>
        public string propExpityDate
        {
            get { return ExpityDate; }
        }

        /// <summary>
        /// 使用期間のプロパティ
        /// </summary>
        public string propUsageDate
        {
            get { return UsageDate; }
        }
    }
}
