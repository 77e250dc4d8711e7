/*
 * Writes a new XML account store into the bin folder before each test, then writes the GoogleApps
 * settings and the crypted password. It then starts a GoogleAppsPlugin and a CallManager whose
 * handler keeps the latest changed call in lastCall. Tests ring and dial through the shared phone
 * fixture, or call the plug-in directly, and read the store file back by XPath to see what the
 * plug-in found or wrote. The 1000 filler contacts come before the ones in use, so the rung-call
 * test shows a contact found beyond the first page. Dispose stops the call manager before the
 * plug-in, the reverse of startup.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace SOLLAVEX.CRM.Tests
{
    /// <summary>
    /// Each test gets a fresh Google account store, 1000 other contacts before those it uses, and a
    /// Google Contacts plug-in as the main program holds it, logged on to that account.
    /// </summary>
    [Collection("Phone")]
    public class GoogleTests : IDisposable
    {
        private const string Section = "GoogleApps Plug-in";
        /// <summary>
        /// Every relation in the store starts with this prefix; comparing against Rel plus a suffix
        /// checks which relation the plug-in chose.
        /// </summary>
        private const string Rel = "http://schemas.google.com/g/2005#";

        private readonly PhoneFixture phone;
        /// <summary>
        /// This manager uses the constructor that takes only a file name, with no folder. The
        /// plug-in, built without arguments, has to read these same settings for the tests to pass.
        /// </summary>
        private readonly ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        private readonly CallManager callManager = new CallManager();
        /// <summary>
        /// The plug-in reads and writes this file; find reloads it on every call.
        /// </summary>
        private readonly string store = Path.Combine(OutlookTests.BinFolder, "GData.xml");
        private readonly GoogleAppsPlugin plugin;
        /// <summary>
        /// Set by the OnCallChanged handler as calls change and polled by the tests through
        /// WaitFor.
        /// </summary>
        private Call lastCall;

        public GoogleTests(PhoneFixture phone)
        {
            this.phone = phone;
            // The account's user and password match the Email and crypted Password settings
            // written below; the wrong-password test breaks that match on purpose.
            StringBuilder contacts = new StringBuilder("<Account User='ada@example.com' Password='secret'>");
            // Filler ids run f0 to f999, each with a number of 0999 plus six digits: i = 7 gives
            // FamilyName 7 and 0999000007. Their last seven digits fall between 9000000 and
            // 9000999, which none of the looked-up numbers share.
            for (int i = 0; i < 1000; i++)
                contacts.AppendFormat("<Contact Id='f{0}'><Name GivenName='Other' FamilyName='{0}' /><PhoneNumber Value='0999{0:000000}' /></Contact>", i);
            // c-alan carries a Photo and one number for each rel the phone-type test checks, plus
            // a last number with no Rel at all.
            contacts.Append("<Contact Id='c-alan' Photo='iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAEklEQVR4nGNgGAWjYBSMAggAAAQQAAFVN1rQAAAAAElFTkSuQmCC'><Name GivenName='Alan' FamilyName='Turing' /><Organization Name='Bletchley Park' Title='Mathematician' />"
                + "<EMail Address='alan@example.com' /><StructuredPostalAddress FormattedAddress='Sherwood Drive' />"
                + "<PhoneNumber Value='(0201) 555-0199' Rel='" + Rel + "work' /><PhoneNumber Value='07700 900123' Rel='" + Rel + "mobile' />"
                + "<PhoneNumber Value='0201 555 0100' Rel='" + Rel + "home_fax' /><PhoneNumber Value='0201 555 0101' Rel='" + Rel + "work_fax' />"
                + "<PhoneNumber Value='0201 555 0102' Rel='" + Rel + "pager' /><PhoneNumber Value='0201 555 0103' /></Contact>");
            // c-grace has no Organization, a home number, and a skype: entry containing an
            // apostrophe, which the Skype-name lookup finds from "O'Hopper" despite the different
            // case.
            contacts.Append("<Contact Id='c-grace'><Name GivenName='Grace' FamilyName='Hopper' /><PhoneNumber Value='030 1234567' Rel='" + Rel + "home' />"
                + "<PhoneNumber Value=\"skype:o'hopper\" Rel='" + Rel + "other' /></Contact></Account>");
            File.WriteAllText(store, contacts.ToString());
            // Key/value pairs. MaxCompareLength 7 is the number of trailing digits compared when
            // numbers are matched.
            string[] settings = { "Email", "ada@example.com", "ConnectionTimeout", "30", "MaxCompareLength", "7", "UseDefaultBrowser", "T", "CustomBrowser", "" };
            // Stepping by two walks the pairs, so the array must keep an even length.
            for (int i = 0; i < settings.Length; i += 2)
                configurationManager.SetValue(Section, settings[i], settings[i + 1]);
            // The password goes through SetCryptedValue, so the plug-in has to read it back
            // decrypted to log in.
            configurationManager.SetCryptedValue(Section, "Password", "secret");

            plugin = new GoogleAppsPlugin();
            // The plug-in logs in before it becomes the active plug-in. The handler is attached
            // before callManager.Start, so no call change is missed.
            plugin.Start();
            callManager.ActivePlugin = plugin;
            callManager.OnCallChanged += delegate(Call call) { lastCall = call; };
            callManager.Start();
        }

        public void Dispose()
        {
            callManager.Stop();
            plugin.Stop();
        }

        [Fact]
        public void RungCallShowsTheContactBeyondTheFirstPage()
        {
            // The rung digits match the stored formatted number (0201) 555-0199 through their last
            // seven digits.
            phone.Type("ring 02015550199");
            CallHandlingTests.WaitFor(() => lastCall != null);
            Assert.Equal("gdata:contacts/ada@example.com/base/c-alan", lastCall.Contact.Id);
            Assert.Equal(new string[] { "Alan", "Turing", "Bletchley Park", "Mathematician", "alan@example.com", "Sherwood Drive" },
                new string[] { lastCall.Contact.FirstName, lastCall.Contact.LastName, lastCall.Contact.Company, lastCall.Contact.JobTitle, lastCall.Contact.Email, lastCall.Contact.Address });
            // Phone.Number keeps the stored formatting, not the digits that rang.
            Assert.Equal("(0201) 555-0199", lastCall.Contact.Phone.Number);
            // The photo comes back as a JPEG in Base64.
            Assert.StartsWith("/9j/", lastCall.Contact.Picture);
            phone.Type("hangup");
            CallHandlingTests.WaitFor(() => lastCall.Ended);
        }

        [Fact]
        public void ShowRecordOpensTheContactPageWithTheChosenBrowser()
        {
            // This shell script serves as the custom browser. It writes its first argument, the
            // URL, into a file beside itself whose name is the script path plus .url.
            string browser = Path.Combine(Path.GetTempPath(), "brivolia-tests", Guid.NewGuid().ToString("N") + ".sh");
            File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > \"$0.url\"\n");
            // The script can only be launched once it is executable; WaitForExit makes sure chmod
            // has finished.
            Process.Start("chmod", "+x " + browser).WaitForExit();
            // With the default browser turned off and the path still empty, showing a record
            // throws the empty-browser error.
            configure(control => ((CheckBox)control.Controls.Find("chkUseDefaultBrowser", true)[0]).Checked = false);
            ApplicationException exception = Assert.Throws<ApplicationException>(() => plugin.ShowContactRecord(plugin.GetContactInformation("+49301234567")));
            Assert.Equal(LocalizedResourceManager.GetString("GoogleApps Plugin", "GoogleAppsSession.Error.CustomBrowserIsEmpty"), exception.Message);

            configure(control => control.Controls.Find("txtCustomBrowser", true)[0].Text = browser);
            plugin.ShowContactRecord(plugin.GetContactInformation("+49301234567"));
            // The script runs in its own process. Waiting for the trailing newline that echo
            // writes keeps the test from reading a half-written file.
            CallHandlingTests.WaitFor(() => File.Exists(browser + ".url") && File.ReadAllText(browser + ".url").EndsWith("\n"));
            // The URL is the contact page base followed by the contact's id in the store.
            Assert.Equal(Constants.DefaultOpenContactBaseUrl + "c-grace\n", File.ReadAllText(browser + ".url"));
        }

        [Fact]
        public void NewContactGetsItsFieldsWithTheRelOfItsPhoneType()
        {
            // A Home phone type gives the email, phone and address the home relation, while the
            // organization gets work.
            plugin.CreateContactRecord(new Contact("", "Charles", "Babbage", "Difference Co", "Inventor", "cb@example.com", "1 Dorset St", new Phone("0612000011", PhoneTypes.Home), ""));
            // The created contact is found by its name parts, including the FullName the plug-in
            // composes from first and last name.
            XmlNode created = find("/Account/Contact[Name/@FullName='Charles Babbage' and Name/@GivenName='Charles' and Name/@FamilyName='Babbage']");
            Assert.Equal("Difference Co/Inventor/" + Rel + "work", string.Join("/", attributes(created, "Organization", "Name", "Title", "Rel")));
            Assert.Equal("cb@example.com/" + Rel + "home", string.Join("/", attributes(created, "EMail", "Address", "Rel")));
            Assert.Equal("0612000011/" + Rel + "home", string.Join("/", attributes(created, "PhoneNumber", "Value", "Rel")));
            Assert.Equal("1 Dorset St/" + Rel + "home", string.Join("/", attributes(created, "StructuredPostalAddress", "FormattedAddress", "Rel")));

            // With empty company, email and address, those elements are left out entirely, not
            // written empty.
            plugin.CreateContactRecord(new Contact("", "", "Reception", "", "", "", "", new Phone("0612000022", PhoneTypes.Mobile), ""));
            XmlNode reception = find("/Account/Contact[Name/@FamilyName='Reception']");
            Assert.Null(reception.SelectSingleNode("Organization|EMail|StructuredPostalAddress"));
            Assert.Equal(Rel + "mobile", attributes(reception, "PhoneNumber", "Rel")[0]);
        }

        [Fact]
        public void EndedCallsAddALineToTheContactsNotes()
        {
            // Storing is turned on directly on the plug-in, not through the settings.
            plugin.HasToStoreCallInformation = true;
            phone.Type("ring +49301234567");
            CallHandlingTests.WaitFor(() => lastCall != null);
            phone.Type("answer");
            CallHandlingTests.WaitFor(() => lastCall.Answered);
            phone.Type("hangup");
            // The Content attribute only appears once the first note has been written.
            CallHandlingTests.WaitFor(() => find("/Account/Contact[@Id='c-grace']/@Content") != null);
            phone.Type("dial 0301234567");
            CallHandlingTests.WaitFor(() => lastCall.CallType == CallTypes.Outbound);
            phone.Type("hangup");
            // The second call's note is appended after a newline, so finding the separator means
            // both notes are stored.
            CallHandlingTests.WaitFor(() => find("/Account/Contact[@Id='c-grace']/@Content").Value.Contains(Environment.NewLine));
            string[] notes = find("/Account/Contact[@Id='c-grace']/@Content").Value.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            // The parentheses are empty because c-grace has no Organization. The number shown is
            // the stored one, and the time follows "at".
            Assert.StartsWith("Inbound call from Grace Hopper (), 030 1234567, at ", notes[0]);
            // The dialed call was hung up without being answered, so its note is marked not
            // answered.
            Assert.StartsWith("Not answered outbound call to Grace Hopper (), 030 1234567, at ", notes[1]);

            // An unknown number must leave the store untouched. Split yields one more part than
            // the number of not-found lines, so a log holding two such lines gives 3, and any
            // growth means a new line was logged.
            string before = File.ReadAllText(store);
            string log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BRIVOLIA CRM Integration", "GoogleApps.log");
            Func<int> logged = () => File.Exists(log) ? File.ReadAllText(log).Split(new string[] { "'0612999999' could not be found" }, StringSplitOptions.None).Length : 0;
            int loggedBefore = logged();
            phone.Type("ring 0612999999");
            CallHandlingTests.WaitFor(() => lastCall.Number == "0612999999");
            phone.Type("hangup");
            CallHandlingTests.WaitFor(() => logged() > loggedBefore);
            Assert.Equal(before, File.ReadAllText(store));
        }

        [Fact]
        public void SavedAccountIsUsedAtTheNextLogin()
        {
            // Saving a wrong password throws, yet the password is still stored, as the next line
            // shows.
            Assert.ThrowsAny<Exception>(() => configure(control => control.Controls.Find("txtPassword", true)[0].Text = "wrong"));
            Assert.Equal("wrong", configurationManager.GetCryptedValue(Section, "Password", ""));
            // Saving again with the right password and a timeout of 5 logs in again and persists
            // ConnectionTimeout as the string "5".
            configure(control =>
            {
                control.Controls.Find("txtPassword", true)[0].Text = "secret";
                ((NumericUpDown)control.Controls.Find("txtConnectionTimeout", true)[0]).Value = 5;
            });
            Assert.Equal("Grace", plugin.GetContactInformation("+49301234567").FirstName);
            Assert.Equal("5", configurationManager.GetValue(Section, "ConnectionTimeout", ""));
            // As when a call that rang before the main window switched plug-ins is looked up again.
            plugin.Stop();
            // The lookup still answers after Stop.
            Assert.Equal("Grace", plugin.GetContactInformation("+49301234567").FirstName);
        }

        [Fact]
        public void WrongPasswordGivesTheStartingError()
        {
            configurationManager.SetCryptedValue(Section, "Password", "wrong");
            ApplicationException exception = Assert.Throws<ApplicationException>(() => plugin.Start());
            // The starting error is a format string holding {0}; removing the placeholder leaves
            // the fixed part the message must begin with.
            Assert.StartsWith(LocalizedResourceManager.GetString("GoogleApps Plugin", "GoogleAppsPlugin.Error.Starting").Replace("{0}", ""), exception.Message);
        }

        /// <summary>
        /// A number matches a stored one as its Skype name, or by the stored one's last
        /// MaxCompareLength digits; one no longer than that must be the whole stored number.
        /// </summary>
        [Fact]
        public void NumberMatchesBySkypeNameOrTrailingDigits()
        {
            // +49301234567 and 0301234567 both end in 1234567, like the stored 030 1234567.
            // 1234567 alone has only seven digits, so it must equal the whole stored number, and
            // it does not. With a length of 10, +49301234567 compares 9301234567 with 0301234567
            // and fails.
            Assert.Equal("skype:o'hopper", plugin.GetContactInformation("O'Hopper").Phone.Number);
            Assert.Equal("Grace", plugin.GetContactInformation("+49301234567").FirstName);
            Assert.Null(plugin.GetContactInformation("1234567"));
            Assert.Equal("Grace", plugin.GetContactInformation("0301234567").FirstName);
            configure(control => ((NumericUpDown)control.Controls.Find("txtMaxCompareLength", true)[0]).Value = 10);
            Assert.Null(plugin.GetContactInformation("+49301234567"));
        }

        [Fact]
        public void PhoneTypeFollowsTheRelOfTheMatchedNumber()
        {
            // Paired by position: the rels work, mobile, home_fax, work_fax, pager, none and home
            // map to Office, Mobile, Home, Office, Office, Other and Home.
            string[] numbers = { "02015550199", "07700900123", "02015550100", "02015550101", "02015550102", "02015550103", "0301234567" };
            PhoneTypes[] types = { PhoneTypes.Office, PhoneTypes.Mobile, PhoneTypes.Home, PhoneTypes.Office, PhoneTypes.Office, PhoneTypes.Other, PhoneTypes.Home };
            Assert.Equal(types, numbers.Select(number => plugin.GetContactInformation(number).Phone.Type).ToArray());
        }

        private void configure(Action<Control> change)
        {
            // ActTests.Configure applies the change to the plug-in's settings control and saves
            // it, which makes the plug-in log in again.
            ActTests.Configure(plugin, change);
        }

        private XmlNode find(string xpath)
        {
            // The file is loaded anew on each call, so polling through WaitFor sees the plug-in's
            // latest write; SelectSingleNode gives null when nothing matches.
            XmlDocument document = new XmlDocument();
            document.Load(store);
            return document.SelectSingleNode(xpath);
        }

        private static string[] attributes(XmlNode contact, string extension, params string[] names)
        {
            XmlElement element = (XmlElement)contact.SelectSingleNode(extension);
            // XmlElement.GetAttribute returns an empty string for an absent attribute, so a
            // missing Rel reads as "".
            return names.Select(element.GetAttribute).ToArray();
        }
    }
}
