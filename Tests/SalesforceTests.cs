/*
 * Runs the Salesforce plug-in against a local server process that answers its web service calls
 * and keeps its records in an XML file. The tests check lookups across contacts, leads and
 * accounts, record display, contact and account creation, call tasks, click-to-dial fields and
 * requests, and saved settings. For each test the base class starts that process on port 47290
 * with the settings and password given here, builds the plug-in through createPlugin and starts it
 * with the call manager, and its Dispose ends them again. createPlugin first points the web
 * service URL at that port and changes threading settings, so that answers are not held back by a
 * window's context. Tests drive the phone fixture, read the data file through find and data, and
 * change settings through ActTests.Configure.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace SOLLAVEX.CRM.Tests
{
    /// <summary>
    /// The Salesforce plug-in with the Salesforce stand-in (see StandInPluginTests).
    /// </summary>
    [Collection("Phone")]
    public class SalesforceTests : StandInPluginTests
    {
        /// <summary>
        /// Names the plug-in's part of the settings file, both for the base's writes and for checks
        /// of saved values.
        /// </summary>
        private const string Section = "Salesforce Plug-in";
        /// <summary>
        /// Record ids from the data file, compared with what lookups and tasks return.
        /// </summary>
        private const string Alan = "003000000000001AAA";
        private const string BletchleyPark = "001000000000001AAA";

        /// <summary>
        /// Keys and values in pairs, with contacts, leads and accounts all looked up; the base
        /// stores the password encrypted.
        /// </summary>
        public SalesforceTests(PhoneFixture phone)
            : base(phone, "Salesforce", 47290, Section, new string[] { "UserName", "ada@example.com", "SecurityToken", "TOKEN42", "HasToCreateCustomFields", "True", "MaxCompareLength", "7", "LikeCriteriaLength", "4", "LookupContacts", "True", "LookupLeads", "True", "LookupAccounts", "True" },
                "secret", createPlugin)
        {
        }

        private static IPlugin createPlugin()
        {
            // The plug-in is called from threads without a message loop, as the main program's call
            // notifications are; a window's context here would hold the web services' answers.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            // Also clears the context of the current thread, because AutoInstall only controls
            // whether new controls install one.
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            // The web service URLs that the main program's configuration file points at the stand-in.
            ApplicationSettingsBase urls = (ApplicationSettingsBase)typeof(SalesforcePlugin).Assembly.GetType("SOLLAVEX.CRM.Properties.Settings").GetProperty("Default").GetValue(null, null);
            // Same port as the one passed to the base, so the plug-in reaches the process started
            // there.
            urls["Salesforce_com_Plugin_WebReference_SforceService"] = "http://127.0.0.1:47290/services/Soap/c/15.0";
            // Raises the limit on connections per host, so requests that overlap are not queued
            // behind one another.
            System.Net.ServicePointManager.DefaultConnectionLimit = 20;
            // Web service answers are handled on pool threads that query again and wait; the tests
            // leave the pool busier than the main program does.
            System.Threading.ThreadPool.SetMinThreads(32, 32);
            // The base waits for the server to print "Listening" before it starts this plug-in.
            return new SalesforcePlugin();
        }

        /// <summary>
        /// Two other contacts end in the same four digits and come first, so Alan is on the
        /// second page of the query.
        /// </summary>
        [Fact]
        public void RungCallShowsTheContactLeadOrAccountWithThatNumber()
        {
            phone.Type("ring 02015550199");
            CallHandlingTests.WaitFor(() => lastCall != null);
            Assert.Equal(new string[] { Alan, "Alan", "Turing", "Bletchley Park", "(0201) 555-0199" }, new string[] { lastCall.Contact.Id, lastCall.Contact.FirstName, lastCall.Contact.LastName, lastCall.Contact.Company, lastCall.Contact.Phone.Number });
            phone.Type("hangup");
            CallHandlingTests.WaitFor(() => lastCall.Ended);
            // Locked as WaitForOutput locks it; a queryMore line shows the second page was asked
            // for.
            lock (output)
                Assert.Contains(output, line => line != null && line.StartsWith("queryMore "));
            // The same lookup also finds a lead and an account, and a text that is not a number
            // gives a skype: number.
            Assert.Equal("Hopper", plugin.GetContactInformation("+49301234567").LastName);
            Assert.Equal(BletchleyPark, plugin.GetContactInformation("+442015550100").Id);
            Assert.Equal("skype:ada.lovelace", plugin.GetContactInformation("ada.lovelace").Phone.Number);
            // A converted lead is no longer looked up.
            Assert.Null(plugin.GetContactInformation("0407654321"));
        }

        /// <summary>
        /// The record is found again by its id; Mono's shell then can't open a web page here, so
        /// the page request ends in its "file not found".
        /// </summary>
        [Fact]
        public void ShowRecordFindsTheRecordAndAsksTheShellForItsPage()
        {
            // An id that the server does not hold gives the localized not-found error.
            ApplicationException notFound = Assert.Throws<ApplicationException>(() => plugin.ShowContactRecord(new Contact("003000000000099AAA", "", "", "", "", "", "", new Phone("0612000099", PhoneTypes.Other), "")));
            Assert.Equal(LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.Error.ContactNotFound"), notFound.Message);
            Assert.Throws<System.ComponentModel.Win32Exception>(() => plugin.ShowContactRecord(plugin.GetContactInformation("02015550199")));
        }

        [Fact]
        public void NewContactGetsTheAccountOfItsCompanyOrANewOne()
        {
            // Babbage's company has no account yet; Johnson's company is the existing Bletchley
            // Park account.
            plugin.CreateContactRecord(new Contact("", "Charles", "Babbage", "Difference Co", "Inventor", "cb@example.com", "1 Dorset St", new Phone("0612000011", PhoneTypes.Mobile), ""));
            plugin.CreateContactRecord(new Contact("", "Katherine", "Johnson", "Bletchley Park", "", "", "", new Phone("0612000022", PhoneTypes.Business), ""));
            string account = find("/Salesforce/Account[@Name='Difference Co']").Attributes["Id"].Value;
            // A new account was made for Babbage, and the mobile number is stored as MobilePhone.
            Assert.NotNull(find("/Salesforce/Contact[@LastName='Babbage' and @FirstName='Charles' and @Title='Inventor' and @Email='cb@example.com' and @MailingStreet='1 Dorset St' and @MobilePhone='0612000011' and @AccountId='" + account + "']"));
            // Johnson is linked to the existing account with the business number as Phone, and
            // Single below proves no second account with that name was made.
            Assert.NotNull(find("/Salesforce/Contact[@LastName='Johnson' and @Phone='0612000022' and @AccountId='" + BletchleyPark + "']"));
            Assert.Single(data().SelectNodes("/Salesforce/Account[@Name='Bletchley Park']").Cast<XmlNode>());
        }

        /// <summary>
        /// Quotes and backslashes in a value stay inside the SOQL text, so the company is found
        /// again by its name.
        /// </summary>
        [Fact]
        public void CompanyNameWithQuoteAndBackslashIsFoundAgain()
        {
            plugin.CreateContactRecord(new Contact("", "Tim", "O'Reilly", @"O'Reilly \ Sons", "", "", "", new Phone("0612000033", PhoneTypes.Home), ""));
            plugin.CreateContactRecord(new Contact("", "Dale", "Dougherty", @"O'Reilly \ Sons", "", "", "", new Phone("0612000044", PhoneTypes.Other), ""));
            // A single account means the second contact found the first one's account by its name;
            // the XPath uses double quotes because the name holds a single quote.
            Assert.Single(data().SelectNodes("/Salesforce/Account[@Name=\"O'Reilly \\ Sons\"]").Cast<XmlNode>());
            Assert.NotNull(find("/Salesforce/Contact[@LastName='Dougherty' and @OtherPhone='0612000044']"));
        }

        [Fact]
        public void EndedCallsAreStoredAsTasksOfTheRecord()
        {
            // Only this test's plug-in is changed, since the base builds a new one for each test.
            plugin.HasToStoreCallInformation = true;
            phone.Type("ring 02015550199");
            CallHandlingTests.WaitFor(() => lastCall != null);
            phone.Type("answer");
            CallHandlingTests.WaitFor(() => lastCall.Answered);
            phone.Type("hangup");
            CallHandlingTests.WaitFor(() => find("/Salesforce/Task[@WhoId='" + Alan + "']") != null);
            XmlNode task = find("/Salesforce/Task[@WhoId='" + Alan + "']");
            // Type, status and subject are joined into one string, so a failure shows all three.
            Assert.Equal("Inbound/Completed/Inbound call from Alan Turing (Bletchley Park), (0201) 555-0199", task.Attributes["CallType"].Value + "/" + task.Attributes["Status"].Value + "/" + task.Attributes["Subject"].Value);

            // An outbound call to the account's number, hung up without an answer, is stored
            // against the account through WhatId.
            phone.Type("dial +442015550100");
            CallHandlingTests.WaitFor(() => lastCall.CallType == CallTypes.Outbound);
            phone.Type("hangup");
            CallHandlingTests.WaitFor(() => find("/Salesforce/Task[@WhatId='" + BletchleyPark + "']") != null);
            Assert.Equal("Outbound", find("/Salesforce/Task[@WhatId='" + BletchleyPark + "']/@CallType").Value);
            Assert.StartsWith("Not answered outbound call to", find("/Salesforce/Task[@WhatId='" + BletchleyPark + "']/@Subject").Value);
        }

        [Fact]
        public void ClickToDialFieldsAreCreatedThenUpdated()
        {
            // Polls until 11 fields exist, because their creation need not be done when the
            // constructor returns.
            CallHandlingTests.WaitFor(() => data().SelectNodes("/Salesforce/CustomField").Count == 11);
            Assert.Contains("http://localhost:47280/SalesforceAPI.aspx?UserAccount=\"& $User.Username &\"&Destination=\"&Fax&\"&LeadId=\"&Id", find("/Salesforce/CustomField[@fullName='Lead.Call_via_BRIVOLIA_Fax__c']/@formula").Value);
            Assert.Equal("Text", find("/Salesforce/CustomField[@fullName='Account.Call_via_BRIVOLIA_Phone__c']/@type").Value);
            // Reloading finds the fields already there and sends an update, which the process
            // prints.
            plugin.ReloadConfiguration();
            OutlookTests.WaitForOutput(output, "metadata update Account.Call_via_BRIVOLIA_Phone__c");
        }

        [Fact]
        public void ClickToDialRequestIsDialedByThePhone()
        {
            withClickToDial(() =>
            {
                // Sent as a browser would follow the field's link; %20 decodes to the space in
                // "030 1234567".
                OutboundCallListenerTests.browse("GET /SalesforceAPI.aspx?UserAccount=ada@example.com&Destination=030%201234567&LeadId=00Q000000000001AAA HTTP/1.1\r\n\r\n");
                CallHandlingTests.WaitFor(() => lastCall != null);
                Assert.Equal("030 1234567", lastCall.Number);
                Assert.Equal(CallTypes.Outbound, lastCall.CallType);
                phone.Type("hangup");
                CallHandlingTests.WaitFor(() => lastCall.Ended);
            });
        }

        /// <summary>
        /// The browser's icon request is let be; a request without three parameters, or without a
        /// destination, is reported.
        /// </summary>
        [Fact]
        public void MalformedClickToDialRequestsAreReported()
        {
            withClickToDial(() =>
            {
                // Requests are paired by position with error keys, and null means the request must
                // not be reported.
                string[] requests = { "GET /favicon.ico HTTP/1.1", "GET /SalesforceAPI.aspx?Destination=0301234567&LeadId=00Q000000000001AAA HTTP/1.1", "GET /SalesforceAPI.aspx?UserAccount=ada@example.com&Destination=&LeadId=00Q000000000001AAA HTTP/1.1" };
                string[] errors = { null, "SalesforcePlugin.Error.InvalidRequestFormat", "SalesforcePlugin.Error.DestinationIsEmpty" };
                browseAndCloseErrors("Salesforce.log", requests, errors.Select(error => error == null ? null : LocalizedResourceManager.GetString("Salesforce Plugin", error)).ToArray());
                // None of these requests may start a call.
                Assert.Null(lastCall);
            });
        }

        [Fact]
        public void SavedSettingsAreUsedAtTheNextLogin()
        {
            // The saved False turns off lead lookups, so the lead's number is no longer found.
            configure(control => ((CheckBox)control.Controls.Find("chkLookupLeads", true)[0]).Checked = false);
            Assert.Equal("False", configurationManager.GetValue(Section, "LookupLeads", ""));
            Assert.Null(plugin.GetContactInformation("+49301234567"));
            // A wrong token makes the new login fail, so the change throws; the next change puts
            // back the right token and lookups work again.
            Assert.ThrowsAny<Exception>(() => configure(control => control.Controls.Find("txtSecurityToken", true)[0].Text = "OLDTOKEN"));
            configure(control => control.Controls.Find("txtSecurityToken", true)[0].Text = "TOKEN42");
            Assert.Equal("Turing", plugin.GetContactInformation("02015550199").LastName);
        }

        [Fact]
        public void StopAfterListenerDropEndsTheReconnects()
        {
            // Reads the Salesforce log to see that no reconnect follows the stop.
            stopAfterListenerDropEndsTheReconnects("Salesforce.log");
        }

        [Fact]
        public void WrongPasswordGivesTheStartingError()
        {
            // Stored encrypted in the place the plug-in reads its password from.
            configurationManager.SetCryptedValue(Section, "Password", "wrong");
            ApplicationException exception = Assert.Throws<ApplicationException>(() => plugin.Start());
            // The {0} slot is removed from the localized text, so any detail may follow it.
            Assert.StartsWith(LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforcePlugin.Error.Starting").Replace("{0}", ""), exception.Message);
        }

        private void configure(Action<Control> change)
        {
            ActTests.Configure(plugin, change);
        }
    }
}
