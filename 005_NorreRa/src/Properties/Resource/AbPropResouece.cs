/*
 * Keeps one set of license-authentication values behind read/write string properties for derived
 * classes to fill. The protected constructor seeds each private field with the matching INI key
 * name from AbComConst. So before any setter runs, propProductNo returns "ProductNo",
 * propRipVersion returns "RipVer", and so on. formatVersion gets no seed and stays null until
 * something assigns it.
 */
using NorreRa.ComConst;


namespace NorreRa.Properties.Resource
{
    /// <summary>
    /// Abstract, with only a protected constructor, so instances come only from derived classes,
    /// and each of them runs the seeding below first.
    /// </summary>
    public abstract class AbPropResouece
    {

        #region 内部変数宣言

        private string productNo;
        private string ripVersion;
        private string authDate;
        private string serialKey;
        private string pcId;
        private string cancelKey;
        private string localeId;
        /// <summary>
        /// Protected rather than private, so derived classes can write it directly; this base class
        /// never assigns it.
        /// </summary>
        protected string formatVersion;
        /// <summary>
        /// 派生クラス名（派生クラスのコンストラクタで設定）
        /// </summary>
        protected string ar;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ（初期化）
        /// </summary>
        protected AbPropResouece()
        {
            productNo = AbComConst.INI_PRODUCTNO;
            ripVersion = AbComConst.INI_RIPVERSION;
            authDate = AbComConst.INI_AUTHDATE;
            serialKey = AbComConst.INI_SERIALKEY;
            pcId = AbComConst.INI_PCID;
            // INI_CANCELLEY holds "PcId", the same text as INI_PCID, so cancelKey and pcId start
            // out equal.
            cancelKey = AbComConst.INI_CANCELLEY;
            localeId = AbComConst.INI_LOCALID;
        }

        #endregion

        #region プロパティ定義

        /// <summary>
        /// プロパティのアクセッサー：認証情報　製品NO
        /// </summary>
        public string propProductNo
        {
            get { return productNo; }
            // Setters store the value as given, with no check, so a null or empty string replaces
            // the seeded key name.
            set { productNo = value; }
        }

        /// <summary>
        /// プロパティのアクセッサー：認証情報　RIPバージョン
        /// </summary>
        public string propRipVersion
        {
            get { return ripVersion; }
            set { ripVersion = value;}
        }

        /// <summary>
        /// プロパティのアクセッサー：認証情報　認証日付
        /// </summary>
        public string propAuthDate
        {
            get { return authDate; }
            set { authDate = value; }
        }

        /// <summary>
        /// プロパティのアクセッサー：認証情報　シリアルキー
        /// </summary>
        public string propSerialKey
        {
            get { return serialKey; }
            set { serialKey = value; }
        }

        /// <summary>
        /// プロパティのアクセッサー：認証情報　パソコンID
        /// </summary>
        public string propPcID
        {
            get { return pcId; }
            set { pcId = value; }
        }

        /// <summary>
        /// プロパティのアクセッサー：認証情報　キャンセルキー
        /// </summary>
        public string propCancelKey
        {
            get { return cancelKey; }
            set { cancelKey = value; }
        }

        /// <summary>
        /// プロパティのアクセッサー：認証情報　ロケール情報
        /// </summary>
        public string propLocaleID
        {
            get { return localeId; }
            set { localeId = value; }
        }

        /// <summary>
        /// プロパティのアクセッサー：認証情報　フォーマットバージョン
        /// </summary>
        public string propFormatVersion
        {
            get { return formatVersion; }
            // Reads null until assigned, unlike the other seven properties, which start with their
            // key names.
            set { formatVersion = value; }
        }

        #endregion
    }
}
