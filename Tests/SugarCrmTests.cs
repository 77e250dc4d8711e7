using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace SOLLAVEX.CRM.Tests
{
    /// <summary>
    /// The SugarCRM plug-in with the SugarCRM stand-in (see StandInPluginTests).
    /// </summary>
    [Collection("Phone")]
    public class SugarCrmTests : StandInPluginTests
    {
        /// <summary>
        /// The configuration section that every SetValue and GetValue call in these tests reads and
        /// writes.
        /// </summary>
        private const string Section = "SugarCRM Plug-in";
        private const string Url = "http://127.0.0.1:47300/sugarcrm";
        /// <summary>
        /// Alan is used as a Contacts record id and Grace as a Leads record id in the URLs and
        /// stored calls checked below.
        /// </summary>
        private const string Alan = "c0000000-0000-0000-0000-000000000001";
        private const string Grace = "l0000000-0000-0000-0000-000000000001";

        // Calls are stored only where a test waits for them: one still being stored when the
        // test's call manager stops is cut off on Mono, and with it the connections to the
        // stand-in.
        public SugarCrmTests(PhoneFixture phone)
            : base(phone, "SugarCrm", 47300, Section, new string[] { "SugarCrmUrl", Url, "ConnectionTimeout", "20", "UserName", "admin", "SendPassworkInPlainText", "False", "MaxCompareLength", "7",
                "LookupContactsOrder", "0", "LookupLeadsOrder", "1", "LookupAccountsOrder", "-1", "OpenCallLogOnCallStart", "F", "UseDefaultBrowser", "T", "CustomBrowser", "", "OpenCreatedContact", "F", "StoreCallInformation", "False",
                "FieldMappingFirstName", "first_name", "FieldMappingLastName", "last_name", "FieldMappingCompany", "account_name", "FieldMappingJobTitle", "title", "FieldMappingEMail", "email1", "FieldMappingAddress", "primary_address_street" },
                "secret", () => new SugarCrmPlugin())
        {
        }

        /// <summary>
        /// Ada's mobile number is also Hedy's, a lead's: the table first in the order wins.
        /// </summary>
        [Fact]
        public void RungCallShowsTheRecordOfTheTableFirstInTheLookupOrder()
        {
            // Incoming number 01908640199 is matched to Alan's record and reported as
            // +441908640199 with the Work phone type.
            phone.Type("ring 01908640199");
            CallHandlingTests.WaitFor(() => lastCall != null);
            Assert.Equal(new string[] { Alan, "Alan", "Turing", "Bletchley Park", "Mathematician", "alan@example.com", "Sherwood Drive\nMilton Keynes\nUnited Kingdom", "+441908640199" },
                new string[] { lastCall.Contact.Id, lastCall.Contact.FirstName, lastCall.Contact.LastName, lastCall.Contact.Company, lastCall.Contact.JobTitle, lastCall.Contact.Email, lastCall.Contact.Address, lastCall.Contact.Phone.Number });
            Assert.Equal(PhoneTypes.Work, lastCall.Contact.Phone.Type);
            phone.Type("hangup");
            CallHandlingTests.WaitFor(() => lastCall.Ended);
            // 0033612345678 belongs to both a contact and a lead; with contacts at order 0 and
            // leads at order 1, the contact Lovelace is returned.
            Assert.Equal("Lovelace", plugin.GetContactInformation("0033612345678").LastName);
            // Accounts are at order -1, so they are not searched and this account-only number
            // finds nothing.
            Assert.Null(plugin.GetContactInformation("01908640404"));

            // Pairs of setting name and value, applied two entries at a time; leads now come first
            // and accounts are searched last.
            string[] order = { "LookupLeadsOrder", "0", "LookupContactsOrder", "1", "LookupAccountsOrder", "2" };
            for (int i = 0; i < order.Length; i += 2)
                configurationManager.SetValue(Section, order[i], order[i + 1]);
            Assert.Equal("Lamarr", plugin.GetContactInformation("0033612345678").LastName);
            // The account found is checked by both LastName and Company, each holding the
            // account's name.
            Assert.Equal(new string[] { "Bletchley Park", "Bletchley Park" }, new string[] { plugin.GetContactInformation("01908640404").LastName, plugin.GetContactInformation("01908640404").Company });
        }

        /// <summary>
        /// Konrad's and Hedy's numbers share their last seven digits; a setting of 3 counts as 5.
        /// </summary>
        [Fact]
        public void CompareLengthDecidesHowMuchOfTheNumberMustMatch()
        {
            // At the default length of 7, only the last seven digits, 7654321, must match, so both
            // records qualify and the contact Zuse wins by lookup order.
            Assert.Equal("Zuse", plugin.GetContactInformation("0407654321").LastName);
            configurationManager.SetValue(Section, "MaxCompareLength", "9");
            // At 9 digits, 407654321 must match, which only Lamarr's number does.
            Assert.Equal("Lamarr", plugin.GetContactInformation("0407654321").LastName);
            configurationManager.SetValue(Section, "MaxCompareLength", "3");
            // A setting of 3 is raised to 5, so sharing only 321 is too little, while 54321 in the
            // next call is enough to find Zuse.
            Assert.Null(plugin.GetContactInformation("99999999321"));
            Assert.Equal("Zuse", plugin.GetContactInformation("99999954321").LastName);
        }

        [Fact]
        public void ShowRecordAndCallLogOpenTheirPagesWithTheChosenBrowser()
        {
            string browser = Path.Combine(folder, "browser.sh");
            // The stub browser appends its first argument, the URL, as a line to a file named
            // after the script plus ".url".
            File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" >> \"$0.url\"\n");
            Process.Start("chmod", "+x " + browser).WaitForExit();
            configurationManager.SetValue(Section, "UseDefaultBrowser", "F");
            // With the default browser turned off and CustomBrowser still empty, showing a record
            // fails with the localized error.
            ApplicationException exception = Assert.Throws<ApplicationException>(() => plugin.ShowContactRecord(plugin.GetContactInformation("+49301234567")));
            Assert.Equal(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmSession.Error.CustomBrowserIsEmpty"), exception.Message);

            configurationManager.SetValue(Section, "CustomBrowser", browser);
            plugin.ShowContactRecord(plugin.GetContactInformation("+49301234567"));
            // The script runs in its own process; waiting for the trailing newline ensures the
            // whole URL line has been written.
            CallHandlingTests.WaitFor(() => File.Exists(browser + ".url") && File.ReadAllText(browser + ".url").EndsWith("\n"));
            Assert.Equal(Url + "/index.php?module=Leads&action=DetailView&record=" + Grace + "\n", File.ReadAllText(browser + ".url"));

            // Deleting the file lets the next wait see only the call-log URL.
            File.Delete(browser + ".url");
            configurationManager.SetValue(Section, "OpenCallLogOnCallStart", "T");
            // With OpenCallLogOnCallStart set to T, a lookup alone opens the Calls edit page with
            // the found contact as its parent.
            plugin.GetContactInformation("+441908640199");
            CallHandlingTests.WaitFor(() => File.Exists(browser + ".url") && File.ReadAllText(browser + ".url").EndsWith("\n"));
            Assert.Equal(Url + "/index.php?module=Calls&action=EditView&parent_type=Contacts&parent_id=" + Alan + "\n", File.ReadAllText(browser + ".url"));
        }

        /// <summary>
        /// The job title goes to the mapped field and the address to a custom one; the lookup reads
        /// them back from there.
        /// </summary>
        [Fact]
        public void NewContactGetsItsFieldsByTheFieldMapping()
        {
            // The job title goes to department, and the address, mapped to "custom field", is
            // taken from FieldMappingCustomAddress, here alt_address_street.
            string[] mapping = { "FieldMappingJobTitle", "department", "FieldMappingAddress", "custom field", "FieldMappingCustomAddress", "alt_address_street" };
            for (int i = 0; i < mapping.Length; i += 2)
                configurationManager.SetValue(Section, mapping[i], mapping[i + 1]);
            plugin.CreateContactRecord(new Contact("", "Charles", "Babbage", "Difference Co", "Inventor", "cb@example.com", "1 Dorset St", new Phone("0612000011", PhoneTypes.Mobile), ""));
            // The mobile number is stored in phone_mobile; the XPath matches only when every
            // mapped attribute holds the value that was given.
            Assert.NotNull(find("/SugarCRM/Contacts[@first_name='Charles' and @last_name='Babbage' and @account_name='Difference Co' and @department='Inventor' and @email1='cb@example.com' and @alt_address_street='1 Dorset St' and @phone_mobile='0612000011']"));
            Contact found = plugin.GetContactInformation("0612000011");
            Assert.Equal(new string[] { "Inventor", "1 Dorset St" }, new string[] { found.JobTitle, found.Address });
        }

        [Fact]
        public void EndedCallsAreStoredAsCallsOfTheRecord()
        {
            // Turns storing on for this test only; the constructor's setting keeps it off
            // elsewhere.
            plugin.HasToStoreCallInformation = true;
            phone.Type("ring 01908640199");
            CallHandlingTests.WaitFor(() => lastCall != null);
            phone.Type("answer");
            CallHandlingTests.WaitFor(() => lastCall.Answered);
            phone.Type("hangup");
            CallHandlingTests.WaitFor(() => find("/SugarCRM/Calls[@parent_id='" + Alan + "']") != null);
            XmlNode call = find("/SugarCRM/Calls[@parent_id='" + Alan + "']");
            // An answered incoming call is stored as Held, with a name built from the contact's
            // name, company and number.
            Assert.Equal("Contacts/Inbound/Held/Inbound call from Alan Turing (Bletchley Park), +441908640199", string.Join("/", new string[] { "parent_type", "direction", "status", "name" }.Select(field => call.Attributes[field].Value)));

            phone.Type("dial +49301234567");
            // lastCall still holds the previous call until the new outgoing one replaces it, so
            // the wait checks the call type rather than null.
            CallHandlingTests.WaitFor(() => lastCall.CallType == CallTypes.Outbound);
            phone.Type("hangup");
            CallHandlingTests.WaitFor(() => find("/SugarCRM/Calls[@parent_id='" + Grace + "']") != null);
            // The outgoing call is hung up without being answered, so it is stored as Not Held
            // against the lead.
            Assert.Equal("Leads/Outbound/Not Held", string.Join("/", new string[] { "parent_type", "direction", "status" }.Select(field => find("/SugarCRM/Calls[@parent_id='" + Grace + "']").Attributes[field].Value)));
        }

        [Fact]
        public void ClickToDialRequestIsDialedByThePhone()
        {
            withClickToDial(() =>
            {
                // The request names the record's type, its id and which of its phone fields to
                // dial.
                OutboundCallListenerTests.browse("GET /?type=lead&id=" + Grace + "&phone_type=phone_work HTTP/1.1\r\n\r\n");
                CallHandlingTests.WaitFor(() => lastCall != null);
                Assert.Equal("+49301234567", lastCall.Number);
                Assert.Equal(CallTypes.Outbound, lastCall.CallType);
                phone.Type("hangup");
                CallHandlingTests.WaitFor(() => lastCall.Ended);
            });
        }

        /// <summary>
        /// The browser's icon request is let be; a request without three parameters, of an unknown
        /// type, or for a record without that number is reported. A quote in an id stays inside the
        /// query's text, so no other record is found.
        /// </summary>
        [Fact]
        public void MalformedClickToDialRequestsAreReported()
        {
            // The escaped id carries a quote and a like pattern; the requests check that it finds
            // no record in either table.
            string injected = Uri.EscapeDataString("x' OR contacts.id like '%");
            withClickToDial(() =>
            {
                string[] requests = { "GET /favicon.ico HTTP/1.1", "GET /?type=lead&id=" + Grace + " HTTP/1.1", "GET /?type=task&id=" + Grace + "&phone_type=phone_work HTTP/1.1",
                    "GET /?type=lead&id=" + Grace + "&phone_type=phone_home HTTP/1.1", "GET /?type=contact&id=" + injected + "&phone_type=phone_work HTTP/1.1",
                    "GET /?type=account&id=" + injected.Replace("contacts", "accounts") + "&phone_type=phone_office HTTP/1.1" };
                // Parallel to requests: null means no report is expected, as for the icon request.
                string[] errors = { null, "InvalidRequestFormat", "InvalidEntityType", "DestinationIsEmpty", "ContactNotFound", "ContactNotFound" };
                // The expected message is filled with request.Split('=', '&')[1], the type value,
                // e.g. "lead" for the second request; the null check comes first, so the icon
                // request, which has no '=', is never split.
                browseAndCloseErrors("SugarCRM.log", requests, requests.Select((request, i) => errors[i] == null ? null : string.Format(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPlugin.Error." + errors[i]), request.Split('=', '&')[1])).ToArray());
                // No request in the list leads to a call.
                Assert.Null(lastCall);
            });
        }

        /// <summary>
        /// What the control saves is what the next login uses: its URL, its password sent in plain
        /// text, and its lookup tables.
        /// </summary>
        [Fact]
        public void SavedSettingsAreUsedAtTheNextLogin()
        {
            Assert.ThrowsAny<Exception>(() => configure(control => control.Controls.Find("txtSugarCrmUrl", true)[0].Text = "http://127.0.0.1:47301/sugarcrm"));
            configure(control =>
            {
                control.Controls.Find("txtSugarCrmUrl", true)[0].Text = Url;
                ((CheckBox)control.Controls.Find("chkSendPasswordInPlainText", true)[0]).Checked = true;
                ((CheckBox)control.Controls.Find("chkLookupContacts", true)[0]).Checked = false;
            });
            // Unchecking the contacts lookup is saved as order -1.
            Assert.Equal("-1", configurationManager.GetValue(Section, "LookupContactsOrder", ""));
            // With contacts skipped, the shared number now finds the lead Lamarr.
            Assert.Equal("Lamarr", plugin.GetContactInformation("0033612345678").LastName);
            OutlookTests.WaitForOutput(output, "login admin with a plain password");
        }

        [Fact]
        public void StopAfterListenerDropEndsTheReconnects()
        {
            stopAfterListenerDropEndsTheReconnects("SugarCRM.log");
        }

        [Fact]
        public void WrongPasswordGivesTheStartingError()
        {
            // The stored password is encrypted, so it is set through SetCryptedValue.
            configurationManager.SetCryptedValue(Section, "Password", "wrong");
            ApplicationException exception = Assert.Throws<ApplicationException>(() => plugin.Start());
            // Removing {0} leaves the localized text around the placeholder; the prefix check
            // holds when the placeholder ends the format, and the server's Invalid Login text must
            // follow.
            Assert.StartsWith(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPlugin.Error.Starting").Replace("{0}", ""), exception.Message);
            Assert.Contains("Invalid Login", exception.Message);
        }

        /// <summary>
        /// Runs the change on the plug-in's settings control through ActTests.Configure; the tests
        /// above expect it to throw when the saved settings fail.
        /// </summary>
        private void configure(Action<Control> change)
        {
            ActTests.Configure(plugin, change);
        }
    }
}
