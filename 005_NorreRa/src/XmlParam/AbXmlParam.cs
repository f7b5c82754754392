using System;
using System.Collections;
using System.Windows.Forms;
using NorreRa.ActionInfo;
using NorreRa.ComConst;
using NorreRa.MiwsExcept;
using NorreRa.Localize;

namespace NorreRa.XmlParam
{
    /// <summary>
    /// XMLパラメータ抽象クラス
    /// </summary>
    public abstract class AbXmlParam
    {
        /// <summary>バージョン種別</summary>
        protected static string sVersion_type = ErrorInfo.GET_VERSION_TYPE();
        /// <summary>バージョン値</summary>
        protected static string sVersion_value = ErrorInfo.GET_VERSION_VALUE();
        /// <summary>バージョン値:本番</summary>
        protected static string sVersion_value_PROD = ErrorInfo.GET_VERSION_VALUE_PROD();

        /// <summary>XMLパラメータ : ファイルパス</summary>
        protected string mFilePath;
        /// <summary>XMLパラメータ : ファイル名</summary>
        protected string mFileName;
        /// <summary>XMLパラメータ : 要素データのハッシュテーブル</summary>
        protected Hashtable mElementData;
        /// <summary>XMLパラメータ : 現在のバージョン</summary>
        protected string cCurrentVersion;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AbXmlParam()
        {
            cCurrentVersion = ErrorInfo.CODE_SEED_VERSION();
        }

        /// <summary>
        /// バージョンチェック
        /// </summary>
        public void CheckVersion()
        {
            // バージョン種別チェック
            this.IsVersionTypeCheck();
        }

        /// <summary>
        /// XMLパラメータ : ファイルパス 参照処理
        /// </summary>
        public string propStartElement
        {
            // ファイルパス参照
            get
            {
                return mFilePath;
            }
            // ファイルパス登録
            set
            {
                mFilePath = value;
            }
        }

        /// <summary>
        /// XMLパラメータ : ファイル名 参照処理
        /// </summary>
        public string propFilePath
        {
            // ファイル名参照
            get
            {
                return mFileName;
            }
            // ファイル名登録
            set
            {
                mFileName = value;
            }
        }

        /// <summary>
        /// XMLパラメータ : 要素データのハッシュテーブル 参照処理
        /// </summary>
        public Hashtable propElementData
        {
            // 要素データのハッシュテーブル 参照
            get { return mElementData; }
        }

        /// <summary>
        /// XMLパラメータ : 要素データのハッシュテーブル 要素数参照処理
        /// </summary>
        public int propElementDataCount
        {
            // 要素データのハッシュテーブル 要素数参照
            get { return mElementData.Count; }
        }

        /// <summary>
        /// XMLパラメータ : 現在のバージョン
        /// </summary>
        public string propCurrentVersion
        {
            // 現在のバージョン 参照
            get
            {
                return cCurrentVersion;
            }
        }

        /// <summary>
        /// バージョンの種別を判定
        /// </summary>
        protected void IsVersionTypeCheck()
        {

            // バージョン種別の取得
            String sVersionType = (String)mElementData[sVersion_type];

            if (sVersionType.Equals(ErrorInfo.CODE_SEED_VERSION())) {
                mElementData[sVersion_type] = cCurrentVersion;
            }

        }
    }
}
