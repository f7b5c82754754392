/*
 * Shows a status label and a progress bar, updated through localizeLbStatus and setProgressValue.
 */
using System.Windows.Forms;

namespace TelriVik.License
{
    /// <summary>
    /// 処理中ページ
    /// </summary>
    public class WzdPanelPageProgress : UserControl
    {
        private Label lbStatus = new Label();
        private ProgressBar pbProgress = new ProgressBar();

        public WzdPanelPageProgress()
        {
            Size = new System.Drawing.Size(460, 260);
            lbStatus.SetBounds(10, 60, 440, 40);
            pbProgress.SetBounds(10, 110, 440, 24);
            Controls.AddRange(new Control[] { lbStatus, pbProgress });
        }

        /// <summary>進捗（0～100）</summary>
        public void setProgressValue(int value)
        {
            // The ProgressBar keeps its default range of 0 to 100, so a value outside that range
            // throws ArgumentOutOfRangeException.
            pbProgress.Value = value;
        }

        public void localizeLbStatus(string text) { lbStatus.Text = text; }
    }
}
