using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BelroRa;
using TelriVik.License;

namespace Tests
{
    /// <summary>
    /// Runs the licence program's Program.Main in the test process, without HKLM access, with the
    /// product-info folder, on a new machine without licence records, and drives its wizard
    /// from another thread as a user would.
    /// </summary>
    public static class Wizard
    {
        private static readonly Assembly exe = typeof(WzdMainForm).Assembly;

        /// <summary>Runs the program in the mode (null: none); drive gets the wizard once it shows. Returns the exit code.</summary>
        public static int Run(string mode, Action<WzdMainForm> drive)
        {
            return Drive(() =>
            {
                string[] args = { "/nohklm", "/prodinfo=" + Library.ProductInfo + "/", "/mode=" + mode };
                Library.RunMain(exe, mode == null ? args.Take(2).ToArray() : args);
            }, drive);
        }

        /// <summary>
        /// Runs the cancellation wizard as Program runs it on a licensed PC, after the licence
        /// check, on the records that set names (already coded as stored).
        /// </summary>
        public static void Cancel(Action set, Action<WzdMainForm> drive)
        {
            Drive(() => { set(); Application.Run(new WzdCancelMainForm()); }, drive);
        }

        private static int Drive(Action run, Action<WzdMainForm> drive)
        {
            Library.Start();
            Exception failure = null;
            bool ended = false;
            Thread driver = new Thread(() =>
            {
                WzdMainForm form = null;
                try
                {
                    while (form == null && !ended)
                    {
                        Thread.Sleep(50);
                        form = Application.OpenForms.OfType<WzdMainForm>().FirstOrDefault(f => f.IsHandleCreated);
                    }
                    if (form != null)
                    {
                        drive(form);
                    }
                }
                catch (Exception e)
                {
                    failure = e;
                    if (form != null)
                    {
                        form.Invoke((Action)Application.ExitThread);
                    }
                }
            });
            driver.IsBackground = true;
            if (drive != null)
            {
                driver.Start();
            }
            // A run that sets no exit code answers -1.
            Environment.ExitCode = -1;
            run();
            int exitCode = Environment.ExitCode;
            Environment.ExitCode = 0;
            ended = true;
            if (drive != null)
            {
                driver.Join();
            }
            if (failure != null)
            {
                throw new Exception("The drive failed", failure);
            }
            return exitCode;
        }

        /// <summary>Waits until the wizard shows a page of type T and no dialog, and returns it.</summary>
        public static T Page<T>(WzdMainForm form) where T : Control
        {
            for (int i = 0; i < 400; i++)
            {
                // A page is ready when no dialog that its processing shows is open any more.
                T page = (T)form.Invoke((Func<T>)(() => form.pnlPage.Controls.OfType<T>().FirstOrDefault()));
                if (page != null && Enumerable.Range(0, 4).All(n => { Thread.Sleep(50); return !Application.OpenForms.Cast<Form>().Any(f => f != form && f.Visible); }))
                {
                    return page;
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException("The wizard did not show " + typeof(T).Name);
        }

        /// <summary>Runs the step on the wizard's thread.</summary>
        public static void Do(Control control, Action step)
        {
            control.Invoke(step);
        }

        /// <summary>The n-th control of type T on the page (or in its groups).</summary>
        public static T Get<T>(Control page, int n = 0) where T : Control
        {
            return (T)page.Invoke((Func<T>)(() => Dialogs.All(page).OfType<T>().ElementAt(n)));
        }

        /// <summary>Clicks a link as the user does.</summary>
        public static void Click(LinkLabel link)
        {
            Do(link, () => typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) }));
        }

        /// <summary>Presses the wizard's Next (or Finish) button.</summary>
        public static void Next(WzdMainForm form)
        {
            Do(form, () => form.btnNext.PerformClick());
        }

        /// <summary>The text of every label on the page.</summary>
        public static string Text(Control page)
        {
            return (string)page.Invoke((Func<string>)(() => string.Join("\n", Dialogs.All(page).OfType<Label>().Select(l => l.Text))));
        }
    }
}
