/*
 * Each test starts its own ACT! process with the add-in and a fresh copy of the database, then
 * starts a Sage ACT! plug-in wired to a CallManager. The tests then check lookups, record display,
 * record creation, call histories and the settings dialog. The settings the plug-in reads are
 * written through the same ConfigurationManager, under one section. Results are checked in two
 * places: the lines the ACT! process prints, which are collected in output, and the database XML
 * file, which find reloads on each call. Phone calls come from the shared PhoneFixture process,
 * and calls end with hangup so the phone is idle for the next test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Xunit;

namespace SOLLAVEX.CRM.Tests
{
    /// <summary>
    /// Each test runs the ACT! stand-in with the add-in 003, in a process of its own, logged on to a
    /// fresh copy of its database, and a Sage ACT! plug-in as the main program holds it, set to log
    /// on to the same database.
    /// </summary>
    [Collection("Phone")]
    public class ActTests : IDisposable
    {
        /// <summary>
        /// The settings section the plug-in reads and the tests write.
        /// </summary>
        private const string Section = "SageAct Plug-in";
        /// <summary>
        /// The id of the contact that the test database holds for 0612345678.
        /// </summary>
        private const string Ada = "0a7c0000-0000-4000-8000-000000000001";

        private readonly PhoneFixture phone;
        private readonly ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        private readonly CallManager callManager = new CallManager();
        /// <summary>
        /// A GUID folder per test instance, so each test gets its own copy of the database and sees
        /// only its own changes.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "brivolia-tests", Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Filled from the ACT! process's output thread, so readers lock it.
        /// </summary>
        private readonly List<string> output = new List<string>();
        private readonly Process act;
        private readonly SageActPlugin plugin;
        /// <summary>
        /// Set by the OnCallChanged handler on the call manager's side, and polled by the tests
        /// through WaitFor.
        /// </summary>
        private Call lastCall;

        public ActTests(PhoneFixture phone)
        {
            this.phone = phone;
            // Set before the registry write below, so the registry store lives under the shared
            // test folder. Unlike folder, this path has no GUID.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "brivolia-tests", "registry"));
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BRIVOLIA\CRM", "InstallPath", OutlookTests.BinFolder);
            Directory.CreateDirectory(folder);
            // The database and its pad file are copied, so histories and new contacts written by a
            // test leave the originals in the bin folder as they were.
            File.Copy(Path.Combine(OutlookTests.BinFolder, "Act.xml"), Path.Combine(folder, "Act.xml"));
            File.Copy(Path.Combine(OutlookTests.BinFolder, "Act.pad"), Path.Combine(folder, "Act.pad"));
            // Key/value pairs read two at a time, so the array must keep an even length. A
            // contacts order of 0 with a companies order of -1 searches contacts only, as
            // LookupOrderDecidesBetweenContactAndCompany checks first. A MaxCompareLength of 7
            // compares the last seven digits.
            string[] settings = { "IsLocalLogin", "T", "XmlPADFile", Path.Combine(folder, "Act.pad"), "UserName", "admin", "LookupContactsOrder", "0", "LookupCompaniesOrder", "-1", "MaxCompareLength", "7" };
            for (int i = 0; i < settings.Length; i += 2)
                configurationManager.SetValue(Section, settings[i], settings[i + 1]);
            // The plug-in reads the password encrypted. It must match the "secret" given to the
            // ACT! process below, or Start fails as WrongPasswordGivesTheStartingError shows.
            configurationManager.SetCryptedValue(Section, "Password", "secret");

            // The arguments are the program, the add-in, the pad file, then the user and password.
            // Paths are quoted because the temp folder may contain spaces.
            act = PhoneFixture.StartStandIn(string.Format("\"{0}\" \"{1}\" \"{2}\" admin secret", Path.Combine(OutlookTests.BinFolder, "Act.exe"), Path.Combine(OutlookTests.BinFolder, "003_CRM.dll"), Path.Combine(folder, "Act.pad")), output);
            // Waits until the ACT! process has logged on to the copied database before the plug-in
            // starts and connects to it.
            OutlookTests.WaitForOutput(output, "Logged on");
            plugin = new SageActPlugin();
            plugin.Start();
            callManager.ActivePlugin = plugin;
            // The handler is attached before Start, so the first call the manager reports is not
            // missed.
            callManager.OnCallChanged += delegate(Call call) { lastCall = call; };
            callManager.Start();
        }

        public void Dispose()
        {
            // Teardown runs in the reverse order of setup. The phone fixture outlives this class.
            callManager.Stop();
            plugin.Stop();
            // ShowRecordSaysActIsNotRunningOnceItQuits has already quit ACT!, so quit is typed
            // only while the process is running.
            if (!act.HasExited)
                act.StandardInput.WriteLine("quit");
            // The process gets 10 seconds to exit before it is killed.
            if (!act.WaitForExit(10000))
                act.Kill();
        }

        [Fact]
        public void RungCallShowsTheContactWhoseNumberEndsTheSame()
        {
            // The shared phone process reports the call. The manager then looks the number up
            // through the plug-in and raises OnCallChanged with the found contact.
            phone.Type("ring 0612345678");
            CallHandlingTests.WaitFor(() => lastCall != null);
            Assert.Equal(Ada, lastCall.Contact.Id);
            Assert.Equal("Lovelace", lastCall.Contact.LastName);
            // The address lines come back joined with "\n".
            Assert.Equal("12 Rue de la Paix\nParis\nFrance", lastCall.Contact.Address);
            Assert.Equal(PhoneTypes.Mobile, lastCall.Contact.Phone.Type);
            // Waiting for Ended leaves the shared phone with no call for the next test.
            phone.Type("hangup");
            CallHandlingTests.WaitFor(() => lastCall.Ended);
        }

        [Fact]
        public void ShowRecordMakesActShowTheContactOrTheCompany()
        {
            plugin.ShowContactRecord(plugin.GetContactInformation("0612345678"));
            OutlookTests.WaitForOutput(output, "Show contact " + Ada + ": Ada Lovelace Analytical Engines");
            // The setting is written straight to the file without ReloadConfiguration, and the
            // next lookup already finds the company for a number that no contact has.
            configurationManager.SetValue(Section, "LookupCompaniesOrder", "1");
            plugin.ShowContactRecord(plugin.GetContactInformation("08005550123"));
            OutlookTests.WaitForOutput(output, "Show company 0a7c0000-0000-4000-8000-0000000000c1: Bletchley Park");
        }

        [Fact]
        public void NewContactGetsItsFieldsAndThePhoneInTheFieldOfItsType()
        {
            // An empty id makes a new record. The phone's type picks the field it is written to:
            // Home goes to HOME_PHONE, and Other goes to ALTERNATE_PHONE in the next check.
            plugin.CreateContactRecord(new Contact("", "Charles", "Babbage", "Difference Co", "Inventor", "cb@example.com", "1 Dorset St", new Phone("0612000011", PhoneTypes.Home), ""));
            plugin.CreateContactRecord(new Contact("", "", "Reception", "", "", "", "", new Phone("0612000022", PhoneTypes.Other), ""));
            Assert.NotNull(find("/Database/Contact[@FIRSTNAME='Charles' and @LASTNAME='Babbage' and @COMPANYNAME='Difference Co' and @JOBTITLE='Inventor' and @BUSINESS_EMAIL='cb@example.com' and @BUSINESS_LINE1='1 Dorset St' and @HOME_PHONE='0612000011']"));
            Assert.NotNull(find("/Database/Contact[@LASTNAME='Reception' and @ALTERNATE_PHONE='0612000022']"));
            // The new record is found by its number at once.
            Assert.Equal("Babbage", plugin.GetContactInformation("0612000011").LastName);
        }

        [Fact]
        public void EndedCallsAreStoredAsHistoriesOfTheContact()
        {
            plugin.HasToStoreCallInformation = true;
            phone.Type("ring 0612345678");
            CallHandlingTests.WaitFor(() => lastCall != null);
            phone.Type("answer");
            CallHandlingTests.WaitFor(() => lastCall.Answered);
            phone.Type("hangup");
            // find reloads the file on every poll, so this waits until the ACT! process has
            // written the inbound history under the contact's id.
            CallHandlingTests.WaitFor(() => find("//Contact[@ID='" + Ada + "']/History[@Type='PhoneCallIn']") != null);
            phone.Type("dial 0612345678");
            CallHandlingTests.WaitFor(() => lastCall.CallType == CallTypes.Outbound);
            phone.Type("hangup");
            CallHandlingTests.WaitFor(() => find("//Contact[@ID='" + Ada + "']/History[@Type='PhoneCallOut']") != null);
        }

        [Fact]
        public void SavedDatabaseLoginIsUsedAtTheNextLogin()
        {
            // Index 1 of the login type switches from local login to a database server login. The
            // result is read back as IsLocalLogin "F".
            configure(control =>
            {
                ((ComboBox)control.Controls.Find("comboLoginType", true)[0]).SelectedIndex = 1;
                control.Controls.Find("txtDatabaseServer", true)[0].Text = "localhost";
                control.Controls.Find("txtDatabaseName", true)[0].Text = Path.Combine(folder, "Act.xml");
            });
            Assert.Equal("F", configurationManager.GetValue(Section, "IsLocalLogin", ""));
            // The saved login keeps the encrypted password, and lookups still work through the new
            // login.
            Assert.Equal("secret", configurationManager.GetCryptedValue(Section, "Password", ""));
            Assert.Equal("Ada", plugin.GetContactInformation("0612345678").FirstName);

            // A server that cannot be reached or a wrong password makes Save or
            // ReloadConfiguration throw.
            Assert.ThrowsAny<Exception>(() => configure(control => control.Controls.Find("txtDatabaseServer", true)[0].Text = "crm.example.com"));
            Assert.ThrowsAny<Exception>(() => configure(control => control.Controls.Find("txtPassword", true)[0].Text = "wrong"));
        }

        /// <summary>
        /// The order set in the dialog decides between a contact and a company with the same
        /// number; a table left out is not searched.
        /// </summary>
        [Fact]
        public void LookupOrderDecidesBetweenContactAndCompany()
        {
            Assert.Equal("Alan", plugin.GetContactInformation("02015550199").FirstName);
            // With the companies order at -1, a number that only a company has finds nothing.
            Assert.Null(plugin.GetContactInformation("08005550123"));
            configure(control =>
            {
                ((TabControl)control.Controls.Find("mainTabControl", true)[0]).SelectedIndex = 1;
                ((CheckBox)control.Controls.Find("chkLookupCompanies", true)[0]).Checked = true;
                // The companies entry sits at index 1. Moving it up puts companies first, so the
                // number that both a contact and a company hold now gives the company.
                ListBox order = (ListBox)control.Controls.Find("lookupOrderListBox", true)[0];
                order.SelectedIndex = 1;
                ((Button)control.Controls.Find("moveUpButton", true)[0]).PerformClick();
            });
            Contact company = plugin.GetContactInformation("02015550199");
            // A company comes back with empty first and last names and its address joined with
            // "\n".
            Assert.Equal(new string[] { "", "", "Bletchley Park", "Sherwood Drive\nMilton Keynes\nUnited Kingdom" }, new string[] { company.FirstName, company.LastName, company.Company, company.Address });
            configure(control => ((CheckBox)control.Controls.Find("chkLookupContacts", true)[0]).Checked = false);
            // Unchecking contacts leaves that table out, so a contact-only number finds nothing.
            Assert.Null(plugin.GetContactInformation("0612345678"));
        }

        /// <summary>
        /// Only the last MaxCompareLength digits are compared, and no fewer than 5.
        /// </summary>
        [Fact]
        public void CompareLengthSetsHowManyTrailingDigitsMustMatch()
        {
            // With 7 digits, 7654321 matches a contact whose fax ends the same way. With 9 digits,
            // only the record whose number ends 407654321 matches.
            Assert.Equal("Hedy", plugin.GetContactInformation("+49407654321").FirstName);
            configure(control => control.Controls.Find("txtMaxCompareLength", true)[0].Text = "9");
            Assert.Equal("Grace", plugin.GetContactInformation("+49407654321").FirstName);
            configurationManager.SetValue(Section, "MaxCompareLength", "3");
            // With 3 digits, the last 321 alone would match. With at least 5, 00321 is compared
            // and nothing is found.
            Assert.Null(plugin.GetContactInformation("+49400000321"));
        }

        /// <summary>
        /// Hedy Lamarr's fax and Grace Hopper's business phone end in the same 7 digits: the record
        /// that the caller holds is the one shown and given the history.
        /// </summary>
        [Fact]
        public void RecordSharingTheNumberIsShownAndStoredByItsId()
        {
            Contact grace = new Contact("0a7c0000-0000-4000-8000-000000000004", "Grace", "Hopper", "Compilers Inc.", "", "", "", new Phone("+49407654321", PhoneTypes.Business), "");
            plugin.ShowContactRecord(grace);
            Assert.Contains("Show contact 0a7c0000-0000-4000-8000-000000000004: Grace Hopper", OutlookTests.WaitForOutput(output, "Show contact "));
            // The call is inbound and connected, with a start one minute ago and an end now.
            plugin.StoreCallInformation(new CallInformation(grace, CallTypes.Inbound, CallStates.Connected, DateTime.Now.AddMinutes(-1), DateTime.Now));
            Assert.NotNull(find("//Contact[@LASTNAME='Hopper']/History[@Type='PhoneCallIn']"));
            // The other contact with the same trailing digits gets no history, so the history is
            // written by id and not by number.
            Assert.Null(find("//Contact[@LASTNAME='Lamarr']/History"));
        }

        /// <summary>
        /// A short number is compared with the stored number's digits, so its type is that of the
        /// field that holds it.
        /// </summary>
        [Fact]
        public void ShortNumberTakesTheTypeOfTheFieldWrittenWithPunctuation()
        {
            // The number is saved with its trailing text into the mobile field. The lookup of the
            // bare digits then reports Mobile.
            plugin.CreateContactRecord(new Contact("", "", "Reception", "", "", "", "", new Phone("5550123 (direct)", PhoneTypes.Mobile), ""));
            Assert.Equal(PhoneTypes.Mobile, plugin.GetContactInformation("5550123").Phone.Type);
        }

        [Fact]
        public void ShowRecordSaysActIsNotRunningOnceItQuits()
        {
            act.StandardInput.WriteLine("quit");
            Assert.True(act.WaitForExit(10000));
            // Once ACT! has quit, the shared setting reads "False", and the plug-in's session
            // refuses to show a record.
            Assert.Equal("False", configurationManager.GetValue(Section, "IsRemotePluginRunning", ""));
            ApplicationException exception = Assert.Throws<ApplicationException>(() => plugin.ShowContactRecord(plugin.GetContactInformation("0612345678")));
            Assert.Equal(LocalizedResourceManager.GetString("SageAct Plugin", "SageActSession.Error.SageActIsNotRunning"), exception.Message);
        }

        [Fact]
        public void WrongPasswordGivesTheStartingError()
        {
            configurationManager.SetCryptedValue(Section, "Password", "wrong");
            ApplicationException exception = Assert.Throws<ApplicationException>(() => plugin.Start());
            // Removing the {0} placeholder leaves the fixed text of the starting error. The
            // message must begin with that text, whatever detail follows.
            Assert.StartsWith(LocalizedResourceManager.GetString("SageAct Plugin", "SageActPlugin.Error.Starting").Replace("{0}", ""), exception.Message);
        }

        private void configure(Action<Control> change)
        {
            Configure(plugin, change);
        }

        /// <summary>
        /// Shows the plug-in's settings as the main window does, makes the change, and saves as the
        /// Save button does.
        /// </summary>
        internal static void Configure(IPlugin plugin, Action<Control> change)
        {
            // The control is hosted in a shown form so its handles exist and its events run, as
            // they do in the main window.
            PluginConfigurationControl control = plugin.GetConfigurationControl();
            using (Form form = new Form())
            {
                form.Controls.Add(control);
                form.Show();
                change(control);
                control.Save();
                // The control is removed before the form is disposed, so the form's disposal does
                // not dispose it as a child.
                form.Controls.Remove(control);
            }
            // Reloading makes the plug-in apply what Save wrote.
            plugin.ReloadConfiguration();
        }

        /// <summary>
        /// Loads the file anew on each call, so repeated calls inside WaitFor see what the ACT!
        /// process has written since.
        /// </summary>
        private XmlNode find(string xpath)
        {
            XmlDocument document = new XmlDocument();
            document.Load(Path.Combine(folder, "Act.xml"));
            return document.SelectSingleNode(xpath);
        }
    }
}
