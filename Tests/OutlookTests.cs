/*
 * Drives the Outlook plug-in end to end against a separate Outlook process that loads the add-in
 * and reads commands from its standard input, checking lookups, record display, contact creation,
 * journal entries, ribbon dialing and saved settings. One OutlookPluginFixture per class points
 * the Mono registry at a temp folder and writes the install path before it builds the plug-in.
 * Each test's constructor starts that plug-in once the process prints "Loaded ", and the fixture
 * stops it after the class's last test. Each test gets its own copy of Outlook.xml and reads
 * results back from that file with XPath. It reads the process output through WaitForOutput, which
 * consumes lines up to a match. Settings change through configure, which shows, saves and reloads
 * the plug-in's settings, so tests that change them restore them in finally.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Xunit;

namespace SOLLAVEX.CRM.Tests
{
    /// <summary>
    /// The Outlook plug-in as the main program holds it, for all the tests of the class. The Mono
    /// registry lies in the test folder, with the install path that an installer writes.
    /// </summary>
    public class OutlookPluginFixture : IDisposable
    {
        /// <summary>
        /// Shared by every test of the class; each test's constructor calls Start on it, while Stop
        /// comes from the fixture's Dispose.
        /// </summary>
        public readonly OutlookPlugin Plugin;

        public OutlookPluginFixture()
        {
            // Must come before the registry write below and before the plug-in is constructed, so
            // that both use the registry kept in the test folder.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "brivolia-tests", "registry"));
            // Written before the plug-in is constructed, so the install path is already in place
            // whenever the plug-in reads it.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BRIVOLIA\CRM", "InstallPath", OutlookTests.BinFolder);
            Plugin = new OutlookPlugin();
        }

        public void Dispose()
        {
            // Runs once, after the last test of the class has been disposed.
            Plugin.Stop();
        }
    }

    /// <summary>
    /// Each test runs the Outlook stand-in with the add-in 002, in a process of its own, on a fresh
    /// copy of its data file, and types its commands as a user would act in Outlook.
    /// </summary>
    [Collection("Phone")]
    public class OutlookTests : IClassFixture<OutlookPluginFixture>, IDisposable
    {
        /// <summary>
        /// Folder of the test assembly, taken from CodeBase as a file URI and turned into a local
        /// path; the Outlook program, the add-in and the data files are read from here, and
        /// StandInPluginTests uses it as well.
        /// </summary>
        public static readonly string BinFolder = Path.GetDirectoryName(new Uri(typeof(OutlookTests).Assembly.CodeBase).LocalPath);

        private readonly PhoneFixture phone;
        private readonly OutlookPlugin plugin;
        /// <summary>
        /// Same settings file name the plug-in saves to, so tests can check stored values such as
        /// the folder order.
        /// </summary>
        private readonly ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        private readonly CallManager callManager = new CallManager();
        /// <summary>
        /// xUnit builds a new instance for each test, so every test works on a file with a new
        /// name.
        /// </summary>
        private readonly string dataFile = Path.Combine(Path.GetTempPath(), "brivolia-tests", Guid.NewGuid().ToString("N") + ".xml");
        /// <summary>
        /// Receives the process's output lines; WaitForOutput locks it and removes what it has
        /// read.
        /// </summary>
        private readonly List<string> output = new List<string>();
        private readonly Process outlook;
        /// <summary>
        /// Set by the OnCallChanged handler and polled by tests through WaitFor; it only ever holds
        /// the latest call.
        /// </summary>
        private Call lastCall;

        public OutlookTests(PhoneFixture phone, OutlookPluginFixture fixture)
        {
            this.phone = phone;
            plugin = fixture.Plugin;
            Directory.CreateDirectory(Path.GetDirectoryName(dataFile));
            // The data file is copied over with overwrite on, so every test starts from the same
            // data.
            File.Copy(Path.Combine(BinFolder, "Outlook.xml"), dataFile, true);
            // Each path is quoted so folders with spaces stay one argument: the program, the
            // add-in to load and the data file.
            outlook = PhoneFixture.StartStandIn(string.Format("\"{0}\" \"{1}\" \"{2}\"", Path.Combine(BinFolder, "Outlook.exe"), Path.Combine(BinFolder, "002_SOLLAVEX.dll"), dataFile), output);
            // The plug-in is started only after the add-in reports it is loaded.
            WaitForOutput(output, "Loaded ");
            plugin.Start();
            callManager.ActivePlugin = plugin;
            // The handler keeps only the newest call, so tests wait on that call's state rather
            // than on events.
            callManager.OnCallChanged += delegate(Call call) { lastCall = call; };
        }

        public void Dispose()
        {
            // A test may already have ended the process with quit; otherwise it is asked to quit
            // and killed if it is still running after 10 seconds.
            if (!outlook.HasExited)
                Type("quit");
            if (!outlook.WaitForExit(10000))
                outlook.Kill();
        }

        [Fact]
        public void RungCallShowsTheContactWhoseNumberEndsTheSame()
        {
            // Started per test and stopped in finally, so calls of one test do not reach the next.
            callManager.Start();
            try
            {
                // The stored number is "+33 6 12 34 56 78", so the match is made on the ending
                // digits, not on equal text.
                phone.Type("ring 0612345678");
                CallHandlingTests.WaitFor(() => lastCall != null);
                Assert.Equal("Ada", lastCall.Contact.FirstName);
                Assert.Equal("12 Rue de la Paix - Paris - France", lastCall.Contact.Address);
                Assert.Equal("+33 6 12 34 56 78", lastCall.Contact.Phone.Number);
                Assert.Equal(PhoneTypes.Mobile, lastCall.Contact.Phone.Type);
                phone.Type("hangup");
                CallHandlingTests.WaitFor(() => lastCall.Ended);
            }
            finally
            {
                callManager.Stop();
            }
        }

        [Fact]
        public void ShowRecordDisplaysTheContactInOutlook()
        {
            // The add-in prints a Display line with the entry id and name, which is what the test
            // waits for.
            plugin.ShowContactRecord(plugin.GetContactInformation("02015550199"));
            WaitForOutput(output, "Display C-ALAN: Alan Turing");
        }

        [Fact]
        public void NewContactGoesToTheFirstFolderOrToTheOneChosenInTheDialog()
        {
            // With the dialog off, the contact lands in the Contacts folder and a business number
            // goes to BusinessTelephoneNumber.
            plugin.CreateContactRecord(new Contact("", "Charles", "Babbage", "", "", "", "", new Phone("0612000011", PhoneTypes.Business), ""));
            Assert.NotNull(find("//Folder[@Name='Contacts']/ContactItem[@LastName='Babbage' and @BusinessTelephoneNumber='0612000011']"));

            configure(control =>
            {
                ((CheckBox)control.Controls.Find("chkShowFolderSelectionDialog", true)[0]).Checked = true;
            });
            // Creation blocks until the folder dialog is answered, so it runs on its own thread
            // while the test acts as the user.
            Thread create = new Thread(() => plugin.CreateContactRecord(new Contact("", "", "Lamarr", "", "", "", "", new Phone("0612000022", PhoneTypes.Other), "")));
            create.Start();
            // Asks for the open forms again and again until the dialog for this number shows; each
            // round consumes output up to "Done forms", so an old listing is never read twice.
            CallHandlingTests.WaitFor(() => { Type("forms"); return WaitForOutput(output, "Done forms").Contains("Contact '0612000022' was not found"); });
            Type(@"choose \\Personal Folders\Suppliers");
            Type("press OK");
            // OK must let the creating thread finish within 10 seconds; the dialog setting is then
            // turned off before the file is checked.
            Assert.True(create.Join(10000));
            configure(control => ((CheckBox)control.Controls.Find("chkShowFolderSelectionDialog", true)[0]).Checked = false);
            // The chosen folder receives the contact, and an Other number is stored as
            // OtherTelephoneNumber.
            Assert.NotNull(find("//Folder[@Name='Suppliers']/ContactItem[@LastName='Lamarr' and @OtherTelephoneNumber='0612000022']"));
        }

        [Fact]
        public void SecondFolderDialogCancelsTheFirst()
        {
            // Turned on for this test only and turned off in finally, even when an assert fails.
            configure(control => ((CheckBox)control.Controls.Find("chkShowFolderSelectionDialog", true)[0]).Checked = true);
            try
            {
                Thread first = new Thread(() => plugin.CreateContactRecord(new Contact("", "", "Noether", "", "", "", "", new Phone("0612000033", PhoneTypes.Other), "")));
                first.Start();
                CallHandlingTests.WaitFor(() => { Type("forms"); return WaitForOutput(output, "Done forms").Contains("Contact '0612000033' was not found"); });
                // A second creation starts while the first dialog is still open.
                Thread second = new Thread(() => plugin.CreateContactRecord(new Contact("", "", "Meitner", "", "", "", "", new Phone("0612000044", PhoneTypes.Other), "")));
                second.Start();
                // The first creation must return without a folder being chosen for it.
                Assert.True(first.Join(10000));
                // The listing must show the second number's dialog and no longer the first's.
                CallHandlingTests.WaitFor(() => { Type("forms"); string forms = WaitForOutput(output, "Done forms"); return forms.Contains("Contact '0612000044' was not found") && !forms.Contains("0612000033"); });
                Type(@"choose \\Personal Folders\Suppliers");
                Type("press OK");
                Assert.True(second.Join(10000));
            }
            finally
            {
                configure(control => ((CheckBox)control.Controls.Find("chkShowFolderSelectionDialog", true)[0]).Checked = false);
            }
            // The cancelled contact is saved in no folder, while the second goes to the folder
            // chosen.
            Assert.Null(find("//ContactItem[@LastName='Noether']"));
            Assert.NotNull(find("//Folder[@Name='Suppliers']/ContactItem[@LastName='Meitner']"));
        }

        [Fact]
        public void EndedCallsAreStoredAsJournalEntries()
        {
            plugin.HasToStoreCallInformation = true;
            callManager.Start();
            try
            {
                phone.Type("ring 0612345678");
                CallHandlingTests.WaitFor(() => lastCall != null);
                phone.Type("answer");
                CallHandlingTests.WaitFor(() => lastCall.Answered);
                phone.Type("hangup");
                // The answered inbound call is linked to the contact's entry, with a subject built
                // from name, company and number.
                CallHandlingTests.WaitFor(() => find("//JournalItem[Link/@EntryID='C-ADA' and @Subject='Inbound call from Ada Lovelace (Analytical Engines), +33 6 12 34 56 78']") != null);

                // An outbound call to a number with no contact, hung up without an answer.
                phone.Type("dial 0612000011");
                CallHandlingTests.WaitFor(() => lastCall.Number == "0612000011");
                phone.Type("hangup");
                // Stored without a link and marked as not answered.
                CallHandlingTests.WaitFor(() => find("//JournalItem[not(Link) and @Subject='Not answered outbound call to 0612000011']") != null);
            }
            finally
            {
                callManager.Stop();
            }
        }

        [Fact]
        public void RibbonCallButtonIsDialedByThePhone()
        {
            // Joined as the main program joins it, and removed in finally so the shared plug-in
            // keeps no handler for later tests.
            plugin.OnOutboundCallRequest += callManager.OnOutboundCallRequest;
            // As when the main window switches back to this plug-in.
            plugin.Stop();
            plugin.Start();
            callManager.Start();
            try
            {
                // For C-ALAN the ribbon listing must show the mobile button hidden; output is read
                // up to the line of the Telex button.
                Type("select C-ALAN");
                Type("ribbon");
                Assert.Contains("TabCallMobileVia3CXButton \"Call Mobile\" visible=False", WaitForOutput(output, "CallTelexVia3CXButton"));
                Type("select C-ADA");
                // Clicking for C-ADA makes the plug-in ask for a call, and the call manager dials
                // the mobile number exactly as it is stored.
                Type("click TabCallMobileVia3CXButton");
                CallHandlingTests.WaitFor(() => lastCall != null);
                Assert.Equal("+33 6 12 34 56 78", lastCall.Number);
                Assert.Equal(CallTypes.Outbound, lastCall.CallType);
                phone.Type("hangup");
                CallHandlingTests.WaitFor(() => lastCall.Ended);
            }
            finally
            {
                callManager.Stop();
                plugin.OnOutboundCallRequest -= callManager.OnOutboundCallRequest;
            }
        }

        [Fact]
        public void SavedFolderOrderAndSettingsAreUsedByTheNextLookup()
        {
            // Results before the change: 02015550199 gives Alan and +49301234567 gives the 040
            // number.
            Assert.Equal("Alan", plugin.GetContactInformation("02015550199").FirstName);
            Assert.Equal("040 1234567", plugin.GetContactInformation("+49301234567").Phone.Number);
            // Moves the folder at index 1 to the top and sets the compare length to 9; after that
            // the same numbers give the Reception entry and the 030 number.
            configure(control =>
            {
                CheckedListBox folders = (CheckedListBox)control.Controls.Find("contactFolderListBox", true)[0];
                folders.SelectedIndex = 1;
                ((Button)control.Controls.Find("moveUpButton", true)[0]).PerformClick();
                control.Controls.Find("txtMaxCompareLength", true)[0].Text = "9";
            });
            Assert.Equal("Reception", plugin.GetContactInformation("02015550199").LastName);
            Assert.Equal("030 1234567", plugin.GetContactInformation("+49301234567").Phone.Number);

            // The saved order now lists the Suppliers folder first.
            Assert.Equal(@"\\Personal Folders\Suppliers", configurationManager.GetValue("Microsoft Outlook Plugin", "EnabledContactFolder_0", ""));

            // After the move, index 1 holds the folder that used to be first; with it unchecked,
            // 0612345678 is not found.
            configure(control => ((CheckedListBox)control.Controls.Find("contactFolderListBox", true)[0]).SetItemChecked(1, false));
            try
            {
                Assert.Null(plugin.GetContactInformation("0612345678"));
            }
            finally
            {
                // Checks the folder again, moves it back to the top and sets length 7, so later
                // tests find the settings as before.
                configure(control =>
                {
                    CheckedListBox folders = (CheckedListBox)control.Controls.Find("contactFolderListBox", true)[0];
                    folders.SetItemChecked(1, true);
                    folders.SelectedIndex = 1;
                    ((Button)control.Controls.Find("moveUpButton", true)[0]).PerformClick();
                    control.Controls.Find("txtMaxCompareLength", true)[0].Text = "7";
                });
            }
        }

        [Fact]
        public void ShortNumberMustBeEqualAndLongOneEndTheSame()
        {
            callManager.Start();
            try
            {
                // A four-digit number finds no contact, though stored numbers end in 4567; a short
                // number must match in full.
                phone.Type("ring 4567");
                CallHandlingTests.WaitFor(() => lastCall != null && lastCall.Number == "4567");
                Assert.Null(lastCall.Contact);
                phone.Type("hangup");
                CallHandlingTests.WaitFor(() => lastCall.Ended);
                // The long number matches Hopper by its ending digits.
                phone.Type("ring +49301234567");
                CallHandlingTests.WaitFor(() => lastCall.Number == "+49301234567");
                Assert.Equal("Hopper", lastCall.Contact.LastName);
                phone.Type("hangup");
                CallHandlingTests.WaitFor(() => lastCall.Ended);
            }
            finally
            {
                callManager.Stop();
            }
        }

        [Fact]
        public void QuoteInTheNumberStaysInsideTheFilterText()
        {
            // A quote in the number must stay inside the filter; the contact is found with its
            // skype: number.
            Contact contact = plugin.GetContactInformation("o'hopper");
            Assert.Equal("Grace", contact.FirstName);
            Assert.Equal("skype:o'hopper", contact.Phone.Number);
        }

        [Fact]
        public void PluginSaysTheAddInIsNotRunningOnceOutlookQuits()
        {
            // Once Outlook quits, every lookup fails with the localized add-in-not-running text,
            // and so does the state check.
            Type("quit");
            Assert.True(outlook.WaitForExit(10000));
            ApplicationException exception = Assert.Throws<ApplicationException>(() => plugin.GetContactInformation("0612345678"));
            Assert.Equal(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookPlugin.Error.OutlookAddinIsNotRunning"), exception.Message);
            Assert.Throws<ApplicationException>(() => plugin.VerifyPluginState());
        }

        /// <summary>
        /// Shows the plug-in's settings as the main window does, refreshes the folders, makes the
        /// change, and saves as the Save button does.
        /// </summary>
        private void configure(Action<Control> change)
        {
            // The control is put on a shown form, as the main window shows it; refresh fills the
            // folder list whose indexes the change uses.
            PluginConfigurationControl control = plugin.GetConfigurationControl();
            using (Form form = new Form())
            {
                form.Controls.Add(control);
                form.Show();
                ((Button)control.Controls.Find("refreshButton", true)[0]).PerformClick();
                change(control);
                // Save writes the settings file and ReloadConfiguration makes the running plug-in
                // read it.
                control.Save();
                plugin.ReloadConfiguration();
                // Removed before the form is disposed, so disposing the form does not dispose the
                // plug-in's control.
                form.Controls.Remove(control);
            }
        }

        private XmlNode find(string xpath)
        {
            // Loaded from disk on each call, so it reflects what the add-in last saved;
            // SelectSingleNode gives null when nothing matches.
            XmlDocument document = new XmlDocument();
            document.Load(dataFile);
            return document.SelectSingleNode(xpath);
        }

        private void Type(string command)
        {
            // A command goes as one line on standard input; nothing waits for its effect.
            outlook.StandardInput.WriteLine(command);
        }

        /// <summary>
        /// The output since the last wait, up to the first line that holds the text.
        /// </summary>
        internal static string WaitForOutput(List<string> output, string text)
        {
            // Lines taken are kept here, so a further call of the predicate after success returns
            // at once without removing more.
            string[] lines = null;
            CallHandlingTests.WaitFor(() =>
            {
                lock (output)
                {
                    if (lines != null)
                        return true;
                    // Null entries are skipped.
                    int index = output.FindIndex(line => line != null && line.Contains(text));
                    if (index < 0)
                        return false;
                    // Example: with [a, "Loaded x", b] and text "Loaded", this takes a and "Loaded
                    // x", returns "a\nLoaded x" and leaves [b] for the next wait.
                    lines = output.Take(index + 1).ToArray();
                    output.RemoveRange(0, index + 1);
                    return true;
                }
            });
            return string.Join("\n", lines);
        }
    }
}
