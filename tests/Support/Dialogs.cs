using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Closes every message box that a path under test shows, and keeps "caption|text" of each.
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
                Form box = null;
                try
                {
                    box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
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
    }
}
