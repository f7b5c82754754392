using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Runs AppLauncher's Program.Main in the test process, without HKLM access and with the
    /// product-info folder, after putting the stand-in program under each path the launcher
    /// computes (they carry the hidden table's member names). Returns what the stand-in recorded.
    /// </summary>
    public static class Launcher
    {
        private static readonly Assembly exe = typeof(AppLauncher.StringTable).Assembly;
        private static bool placed;

        /// <summary>The client folder: the parent of the launcher's folder.</summary>
        public static string ClientPath
        {
            get { return Directory.GetParent(Path.GetDirectoryName(exe.Location)).FullName; }
        }

        /// <summary>The RIP folder the product-info folder names.</summary>
        public static string RipPath
        {
            get { return Path.Combine(Directory.GetCurrentDirectory(), "rip"); }
        }

        private static void Place()
        {
            if (placed)
            {
                return;
            }
            string standIn = Path.Combine(Path.GetDirectoryName(typeof(Launcher).Assembly.Location), "LaunchedProgram.exe");
            // The working folders: the helper's, and the RIP's (the RIP setup's own file name comes
            // from the batch argument).
            Directory.CreateDirectory(ClientPath + "GetText125");
            Directory.CreateDirectory(RipPath + "GetText011");
            foreach (string path in new[] {
                ClientPath + "GetText011GetText062", ClientPath + "GetText011GetText064", ClientPath + "GetText011GetText066",
                ClientPath + "GetText124", RipPath + "GetText010", RipPath + "GetText038",
                Path.Combine(Directory.GetCurrentDirectory(), "GetText119") })
            {
                File.Copy(standIn, path, true);
            }
            // The licence program itself, run under Mono, where the launcher starts it; its start is
            // recorded as the stand-in records one.
            string license = ClientPath + "GetText011GetText031";
            File.WriteAllText(license, "#!/bin/sh\nline=\"$0\"; for a in \"$@\"; do line=\"$line [$a]\"; done; echo \"$line\" >> \"$LAUNCHED_RECORD\"\n"
                + "exec mono \"" + typeof(TelriVik.License.WzdMainForm).Assembly.Location + "\" \"$@\"\n");
            Process.Start("chmod", "+x \"" + license + "\"").WaitForExit();
            placed = true;
        }

        /// <summary>
        /// A new record file for the stand-in on the machine started last; the programs started
        /// from now on write to it. The machine's product-info folder names the RIP folder.
        /// </summary>
        public static string NewRecord()
        {
            Place();
            File.WriteAllText(Path.Combine(Library.ProductInfo, "GetText097"), RipPath);
            string record = Path.Combine(Library.NewFolder(), "launched.txt");
            Environment.SetEnvironmentVariable("LAUNCHED_RECORD", record);
            Dialogs.Clear();
            return record;
        }

        /// <summary>What the stand-in recorded, once programs started without waiting are done.</summary>
        public static List<string> Records(string record)
        {
            List<string> lines = new List<string>();
            for (int i = 0, still = 0; i < 60 && still < 10; i++)
            {
                Thread.Sleep(150);
                List<string> now = File.Exists(record) ? File.ReadAllLines(record).ToList() : new List<string>();
                still = now.Count == lines.Count ? still + 1 : 0;
                lines = now;
            }
            return lines;
        }

        /// <summary>
        /// Starts the launcher on an installed product (no licence) in the mode with the extra
        /// arguments; returns the records.
        /// </summary>
        public static List<string> Run(string mode, params string[] extra)
        {
            Library.Install();
            string record = NewRecord();
            List<string> args = new List<string> { "/nohklm", "/prodinfo=" + Library.ProductInfo + "/" };
            if (mode != null)
            {
                args.Add("/mode=" + mode);
            }
            args.AddRange(extra);
            Library.RunMain(exe, args.ToArray());
            return Records(record);
        }
    }
}
