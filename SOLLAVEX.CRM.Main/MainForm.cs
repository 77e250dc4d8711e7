/*
 * Builds the main window in code and drives the plug-ins and CallManager. The constructor
 * subscribes every plug-in's outbound call requests to CallManager. OnLoad starts CallManager and
 * selects the saved plug-in, and that selection starts the plug-in. Closing stops the active
 * plug-in and then CallManager. Call changes come in on the notifying thread and are posted to the
 * UI thread for showCall. showCall records the shown call and contact that the record buttons act
 * on. A timer checks the active plug-in's status every 10 seconds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// The main window: the plug-ins, the active one's settings and status, and the current call.
    /// While it is open the phone plug-ins can reach the program (CallManager).
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// This section names the settings in the INI file and also the window's texts in
        /// English.ini, through getString.
        /// </summary>
        private const string Section = "BRIVOLIA CRM Integration";

        /// <summary>
        /// This is the same INI file that CallManager writes ChannelUri and IsInitialized to; this
        /// form keeps the chosen plug-in's name there.
        /// </summary>
        private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        private CallManager callManager = new CallManager();
        private IPlugin[] plugins;
        /// <summary>
        /// This is null until the first selection, and afterwards it is kept equal to
        /// callManager.ActivePlugin.
        /// </summary>
        private IPlugin activePlugin;
        /// <summary>
        /// showCall compares the next call and contact with these two to decide whether the text
        /// boxes are filled again.
        /// </summary>
        private Call shownCall;
        private Contact shownContact;

        private ListView pluginListView = new ListView();
        private Panel settingsPanel = new Panel();
        private CheckBox storeCallCheckBox = new CheckBox();
        private Button saveButton = new Button();
        private Label statusLabel = new Label();
        private Label lblNumber = new Label();
        private Label lblCallState = new Label();
        private Label lblCallError = new Label();
        /// <summary>
        /// The six boxes are in the order FirstName, LastName, Company, JobTitle, Email, Address.
        /// showCall and createRecordButton_Click rely on that order.
        /// </summary>
        private TextBox[] contactTextBoxes = new TextBox[6];
        private Button showRecordButton = new Button();
        private Button createRecordButton = new Button();
        private Timer statusTimer = new Timer();

        public MainForm(IPlugin[] plugins)
        {
            this.plugins = plugins;
            Text = getString("MainForm.Text");
            Size = new Size(640, 760);

            pluginListView.Dock = DockStyle.Left;
            pluginListView.Width = 170;
            pluginListView.View = View.List;
            pluginListView.MultiSelect = false;
            pluginListView.HideSelection = false;
            pluginListView.SmallImageList = new ImageList();
            foreach (IPlugin plugin in plugins)
            {
                pluginListView.SmallImageList.Images.Add(plugin.GetIcon());
                // The image index is the count after the add, minus one, so item i shows plug-in
                // i's icon. Item indices equal plugin indices, and the selection handler relies on
                // that.
                pluginListView.Items.Add(plugin.GetName(), pluginListView.SmallImageList.Images.Count - 1);
                // Every plug-in is subscribed, not only the active one, so a request from any of
                // them is dialed.
                plugin.OnOutboundCallRequest += new OutboundCallRequestHandler(callManager.OnOutboundCallRequest);
            }
            pluginListView.SelectedIndexChanged += new EventHandler(pluginListView_SelectedIndexChanged);

            GroupBox settingsGroupBox = new GroupBox();
            settingsGroupBox.Text = getString("MainForm.settingsGroupBox.Text");
            settingsGroupBox.Dock = DockStyle.Fill;
            settingsPanel.Dock = DockStyle.Fill;
            settingsPanel.AutoScroll = true;
            FlowLayoutPanel settingsButtons = new FlowLayoutPanel();
            settingsButtons.Dock = DockStyle.Bottom;
            settingsButtons.AutoSize = true;
            storeCallCheckBox.Text = getString("MainForm.storeCallCheckBox.Text");
            storeCallCheckBox.AutoSize = true;
            storeCallCheckBox.Click += new EventHandler(storeCallCheckBox_Click);
            saveButton.Text = getString("MainForm.saveButton.Text");
            // Save stays disabled until the settings page raises ControlChanged.
            saveButton.Enabled = false;
            saveButton.Click += new EventHandler(saveButton_Click);
            settingsButtons.Controls.AddRange(new Control[] { storeCallCheckBox, saveButton });
            statusLabel.Dock = DockStyle.Bottom;
            statusLabel.Height = 40;
            settingsGroupBox.Controls.AddRange(new Control[] { settingsPanel, settingsButtons, statusLabel });

            GroupBox callGroupBox = new GroupBox();
            callGroupBox.Text = getString("MainForm.callGroupBox.Text");
            callGroupBox.Dock = DockStyle.Bottom;
            callGroupBox.Height = 340;
            TableLayoutPanel callTable = new TableLayoutPanel();
            callTable.Dock = DockStyle.Fill;
            callTable.ColumnCount = 2;
            callTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            callTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            addRow(callTable, "MainForm.lblNumber.Text", lblNumber);
            lblCallState.Name = "lblCallState";
            addRow(callTable, "MainForm.lblCallState.Text", lblCallState);
            string[] contactFields = { "FirstName", "LastName", "Company", "JobTitle", "Email", "Address" };
            for (int i = 0; i < contactTextBoxes.Length; i++)
            {
                contactTextBoxes[i] = new TextBox();
                contactTextBoxes[i].Name = "txt" + contactFields[i];
                addRow(callTable, "MainForm.lbl" + contactFields[i] + ".Text", contactTextBoxes[i]);
            }
            // Index 5 is Address, the only box with more than one line.
            contactTextBoxes[5].Multiline = true;
            contactTextBoxes[5].Height = 60;
            lblCallError.ForeColor = Color.DarkRed;
            callTable.Controls.Add(lblCallError);
            callTable.SetColumnSpan(lblCallError, 2);
            lblCallError.Dock = DockStyle.Fill;
            FlowLayoutPanel callButtons = new FlowLayoutPanel();
            callButtons.Dock = DockStyle.Bottom;
            callButtons.AutoSize = true;
            showRecordButton.Name = "showRecordButton";
            showRecordButton.Text = getString("MainForm.showRecordButton.Text");
            showRecordButton.AutoSize = true;
            showRecordButton.Click += new EventHandler(showRecordButton_Click);
            createRecordButton.Name = "createRecordButton";
            createRecordButton.Text = getString("MainForm.createRecordButton.Text");
            createRecordButton.AutoSize = true;
            createRecordButton.Click += new EventHandler(createRecordButton_Click);
            callButtons.Controls.AddRange(new Control[] { showRecordButton, createRecordButton });
            callGroupBox.Controls.AddRange(new Control[] { callTable, callButtons });

            Controls.AddRange(new Control[] { settingsGroupBox, callGroupBox, pluginListView });
            // With no call, all fields are blank and both record buttons are disabled.
            showCall(null);

            // The interval is 10,000 ms, so the status is checked every 10 seconds.
            statusTimer.Interval = 10000;
            statusTimer.Tick += new EventHandler(statusTimer_Tick);
            callManager.OnCallChanged += new CallManager.CallChangedHandler(callManager_OnCallChanged);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The channel opens here, before any plug-in starts, and its URI is written for the
            // phone plug-ins.
            callManager.Start();
            // If no plug-in has the saved name, selected stays 0 and the first plug-in is chosen.
            // If several share the name, the last one wins.
            string pluginName = configurationManager.GetValue(Section, "Plugin", string.Empty);
            int selected = 0;
            for (int i = 0; i < plugins.Length; i++)
            {
                if (plugins[i].GetName() == pluginName)
                    selected = i;
            }
            if (plugins.Length > 0)
                pluginListView.Items[selected].Selected = true;
            else
                statusLabel.Text = getString("MainForm.Status.NoPlugin");
            statusTimer.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The timer stops first, so no status check runs on a stopped plug-in. The plug-in
            // stops before CallManager closes the channel.
            statusTimer.Stop();
            stopActivePlugin();
            callManager.Stop();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// The chosen plug-in replaces the active one: the old one stops, the new one starts and is
        /// saved as the active plug-in for the next start.
        /// </summary>
        private void pluginListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This skips the event raised with nothing selected while the selection changes, and
            // also skips a re-selection of the plug-in that is already active.
            if (pluginListView.SelectedIndices.Count != 1 || plugins[pluginListView.SelectedIndices[0]] == activePlugin)
                return;
            // A failure to stop is shown in the status, and the switch still goes on.
            stopActivePlugin();
            activePlugin = plugins[pluginListView.SelectedIndices[0]];
            // Calls that arrive from now on are looked up in the new plug-in. Calls already known
            // keep the plug-in they arrived with.
            callManager.ActivePlugin = activePlugin;
            configurationManager.SetValue(Section, "Plugin", activePlugin.GetName());

            PluginConfigurationControl configurationControl = activePlugin.GetConfigurationControl();
            // The handler is removed before it is added, so it stays attached once even when a
            // plug-in hands back the same control each time.
            configurationControl.ControlChanged -= new EventHandler(configurationControl_ControlChanged);
            configurationControl.ControlChanged += new EventHandler(configurationControl_ControlChanged);
            settingsPanel.Controls.Clear();
            settingsPanel.Controls.Add(configurationControl);
            // A freshly shown page has no unsaved edits.
            saveButton.Enabled = false;
            storeCallCheckBox.Checked = activePlugin.HasToStoreCallInformation;
            try
            {
                // If Start throws, the status check is skipped and the error text stays in the
                // status label.
                activePlugin.Start();
                verifyPluginState();
            }
            catch (Exception exception)
            {
                statusLabel.Text = ErrorHelper.GetErrorDescription(exception);
            }
        }

        private void stopActivePlugin()
        {
            try
            {
                if (activePlugin != null)
                    activePlugin.Stop();
            }
            catch (Exception exception)
            {
                statusLabel.Text = ErrorHelper.GetErrorDescription(exception);
            }
        }

        private void verifyPluginState()
        {
            if (activePlugin == null)
                return;
            try
            {
                activePlugin.VerifyPluginState();
                // The localized text is a format string whose {0} receives the plug-in's
                // additional information.
                statusLabel.Text = string.Format(getString("MainForm.Status.Working"), activePlugin.GetAdditionalWorkingStatusInformation());
            }
            catch (Exception exception)
            {
                statusLabel.Text = ErrorHelper.GetErrorDescription(exception);
            }
        }

        private void statusTimer_Tick(object sender, EventArgs e)
        {
            verifyPluginState();
        }

        private void configurationControl_ControlChanged(object sender, EventArgs e)
        {
            saveButton.Enabled = true;
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Save runs before ReloadConfiguration, so the plug-in reloads what was just
                // saved. On failure Save stays enabled, so the user can try again.
                activePlugin.GetConfigurationControl().Save();
                activePlugin.ReloadConfiguration();
                saveButton.Enabled = false;
                verifyPluginState();
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, ErrorHelper.GetErrorDescription(exception), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void storeCallCheckBox_Click(object sender, EventArgs e)
        {
            // Click is raised after the box has toggled, so Checked already holds the new state.
            if (activePlugin != null)
                activePlugin.HasToStoreCallInformation = storeCallCheckBox.Checked;
        }

        private void callManager_OnCallChanged(Call call)
        {
            // Without a window handle BeginInvoke cannot post, so the change is dropped.
            // BeginInvoke does not wait, so the notifying thread carries on at once.
            if (IsHandleCreated)
                BeginInvoke(new CallManager.CallChangedHandler(showCall), call);
        }

        /// <summary>
        /// The contact's fields are filled again only for another call or contact than the one
        /// shown, so what the user typed stays while the call is answered and ends.
        /// </summary>
        private void showCall(Call call)
        {
            Contact contact = call == null ? null : call.Contact;
            // When the same call is answered or ends with the same contact, both tests are false
            // and the user's edits stay. A new lookup returns a new Contact object and refills the
            // boxes.
            if (call != shownCall || contact != shownContact)
            {
                // A new string[6] holds nulls, and a TextBox shows a null Text as empty.
                string[] contactValues = contact == null ? new string[6] : new string[] { contact.FirstName, contact.LastName, contact.Company, contact.JobTitle, contact.Email, contact.Address };
                for (int i = 0; i < contactTextBoxes.Length; i++)
                    contactTextBoxes[i].Text = contactValues[i];
            }
            shownCall = call;
            shownContact = contact;
            lblNumber.Text = call == null ? string.Empty : call.Number;
            // Any call type other than Inbound is shown as Outbound. Ended takes precedence over
            // Answered, and Answered over Ringing.
            lblCallState.Text = call == null ? string.Empty : getString("MainForm.CallType." + (call.CallType == CallTypes.Inbound ? "Inbound" : "Outbound")) + ", " +
                getString("MainForm.CallState." + (call.Ended ? "Ended" : call.Answered ? "Answered" : "Ringing"));
            // An error is shown first. The not-found text appears only when a plug-in looked the
            // call up, so with no plug-in the line stays empty.
            lblCallError.Text = call == null ? string.Empty : call.Error != null ? call.Error : contact == null && call.Plugin != null ? getString("MainForm.Error.ContactNotFound") : string.Empty;
            // The record buttons act on shownCall. Show needs a contact. Create needs only a
            // plug-in, so a found record can be written again from the edited fields.
            showRecordButton.Enabled = contact != null;
            createRecordButton.Enabled = call != null && call.Plugin != null;
        }

        private void showRecordButton_Click(object sender, EventArgs e)
        {
            try
            {
                shownCall.Plugin.ShowContactRecord(shownCall.Contact);
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, ErrorHelper.GetErrorDescription(exception), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Creates the record from the edited fields and the call's number, with the phone type of
        /// the contact found, or Other; then the call holds the record that its number finds. That
        /// lookup runs on a pool thread, since a plug-in may wait there for replies that it posts to
        /// its thread's message loop, and its result is shown as every change of a call is.
        /// </summary>
        private void createRecordButton_Click(object sender, EventArgs e)
        {
            Call call = shownCall;
            // The found contact is read before the create call, so its Id and phone type describe
            // the record that was on screen.
            Contact found = call.Contact;
            try
            {
                // The Id is the found contact's, or empty when none was found. The picture is
                // always left empty.
                call.Plugin.CreateContactRecord(new Contact(found == null ? string.Empty : found.Id, contactTextBoxes[0].Text, contactTextBoxes[1].Text, contactTextBoxes[2].Text,
                    contactTextBoxes[3].Text, contactTextBoxes[4].Text, contactTextBoxes[5].Text, new Phone(call.Number, found == null ? PhoneTypes.Other : found.Phone.Type), string.Empty));
                // The create call itself runs here on the UI thread. Only the lookup after it goes
                // to the pool.
                System.Threading.ThreadPool.QueueUserWorkItem(delegate
                {
                    // LookUp replaces the call's Contact, or sets its Error.
                    // callManager_OnCallChanged then posts the result back to the UI thread.
                    CallManager.LookUp(call);
                    callManager_OnCallChanged(call);
                });
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, ErrorHelper.GetErrorDescription(exception), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This takes a string key instead of text, looks the label text up in English.ini, and
        /// leaves the control's Name as the caller set it.
        /// </summary>
        private void addRow(TableLayoutPanel table, string textKey, Control control)
        {
            Label label = new Label();
            label.Text = getString(textKey);
            label.AutoSize = true;
            control.Dock = DockStyle.Fill;
            table.Controls.Add(label);
            table.Controls.Add(control);
        }

        private static string getString(string key)
        {
            // Each call rereads English.ini, and a missing key gives null.
            return LocalizedResourceManager.GetString(Section, key);
        }
    }
}
