/*
 * Keeps the save path picked with its button; when a path is requested and none was picked, it
 * asks for one. The serial-key check box is read separately, and the localize methods set the
 * visible texts.
 */
using System.Windows.Forms;

namespace TelriVik.License
{
    /// <summary>
    /// 代理店認証解除　開始ページ：解除ファイルの保存先を選ぶ
    /// </summary>
    public class WzdPanelPageAgCanStart : UserControl
    {
        private Label lbSelProc = new Label();
        private RadioButton rbntCreFile = new RadioButton();
        private CheckBox chkBxSerialKey = new CheckBox();
        private Button bntSave = new Button();
        private string savePath;

        public WzdPanelPageAgCanStart()
        {
            // Fits inside WzdMainForm's 460 by 290 page panel.
            Size = new System.Drawing.Size(460, 260);
            lbSelProc.SetBounds(10, 10, 440, 22);
            rbntCreFile.SetBounds(20, 45, 280, 22);
            bntSave.SetBounds(300, 42, 150, 26);
            chkBxSerialKey.SetBounds(20, 90, 430, 22);
            // Checked from the start. It is the page's only radio button, so the user cannot
            // uncheck it.
            rbntCreFile.Checked = true;
            // A cancelled dialog sets savePath back to null, so a later getFilePath asks again.
            bntSave.Click += (sender, e) => savePath = askFilePath();
            Controls.AddRange(new Control[] { lbSelProc, rbntCreFile, bntSave, chkBxSerialKey });
        }

        /// <summary>
        /// 解除ファイルの保存先：ボタンで選んだもの、なければファイルダイアログで選ぶ（キャンセルは null）
        /// </summary>
        public string getFilePath()
        {
            return savePath ?? askFilePath();
        }

        private string askFilePath()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                // Two choices: XML files first, which is the default, then all files.
                dialog.Filter = "XML (*.xml)|*.xml|*.*|*.*";
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
            }
        }

        /// <summary>シリアルキーを削除するか</summary>
        public bool IsChkBxSerialkeySelect()
        {
            return chkBxSerialKey.Checked;
        }

        public void localizeLbSelProc(string text) { lbSelProc.Text = text; }
        public void localizeRbntCreFile(string text) { rbntCreFile.Text = text; }
        public void localizeChkBxSerialKey(string text) { chkBxSerialKey.Text = text; }
        public void localizeBntSave(string text) { bntSave.Text = text; }
    }
}
