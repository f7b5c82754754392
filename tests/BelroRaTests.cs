/*
 * Runs the wizard framework and the data grid with minimal subclasses. Page sets its own number,
 * the number Next leads to, whether Back may return to it, and its button flags; it returns a bare
 * UserControl as its panel and refuses Next when Refuse is set. Manager registers the given pages
 * in order when create is called. FormCtrl adds nothing and lets the form controller lay out real
 * buttons. Grid records the row indexes that the grid reports for link clicks.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BelroRa;
using BelroRa.DataGridView;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The wizard framework with pages that keep to its rules, and the proxy option page.
    /// </summary>
    public class BelroRaTests
    {
        private class Page : AbWzdCtrl
        {
            /// <summary>
            /// When set, postProcessing returns false, and the manager then keeps the current page.
            /// </summary>
            public bool Refuse;

            /// <summary>
            /// no is this page's number and next is the number Next moves to. backCtrl false makes
            /// Back pass over this page.
            /// </summary>
            public Page(int no, int next, bool backCtrl)
            {
                wzdPnlPageNo = no;
                wzdPnlPangeNextNo = next;
                isDisplayBackCtrl = backCtrl;
                // All three buttons start visible, so a test changes only the flag it checks.
                isNextBtnVisible = isBackBtnVisible = isCancelBtnVisible = true;
            }

            /// <summary>
            /// Write-only setters, so an object initializer can disable Next or hide Back after the
            /// constructor has run.
            /// </summary>
            public bool NextEnabled { set { isNextButton = value; } }
            public bool BackShown { set { isBackBtnVisible = value; } }

            protected override bool createPanelPage()
            {
                // The UserControl made here is the instance getPanelPageInstance returns, and the
                // tests compare it by reference.
                objUserControl = new UserControl();
                return true;
            }

            public override bool postProcessing()
            {
                return !Refuse;
            }
        }

        private class Manager : AbWzdCtrlManager
        {
            private readonly AbWzdCtrl[] pages;

            public Manager(params AbWzdCtrl[] pages)
            {
                this.pages = pages;
            }

            protected override bool createWzdCtrl()
            {
                // The pages are registered in the order given, and the page numbers, not this
                // order, decide how the manager moves.
                foreach (AbWzdCtrl page in pages)
                {
                    registerWzdCtrls(page);
                }
                return true;
            }
        }

        private class FormCtrl : AbWzdMainFormCtrl
        {
        }

        private class Grid : MiwsDataGridView, IfMiwsDataGridViewEvents
        {
            public readonly List<int> Clicked = new List<int>();

            /// <summary>
            /// The grid's base constructor is given 460 and 150.
            /// </summary>
            public Grid() : base(460, 150)
            {
            }

            public void doLinkClickEvent(int index)
            {
                Clicked.Add(index);
            }

            /// <summary>
            /// Raises the same event a user's click on a cell would.
            /// </summary>
            public void ClickCell(int column, int row)
            {
                OnCellContentClick(new DataGridViewCellEventArgs(column, row));
            }
        }

        // The grid for other programs, set up a second time: a row with fewer values than columns
        // fills the last columns, and a click on a link is reported once.
        [Fact]
        public void Grid_ShortRowFillsTheLastColumns_AndALinkClickIsReportedOnce()
        {
            Library.Start();
            Grid grid = new Grid();
            grid.SetupDataGridView(grid, 2, new[] { "Name", "Version" });
            // The second setup replaces the first, leaving five columns. SetupLinkColumn then adds
            // a sixth, so a row has six cells.
            grid.SetupDataGridView(grid, 5, new[] { "Name", "Version", "Date", "Size", "Note" });
            grid.SetupLinkColumn("Details", "open", Color.Blue);
            // Four values go into the last four cells. Columns 0 and 1 stay null, and "open" lands
            // in the link column.
            grid.AddData(new[] { "2026-12-01", "12 KB", "new", "open" });
            Assert.Equal(new object[] { null, null, "2026-12-01", "12 KB", "new", "open" }, grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            grid.ClickCell(5, 0);
            grid.ClickCell(0, 0);
            // A click on column 5, the link, reports row 0. A click on column 0 reports nothing.
            Assert.Equal(new[] { 0 }, grid.Clicked);
        }

        [Fact]
        public void Manager_MovesByPageNumbers_AndBackSkipsPagesWithoutBackControl()
        {
            Library.Start();
            // Page 0 leads to 2, page 1 leads to 0, and page 2 leads to 1 but hides its back
            // control.
            Page start = new Page(0, 2, true), choice = new Page(1, 0, true), progress = new Page(2, 1, false);
            WzdCtrlOptionProxy proxy = new WzdCtrlOptionProxy((int)WzdCtrlOptionProxy.wzCreateMode.authlicense);
            // The option page becomes number 3, and it returns to page 0.
            proxy.setPageNo(3, 0);
            Manager manager = new Manager(start, choice, progress, proxy);
            Assert.True(manager.create());

            Assert.Same(start.getPanelPageInstance(), manager.getDefaultPanelPage());
            Assert.Same(progress.getPanelPageInstance(), manager.getNextPanelPage());
            // From 0, Next goes to 2 because of start's next number, and then to 1 because of
            // progress's.
            Assert.Same(choice.getPanelPageInstance(), manager.getNextPanelPage());
            // Back from 1 passes over 2, which hides its back control, to 0.
            Assert.Same(start.getPanelPageInstance(), manager.getBackPanelPage());
            // The option page goes back to the page its number names, 0.
            start.propNextPanelPageNo = 3;
            // The option page is built by the proxy control, so only its type can be checked.
            Assert.IsType<WzdPanelPageOptProxy>(manager.getNextPanelPage());
            Assert.Same(start.getPanelPageInstance(), manager.getNextPanelPage());
        }

        [Fact]
        public void Manager_PageThatRefusesNext_StaysWithoutErrorDialog()
        {
            Library.Start();
            Dialogs.Clear();
            Page start = new Page(0, 1, true) { Refuse = true };
            Manager manager = new Manager(start, new Page(1, 0, true));
            manager.create();
            manager.getDefaultPanelPage();
            // A page that refuses leaves postProcessing false, with no dialog, and the manager
            // stays on page 0.
            Assert.False(manager.postProcessing());
            Assert.Empty(Dialogs.Shown);
            Assert.True(manager.IsFirstPanelPage());
        }

        [Fact]
        public void FormButtons_FollowThePagesShownAndEnabledFlags()
        {
            Library.Start();
            Page start = new Page(0, 1, true) { NextEnabled = false, BackShown = false };
            using (Form form = new Form())
            {
                FormCtrl ctrl = new FormCtrl
                {
                    propForm = form, propPanel = new Panel(), propNextButton = new Button(),
                    propBackButton = new Button(), propCancelButton = new Button(),
                    propWzdCtrlManager = new Manager(start, new Page(1, 0, true))
                };
                form.Controls.AddRange(new Control[] { ctrl.propPanel, ctrl.propNextButton, ctrl.propBackButton, ctrl.propCancelButton });
                // Control.Visible reads false while the form is hidden, so the form must be shown
                // before create for the visibility checks to mean anything.
                form.Show();
                ctrl.create();
                Assert.True(ctrl.propNextButton.Visible);
                // Next stays visible but disabled, and Back is hidden, as the page's flags say.
                Assert.False(ctrl.propNextButton.Enabled);
                Assert.False(ctrl.propBackButton.Visible);
                Assert.True(ctrl.propCancelButton.Visible && ctrl.propCancelButton.Enabled);
                // The first page's panel instance is placed in the wizard panel.
                Assert.Same(start.getPanelPageInstance(), ctrl.propPanel.Controls[0]);
            }
        }
    }
}
