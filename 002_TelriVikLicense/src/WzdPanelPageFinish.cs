/*
 * Shows the wizard's closing message in one large label, whose text is set through
 * localizeLbFinishMsg.
 */
using System.Windows.Forms;

namespace TelriVik.License
{
    /// <summary>
    /// 終了ページ
    /// </summary>
    public class WzdPanelPageFinish : UserControl
    {
        private Label lbFinishMsg = new Label();

        /// <param name="mode">0: 認証、1: 認証解除</param>
        public WzdPanelPageFinish(int mode)
        {
            Size = new System.Drawing.Size(460, 260);
            // The label covers nearly the whole page so that a message of several lines fits.
            lbFinishMsg.SetBounds(10, 20, 440, 220);
            Controls.Add(lbFinishMsg);
        }

        /// <summary>終了メッセージ（複数行）</summary>
        public void localizeLbFinishMsg(string text) { lbFinishMsg.Text = text; }
    }
}
