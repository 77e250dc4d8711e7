/*
 * Drives the Dynamics CRM 4 plug-in through the base class StandInPluginTests. The constructor
 * hands the base the settings section, a local server port, key/value setting pairs, the password
 * and a factory for the plug-in. The tests cover on-premise and Internet-facing login, number
 * lookup over contacts, accounts and leads, record page URLs, record creation, stored phone calls,
 * click-to-dial and saved settings. They use plugin, configurationManager, phone, output,
 * lastCall, find, readLog and withClickToDial, which are not declared in this class. The Phone
 * collection keeps them from running alongside the other tests that drive the phone.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace SOLLAVEX.CRM.Tests
{
    /// <summary>
    /// The Dynamics plug-in with the Dynamics CRM stand-in (see StandInPluginTests), logged in
    /// on-premise to the organization Brivolia.
    /// </summary>
    [Collection("Phone")]
    public class DynamicsCrmTests : StandInPluginTests
    {
        /// <summary>
        /// This is the settings section the constructor fills and the tests rewrite to change the
        /// plug-in's login mode or organization.
        /// </summary>
        private const string Section = "Microsoft Dynamics CRM4 Plug-in";
        /// <summary>
        /// Record ids held by the server's data: Alan is a contact and Grace a lead. They are
        /// compared with Contact.Id, the ids in page URLs and the regarding ids of stored calls.
        /// </summary>
        private const string Alan = "c0000000-0000-0000-0000-000000000001";
        private const string Grace = "1ead0000-0000-0000-0000-000000000001";

        // Calls are stored only where a test waits for them (see SugarCrmTests).
        public DynamicsCrmTests(PhoneFixture phone)
            : base(phone, "DynamicsCrm", 47310, Section, new string[] { "Organization", "Brivolia", "Server", "127.0.0.1", "Port", "47310", "IsInternetFacing", "False", "UseDefaultCredentials", "False",
                "UserName", "ada", "Domain", "BRIVOLIA", "UseSecureConnection", "False", "StoreCallInformation", "False" },
                "secret", () => new DynamicsPlugin())
        {
        }

        /// <summary>
        /// On-premise, the user goes over HTTP; Internet-facing, in the request, for a ticket that
        /// later calls carry.
        /// </summary>
        [Fact]
        public void LoginWorksOnPremiseAndInternetFacingButNotForAnUnknownOrganization()
        {
            // The on-premise login made with the constructor's settings has already sent this
            // request; waiting for it in the output confirms that login before the mode changes.
            OutlookTests.WaitForOutput(output, "AD RetrieveOrganizationsRequest");
            // The flag is written first; ReloadConfiguration then makes the plug-in log in again,
            // and the ticket request in the output shows the Internet-facing path was taken.
            configurationManager.SetValue(Section, "IsInternetFacing", "True");
            plugin.ReloadConfiguration();
            OutlookTests.WaitForOutput(output, "SPLA RetrieveCrmTicketRequest BRIVOLIA\\ada Brivolia");
            // This lookup succeeds after the ticket login, so later requests are accepted with the
            // ticket.
            Assert.Equal("Turing", plugin.GetContactInformation("+441908640199").LastName);

            // Start, rather than ReloadConfiguration, is what throws for the unknown organization.
            configurationManager.SetValue(Section, "Organization", "Nowhere");
            ApplicationException exception = Assert.Throws<ApplicationException>(() => plugin.Start());
            // The expected message nests the invalid-organization text, formatted with "Nowhere",
            // inside the starting-error text, so both resource strings are checked.
            Assert.Equal(string.Format(LocalizedResourceManager.GetString("Microsoft Dynamics CRM4 Plugin", "DynamicsPlugin.Error.Starting"), string.Format(LocalizedResourceManager.GetString("Microsoft Dynamics CRM4 Plugin", "DynamicsPlugin.Error.InvalidOrganizationName"), "Nowhere")), exception.Message);
        }

        [Fact]
        public void RungCallShowsTheContactAccountOrLeadWithThatNumber()
        {
            // The phone rings with the national form of the number, yet the contact's Phone.Number
            // comes back in the stored +44 form.
            phone.Type("ring 01908640199");
            CallHandlingTests.WaitFor(() => lastCall != null);
            Assert.Equal(new string[] { Alan, "Alan", "Turing", "Bletchley Park", "Mathematician", "alan@example.com", "+441908640199" },
                new string[] { lastCall.Contact.Id, lastCall.Contact.FirstName, lastCall.Contact.LastName, lastCall.Contact.Company, lastCall.Contact.JobTitle, lastCall.Contact.Email, lastCall.Contact.Phone.Number });
            phone.Type("hangup");
            CallHandlingTests.WaitFor(() => lastCall.Ended);
            // An account is looked up directly, without a call; its Address joins street, city and
            // country with newlines.
            Contact account = plugin.GetContactInformation("01908640404");
            Assert.Equal(new string[] { "Bletchley Park", "Sherwood Drive\nMilton Keynes\nUnited Kingdom" }, new string[] { account.Company, account.Address });
            Assert.Equal("Compilers Inc.", plugin.GetContactInformation("0301234567").Company);
        }

        /// <summary>
        /// Hedy's number is also Konrad's but for its prefix: the exact pass finds the lead before
        /// the like-criteria pass could find the contact, which it does for another prefix. A
        /// number no longer than the compared digits gets no like-criteria pass.
        /// </summary>
        [Fact]
        public void LikeCriteriaPassComesAfterTheExactOne()
        {
            // +49407654321 is found by the exact pass. 0047654321 shares only the trailing digits
            // 7654321, so only the like pass finds a record for it. 7654321 on its own gets no
            // like pass and gives null.
            Assert.Equal("Lamarr", plugin.GetContactInformation("+49407654321").LastName);
            Assert.Equal("Zuse", plugin.GetContactInformation("0047654321").LastName);
            Assert.Null(plugin.GetContactInformation("7654321"));
        }

        /// <summary>
        /// A lead's telephone3 is an office number, as a contact's is.
        /// </summary>
        [Fact]
        public void PhoneTypesFollowTheAttributeThatHoldsTheNumber()
        {
            // The two arrays pair up by position, so a number and its expected type must be added
            // or removed together.
            string[] numbers = { "+33612345678", "+33612345600", "+447700900123", "+49301234599", "+49407654321", "+441908640405" };
            Assert.Equal(new PhoneTypes[] { PhoneTypes.Home, PhoneTypes.Office, PhoneTypes.Mobile, PhoneTypes.Office, PhoneTypes.Mobile, PhoneTypes.Office },
                numbers.Select(number => plugin.GetContactInformation(number).Phone.Type).ToArray());
        }

        /// <summary>
        /// Mono's shell can't open a web page here, so the request ends in its "file not found"
        /// after the URL is logged. On-premise pages are under the organization's name.
        /// </summary>
        [Fact]
        public void ShowRecordAsksTheShellForThePageOfTheRecord()
        {
            // The URL is not returned to the caller, so it is read from the end of the plug-in's
            // log under the application-data folder.
            string log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BRIVOLIA CRM Integration", "Microsoft Dynamics CRM.log");
            // The lead found by this number is Grace's; on-premise, the URL puts the organization
            // before sfa/leads.
            Assert.Throws<System.ComponentModel.Win32Exception>(() => plugin.ShowContactRecord(plugin.GetContactInformation("+49301234567")));
            Assert.EndsWith("Opening record using URL http://127.0.0.1:47310/Brivolia/sfa/leads/edit.aspx?id={" + Grace + "}", readLog(log).TrimEnd());
            // Once Internet-facing is set, the organization segment drops out of the URL, and a
            // contact's page is under sfa/conts.
            configurationManager.SetValue(Section, "IsInternetFacing", "True");
            plugin.ReloadConfiguration();
            Assert.Throws<System.ComponentModel.Win32Exception>(() => plugin.ShowContactRecord(plugin.GetContactInformation("+441908640199")));
            Assert.EndsWith("Opening record using URL http://127.0.0.1:47310/sfa/conts/edit.aspx?id={" + Alan + "}", readLog(log).TrimEnd());
        }

        [Fact]
        public void NewContactGetsItsFieldsAndTheAccountOfItsCompany()
        {
            // Company is given by name only. The plug-in links the new contact to the existing
            // account, as the parentcustomerid in the stored record shows.
            plugin.CreateContactRecord(new Contact("", "Charles", "Babbage", "Bletchley Park", "Inventor", "cb@example.com", "1 Dorset St", new Phone("0612000011", PhoneTypes.Mobile), ""));
            // The Mobile phone type puts the number into mobilephone.
            Assert.NotNull(find("//contact[@firstname='Charles' and @lastname='Babbage' and @jobtitle='Inventor' and @emailaddress1='cb@example.com' and @address1_line1='1 Dorset St' and @mobilephone='0612000011' and @parentcustomerid='a0000000-0000-0000-0000-000000000001' and @parentcustomeridtype='account']"));
            // Looking up the new number at once returns the account's name as Company.
            Assert.Equal("Bletchley Park", plugin.GetContactInformation("0612000011").Company);
        }

        [Fact]
        public void EndedCallsAreStoredAsPhoneCallsRegardingTheRecord()
        {
            // The constructor's settings store no calls, so storing is turned on directly on the
            // plug-in.
            plugin.HasToStoreCallInformation = true;
            phone.Type("ring 01908640199");
            CallHandlingTests.WaitFor(() => lastCall != null);
            phone.Type("answer");
            CallHandlingTests.WaitFor(() => lastCall.Answered);
            phone.Type("hangup");
            // Storing follows the hangup asynchronously, so the test waits for the record to
            // appear instead of waiting for the call to end.
            CallHandlingTests.WaitFor(() => find("//phonecall[@regardingobjectid='" + Alan + "']") != null);
            XmlNode call = find("//phonecall[@regardingobjectid='" + Alan + "']");
            // The fields are joined with slashes so one assert covers them all. An inbound call
            // gets directioncode false and a subject built from name, company and number.
            Assert.Equal("contact/false/+441908640199/Inbound call from Alan Turing (Bletchley Park), +441908640199", string.Join("/", new string[] { "regardingobjectidtype", "directioncode", "phonenumber", "subject" }.Select(field => call.Attributes[field].Value)));

            phone.Type("dial +49301234567");
            // Waiting on CallType makes sure lastCall is the new outbound call before the hangup.
            CallHandlingTests.WaitFor(() => lastCall.CallType == CallTypes.Outbound);
            phone.Type("hangup");
            CallHandlingTests.WaitFor(() => find("//phonecall[@regardingobjectid='" + Grace + "']") != null);
            // The outbound call to the lead is stored with regarding type lead and directioncode
            // true.
            Assert.Equal("lead/true", string.Join("/", new string[] { "regardingobjectidtype", "directioncode" }.Select(field => find("//phonecall[@regardingobjectid='" + Grace + "']").Attributes[field].Value)));
        }

        [Fact]
        public void ClickToDialRequestIsDialedByThePhone()
        {
            withClickToDial(() =>
            {
                // The number dialed follows phone_type. This lead's telephone3 is +49301234599,
                // not the +49301234567 that other tests use to find it.
                OutboundCallListenerTests.browse("GET /?type=lead&id=" + Grace + "&phone_type=telephone3 HTTP/1.1\r\n\r\n");
                CallHandlingTests.WaitFor(() => lastCall != null);
                Assert.Equal("+49301234599", lastCall.Number);
                Assert.Equal(CallTypes.Outbound, lastCall.CallType);
                phone.Type("hangup");
                CallHandlingTests.WaitFor(() => lastCall.Ended);
            });
        }

        /// <summary>
        /// The organization Analytical holds no records; the Internet-facing login reaches
        /// Brivolia's with a ticket.
        /// </summary>
        [Fact]
        public void StopAfterListenerDropEndsTheReconnects()
        {
            // The shared routine is pointed at this plug-in's log file.
            stopAfterListenerDropEndsTheReconnects("Microsoft Dynamics CRM.log");
        }

        [Fact]
        public void SavedSettingsAreUsedAtTheNextLogin()
        {
            // ActTests.Configure edits and saves the settings control. Analytical holds no
            // records, so the null lookup that follows shows the saved organization is the one in
            // use.
            ActTests.Configure(plugin, control => control.Controls.Find("txtOrganization", true)[0].Text = "Analytical");
            Assert.Null(plugin.GetContactInformation("+441908640199"));
            ActTests.Configure(plugin, control =>
            {
                control.Controls.Find("txtOrganization", true)[0].Text = "Brivolia";
                ((CheckBox)control.Controls.Find("chkIsInternetFacing", true)[0]).Checked = true;
            });
            // The checkbox is persisted as the string "True".
            Assert.Equal("True", configurationManager.GetValue(Section, "IsInternetFacing", ""));
            Assert.Equal("Turing", plugin.GetContactInformation("+441908640199").LastName);
            // The ticket request in the output shows that the saved Internet-facing flag changed
            // the login path.
            OutlookTests.WaitForOutput(output, "SPLA RetrieveCrmTicketRequest BRIVOLIA\\ada Brivolia");
        }
    }
}
