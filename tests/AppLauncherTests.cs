/*
 * Drives the launcher by mode and checks two outputs: the records of the programs it started, and
 * the dialogs it showed, which Dialogs.Shown holds as "title|message" strings. Most tests pass a
 * mode, and sometimes a batch argument, to Launcher.Run and match the records it returns. The
 * argument test and the RIP tests instead work on the shared singletons InitData.Instance and
 * AppSettings.Instance, so they call Library.Start or Library.Install first and put back what they
 * change. The wait test points the process's standard output at /dev/null through libc while a
 * child runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using AppLauncher;
using Ionic.Zip;
using NorreRa.ComConst;
using NorreRa.Initialize;
using Xunit;

namespace Tests
{
    /// <summary>
    /// AppLauncher's modes through Program's own steps, on a machine without a licence.
    /// </summary>
    public class AppLauncherTests
    {
        /// <summary>
        /// Matches a record by its two ends only: it must start with the program and a space and
        /// end with a space and the argument text. Whatever the launcher puts between them is
        /// ignored.
        /// </summary>
        private static void Started(List<string> records, string program, string arguments)
        {
            Assert.Contains(records, r => r.StartsWith(program + " ") && r.EndsWith(" " + arguments));
        }

        [Fact]
        public void Download_StartsTheDownloadTool_ThenTheInfoHelper()
        {
            // Download mode must produce exactly two starts, the download tool and the info
            // helper. The helper's bracketed argument holds the RIP path.
            List<string> records = Launcher.Run(AbComConst.MODE_PROGRAMDL);
            Assert.Equal(2, records.Count);
            Started(records, Launcher.ClientPath + "GetText011GetText062", "[GetText102GetText103]");
            Started(records, Launcher.ClientPath + "GetText124", "[" + Launcher.RipPath + "GetText123]");
            // No dialog is allowed here, so any error or warning on the way fails the test.
            Assert.Empty(Dialogs.Shown);
        }

        [Fact]
        public void DownloadProfile_StartsTheProfileTool_WithTheInfoHelperBeforeAndAfter()
        {
            List<string> records = Launcher.Run(AbComConst.MODE_PROFILEDL);
            // Three records means one start of the profile tool plus two starts of the info
            // helper.
            Assert.Equal(3, records.Count);
            Started(records, Launcher.ClientPath + "GetText011GetText064", "[GetText102GetText103]");
            // The helper's name is matched with a trailing space, so a program whose name only
            // begins with the same text is not counted.
            Assert.Equal(2, records.Count(r => r.StartsWith(Launcher.ClientPath + "GetText124 ")));
        }

        [Fact]
        public void NotifySetting_StartsTheNotifyTool_WithTheMode()
        {
            List<string> records = Launcher.Run(AbComConst.MODE_NOTIFYSETTING);
            // Only the notify tool may start, and its bracketed argument carries the mode.
            Assert.Single(records);
            Started(records, Launcher.ClientPath + "GetText011GetText066", "[GetText102GetText103GetText104]");
        }

        [Fact]
        public void LogPage_OpensTheAgencyAddress()
        {
            List<string> records = Launcher.Run(AbComConst.MODE_AGLICENSEPAGE);
            Assert.Single(records);
            // The address is opened from the current working directory, so this prefix depends on
            // where the test runner starts.
            Assert.StartsWith(Path.Combine(Directory.GetCurrentDirectory(), "GetText119"), records[0]);
        }

        [Fact]
        public void PrinterManager_StartsTheRipWithoutTheLicenceGate()
        {
            List<string> records = Launcher.Run(AbComConst.MODE_PRINTERMANAGER, "/bat=setup");
            // The RIP setup's own file name comes from the batch argument, in a hidden syntax, so
            // the start goes to the RIP folder and stops there, with the command line it built.
            Assert.Empty(records);
            // Assert.Single also fails if another dialog appears before or after the one that
            // reports the start.
            string dialog = Assert.Single(Dialogs.Shown);
            Assert.Contains("ApplicationName='" + Launcher.RipPath + "GetText011'", dialog);
            // The command line begins with "setup", the value taken from "/bat=setup".
            Assert.Contains("CommandLine='setupGetText039GetText102GetText041GetText039GetText113'", dialog);
        }

        [Theory]
        [InlineData("manual")]
        [InlineData("smpopLicense")]
        [InlineData("ripexe")]
        [InlineData("mpm")]
        [InlineData("SimplePop")]
        public void LicenceGatedModes_RunTheLicenceProgram_AndStopAtItsAnswer(string mode)
        {
            List<string> records = Launcher.Run(mode, "/bat=setup");
            // Exactly one record means nothing starts after the licence program. On a machine
            // without a licence its answer ends the run.
            Assert.StartsWith(Launcher.ClientPath + "GetText011GetText031 ", Assert.Single(records));
        }

        /// <summary>
        /// These are the POSIX dup and dup2 calls, so this test only runs where a libc can be
        /// loaded.
        /// </summary>
        [DllImport("libc")]
        private static extern int dup(int fd);
        [DllImport("libc")]
        private static extern int dup2(int fd, int fd2);

        // A program the launcher waits for may write more than a pipe holds before it exits. Its
        // output goes where the launcher's goes: here, for the test's output, nowhere.
        [Fact]
        public void RunProcess_WaitsForAProgramThatWritesMuch_AndGivesItsExitCode()
        {
            Library.Start();
            // dup keeps a second descriptor for the real standard output, so it can be put back
            // afterwards.
            int output = dup(1);
            using (FileStream nowhere = new FileStream("/dev/null", FileMode.Open, FileAccess.Write))
            {
                // dup2 makes descriptor 1 refer to /dev/null. On Unix the raw handle is the file
                // descriptor number, and a child that inherits descriptor 1 writes there.
                dup2(nowhere.SafeFileHandle.DangerousGetHandle().ToInt32(), 1);
                try
                {
                    // Stopped after 40 seconds, should it hang.
                    Task<int> run = Task.Run(() => new WebLauncher().RunProcess("/bin/sh", "-c \"timeout 40 head -c 300000 /dev/zero; exit 3\"", null, true, true));
                    // inTime records whether the run ended within 30 seconds. The wait with no
                    // limit that follows lets the task end (timeout caps it at 40 seconds) before
                    // descriptor 1 is restored.
                    bool inTime = run.Wait(30000);
                    run.Wait();
                    Assert.True(inTime);
                    // The 3 comes from "exit 3", so this checks that the child's own exit code is
                    // passed back.
                    Assert.Equal(3, run.Result);
                }
                finally
                {
                    // The restore runs even when an assertion fails. Otherwise later tests would
                    // also write to /dev/null.
                    dup2(output, 1);
                }
            }
        }

        [Fact]
        public void UninstallMode_StartsNothingWithoutALicence()
        {
            // This mode starts nothing when there is no licence.
            Assert.Empty(Launcher.Run(AbComConst.MODE_MPM_UNINST_LICENSE));
        }

        [Fact]
        public void UnknownMode_EndsInTheErrorDialog()
        {
            Assert.Empty(Launcher.Run("nosuchmode"));
            // The whole list is compared, so exactly one dialog with this title and message must
            // appear.
            Assert.Equal(new[] { "Error|[Undefined character]" }, Dialogs.Shown);
        }

        [Fact]
        public void MalformedArgument_EndsInTheArgumentAndSystemErrorDialogs()
        {
            // "/regrlp" without "=value" is malformed. The run then stops before starting
            // anything.
            Assert.Empty(Launcher.Run(AbComConst.MODE_PROGRAMDL, "/regrlp"));
            Assert.Equal(2, Dialogs.Shown.Count);
            Assert.StartsWith("Error|Invalid argument: ", Dialogs.Shown[0]);
            // The argument error comes first and the system error second, and only two dialogs are
            // shown.
            Assert.Equal("System error|[Undefined character]", Dialogs.Shown[1]);
        }
    
        [Fact]
        public void Arguments_ParsedByKey()
        {
            Library.Start();
            AppInitializer app = new AppInitializer();
            // The parser is given this instance through InitData before it is called.
            InitData.Instance.LogOutInstance = app;
            try
            {
                Assert.True(app.ArgNativeInitilize(AbComConst.NT_LOG_ST_LANC, new[] {
                    "/mode=a=b", "/regrlp=RLPKEY", "/bat=\"x y\"", "/advance", "/nohklm", "/other=1", "=x" }));
                // The value is split at the first '=' only, so "/mode=a=b" gives "a=b".
                Assert.Equal("a=b", InitData.Instance.ModeMiws);
                Assert.Equal("RLPKEY", InitData.Instance.ArgRegRLP);
                // The raw key is kept as given, and RegRLP holds it after REG_KEY_ROOT.
                Assert.Equal(AbComConst.REG_KEY_ROOT + "RLPKEY", InitData.Instance.RegRLP);
                // The surrounding quotes of "/bat" are removed.
                Assert.Equal("x y", InitData.Instance.ArgBat);
                Assert.Equal(NorreRa.ActionInfo.AbActionInfo.StrIdParamModeAdvance, InitData.Instance.ModeAdvance);
                // A bare "/nohklm" flag needs no value and turns AcsHKLM off.
                Assert.False(InitData.Instance.AcsHKLM);
                Dialogs.Clear();
                // "/mode" with no value fails and shows exactly one dialog.
                Assert.False(app.ArgNativeInitilize(AbComConst.NT_LOG_ST_LANC, new[] { "/mode" }));
                Assert.Single(Dialogs.Shown);
            }
            finally
            {
                // InitData is shared by later tests. The finally block restores the fields changed
                // here and calls Library.Start again.
                InitData.Instance.RegRLP = AbComConst.REG_KEY_DEF_RLP;
                InitData.Instance.ArgBat = null;
                InitData.Instance.ModeAdvance = null;
                Library.Start();
            }
        }

        /// <summary>
        /// Builds an update package where the launcher looks for one: a zip in the program download
        /// folder that holds LaunchedProgram.exe under another entry name.
        /// </summary>
        private static string DownloadedPackage()
        {
            // The client folder outlives a test run: its download and backup folders start empty.
            if (Directory.Exists(Launcher.ClientPath + AbComConst.DOWNLOAD_FOLDER))
            {
                // The download folder is deleted recursively, so a package left by an earlier run
                // is removed too.
                Directory.Delete(Launcher.ClientPath + AbComConst.DOWNLOAD_FOLDER, true);
            }
            string folder = Launcher.ClientPath + AbComConst.DOWNLOAD_FOLDER_PROGRAM;
            Directory.CreateDirectory(folder);
            string package = Path.Combine(folder, "P4R35_00001" + AbComConst.UPDATE_FILE_NAME_EXTENSION);
            using (ZipFile zip = new ZipFile())
            {
                // The empty directory argument puts the entry at the archive root. Setting
                // FileName then renames the entry without renaming the source file.
                zip.AddFile(Path.Combine(Path.GetDirectoryName(typeof(Launcher).Assembly.Location), "LaunchedProgram.exe"), "").FileName = "GetText058";
                zip.Save(package);
            }
            return package;
        }

        // The licence gate has said go ahead: LauncherApp goes on from there.
        private static List<string> RipExeBehindTheGate()
        {
            // Library.Install prepares the shared state and installed files before AppSettings is
            // filled.
            Library.Install();
            // NewRecord marks a point, and Records(record) at the end returns only the starts
            // after that point.
            string record = Launcher.NewRecord();
            InitData.Instance.ModeMiws = AbComConst.MODE_RIPEXE;
            AppSettings.Instance.ZenravikClientPath = Launcher.ClientPath;
            AppSettings.Instance.RipPath = Launcher.RipPath;
            // CheckLicense is set to true directly, so processStart continues as if the licence
            // program had agreed.
            AppSettings.Instance.CheckLicense = true;
            new LauncherApp().processStart();
            return Launcher.Records(record);
        }

        [Fact]
        public void RipExe_BehindTheGate_BacksUpAndRunsTheDownloadedUpdate()
        {
            string package = DownloadedPackage();
            List<string> records = RipExeBehindTheGate();
            // One start only: the updater, named after the package entry, with its argument list.
            string updater = Assert.Single(records);
            Assert.EndsWith("GetText058 [GetText104GetText105GetText106GetText108GetText107GetText109]", updater);
            // The package is gone from the download folder, and a copy exists under the backup
            // program folder at the path AppSettings records.
            Assert.False(File.Exists(package));
            string backup = AppSettings.Instance.BackupProgramFilePath;
            Assert.StartsWith(Launcher.ClientPath + AbComConst.BACKUP_PROGRAM_FOLDER, backup);
            Assert.True(File.Exists(backup));
        }

        [Fact]
        public void RipExe_BehindTheGate_WithoutAnUpdate_SetsTheNotifyingThenStartsTheRip()
        {
            // Environment variables belong to the whole process and pass to the programs it
            // starts. This one is set only here and cleared in the finally block.
            Environment.SetEnvironmentVariable("LAUNCHED_EXIT", "1");
            try
            {
                List<string> records = RipExeBehindTheGate();
                Started(records, Launcher.ClientPath + "GetText011GetText066", "[GetText102GetText103GetText104]");
                // A RIP start shows up as a dialog naming the RIP program, not as a record.
                Assert.Contains(Dialogs.Shown, d => d.Contains("ApplicationName='" + Launcher.RipPath + "GetText011'"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("LAUNCHED_EXIT", null);
            }
        }
    }
}
