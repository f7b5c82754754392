/*
 * Builds a message localizer: getLang runs, a second plain AbStrLocalizer supplies the definition
 * file path, and setLocalizeID gets that path with the default path from ActionInfo.u.kz().
 */
using NorreRa;

namespace NorreRa.Localize
{
    public class MsgLocalizer : AbStrLocalizer
    {
        private string defPath = ActionInfo.u.kz();
        private AbStrLocalizer pathLocalizer;

        public MsgLocalizer()
            : base()
        {
            this.pathLocalizer = new AbStrLocalizer();

            // 言語ＩＤ取得
            this.getLang();

            // ローカライズ定義ファイルパス取得
            string filePath = this.pathLocalizer.getFilePath();

            // ローカライズファイル設定
            this.setLocalizeID(filePath, this.defPath);
        }
    }
}
