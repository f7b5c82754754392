/*
 * Exercises the NorreRa library directly: console logging to files, string ciphers, licence
 * records, registry entries kept as files, locale lists, XML parameter files, the localisation
 * workbook, archive unpacking and path checks. Most tests first call Library.Start and share the
 * InitData singleton and PropResource statics, so one test's settings can reach another. Tests
 * that change the working folder, the AcsHKLM flag or an install-folder entry put them back in
 * finally blocks. Dialogs records message boxes, so a test can assert that a path showed none or
 * exactly one.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Threading;
using Ionic.Zip;
using NorreRa.Archive;
using NorreRa.Code;
using NorreRa.ComConst;
using NorreRa.ConsoleLog;
using NorreRa.Env.Locale;
using NorreRa.FileFolder.Confirm;
using NorreRa.Initialize;
using NorreRa.License.Confirm;
using NorreRa.Localize;
using NorreRa.MiwsExcept;
using NorreRa.NtComDll;
using NorreRa.Properties.Resource;
using NorreRa.RegFile;
using NorreRa.XmlParam;
using NorreRa.XmlParam.EllerenProxy;
using NorreRa.XmlParam.License;
using NorreRa.XmlParam.Notify;
using Xunit;

namespace Tests
{
    public class NorreRaTests
    {
        // Program.Main of both programs starts by sending the console to a log file.
        [Fact]
        public void SetLogFile_SendsConsoleOutputToTheLogFile()
        {
            // Console.Out is saved before SetLogFile redirects it and restored in finally, so
            // later tests write to the real console again.
            TextWriter before = Console.Out;
            string dir = Library.NewFolder();
            string cwd = Directory.GetCurrentDirectory();
            try
            {
                // The log file lands in the working folder, so switching to a new empty folder
                // lets the test expect exactly one file.
                Directory.SetCurrentDirectory(dir);
                Assert.True(new ConsoleSetting().SetLogFile(AbComConst.NT_LOG_ST_LANC));
                Console.WriteLine("line one");
                string[] files = Directory.GetFiles(dir);
                Assert.Single(files);
                // Opened with FileShare.ReadWrite because the redirected console writer still
                // holds the log file open.
                using (var r = new StreamReader(new FileStream(files[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    Assert.Equal("line one", r.ReadToEnd().Trim());
                }
            }
            finally
            {
                Console.SetOut(before);
                Directory.SetCurrentDirectory(cwd);
            }
        }

        [Fact]
        public void CodeString_DecryptsWhatItEncrypted_AndEachFlagHasItsOwnKey()
        {
            Library.Start();
            // Clearing first means the check that nothing was shown covers only this test's calls.
            Dialogs.Clear();
            string network, param, plain;
            Assert.True(CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, "serial-0123", out network));
            Assert.True(CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, "serial-0123", out param));
            Assert.NotEqual(network, param);
            // Decryption must use the same flag as encryption, and the round trip returns the
            // input exactly.
            Assert.True(CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, param, out plain));
            Assert.Equal("serial-0123", plain);
            // An empty input is refused without a dialog.
            Assert.False(CodeCtrl.CodeString(true, AbComConst.CODE_FLG1_NW, "", out plain));
            // On failure the out value is null, not the input.
            Assert.Null(plain);
            Assert.Empty(Dialogs.Shown);
        }

        [Fact]
        public void EncryParam2NW_TurnsAParameterCipherIntoANetworkCipher_AndBack()
        {
            Library.Start();
            string param, network = null, plain = null, again = null;
            // The parameter cipher is made first. EncryParam2NW converts it to network form, and
            // DecryNW2Param returns both the plain text and a parameter cipher.
            CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, "user", out param);
            Assert.True(CodeCtrl.EncryParam2NW(param, "init", ref network));
            Assert.True(CodeCtrl.DecryNW2Param(network, ref plain, ref again));
            Assert.Equal("user", plain);
            // Converting back gives exactly the parameter cipher the test started from.
            Assert.Equal(param, again);
            // The input equal to its initial value is refused.
            Assert.False(CodeCtrl.EncryParam2NW("init", "init", ref network));
            // A refused conversion also sets the ref output to null, even though it held the
            // network cipher from above.
            Assert.Null(network);
        }

        [Fact]
        public void LicenceRecords_SavedThroughPropResourceIO_LoadBack()
        {
            Library.Start();
            PropResourceIO io = new PropResourceIO();
            // propCopyCat is a shared static object. The test fills it, saves it, then overwrites
            // its fields with x, so the Setup calls must refill them from the saved records.
            PropCopyCat cat = PropResource.propCopyCat;
            // The address holds a newline to check that it survives the save and load.
            cat.propSerialKey = "S-0"; cat.propAuthDate = "20260101"; cat.propUserid = "u1"; cat.propAddress = "1 Street\nTown";
            Assert.True(io.SavePropCopyCat(AbComConst.MODE_SIMPLEPOPEXE));
            // A save outside the simple-pop modes writes the licence fields and keeps the user's.
            cat.propSerialKey = "S-1"; cat.propUserid = "not saved";
            Assert.True(io.SavePropCopyCat(AbComConst.MODE_MPMEXE));
            // The printer and cutter records are saved under the RLP key, and afterwards
            // PrnInfo.dat must exist in Library.ProductInfo.
            PropResource.propRipPrn.propSerialKey = "P-1";
            PropResource.propRipCut.propCancelKey = "C-1";
            Assert.True(io.SavePropRipPrn(InitData.Instance.RegRLP));
            Assert.True(io.SavePropRipCut(InitData.Instance.RegRLP));
            Assert.True(File.Exists(Path.Combine(Library.ProductInfo, "PrnInfo.dat")));

            cat.propSerialKey = cat.propAuthDate = cat.propUserid = cat.propAddress = "x";
            PropResource.propRipPrn.propSerialKey = PropResource.propRipCut.propCancelKey = "x";
            // Loading in licence mode brings back the serial key S-1 from the second save and the
            // date from the first save. The user id is not loaded here and stays x.
            Assert.True(io.SetupPropCopyCat(AbComConst.MODE_LICENSE));
            Assert.Equal("S-1", cat.propSerialKey);
            Assert.Equal("20260101", cat.propAuthDate);
            Assert.Equal("x", cat.propUserid);
            // Simple-pop licence mode loads the user fields. This gives u1 from the first save,
            // not the unsaved value, and the two-line address intact.
            Assert.True(io.SetupPropCopyCat(AbComConst.MODE_SIMPLEPOP_LICENSE));
            Assert.Equal("u1", cat.propUserid);
            Assert.Equal("1 Street\nTown", cat.propAddress);
            Assert.True(io.SetupPropRipPrn(InitData.Instance.RegRLP));
            Assert.Equal("P-1", PropResource.propRipPrn.propSerialKey);
            Assert.True(io.SetupPropRipCut(InitData.Instance.RegRLP));
            Assert.Equal("C-1", PropResource.propRipCut.propCancelKey);
        }

        [Fact]
        public void NoLicenceOnThisMachine_IsLicenseFalse_CheckLicenseAppAuthenticating()
        {
            Library.Start();
            // The licence record is loaded in the mode InitData reports before the checks. With no
            // licence, CheckLicenseApp returns the authenticating state.
            new PropResourceIO().SetupPropCopyCat(InitData.Instance.ModeMiws);
            Assert.False(new ConfirmLicense().IsLicense());
            Assert.Equal(AbComConst.APP_LICENSE_AUTHENTICATING, new ConfirmLicense().CheckLicenseApp());
        }

        // The programs keep their entries in files, as a user without administrator rights does.
        [Fact]
        public void RegFileAccess_UsersEntryIsAFile_FoundAndDeleted()
        {
            Library.Start();
            string cwd = Directory.GetCurrentDirectory();
            try
            {
                // The file's name comes from the hidden table: it is in the working folder.
                Directory.SetCurrentDirectory(Library.NewFolder());
                RegFileAccess reg = new RegFileAccess();
                string key = InitData.Instance.RegRLP;
                // GetRegFileName names the file that stands for the entry, and writing any content
                // to it makes IsExistEntry report the entry.
                File.WriteAllText(reg.GetRegFileName(key, AbComConst.REG_KEY_RIP_VERSION), "7");
                Assert.True(reg.IsExistEntry(AbComConst.RLP_ADMIN_CHECK_USERS, AbComConst.REG_LOCAL_MACHINE, key, AbComConst.REG_KEY_RIP_VERSION));
                // DelEntry removes what IsExistEntry found, so the same query then reports no
                // entry.
                Assert.Equal(AbComConst.NT_SUCCESS, reg.DelEntry(AbComConst.RLP_ADMIN_CHECK_USERS, AbComConst.REG_LOCAL_MACHINE, key, AbComConst.REG_KEY_RIP_VERSION));
                Assert.False(reg.IsExistEntry(AbComConst.RLP_ADMIN_CHECK_USERS, AbComConst.REG_LOCAL_MACHINE, key, AbComConst.REG_KEY_RIP_VERSION));
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }
        }

        // The rights argument of the RIP setup's start: a principal that is no Windows principal is
        // no administrator.
        [Fact]
        public void IsAdmin_APrincipalThatIsNoWindowsPrincipal_IsNoAdministrator()
        {
            Library.Start();
            // Starts as true, so the assertion passes only if IsAdmin ran on the other thread and
            // returned false.
            bool admin = true;
            Thread other = new Thread(() =>
            {
                // The principal is set inside a separate thread, so the test thread's own
                // principal is left as it was.
                Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("user"), new string[0]);
                admin = new RegFileAccess().IsAdmin();
            });
            other.Start();
            // Join finishes before admin is read, so the value is the one the thread wrote.
            other.Join();
            Assert.False(admin);
        }

        // The locale lists come from the settings file in the install folder; its key and file
        // names are the hidden table's member names.
        [Fact]
        public void LocaleLists_ReadFromTheSettingsFile_ALineWithoutAValueAddsNothing()
        {
            Library.Start();
            // The trailing slash lets the settings file path below be built by plain
            // concatenation.
            string install = Library.NewFolder() + "/";
            // Four lines for the settings file. The assertions expect two locales for License,
            // none for Program or Profile, and one for firmware.
            File.WriteAllLines(install + "lhli", new[] { "lklcen-USldja", "ll", "lmlc", "lnlcfr" });
            // LocaleID caches its instance in a private static field. Setting it to null makes
            // getInstance build a new one that reads this folder, and the finally block clears it
            // again so no other test keeps this instance.
            FieldInfo instance = typeof(LocaleID).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
            instance.SetValue(null, null);
            // The install folder is given as an entry under the web key, with AcsHKLM switched on.
            // Both are undone in finally.
            NtComDllCtrl.SetSzEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegWeb, AbComConst.REG_KEY_INSTALLDIR, install);
            InitData.Instance.AcsHKLM = true;
            try
            {
                LocaleID.getInstance.propRegKey = InitData.Instance.RegWeb;
                // Cast<string> turns the returned list into strings so it can be compared with the
                // expected array.
                Assert.Equal(new[] { "en-US", "ja" }, LocaleID.getInstance.GetRocaleIDList(LocaleID.programList.License).Cast<string>());
                Assert.Empty(LocaleID.getInstance.GetRocaleIDList(LocaleID.programList.Program));
                Assert.Empty(LocaleID.getInstance.GetRocaleIDList(LocaleID.programList.Profile));
                Assert.Equal(new[] { "fr" }, LocaleID.getInstance.GetRocaleIDList(LocaleID.programList.firmware).Cast<string>());
                Assert.Empty(Dialogs.Shown);
            }
            finally
            {
                InitData.Instance.AcsHKLM = false;
                NtComDllCtrl.DelEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegWeb, AbComConst.REG_KEY_INSTALLDIR);
                instance.SetValue(null, null);
            }
        }

        [Fact]
        public void LogLines_LandInTheLogFile_ByLevel()
        {
            Library.Start();
            // A fresh GUID mark keeps lines from earlier runs or other tests in the same log from
            // matching.
            string mark = Guid.NewGuid().ToString("N");
            MiwsException log = new MiwsException("NorreRaTests.Log");
            // Level 1 is written with the tag [L1], and level 3 must stay out of the file.
            log.NtLogOut(1, "kept " + mark);
            log.NtLogOut(3, "dropped " + mark);
            // SetParameter stores the error text in error mode, and NtOutwithMode writes it with
            // the tag [ERR].
            log.SetParameter(MiwsException.OUT_MODE_ERROUT, "error " + mark);
            log.NtOutwithMode();
            // The log file name joins NtWebClient with the NT_LOG_ST_LISE constant, inside
            // Library.LogFolder.
            string text = File.ReadAllText(Path.Combine(Library.LogFolder, "NtWebClient" + AbComConst.NT_LOG_ST_LISE + ".log"));
            Assert.Contains("[L1] NorreRaTests.Log: kept " + mark, text);
            Assert.Contains("[ERR] NorreRaTests.Log: error " + mark, text);
            Assert.DoesNotContain("dropped " + mark, text);
        }

        [Fact]
        public void ProxyParameters_SavedByXmlParamIO_LoadBack_CodedAndPlain()
        {
            Library.Start();
            string dir = Library.NewFolder();
            // The same save and load round trip runs once coded and once plain, in the same
            // folder.
            foreach (bool coded in new[] { true, false })
            {
                XmlParamProxy saved = new XmlParamProxy();
                Assert.True(saved.Init(dir, false));
                saved.propUse = true; saved.propAddress = "proxy.local"; saved.propPortNumber = 3128;
                saved.propAccount = true; saved.propUser = "me"; saved.propPassword = "secret";
                Assert.Equal(AbComConst.RET_XMLPM_SUCCESS, InitData.Instance.XmlParmIOInstance.SaveXmlParam(saved, coded));
                // When coded, the saved file must not contain the password as plain text; when
                // plain, it must.
                Assert.Equal(coded, !File.ReadAllText(saved.propFilePath).Contains("secret"));

                AbXmlParam loaded = new XmlParamProxy();
                ((XmlParamProxy)loaded).Init(dir, false);
                int count = 0;
                // The parameter is passed by ref, and count receives the number of elements read,
                // which is 7 for the proxy file.
                Assert.Equal(AbComConst.RET_XMLPM_SUCCESS, InitData.Instance.XmlParmIOInstance.LoadXmlParam(ref loaded, ref count, coded));
                XmlParamProxy proxy = (XmlParamProxy)loaded;
                Assert.Equal(7, count);
                Assert.True(proxy.propUse);
                Assert.Equal("proxy.local", proxy.propAddress);
                Assert.Equal(3128, proxy.propPortNumber);
                Assert.True(proxy.propAccount);
                Assert.Equal("me", proxy.propUser);
                Assert.Equal("secret", proxy.propPassword);
            }
            // A proxy given by host name is resolved without a dialog.
            XmlParamProxy byName = new XmlParamProxy();
            byName.Init(dir, false);
            byName.propUse = true; byName.propAddress = "localhost"; byName.propPortNumber = 3128;
            Dialogs.Clear();
            Assert.NotNull(byName.GetProxyInfo());
            Assert.Empty(Dialogs.Shown);
            // A folder with no proxy file gives RET_XMLPM_NOTFILE instead of success.
            AbXmlParam missing = new XmlParamProxy();
            ((XmlParamProxy)missing).Init(Library.NewFolder(), false);
            int none = 0;
            Assert.Equal(AbComConst.RET_XMLPM_NOTFILE, InitData.Instance.XmlParmIOInstance.LoadXmlParam(ref missing, ref none, true));
        }

        [Fact]
        public void Start_CreatesTheProxyParameterFileWithDefaults_WithAndWithoutHKLM()
        {
            AbAppInitialize app = Library.Start();
            // Start writes the proxy file into the parent of the folder that holds the NorreRa
            // assembly.
            string parent = Directory.GetParent(Path.GetDirectoryName(typeof(InitData).Assembly.Location)).FullName;
            Assert.True(File.Exists(Path.Combine(parent, AbComConst.PARAM_PROXY_FILE)));

            string install = Library.NewFolder();
            // With AcsHKLM on and an install-folder entry set, InitilizeClientApp must also write
            // the file into that install folder.
            NtComDllCtrl.SetSzEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegWeb, AbComConst.REG_KEY_INSTALLDIR, install);
            InitData.Instance.AcsHKLM = true;
            try
            {
                Assert.True(app.InitilizeClientApp());
            }
            finally
            {
                InitData.Instance.AcsHKLM = false;
                NtComDllCtrl.DelEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegWeb, AbComConst.REG_KEY_INSTALLDIR);
            }
            string file = Path.Combine(install, AbComConst.PARAM_PROXY_FILE);
            Assert.True(File.Exists(file));
            AbXmlParam loaded = new XmlParamProxy();
            ((XmlParamProxy)loaded).Init(install, false);
            int count = 0;
            // The newly written file loads with the defaults: proxy off and port 8080.
            InitData.Instance.XmlParmIOInstance.LoadXmlParam(ref loaded, ref count, true);
            Assert.False(((XmlParamProxy)loaded).propUse);
            Assert.Equal(8080, ((XmlParamProxy)loaded).propPortNumber);
        }

        [Fact]
        public void AgencyAndNotifyFiles_SaveAndLoadTheirElements()
        {
            Library.Start();
            string dir = Library.NewFolder();
            XmlParamAgencyAuth auth = new XmlParamAgencyAuth { SerialKey = "s", PcID = "p", LocaleID = "l", ProductNo = "n" };
            XmlParamAgencyAuthUser user = new XmlParamAgencyAuthUser();
            // The keys are copied with ToList first, because writing to the dictionary while
            // enumerating its Keys would invalidate the enumeration. Every element is set to its
            // tag plus -value.
            foreach (string tag in user.propElementData.Keys.Cast<string>().ToList())
            {
                user.propElementData[tag] = tag + "-value";
            }
            XmlParamAgencyLicenseKey key = new XmlParamAgencyLicenseKey { SerialKey = "s", AuthDate = "d", CancelKey = "c", UserId = "u", MediaCnt = "3", BrokenCnt = "0", ExpiryDate = "20261231" };
            XmlParamAgencyCancel cancel = new XmlParamAgencyCancel();
            foreach (string tag in cancel.propElementData.Keys.Cast<string>().ToList())
            {
                cancel.propElementData[tag] = tag + "-value";
            }
            XmlParamNotify notify = new XmlParamNotify { Notify = "1", Interval = "24" };
            // Two types are filled through properties and two by tag, and all five are saved as
            // plain files.
            foreach (AbXmlParam saved in new AbXmlParam[] { auth, user, key, cancel, notify })
            {
                // Each type gets its own file named after its class in the new folder.
                saved.propFilePath = Path.Combine(dir, saved.GetType().Name + ".xml");
                Assert.Equal(AbComConst.RET_XMLPM_SUCCESS, InitData.Instance.XmlParmIOInstance.SaveXmlParam(saved, false));
                // A fresh instance of the same type loads from that file. The element count and
                // every saved value must come back unchanged.
                AbXmlParam loaded = (AbXmlParam)Activator.CreateInstance(saved.GetType());
                loaded.propFilePath = saved.propFilePath;
                int count = 0;
                Assert.Equal(AbComConst.RET_XMLPM_SUCCESS, InitData.Instance.XmlParmIOInstance.LoadXmlParam(ref loaded, ref count, false));
                Assert.Equal(saved.propElementDataCount, count);
                foreach (DictionaryEntry e in saved.propElementData)
                {
                    Assert.Equal(e.Value, loaded.propElementData[e.Key]);
                }
            }
        }

        [Fact]
        public void Workbook_GivesLiteralsAndMessages_AndTheMarkerForWhatItLacks()
        {
            Library.Start();
            // Start loads the workbook into PropLocalize. A known literal and a known message
            // return their texts, and an unknown key returns the marker.
            Assert.Equal("Next >", PropLocalize.propLiteral.getString("btnNext"));
            Assert.Equal("Enter the {0}.", PropLocalize.propMessage.getString("WLISE:012"));
            Assert.Equal("[Undefined character]", PropLocalize.propMessage.getString("NO:SUCH:KEY"));

            AbStrLocalizer missing = new AbStrLocalizer();
            // setLocalizeID fails for a workbook that does not exist, and the localizer then
            // answers with the marker.
            Assert.False(missing.setLocalizeID(Path.Combine(Library.NewFolder(), "none.xlsx"), "kz"));
            Assert.Equal("[Undefined character]", missing.getString("WLISE:012"));
            AbStrLocalizer noSheet = new AbStrLocalizer();
            // getFilePath of a new localizer gives the real workbook, so only the sheet name is
            // wrong here.
            Assert.False(noSheet.setLocalizeID(new AbStrLocalizer().getFilePath(), "NoSuchSheet"));
            Assert.Equal("[Undefined character]", noSheet.getString("WLISE:012"));
        }

        [Fact]
        public void UnCompress_rlarp_Unpacks_AndRefusesAnEntryOutsideTheFolder()
        {
            Library.Start();
            Dialogs.Clear();
            string dir = Library.NewFolder();
            string good = Path.Combine(dir, "good.zip");
            using (ZipFile zip = new ZipFile())
            {
                // One entry in a subfolder, to check that the folder part is rebuilt under the
                // output folder.
                zip.AddEntry("prog/app.txt", "app");
                zip.Save(good);
            }
            string unpacked = null;
            // The ref argument receives the entry's file name without its folder part.
            Assert.True(RLArchive.UnCompress_rlarp(good, Path.Combine(dir, "out"), ref unpacked));
            Assert.Equal("app.txt", unpacked);
            Assert.Equal("app", File.ReadAllText(Path.Combine(dir, "out", "prog", "app.txt")));
            // Unpacked again over the files of the first time.
            Assert.True(RLArchive.UnCompress_rlarp(good, Path.Combine(dir, "out")));

            string evil = Path.Combine(dir, "evil.zip");
            using (ZipFile zip = new ZipFile())
            {
                // An entry name starting with ../ would resolve beside the output folder. The call
                // must return false, write nothing there, and show exactly one message box.
                zip.AddEntry("../escaped.txt", "x");
                zip.Save(evil);
            }
            Assert.False(RLArchive.UnCompress_rlarp(evil, Path.Combine(dir, "out2")));
            Assert.False(File.Exists(Path.Combine(dir, "escaped.txt")));
            Assert.Single(Dialogs.Shown);
        }

        [Fact]
        public void ConfirmFileFolder_ChecksASelectedPath()
        {
            Library.Start();
            string dir = Library.NewFolder();
            ConfirmFileFolder confirm = new ConfirmFileFolder();
            // A file path in an existing folder is accepted. The folder itself and a file in a
            // missing folder are refused.
            Assert.True(confirm.ConfirmFileSelect(Path.Combine(dir, "new.xml"), MiwsException.OUT_MODE_ERROUT));
            Assert.False(confirm.ConfirmFileSelect(dir, MiwsException.OUT_MODE_ERROUT));
            Assert.False(confirm.ConfirmFileSelect(Path.Combine(dir, "none", "new.xml"), MiwsException.OUT_MODE_ERROUT));
            // The file is reported as absent, so ConfirmFileSelect only checked the path and did
            // not create it.
            Assert.False(confirm.IsFileExist(Path.Combine(dir, "new.xml"), MiwsException.OUT_MODE_ERROUT));
        }
    }
}
