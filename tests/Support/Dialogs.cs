using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Closes every message box that a path under test shows, and keeps "caption|text" of each;
    /// answers a file dialog with FileName; closes the windows of programs it starts.
    /// </summary>
    public static class Dialogs
    {
        private static readonly List<string> shown = new List<string>();
        private static Thread watcher;

        /// <summary>Forgets what was shown so far and makes sure the watcher runs.</summary>
        public static void Clear()
        {
            lock (shown)
            {
                shown.Clear();
                if (watcher == null)
                {
                    watcher = new Thread(Poll) { IsBackground = true };
                    watcher.Start();
                }
            }
        }

        /// <summary>The path a file dialog is answered with (typed in and accepted).</summary>
        public static string FileName { get; set; }

        /// <summary>The text of a message of the workbook's message sheet.</summary>
        public static string Message(string id)
        {
            return NorreRa.Localize.PropLocalize.propMessage.getString(id);
        }

        /// <summary>What was shown since the last Clear.</summary>
        public static List<string> Shown
        {
            get { lock (shown) { return new List<string>(shown); } }
        }

        private static void Poll()
        {
            while (true)
            {
                Thread.Sleep(50);
                OtherPrograms.Close();
                Form box = null;
                try
                {
                    box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" || IsFileDialog(f));
                }
                catch (InvalidOperationException)
                {
                }
                if (box == null)
                {
                    continue;
                }
                try
                {
                    box.Invoke((Action)(() =>
                    {
                        if (IsFileDialog(box))
                        {
                            // The file name box is the one the user types in; the accept button saves or opens.
                            All(box).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = FileName;
                            ((Button)box.AcceptButton).PerformClick();
                            lock (shown)
                            {
                                shown.Add(box.Text + "|" + FileName);
                            }
                            return;
                        }
                        FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        lock (shown)
                        {
                            shown.Add(box.Text + "|" + text.GetValue(box));
                        }
                        box.Close();
                    }));
                }
                catch (Exception)
                {
                }
            }
        }

        private static bool IsFileDialog(Form form)
        {
            return form.Visible && All(form).Any(c => c.GetType().Name == "MWFFileView");
        }

        /// <summary>The controls in the parent and in its children.</summary>
        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in All(c))
                {
                    yield return child;
                }
            }
        }
    }
}
