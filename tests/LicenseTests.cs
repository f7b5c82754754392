/*
 * Runs the licence program through Program.Main while a script clicks and types in its wizard on a
 * machine without a licence. Wizard.Run starts it in a mode, null for the plain licence mode, and
 * returns the exit code. Each step the script changes on the form goes through Wizard.Do or
 * form.Invoke, so controls are touched on the form's thread. Some tests then reload the saved
 * records with PropResourceIO, and the proxy test puts the shared proxy settings file back.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelroRa;
using NorreRa.Code;
using NorreRa.ComConst;
using NorreRa.Localize;
using NorreRa.Properties.Resource;
using TelriVik.License;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The licence program through Program.Main, as a user drives its wizard, on a machine without
    /// a licence.
    /// </summary>
    public class LicenseTests
    {
        [Fact]
        public void Activation_AnInvalidOrEmptyKey_KeepsTheSerialKeyPageWithItsWarning()
        {
            int exitCode = Wizard.Run(null, form =>
            {
                Wizard.Page<WzdPanelPageStart>(form);
                Wizard.Next(form);
                WzdPanelPageSerialKey page = Wizard.Page<WzdPanelPageSerialKey>(form);
                // Both a key that the check rejects and an empty key must leave the page in place.
                foreach (string key in new[] { "ABCD-EFGH-1234", "" })
                {
                    Wizard.Do(form, () => Wizard.Get<TextBox>(page).Text = key);
                    Wizard.Next(form);
                    Assert.Same(page, Wizard.Page<WzdPanelPageSerialKey>(form));
                    // The WLISE:008 warning appears in the page's text, and the finish mode stays
                    // on resetting.
                    Assert.Contains(Dialogs.Message("WLISE:008"), Wizard.Text(page));
                    Assert.Equal(ActionInfoLicense.FINISH_MODE_RESETTING, ActionInfoLicense.Instance.FinishPanelPageMode);
                }
                Wizard.Do(form, form.Close);
            });
            // Closing the form without finishing counts as cancel and gives exit code 0.
            Assert.Equal(ActionInfoLicense.FINISH_MODE_CANCEL, ActionInfoLicense.Instance.FinishAppMode);
            Assert.Equal(0, exitCode);
        }

        [Fact]
        public void Trial_FinishShowsTheEndDate_SavesTheRecords_AndGoesAhead()
        {
            string shown = null;
            int exitCode = Wizard.Run(null, form =>
            {
                WzdPanelPageStart start = Wizard.Page<WzdPanelPageStart>(form);
                // Radio button 1 on the start page chooses the trial.
                Wizard.Do(form, () => Wizard.Get<RadioButton>(start, 1).Checked = true);
                Wizard.Next(form);
                shown = Wizard.Text(Wizard.Page<WzdPanelPageFinish>(form));
                Wizard.Next(form);
            });
            // The finish page names the end date 60 days from today, in yyyy/MM/dd.
            Assert.Contains(string.Format(PropLocalize.propLiteral.getString("AUTH_Limit1"), DateTime.Today.AddDays(60).ToString("yyyy/MM/dd")), shown);
            Assert.Equal(ActionInfoLicense.FINISH_MODE_NORMAL, ActionInfoLicense.Instance.FinishAppMode);
            // A finished trial ends normally with exit code 1.
            Assert.Equal(1, exitCode);
            // The stored record holds the end date.
            PropResource.propCopyCat.propExpityDate = PropResource.propResourceDef.propExpityDate;
            Assert.True(new PropResourceIO().SetupPropCopyCat());
            string expiry;
            CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, PropResource.propCopyCat.propExpityDate, out expiry);
            // The stored date uses yyyyMMdd, without separators.
            Assert.Equal(DateTime.Today.AddDays(60).ToString("yyyyMMdd"), expiry);
        }
    
        [Fact]
        public void UserInfo_TheLicenceModeAsksForIt_NextWaitsForThePrivacyBox_AndAnInvalidKeyStays()
        {
            Wizard.Run(AbComConst.MODE_SIMPLEPOP_LICENSE, form =>
            {
                Wizard.Page<WzdPanelPageStart>(form);
                Wizard.Next(form);
                WzdPanelPageUserInfo page = Wizard.Page<WzdPanelPageUserInfo>(form);
                CheckBox privacy = Wizard.Get<CheckBox>(page);
                // Reads Enabled on the form's thread through Invoke and hands back the bool.
                Func<bool> nextEnabled = () => (bool)form.Invoke((Func<bool>)(() => form.btnNext.Enabled));
                // This mode asks for user information, and Next waits for the privacy box.
                Assert.False(nextEnabled());
                Wizard.Do(form, () => privacy.Checked = true);
                Assert.True(nextEnabled());
                Wizard.Do(form, () => Wizard.Get<TextBox>(page).Text = "ABCD-EFGH-1234");
                Dialogs.Clear();
                Wizard.Next(form);
                // A rejected key keeps the user-information page and shows WLISE:008.
                Assert.Same(page, Wizard.Page<WzdPanelPageUserInfo>(form));
                Assert.Contains(Dialogs.Shown, d => d.EndsWith("|" + Dialogs.Message("WLISE:008")));
                Wizard.Do(form, () => privacy.Checked = false);
                // Clearing the box disables Next again.
                Assert.False(nextEnabled());
                Wizard.Do(form, form.Close);
            });
        }

        [Fact]
        public void UserInfo_RequiredFieldsAndTheMailsAt_AreCheckedOnlyWhereRequired()
        {
            Library.Start();
            Func<UserInfoParam> all = () => new UserInfoParam { UserId = "user@example.com", MailAddress = "user@example.com",
                CompanyName = "Company", DivisionName = "Division", Address = "Address", PrinterProtter = "Printer" };
            IFHandleUserInfo required = new HandleRequireUserInfo();
            IFHandleUserInfo optional = new HandleAnyUserInfo();
            Dialogs.Clear();
            Assert.True(required.IsCorrect(all()));
            UserInfoParam noCompany = all();
            noCompany.CompanyName = "";
            // An empty company fails the required check, and the dialog names the field through
            // WLISE:012.
            Assert.False(required.IsCorrect(noCompany));
            UserInfoParam noAt = all();
            noAt.UserId = noAt.MailAddress = "user.example.com";
            // An ID and mail address without '@' fail with WLISE:014. The two dialogs must come in
            // the order the checks were made.
            Assert.False(required.IsCorrect(noAt));
            Assert.Equal(new[] {
                string.Format(Dialogs.Message("WLISE:012"), PropLocalize.propLiteral.getString("AUTH_CompanyName")), Dialogs.Message("WLISE:014") },
                Dialogs.Shown.Select(d => d.Substring(d.IndexOf('|') + 1)));

            UserInfoParam empty = new UserInfoParam { UserId = "", MailAddress = "", CompanyName = "", DivisionName = "", Address = "", PrinterProtter = "" };
            // All fields empty pass when the information is optional.
            Assert.True(optional.IsCorrect(empty));
            optional.Format(empty);
            // Format turns an empty company into "None".
            Assert.Equal("None", empty.CompanyName);
            // A non-empty address still needs its '@' even when the information is optional.
            Assert.False(optional.IsCorrect(noAt));
        }

        [Fact]
        public void Proxy_OkSavesTheSettings_CancelLeavesThem_BothBackToTheStart()
        {
            // The proxy settings file is in the parent of the folder holding the licence program's
            // assembly.
            string file = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(typeof(WzdMainForm).Assembly.Location)), "ntPrxysSetParam.xml");
            Library.Start();
            byte[] before = File.ReadAllBytes(file);
            // A random port makes the saved file differ from any earlier run, so the comparison
            // shows what this run wrote.
            int port = new Random().Next(1000, 60000);
            Action<WzdMainForm, Action<WzdPanelPageOptProxy>> proxyPage = (form, step) =>
            {
                Wizard.Click(Wizard.Get<LinkLabel>(Wizard.Page<WzdPanelPageStart>(form)));
                WzdPanelPageOptProxy page = Wizard.Page<WzdPanelPageOptProxy>(form);
                step(page);
                Wizard.Page<WzdPanelPageStart>(form);
                Wizard.Do(form, form.Close);
            };
            Wizard.Run(null, form => proxyPage(form, page =>
            {
                Wizard.Do(page, () => { page.ProxyUse = true; page.IpAddress = "localhost"; page.PortNumber = port; });
                // The first button saves the settings and returns to the start page.
                Wizard.Do(page, Wizard.Get<Button>(page).PerformClick);
            }));
            byte[] saved = File.ReadAllBytes(file);
            int shown = 0;
            Wizard.Run(null, form => proxyPage(form, page =>
            {
                // The page shows the port saved by the first run, and the change made here is then
                // abandoned.
                Wizard.Do(page, () => { shown = page.PortNumber; page.PortNumber = port + 1; });
                Wizard.Do(page, Wizard.Get<Button>(page, 1).PerformClick);
            }));
            Assert.Equal(port, shown);
            // Cancel leaves the saved file byte for byte as it was.
            Assert.Equal(saved, File.ReadAllBytes(file));
            // The other tests share the settings of this process and folder: put them back.
            File.WriteAllBytes(file, before);
            // A new settings object replaces the one in memory, which still holds this test's
            // values.
            NorreRa.Initialize.InitData.Instance.ParamProxyInstance = new NorreRa.XmlParam.EllerenProxy.XmlParamProxy();
        }

        [Theory]
        [InlineData(null)]
        [InlineData("smpopLicense")]
        public void Agency_TheRequestFile_IsWrittenAtTheChosenPath_WithUserInformationWhereTheModeAsks(string mode)
        {
            string path = Path.Combine(Library.NewFolder(), "request.xml");
            Dialogs.FileName = path;
            string finish = null;
            Wizard.Run(mode, form =>
            {
                // Link 1 on the start page leads to the agency page.
                Wizard.Click(Wizard.Get<LinkLabel>(Wizard.Page<WzdPanelPageStart>(form), 1));
                WzdPanelPageAgStart start = Wizard.Page<WzdPanelPageAgStart>(form);
                // The first button writes the request file to the path the save dialog gives.
                Wizard.Do(start, Wizard.Get<Button>(start).PerformClick);
                Wizard.Next(form);
                if (mode == null)
                {
                    Wizard.Page<WzdPanelPageSerialKey>(form);
                }
                else
                {
                    Wizard.Page<WzdPanelPageUserInfo>(form);
                    // Behind the check, as the page hands them on.
                    ActionInfoLicense info = ActionInfoLicense.Instance;
                    info.propUserID = info.propMailAddress = "user@example.com";
                    // Every required field is filled, so the request can carry the user
                    // information.
                    info.propCompanyName = info.propDivisionName = info.propAddress = info.propPrnPlotter = "Company";
                }
                // Behind the serial-key check: the key the page hands on.
                ActionInfoLicense.Instance.Serialkey = "ABCD-EFGH-1234";
                Wizard.Do(form, () => { form.wzdMainFormCtrl.setNextPanelPage(); form.wzdCtrlManager.preProcessing(); });
                finish = Wizard.Text(Wizard.Page<WzdPanelPageFinish>(form));
                Wizard.Next(form);
            });
            Assert.Contains(PropLocalize.propLiteral.getString("AUTH_AgFinishMsg1"), finish);
            string[] tags = System.Xml.Linq.XDocument.Load(path).Root.Descendants().Select(e => e.Name.LocalName).ToArray();
            Assert.Contains("SerialKey", tags);
            // Company elements appear only when the mode asked for user information.
            Assert.Equal(mode != null, tags.Contains("Company"));
        }

        [Fact]
        public void Agency_AKeyFileTheCheckRejects_ShowsItsWarning_AndTheErrorFinish()
        {
            string path = Path.Combine(Library.NewFolder(), "key.xml");
            // The key file is well-formed XML but holds only an element the check rejects.
            File.WriteAllText(path, "<?xml version=\"1.0\"?><Root><ad>x</ad></Root>");
            Dialogs.FileName = path;
            string finish = null;
            Wizard.Run(null, form =>
            {
                Wizard.Click(Wizard.Get<LinkLabel>(Wizard.Page<WzdPanelPageStart>(form), 1));
                WzdPanelPageAgStart start = Wizard.Page<WzdPanelPageAgStart>(form);
                // Button 1 reads the key file chosen through the dialog.
                Wizard.Do(start, Wizard.Get<Button>(start, 1).PerformClick);
                Dialogs.Clear();
                Wizard.Next(form);
                finish = Wizard.Text(Wizard.Page<WzdPanelPageFinish>(form));
                Wizard.Do(form, form.Close);
            });
            Assert.Contains(Dialogs.Shown, d => d.EndsWith("|" + Dialogs.Message("WLISE:009")));
            Assert.Contains(PropLocalize.propLiteral.getString("AUTH_AgFinishErr2"), finish);
        }

        [Fact]
        public void ConfirmMode_ShowsNoWizard_AndAnswersByTheLicenceState()
        {
            bool shown = false;
            // In confirm mode no form opens, so the script never runs, and without a licence the
            // answer is 0.
            Assert.Equal(0, Wizard.Run(AbComConst.MODE_CONFIRMLICENSE, form => { shown = true; Wizard.Do(form, form.Close); }));
            Assert.False(shown);
        }
    }
}
