/*
 * Sets up literal-message localization on construction: it reads the folder path from
 * ApplicationCast.Items, detects the current OS language, then loads IDs from the XML files there.
 */
namespace NorreRa.Localize
{
    /// <summary>
    /// リテラルローカライザークラス
    /// </summary>
    public class LiteralLocalizer:AbStrLocalizer
    {
        private string _literalPath;
        private AbStrLocalizer _stringLocalizer;

        /// <summary>
        /// 指定フォルダにあるXMLの情報を取得
        /// </summary>
        public LiteralLocalizer(
            )
        {
            _literalPath = NorreRa.ActionInfo.ApplicationCast.Items["$M$lit_sys_path_col"]; // ローカライズ用XMLが格納されているパス
            _stringLocalizer = new AbStrLocalizer();

            // 現在OSの言語情報を取得
            this.getLang();

            /*
             * リテラルメッセージ
             */
            // ディレクトリパスを指定してローカライズ
            string tPath = _stringLocalizer.getFilePath();
            // Called after getLang; the file path comes from the separate AbStrLocalizer instance
            // created above, not from this object.
            this.setLocalizeID(tPath, _literalPath);//指定フォルダにあるXMLの情報を取得
        }
    }
}
