/*
 * Shows the serial-key entry box with a caption, an error icon and an error message. Callers read
 * and fill the key, size an icon from the picture box, and switch the error display on or off.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TelriVik.License
{
    /// <summary>
    /// シリアルキー入力ページ
    /// </summary>
    public class WzdPanelPageSerialKey : UserControl
    {
        private Label lbSerialkey = new Label();
        private TextBox tbxSerialkey = new TextBox();
        private Label lbSerialkeyCaption = new Label();
        private PictureBox picError = new PictureBox();
        private Label lbError = new Label();

        public WzdPanelPageSerialKey()
        {
            Size = new Size(460, 260);
            lbSerialkey.SetBounds(10, 10, 440, 22);
            tbxSerialkey.SetBounds(20, 40, 420, 22);
            lbSerialkeyCaption.SetBounds(20, 70, 420, 40);
            picError.SetBounds(20, 130, 32, 32);
            lbError.SetBounds(60, 130, 380, 40);
            Controls.AddRange(new Control[] { lbSerialkey, tbxSerialkey, lbSerialkeyCaption, picError, lbError });
        }

        /// <summary>入力されたシリアルキー（区切りは '-'）</summary>
        public string getInputSerialkey()
        {
            // Spaces around the key are dropped; characters inside it are kept as typed.
            return tbxSerialkey.Text.Trim();
        }

        public void setInputSerialkey(string[] serialkey)
        {
            // Example: {"AB12", "CD34"} becomes "AB12-CD34", and an empty array clears the box.
            tbxSerialkey.Text = string.Join("-", serialkey);
        }

        /// <summary>エラーアイコンの表示サイズ</summary>
        public void getErrorIconsize(out int width, out int height)
        {
            // Gives 32 by 32 from the constructor, so a caller can scale an icon to fit.
            width = picError.Width;
            height = picError.Height;
        }

        /// <summary>エラー表示の切替</summary>
        public void setErrorInfo(bool show, string message, Bitmap icon)
        {
            picError.Image = icon;
            lbError.Text = message;
            // The icon and message are set even when they are being hidden.
            picError.Visible = lbError.Visible = show;
        }

        public void localizeLbSerialkey(string text) { lbSerialkey.Text = text; }
        public void localizeLbSerialkeyCaption(string text) { lbSerialkeyCaption.Text = text; }
    }
}
