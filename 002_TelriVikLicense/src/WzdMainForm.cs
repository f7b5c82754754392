/*
 * The constructor lets the subclass create a controller and a page manager, gives the controller
 * the form, panel, buttons and manager, then runs the first page's preparation. After that, Next,
 * Back and closing all go through those two objects. Closing also records in ActionInfoLicense
 * whether the wizard ended normally or was cancelled.
 */
using System.Drawing;
using System.Windows.Forms;
using BelroRa;

namespace TelriVik.License
{
    /// <summary>
    /// ウィザードのメインフォーム（認証・認証解除で共通）：ページ表示パネルと 戻る・次へ・キャンセル ボタン
    /// </summary>
    public abstract class WzdMainForm : Form, IfWzdMainForm, IfWzdMainFormInterrupt
    {
        /// <summary>
        /// Both fields are null until the subclass overrides assign them from the base constructor.
        /// </summary>
        protected internal AbWzdMainFormCtrl wzdMainFormCtrl;
        protected internal AbWzdCtrlManager wzdCtrlManager;
        internal Panel pnlPage = new Panel();
        private Button btnBack = new Button();
        internal Button btnNext = new Button();
        private Button btnCancel = new Button();
        /// <summary>最終ページから閉じたか</summary>
        private bool finished;

        protected WzdMainForm()
        {
            ClientSize = new Size(480, 350);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            pnlPage.SetBounds(10, 10, 460, 290);
            btnBack.SetBounds(195, 310, 85, 28);
            btnNext.SetBounds(290, 310, 85, 28);
            btnCancel.SetBounds(385, 310, 85, 28);
            btnBack.Click += (sender, e) => doBackEvent();
            btnNext.Click += (sender, e) => doNextEvent();
            btnCancel.Click += (sender, e) => Close();
            Controls.AddRange(new Control[] { pnlPage, btnBack, btnNext, btnCancel });

            // Order matters here. The two overrides must run before setInstance2WzdMainFormCtrl,
            // which dereferences the controller and stores the manager, and create and
            // preProcessing need that wiring. The overrides run before any subclass constructor
            // body.
            CreateWzdMainFormCtrl();
            CreateWzdCtrlManager();
            setInstance2WzdMainFormCtrl();
            setInstanceMainFormInterrupt();
            wzdMainFormCtrl.create();
            wzdCtrlManager.preProcessing();
        }

        public abstract void CreateWzdMainFormCtrl();

        public abstract void CreateWzdCtrlManager();

        public void setInstance2WzdMainFormCtrl()
        {
            wzdMainFormCtrl.propForm = this;
            wzdMainFormCtrl.propPanel = pnlPage;
            wzdMainFormCtrl.propBackButton = btnBack;
            wzdMainFormCtrl.propNextButton = btnNext;
            wzdMainFormCtrl.propCancelButton = btnCancel;
            wzdMainFormCtrl.propWzdCtrlManager = wzdCtrlManager;
        }

        public void setInstanceMainFormInterrupt()
        {
            InstanceMainForm.WzdMainFormInterrupt = this;
        }

        /// <summary>
        /// 次へ：今のページの後処理が通れば次のページ（最終ページなら終了）
        /// </summary>
        public void doNextEvent()
        {
            // A page that fails its post-processing keeps the wizard where it is.
            if (!wzdCtrlManager.postProcessing())
            {
                return;
            }
            // The normal finish is recorded before moving on, so a close from the last page does
            // not count as a cancel.
            if (wzdCtrlManager.IsLastPanelPages())
            {
                finished = true;
                ActionInfoLicense.Instance.FinishAppMode = ActionInfoLicense.FINISH_MODE_NORMAL;
            }
            // The next page is prepared only when the controller reports that it moved.
            if (wzdMainFormCtrl.setNextPanelPage())
            {
                wzdCtrlManager.preProcessing();
            }
        }

        /// <summary>
        /// 戻る
        /// </summary>
        public void doBackEvent()
        {
            if (wzdMainFormCtrl.setBackPanelPage())
            {
                // Going back restores the earlier page instead of preparing it again.
                wzdCtrlManager.RestorationPanelPage();
            }
        }

        public void UpdateMainWindow()
        {
            wzdMainFormCtrl.setButtonDisplay();
        }

        /// <summary>
        /// 閉じる：処理中は閉じない。最終ページからでなければキャンセル。
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The Cancel button and the window's close box both end here. Closing is refused while
            // the manager reports background work.
            if (wzdCtrlManager.IsProcBackground())
            {
                e.Cancel = true;
                return;
            }
            if (!finished)
            {
                ActionInfoLicense.Instance.FinishAppMode = ActionInfoLicense.FINISH_MODE_CANCEL;
            }
            base.OnFormClosing(e);
        }
    }
}
