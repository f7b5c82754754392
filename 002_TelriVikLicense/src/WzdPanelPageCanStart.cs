/*
 * Shows the cancellation wizard's start page with a serial-key check box and two links to other
 * cancellation routes. Each link sets ActionInfoLicense.Instance.AuthExecuteMode, then raises an
 * event on the wizard controller given through setWzdCtrlInstance. IsChkBxSerialkeySelect reads
 * the check box.
 */
using System;
using System.Windows.Forms;
using BelroRa;

namespace TelriVik.License
{
    /// <summary>
    /// 認証解除ウィザード　開始ページ
    /// </summary>
    public class WzdPanelPageCanStart : UserControl, IfWzdPanelPageEvent
    {
        /// <summary>
        /// Null until setWzdCtrlInstance is called, which must happen before either link can be
        /// clicked.
        /// </summary>
        private AbWzdCtrl wzdCtrl;
        private Label lbSelCancelling = new Label();
        private Label lbCancelling = new Label();
        private CheckBox chkBxSerialkey = new CheckBox();
        private LinkLabel lklbProxy = new LinkLabel();
        private LinkLabel lklbAgency = new LinkLabel();

        public WzdPanelPageCanStart()
        {
            Size = new System.Drawing.Size(460, 260);
            lbSelCancelling.SetBounds(10, 10, 440, 22);
            lbCancelling.SetBounds(10, 40, 440, 40);
            chkBxSerialkey.SetBounds(20, 95, 430, 22);
            lklbProxy.SetBounds(20, 190, 200, 22);
            lklbAgency.SetBounds(230, 190, 220, 22);
            // The links raise the start page's event IDs, which WzdCtrlCanStart compares.
            lklbProxy.LinkClicked += (sender, e) => linkClicked(ActionInfoLicense.AUTH_MODE_OPTION, WzdPanelPageStart.EVENTID_CLICK_OPT_PROXY, sender, e);
            // The agency link uses AUTH_MODE_AGENCY with EVENTID_CLICK_OPT_ARGENCY; the proxy link
            // above it uses AUTH_MODE_OPTION.
            lklbAgency.LinkClicked += (sender, e) => linkClicked(ActionInfoLicense.AUTH_MODE_AGENCY, WzdPanelPageStart.EVENTID_CLICK_OPT_ARGENCY, sender, e);
            Controls.AddRange(new Control[] { lbSelCancelling, lbCancelling, chkBxSerialkey, lklbProxy, lklbAgency });
        }

        private void linkClicked(int mode, int eventID, object sender, EventArgs e)
        {
            // The mode is set before the event, so the page's processing moves to the link's page.
            ActionInfoLicense.Instance.AuthExecuteMode = mode;
            // The LinkLabel and its click arguments are passed on as received.
            wzdCtrl.GenerateEvent(eventID, sender, e);
        }

        public void setWzdCtrlInstance(AbWzdCtrl wzdCtlInstance)
        {
            wzdCtrl = wzdCtlInstance;
        }

        /// <summary>シリアルキーを削除するか</summary>
        public bool IsChkBxSerialkeySelect()
        {
            // Reads the box at call time, so the result reflects the user's last change.
            return chkBxSerialkey.Checked;
        }

        public void localizeLbSelCancelling(string text) { lbSelCancelling.Text = text; }
        public void localizeLbCancelling(string text) { lbCancelling.Text = text; }
        public void localizeLklbAgency(string text) { lklbAgency.Text = text; }
        public void localizeLklbProxy(string text) { lklbProxy.Text = text; }
        public void localizeChkBxSerialkey(string text) { chkBxSerialkey.Text = text; }
    }
}
