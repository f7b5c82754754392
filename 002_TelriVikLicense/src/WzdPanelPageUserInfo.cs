/*
 * Builds the user information wizard page: a caption, six label and text box pairs, a note label,
 * a privacy consent check box and a privacy link. Ticking or unticking the box raises
 * EVENTID_AGREE_PRIVACY or EVENTID_DISAGREE_PRIVACY, and clicking the link raises
 * EVENTID_VIEW_PRIVACY. Both go through the AbWzdCtrl given to setWzdCtrlInstance, which has to be
 * set before the user touches either control. The get and set methods read and fill the text boxes
 * directly and do no validation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BelroRa;

namespace TelriVik.License
{
    /// <summary>
    /// ユーザー情報入力ページ
    /// </summary>
    public class WzdPanelPageUserInfo : UserControl, IfWzdPanelPageEvent
    {
        /// <summary>プライバシーポリシーの表示（イベントID 0-10 は予約）</summary>
        public const int EVENTID_VIEW_PRIVACY = 11;
        /// <summary>プライバシーポリシーに同意</summary>
        public const int EVENTID_AGREE_PRIVACY = 12;
        /// <summary>プライバシーポリシーの同意を取消</summary>
        public const int EVENTID_DISAGREE_PRIVACY = 13;

        private AbWzdCtrl wzdCtrl;
        private Label lbUserInfoCaption = new Label();
        private Label lbSerialkey = new Label();
        private TextBox tbxSerialkey = new TextBox();
        private Label lbUserid = new Label();
        private TextBox tbxUserid = new TextBox();
        private Label lbCompanyname = new Label();
        private TextBox tbxCompanyname = new TextBox();
        private Label lbDivisionname = new Label();
        private TextBox tbxDivisionname = new TextBox();
        private Label lbAddress = new Label();
        private TextBox tbxAddress = new TextBox();
        private Label lbPrinterPlotter = new Label();
        private TextBox tbxPrinterPlotter = new TextBox();
        private Label lbPrinterPlotterRep = new Label();
        private CheckBox chkbxPrivacy = new CheckBox();
        private LinkLabel lnklbPrivacy = new LinkLabel();

        public WzdPanelPageUserInfo()
        {
            Size = new Size(460, 300);
            lbUserInfoCaption.SetBounds(10, 5, 440, 20);
            // Each row sits 28 pixels below the one before it, so rows start at y = 30, 58, 86,
            // 114, 142 and 170. The loop ends with y at 198, which puts the note label at 198, the
            // check box at 223 and the link at 226.
            int y = 30;
            foreach (Control[] row in new[] {
                new Control[] { lbSerialkey, tbxSerialkey }, new Control[] { lbUserid, tbxUserid },
                new Control[] { lbCompanyname, tbxCompanyname }, new Control[] { lbDivisionname, tbxDivisionname },
                new Control[] { lbAddress, tbxAddress }, new Control[] { lbPrinterPlotter, tbxPrinterPlotter } })
            {
                // Each label sits 3 pixels below the top of its 22-pixel text box, which brings
                // its text level with the text in the box.
                row[0].SetBounds(10, y + 3, 160, 20);
                row[1].SetBounds(175, y, 275, 22);
                y += 28;
            }
            lbPrinterPlotterRep.SetBounds(175, y, 275, 20);
            chkbxPrivacy.SetBounds(10, y + 25, 260, 22);
            lnklbPrivacy.SetBounds(280, y + 28, 170, 20);
            // CheckedChanged fires on every change of Checked, including a change made in code, so
            // setting the box in code also raises the agree or disagree event.
            chkbxPrivacy.CheckedChanged += (sender, e) => wzdCtrl.GenerateEvent(chkbxPrivacy.Checked ? EVENTID_AGREE_PRIVACY : EVENTID_DISAGREE_PRIVACY, sender, e);
            lnklbPrivacy.LinkClicked += (sender, e) => wzdCtrl.GenerateEvent(EVENTID_VIEW_PRIVACY, sender, e);
            Controls.AddRange(new Control[] { lbUserInfoCaption, lbSerialkey, tbxSerialkey, lbUserid, tbxUserid, lbCompanyname, tbxCompanyname,
                lbDivisionname, tbxDivisionname, lbAddress, tbxAddress, lbPrinterPlotter, tbxPrinterPlotter, lbPrinterPlotterRep, chkbxPrivacy, lnklbPrivacy });
        }

        public void setWzdCtrlInstance(AbWzdCtrl wzdCtlInstance)
        {
            wzdCtrl = wzdCtlInstance;
        }

        /// <summary>
        /// Only the serial key is trimmed; the other getters keep any leading or trailing spaces.
        /// </summary>
        public string getInputSerialkey() { return tbxSerialkey.Text.Trim(); }
        public string getInputUserID() { return tbxUserid.Text; }
        public string getInputCompanyName() { return tbxCompanyname.Text; }
        public string getInputDivisionName() { return tbxDivisionname.Text; }
        public string getInputAddress() { return tbxAddress.Text; }
        public string getInputPrinterPlotter() { return tbxPrinterPlotter.Text; }

        /// <summary>
        /// The parts are joined with hyphens, so {"AB12", "CD34"} becomes "AB12-CD34". An empty
        /// array leaves the box empty, null elements count as empty strings, and a null array makes
        /// string.Join throw ArgumentNullException.
        /// </summary>
        public void setInputSerialkey(string[] serialkey) { tbxSerialkey.Text = string.Join("-", serialkey); }
        public void setInputUserID(string text) { tbxUserid.Text = text; }
        public void setInputCompanyName(string text) { tbxCompanyname.Text = text; }
        public void setInputDivisionName(string text) { tbxDivisionname.Text = text; }
        public void setInputAddress(string text) { tbxAddress.Text = text; }
        public void serInputPrinterPlotter(string text) { tbxPrinterPlotter.Text = text; }

        public void setLinkLbPrivacyEnabled(bool enabled) { lnklbPrivacy.Enabled = enabled; }
        /// <summary>
        /// The new font keeps only the family: its style becomes regular and the size is read in
        /// points, so any bold or italic on the old font is lost.
        /// </summary>
        public void setLinkLbPrivacyFont(float size) { lnklbPrivacy.Font = new Font(lnklbPrivacy.Font.FontFamily, size); }

        public void localizeLbUserInfoCaption(string text) { lbUserInfoCaption.Text = text; }
        public void localizeLbSerialkey(string text) { lbSerialkey.Text = text; }
        public void localizeLbUserid(string text) { lbUserid.Text = text; }
        public void localizeLbCompanyname(string text) { lbCompanyname.Text = text; }
        public void localizeLbDivisionname(string text) { lbDivisionname.Text = text; }
        public void localizeLbAddress(string text) { lbAddress.Text = text; }
        public void localizeLbPrinterPlotter(string text) { lbPrinterPlotter.Text = text; }
        public void localizeLbPrinterPlotterRep(string text) { lbPrinterPlotterRep.Text = text; }
        public void localizeChkbxPrivacy(string text) { chkbxPrivacy.Text = text; }
        public void localizeLnklbPrivacy(string text) { lnklbPrivacy.Text = text; }
    }
}
