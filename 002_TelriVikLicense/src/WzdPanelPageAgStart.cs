/*
 * Each button selects its radio button and asks for a file at once, and the page keeps a separate
 * path for each mode. getCheckMode reports the selected radio button. getFilePath returns that
 * mode's stored path, or asks for one if none is stored. Key files are picked with an open dialog
 * and request files with a save dialog.
 */
using System.Windows.Forms;

namespace TelriVik.License
{
    /// <summary>
    /// 代理店認証　開始ページ：認証申請ファイルの作成か、ライセンスキーファイルの入力かを選ぶ
    /// </summary>
    public class WzdPanelPageAgStart : UserControl
    {
        private Label lbSelProc = new Label();
        private RadioButton rbntCreFile = new RadioButton();
        private RadioButton rbntInputKey = new RadioButton();
        private Button bntSave = new Button();
        private Button bntOpen = new Button();
        /// <summary>
        /// Null until chosen with its button; a cancelled dialog resets it to null.
        /// </summary>
        private string savePath;
        private string openPath;

        public WzdPanelPageAgStart()
        {
            Size = new System.Drawing.Size(460, 260);
            lbSelProc.SetBounds(10, 10, 440, 22);
            rbntCreFile.SetBounds(20, 45, 280, 22);
            bntSave.SetBounds(300, 42, 150, 26);
            rbntInputKey.SetBounds(20, 85, 280, 22);
            bntOpen.SetBounds(300, 82, 150, 26);
            rbntCreFile.Checked = true;
            // The radio button is selected even if the dialog is then cancelled.
            bntSave.Click += (sender, e) => { rbntCreFile.Checked = true; savePath = askFilePath(ActionInfoLicense.AGENCY_MODE_AUTH_CREATE); };
            bntOpen.Click += (sender, e) => { rbntInputKey.Checked = true; openPath = askFilePath(ActionInfoLicense.AGENCY_MODE_AUTH_INPUTKEY); };
            Controls.AddRange(new Control[] { lbSelProc, rbntCreFile, bntSave, rbntInputKey, bntOpen });
        }

        /// <summary>選ばれた処理（AGENCY_MODE_AUTH_CREATE / AGENCY_MODE_AUTH_INPUTKEY）</summary>
        public int getCheckMode()
        {
            // Anything other than the key-input radio button counts as create.
            return rbntInputKey.Checked ? ActionInfoLicense.AGENCY_MODE_AUTH_INPUTKEY : ActionInfoLicense.AGENCY_MODE_AUTH_CREATE;
        }

        /// <summary>
        /// 処理に使うファイルのパス：ボタンで選んだもの、なければファイルダイアログで選ぶ（キャンセルは null）
        /// </summary>
        public string getFilePath(int mode)
        {
            // Example: mode INPUTKEY with no file picked yet gives openPath null, so the open
            // dialog is shown.
            string path = mode == ActionInfoLicense.AGENCY_MODE_AUTH_INPUTKEY ? openPath : savePath;
            return path ?? askFilePath(mode);
        }

        private string askFilePath(int mode)
        {
            FileDialog dialog;
            // An open dialog checks by default that the chosen file exists; a save dialog allows a
            // new name.
            if (mode == ActionInfoLicense.AGENCY_MODE_AUTH_INPUTKEY)
            {
                dialog = new OpenFileDialog();
            }
            else
            {
                dialog = new SaveFileDialog();
            }
            // Disposes whichever dialog was made, through the shared FileDialog base.
            using (dialog)
            {
                dialog.Filter = "XML (*.xml)|*.xml|*.*|*.*";
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
            }
        }

        public void localizeLbSelProc(string text) { lbSelProc.Text = text; }
        public void localizeRbntCreFile(string text) { rbntCreFile.Text = text; }
        public void localizeRbntInputKey(string text) { rbntInputKey.Text = text; }
        public void localizeBntSave(string text) { bntSave.Text = text; }
        public void localizeBntOpen(string text) { bntOpen.Text = text; }
    }
}
