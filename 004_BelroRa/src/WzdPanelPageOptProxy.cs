/*
 * Builds the proxy settings panel. One group box holds use and no-use radio buttons, address and
 * port fields, and an account check box with user name and password fields; OK and Cancel buttons
 * sit below it. OK and Cancel raise EVENTID_CLICK_BTN_OK and EVENTID_CLICK_BTN_CANCEL through the
 * AbWzdCtrl given to setWzdCtrlInstance. The properties read and write the controls directly, so
 * the settings exist only in those controls.
 */
using System;
using System.Windows.Forms;

namespace BelroRa
{
    /// <summary>
    /// プロキシ設定ページ（WzdCtrlOptionProxy のパネル）
    /// </summary>
    public class WzdPanelPageOptProxy : UserControl, IfWzdPanelPageEvent
    {
        /// <summary>OK ボタン押下（イベントID 0-10 は予約）</summary>
        public const int EVENTID_CLICK_BTN_OK = 11;
        /// <summary>キャンセルボタン押下</summary>
        public const int EVENTID_CLICK_BTN_CANCEL = 12;

        private AbWzdCtrl wzdCtrl;
        private GroupBox grpProxyServer = new GroupBox();
        private RadioButton rbtnUse = new RadioButton();
        private RadioButton rbtnUnUse = new RadioButton();
        private Label lbAddress = new Label();
        private TextBox tbxAddress = new TextBox();
        private Label lbPortNo = new Label();
        private tbxNumOnly tbxPortNo = new tbxNumOnly();
        private CheckBox cbxAccount = new CheckBox();
        private Label lbUserName = new Label();
        private TextBox tbxUserName = new TextBox();
        private Label lbPasswd = new Label();
        private TextBox tbxPasswd = new TextBox();
        private Button btnOK = new Button();
        private Button btnCancel = new Button();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="createMode">表示モード（WzdCtrlOptionProxy.wzCreateMode）</param>
        public WzdPanelPageOptProxy(int createMode)
        {
            Size = new System.Drawing.Size(460, 260);
            grpProxyServer.SetBounds(10, 10, 440, 200);
            rbtnUnUse.SetBounds(15, 20, 400, 22);
            rbtnUse.SetBounds(15, 45, 400, 22);
            lbAddress.SetBounds(35, 75, 120, 22);
            tbxAddress.SetBounds(160, 72, 260, 22);
            lbPortNo.SetBounds(35, 100, 120, 22);
            tbxPortNo.SetBounds(160, 97, 80, 22);
            cbxAccount.SetBounds(35, 125, 390, 22);
            lbUserName.SetBounds(55, 150, 100, 22);
            tbxUserName.SetBounds(160, 147, 260, 22);
            lbPasswd.SetBounds(55, 175, 100, 22);
            tbxPasswd.SetBounds(160, 172, 260, 22);
            tbxPasswd.UseSystemPasswordChar = true;
            // Both radio buttons are placed in grpProxyServer, which makes them one group where
            // only one can be checked.
            grpProxyServer.Controls.AddRange(new Control[] { rbtnUnUse, rbtnUse, lbAddress, tbxAddress, lbPortNo, tbxPortNo, cbxAccount, lbUserName, tbxUserName, lbPasswd, tbxPasswd });
            btnOK.SetBounds(280, 220, 80, 28);
            btnCancel.SetBounds(370, 220, 80, 28);
            // The handler reads wzdCtrl when the button is clicked, so setWzdCtrlInstance can be
            // called after construction, as long as it comes before a click.
            btnOK.Click += (sender, e) => wzdCtrl.GenerateEvent(EVENTID_CLICK_BTN_OK, sender, e);
            btnCancel.Click += (sender, e) => wzdCtrl.GenerateEvent(EVENTID_CLICK_BTN_CANCEL, sender, e);
            Controls.AddRange(new Control[] { grpProxyServer, btnOK, btnCancel });
        }

        public void setWzdCtrlInstance(AbWzdCtrl wzdCtlInstance)
        {
            wzdCtrl = wzdCtlInstance;
        }

        public bool ProxyUse
        {
            get { return rbtnUse.Checked; }
            // The setter sets both buttons; the getter reads only rbtnUse. While neither button is
            // checked, as right after construction, ProxyUse is false.
            set { rbtnUse.Checked = value; rbtnUnUse.Checked = !value; }
        }

        public bool AccountUse
        {
            // Only the check box state: the user name and password boxes stay enabled whatever
            // this holds.
            get { return cbxAccount.Checked; }
            set { cbxAccount.Checked = value; }
        }

        public string IpAddress
        {
            get { return tbxAddress.Text; }
            set { tbxAddress.Text = value; }
        }

        public int PortNumber
        {
            // Empty text gives 0; any other text goes through int.Parse. So "8080" gives 8080,
            // text that is not a whole number throws FormatException, and a number beyond int
            // range throws OverflowException.
            get { return tbxPortNo.Text == "" ? 0 : int.Parse(tbxPortNo.Text); }
            // Setting 0 writes "0" and does not clear the box; reading it back still gives 0.
            set { tbxPortNo.Text = value.ToString(); }
        }

        public string UserName
        {
            get { return tbxUserName.Text; }
            set { tbxUserName.Text = value; }
        }

        public string Password
        {
            // Returns the plain text; UseSystemPasswordChar only hides it on screen.
            get { return tbxPasswd.Text; }
            set { tbxPasswd.Text = value; }
        }

        public void localizeGrpProxyServer(string text) { grpProxyServer.Text = text; }
        public void localizeRbtnUse(string text) { rbtnUse.Text = text; }
        public void localizeRbtnUnUse(string text) { rbtnUnUse.Text = text; }
        public void localizeLbAddress(string text) { lbAddress.Text = text; }
        public void localizeLbPortNo(string text) { lbPortNo.Text = text; }
        public void localizeCbxAccount(string text) { cbxAccount.Text = text; }
        public void localizeLbUserName(string text) { lbUserName.Text = text; }
        public void localizeLbPasswd(string text) { lbPasswd.Text = text; }
        public void localizeBtnOK(string text) { btnOK.Text = text; }
        public void localizeBtnCancel(string text) { btnCancel.Text = text; }
    }
}
