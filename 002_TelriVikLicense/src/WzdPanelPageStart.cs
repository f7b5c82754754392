/*
 * Shows the first licence wizard page, where the user picks one of two options by radio button or
 * goes to proxy or agency handling by link. A link click stores its mode in linkMode and in
 * ActionInfoLicense.Instance.AuthExecuteMode, then raises that link's event through the AbWzdCtrl
 * passed to setWzdCtrlInstance. That instance must therefore be set before any link is clicked.
 * setProcessMode settles the final mode later: a pending link choice wins and is used up,
 * otherwise the radio buttons decide.
 */
using System;
using System.Windows.Forms;
using BelroRa;

namespace TelriVik.License
{
    /// <summary>
    /// 認証ウィザード　開始ページ
    /// </summary>
    public class WzdPanelPageStart : UserControl, IfWzdPanelPageEvent
    {
        /// <summary>プロキシ設定リンク（イベントID 0-10 は予約）</summary>
        public const int EVENTID_CLICK_OPT_PROXY = 11;
        /// <summary>認証局（代理店）リンク</summary>
        public const int EVENTID_CLICK_OPT_ARGENCY = 12;

        /// <summary>
        /// Used only to raise events; both link handlers read it, so it must be assigned through
        /// setWzdCtrlInstance first.
        /// </summary>
        private AbWzdCtrl wzdCtrl;
        /// <summary>リンクで選んだ処理（選ばれていなければ AUTH_MODE_NOTSETTING）</summary>
        private int linkMode = ActionInfoLicense.AUTH_MODE_NOTSETTING;
        private Label lbSelLicense = new Label();
        private RadioButton rbtnAuth = new RadioButton();
        private Label lbAuthCaption = new Label();
        private RadioButton rbtnNotAuth = new RadioButton();
        private LinkLabel lklbProxy = new LinkLabel();
        private LinkLabel lklbAgency = new LinkLabel();

        public WzdPanelPageStart()
        {
            Size = new System.Drawing.Size(460, 260);
            lbSelLicense.SetBounds(10, 10, 440, 22);
            rbtnAuth.SetBounds(20, 40, 430, 22);
            lbAuthCaption.SetBounds(40, 65, 410, 40);
            rbtnNotAuth.SetBounds(20, 110, 430, 22);
            lklbProxy.SetBounds(20, 190, 200, 22);
            lklbAgency.SetBounds(230, 190, 220, 22);
            // Both radio buttons have this control as parent, so checking one clears the other;
            // with rbtnAuth checked at start, setProcessMode gives AUTH_MODE_AUTH if the user
            // changes nothing.
            rbtnAuth.Checked = true;
            lklbProxy.LinkClicked += (sender, e) => linkClicked(ActionInfoLicense.AUTH_MODE_OPTION, EVENTID_CLICK_OPT_PROXY, sender, e);
            lklbAgency.LinkClicked += (sender, e) => linkClicked(ActionInfoLicense.AUTH_MODE_AGENCY, EVENTID_CLICK_OPT_ARGENCY, sender, e);
            Controls.AddRange(new Control[] { lbSelLicense, rbtnAuth, lbAuthCaption, rbtnNotAuth, lklbProxy, lklbAgency });
        }

        /// <summary>
        /// Example: clicking the proxy link sets linkMode to AUTH_MODE_OPTION and raises event 11;
        /// the next setProcessMode writes AUTH_MODE_OPTION again and then clears linkMode.
        /// </summary>
        private void linkClicked(int mode, int eventID, object sender, EventArgs e)
        {
            // The mode is set before the event, so the page's processing moves to the link's page.
            linkMode = mode;
            ActionInfoLicense.Instance.AuthExecuteMode = mode;
            wzdCtrl.GenerateEvent(eventID, sender, e);
        }

        public void setWzdCtrlInstance(AbWzdCtrl wzdCtlInstance)
        {
            wzdCtrl = wzdCtlInstance;
        }

        /// <summary>
        /// 指定の処理を選べなくする（AUTH_MODE_NONE: 体験版、AUTH_MODE_AGENCY: 認証局）
        /// </summary>
        public void setDisabledMode(int authMode)
        {
            // Only AUTH_MODE_NONE and AUTH_MODE_AGENCY have an effect, and nothing on this page
            // enables a control again once it is disabled.
            if (authMode == ActionInfoLicense.AUTH_MODE_NONE)
            {
                rbtnNotAuth.Enabled = false;
                // Checking rbtnAuth unchecks rbtnNotAuth, so after this setProcessMode can no
                // longer produce AUTH_MODE_NONE.
                rbtnAuth.Checked = true;
            }
            else if (authMode == ActionInfoLicense.AUTH_MODE_AGENCY)
            {
                lklbAgency.Enabled = false;
            }
        }

        /// <summary>
        /// 選ばれた処理を ActionInfoLicense.AuthExecuteMode に設定する
        /// </summary>
        public void setProcessMode()
        {
            if (linkMode != ActionInfoLicense.AUTH_MODE_NOTSETTING)
            {
                ActionInfoLicense.Instance.AuthExecuteMode = linkMode;
                // The reset makes a link choice count once: a second call falls back to the radio
                // buttons.
                linkMode = ActionInfoLicense.AUTH_MODE_NOTSETTING;
            }
            else
            {
                ActionInfoLicense.Instance.AuthExecuteMode = rbtnNotAuth.Checked ? ActionInfoLicense.AUTH_MODE_NONE : ActionInfoLicense.AUTH_MODE_AUTH;
            }
        }

        public void localizeLbSelLicense(string text) { lbSelLicense.Text = text; }
        public void localizeRbtnAuth(string text) { rbtnAuth.Text = text; }
        public void localizeLbAuthCaption(string text) { lbAuthCaption.Text = text; }
        public void localizeRbtnNotAuth(string text) { rbtnNotAuth.Text = text; }
        public void localizeLklbProxy(string text) { lklbProxy.Text = text; }
        public void localizeLklbAgency(string text) { lklbAgency.Text = text; }
    }
}
