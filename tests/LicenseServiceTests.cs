/*
 * Runs the licence jobs against a licence service that refuses every licence, and checks three
 * things: the dialogs, the wizard's finish text, and the records in PropResource.propCopyCat.
 * Those records are stored coded. Decoded and Stored run CodeCtrl.CodeString one way or the other
 * with CODE_FLG3_PARAM, so the tests can compare plain values. Licensed fills the records of a
 * licensed PC and runs before the cancellation wizard. Dialogs are compared by the part after the
 * first '|', so titles don't matter.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorreRa.Code;
using NorreRa.ComConst;
using NorreRa.Localize;
using NorreRa.Properties.Resource;
using TelriVik.License;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs behind the licence checks, against the licence service stand-in, which refuses
    /// every licence (the test command runs it).
    /// </summary>
    public class LicenseServiceTests
    {
        /// <summary>
        /// Decodes a stored value: false selects the decoding direction, and the result comes
        /// through the out parameter.
        /// </summary>
        private static string Decoded(string stored)
        {
            string plain;
            CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, stored, out plain);
            return plain;
        }

        /// <summary>
        /// Codes a plain value the way records are kept, so the program reads it as if it had saved
        /// it.
        /// </summary>
        private static string Stored(string plain)
        {
            string coded;
            CodeCtrl.CodeString(true, AbComConst.CODE_FLG3_PARAM, plain, out coded);
            return coded;
        }

        /// <summary>
        /// Builds a new parameter object on each call, so one handler's changes can't reach the
        /// next call.
        /// </summary>
        private static LicenseParam Param()
        {
            return new LicenseParam { SerialKey = "ABCD-EFGH-1234", Locale = "en-US", ProductCode = "RIPPRODUCT01", ProductVersion = "5", PcID = "001122334455" };
        }

        [Fact]
        public void OnlineActivation_BehindTheKeyCheck_IsRefused_AndAsksForTheKeyAgain()
        {
            string finish = null;
            Wizard.Run(null, form =>
            {
                Wizard.Page<WzdPanelPageStart>(form);
                Wizard.Next(form);
                Wizard.Page<WzdPanelPageSerialKey>(form);
                // Behind the serial-key check: the key the page hands on.
                ActionInfoLicense.Instance.Serialkey = "ABCD-EFGH-1234";
                Dialogs.Clear();
                // Moves to the next page and runs its preprocessing on the form's thread, which is
                // where online activation takes place.
                Wizard.Do(form, () => { form.wzdMainFormCtrl.setNextPanelPage(); form.wzdCtrlManager.preProcessing(); });
                finish = Wizard.Text(Wizard.Page<WzdPanelPageFinish>(form));
                Wizard.Do(form, form.Close);
            });
            // The refusal is reported with WLISE:011, and the key is marked to be entered again.
            Assert.Contains(Dialogs.Shown, d => d.EndsWith("|" + Dialogs.Message("WLISE:011")));
            Assert.True(ActionInfoLicense.Instance.IsReInputSerialkey);
            // The finish page must not show the success message.
            Assert.DoesNotContain(PropLocalize.propLiteral.getString("AUTH_FinishMsg1"), finish);
        }

        [Fact]
        public void Auth_IsRefused_WithItsWarning_AndStoresTheErrorState()
        {
            Library.Start();
            Dialogs.Clear();
            new AuthLicense().Auth(Param());
            // Exactly one dialog appears, with warning WLISE:007.
            Assert.Equal(new[] { Dialogs.Message("WLISE:007") }, Dialogs.Shown.Select(d => d.Substring(d.IndexOf('|') + 1)));
            // After the refusal, the stored auth mode decodes to the error status written as a
            // number.
            Assert.Equal(AbComConst.LICENSE_STATUS_ERR.ToString(), Decoded(PropResource.propCopyCat.propAuthMode));
        }

        [Fact]
        public void UserInfoRegistration_IsRefused_EachHandlerAsItsCodeSays()
        {
            Library.Start();
            UserInfoParam user = new UserInfoParam { SerialKey = "ABCD-EFGH-1234", UserId = "user@example.com", MailAddress = "user@example.com",
                CompanyName = "Company", DivisionName = "Division", Address = "Address", PrinterProtter = "Printer" };
            // Optional information: the refusal is only logged, and nothing is kept.
            IFHandleUserInfo optional = new HandleAnyUserInfo();
            Dialogs.Clear();
            optional.Regist(user, Param());
            Assert.Empty(Dialogs.Shown);
            UserInfoParam kept = new UserInfoParam();
            optional.Create(kept);
            // Create fills a new object from what was kept, and the user ID does not come back.
            Assert.NotEqual(user.UserId, kept.UserId);
            // Required information: the refusal is shown, the state is an error, and the
            // information is kept with the licence records.
            IFHandleUserInfo required = new HandleRequireUserInfo();
            required.Regist(user, Param());
            Assert.Equal(new[] { Dialogs.Message("WLISE:007") }, Dialogs.Shown.Select(d => d.Substring(d.IndexOf('|') + 1)));
            Assert.Equal(AbComConst.LICENSE_STATUS_ERR.ToString(), Decoded(PropResource.propCopyCat.propAuthMode));
            kept = new UserInfoParam();
            required.Create(kept);
            // The company name is read back from the licence records.
            Assert.Equal("Company", kept.CompanyName);
        }

        // The records of a licensed PC (not a licence the check accepts: their keys are not this PC's).
        private static void Licensed()
        {
            // Each record is coded with Stored because the program decodes every value it reads
            // from them.
            PropResource.propCopyCat.propSerialKey = Stored("ABCD-EFGH-1234");
            PropResource.propCopyCat.propPcID = Stored("001122334455");
            PropResource.propCopyCat.propLocaleID = Stored("en-US");
            PropResource.propCopyCat.propAuthDate = Stored("20260101");
            PropResource.propCopyCat.propCancelKey = Stored("CANCELKEY");
            PropResource.propCopyCat.propRipVersion = Stored("5");
            PropResource.propCopyCat.propProductNo = Stored("RIPPRODUCT01");
        }

        [Fact]
        public void Cancellation_Online_IsRefused_EndsOnTheErrorFinish_AndKeepsTheRecords()
        {
            string finish = null;
            // Wizard.Cancel runs Licensed first, so the cancellation wizard opens on a PC with
            // licence records.
            Wizard.Cancel(Licensed, form =>
            {
                WzdPanelPageCanStart start = Wizard.Page<WzdPanelPageCanStart>(form);
                // Ticking the start page's check box chooses cancellation online.
                Wizard.Do(form, () => Wizard.Get<CheckBox>(start).Checked = true);
                Wizard.Next(form);
                finish = Wizard.Text(Wizard.Page<WzdPanelPageFinish>(form));
                Wizard.Next(form);
            });
            Assert.True(ActionInfoLicense.Instance.isDeleteSerialkey);
            Assert.Contains(PropLocalize.propLiteral.getString("CAN_FinishErr1"), finish);
            // The cancel key still decodes to its value, so the refusal left the records alone.
            Assert.Equal("CANCELKEY", Decoded(PropResource.propCopyCat.propCancelKey));
        }

        [Fact]
        public void Cancellation_ByAgency_WritesTheCancelFileAtTheChosenPath_ThenResetsTheRecords()
        {
            string path = Path.Combine(Library.NewFolder(), "cancel.xml");
            // The save-file dialog answers with this path.
            Dialogs.FileName = path;
            string finish = null;
            Wizard.Cancel(Licensed, form =>
            {
                // The proxy link leads to the proxy page and back; the agency link to the agency page.
                WzdPanelPageCanStart start = Wizard.Page<WzdPanelPageCanStart>(form);
                Wizard.Click(Wizard.Get<LinkLabel>(start));
                BelroRa.WzdPanelPageOptProxy proxy = Wizard.Page<BelroRa.WzdPanelPageOptProxy>(form);
                // Button 1 on the proxy page leaves it and returns to the cancellation start page.
                Wizard.Do(proxy, Wizard.Get<Button>(proxy, 1).PerformClick);
                // Link 1 on the start page leads to the agency cancellation page.
                Wizard.Click(Wizard.Get<LinkLabel>(Wizard.Page<WzdPanelPageCanStart>(form), 1));
                WzdPanelPageAgCanStart agency = Wizard.Page<WzdPanelPageAgCanStart>(form);
                Wizard.Do(agency, Wizard.Get<Button>(agency).PerformClick);
                Wizard.Next(form);
                finish = Wizard.Text(Wizard.Page<WzdPanelPageFinish>(form));
                Wizard.Next(form);
            });
            Assert.Contains(PropLocalize.propLiteral.getString("CAN_AgFinish"), finish);
            // The written cancel file is XML with a SerialKey element.
            Assert.Contains("SerialKey", System.Xml.Linq.XDocument.Load(path).Root.Descendants().Select(e => e.Name.LocalName));
            // The saved records are reset.
            Assert.True(new PropResourceIO().SetupPropCopyCat());
            Assert.Equal(AbComConst.LICENSE_STATUS_NONE.ToString(), Decoded(PropResource.propCopyCat.propAuthMode));
            Assert.Equal(PropResource.propResourceDef.propCancelKey, PropResource.propCopyCat.propCancelKey);
        }
    }
}
