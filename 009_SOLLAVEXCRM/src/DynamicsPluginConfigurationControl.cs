/*
 * Shows the Dynamics settings as a table of labelled fields, fills them from the plug-in's section
 * of the shared settings file when constructed, and in Save writes them back under the same keys
 * that DynamicsPlugin reads. Change handlers are attached only after loading, and each edit by the
 * user calls notifyControlChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// The settings that DynamicsPlugin logs in with: the organization, the server and port, the
    /// deployment (on-premise or Internet-facing), the credentials and the secure connection.
    /// </summary>
    public class DynamicsPluginConfigurationControl : PluginConfigurationControl
    {
        /// <summary>
        /// Opens the same file name as DynamicsPlugin, so saved values are what its next
        /// ReloadConfiguration reads.
        /// </summary>
        private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        private TextBox txtOrganization = new TextBox();
        private TextBox txtServer = new TextBox();
        private NumericUpDown txtPort = new NumericUpDown();
        private CheckBox chkIsInternetFacing = new CheckBox();
        private CheckBox chkUseDefaultCredentials = new CheckBox();
        private TextBox txtUserName = new TextBox();
        private TextBox txtPassword = new TextBox();
        private TextBox txtDomain = new TextBox();
        private CheckBox chkUseSecureConnection = new CheckBox();

        public DynamicsPluginConfigurationControl()
        {
            TableLayoutPanel table = createTable();
            txtPassword.UseSystemPasswordChar = true;
            // Limits input to valid TCP ports; with the default of no decimal places, the integer
            // cast in Save loses nothing.
            txtPort.Minimum = 1;
            txtPort.Maximum = 65535;
            addRow(table, "txtOrganization", getString("txtOrganization.Label"), txtOrganization);
            addRow(table, "txtServer", getString("txtServer.Label"), txtServer);
            addRow(table, "txtPort", getString("txtPort.Label"), txtPort);
            addCheckBox(table, "chkIsInternetFacing", getString("chkIsInternetFacing.Text"), chkIsInternetFacing);
            addCheckBox(table, "chkUseDefaultCredentials", getString("chkUseDefaultCredentials.Text"), chkUseDefaultCredentials);
            addRow(table, "txtUserName", getString("txtUserName.Label"), txtUserName);
            addRow(table, "txtPassword", getString("txtPassword.Label"), txtPassword);
            addRow(table, "txtDomain", getString("txtDomain.Label"), txtDomain);
            addCheckBox(table, "chkUseSecureConnection", getString("chkUseSecureConnection.Text"), chkUseSecureConnection);
            Controls.Add(table);
            Size = new Size(380, 280);

            txtOrganization.Text = configurationManager.GetValue("Microsoft Dynamics CRM4 Plug-in", "Organization", "");
            txtServer.Text = configurationManager.GetValue("Microsoft Dynamics CRM4 Plug-in", "Server", "");
            // Convert.ToInt32 throws on a stored port that is not a number, and
            // NumericUpDown.Value throws on one outside 1 to 65535, for example 0; either one
            // stops construction.
            txtPort.Value = Convert.ToInt32(configurationManager.GetValue("Microsoft Dynamics CRM4 Plug-in", "Port", "80"));
            chkIsInternetFacing.Checked = configurationManager.GetValue("Microsoft Dynamics CRM4 Plug-in", "IsInternetFacing", "") == "True";
            chkUseDefaultCredentials.Checked = configurationManager.GetValue("Microsoft Dynamics CRM4 Plug-in", "UseDefaultCredentials", "") == "True";
            txtUserName.Text = configurationManager.GetValue("Microsoft Dynamics CRM4 Plug-in", "UserName", "");
            // Read decrypted, so the masked box holds the plain password.
            txtPassword.Text = configurationManager.GetCryptedValue("Microsoft Dynamics CRM4 Plug-in", "Password", "");
            txtDomain.Text = configurationManager.GetValue("Microsoft Dynamics CRM4 Plug-in", "Domain", "");
            chkUseSecureConnection.Checked = configurationManager.GetValue("Microsoft Dynamics CRM4 Plug-in", "UseSecureConnection", "") == "True";

            // Wired after loading, so that only the user's changes enable saving.
            foreach (Control control in new Control[] { txtOrganization, txtServer, txtUserName, txtPassword, txtDomain })
                control.TextChanged += delegate { notifyControlChanged(); };
            txtPort.ValueChanged += delegate { notifyControlChanged(); };
            foreach (CheckBox checkBox in new CheckBox[] { chkIsInternetFacing, chkUseDefaultCredentials, chkUseSecureConnection })
                checkBox.CheckedChanged += delegate { notifyControlChanged(); };
        }

        /// <summary>
        /// The flags are saved as "True" or "False", the text the plug-in compares with.
        /// </summary>
        public override void Save()
        {
            configurationManager.SetValue("Microsoft Dynamics CRM4 Plug-in", "Organization", txtOrganization.Text);
            configurationManager.SetValue("Microsoft Dynamics CRM4 Plug-in", "Server", txtServer.Text);
            // Written as a whole number such as "8080", which the plug-in parses back with
            // Int32.TryParse.
            configurationManager.SetValue("Microsoft Dynamics CRM4 Plug-in", "Port", ((int)txtPort.Value).ToString());
            configurationManager.SetValue("Microsoft Dynamics CRM4 Plug-in", "IsInternetFacing", chkIsInternetFacing.Checked.ToString());
            configurationManager.SetValue("Microsoft Dynamics CRM4 Plug-in", "UseDefaultCredentials", chkUseDefaultCredentials.Checked.ToString());
            configurationManager.SetValue("Microsoft Dynamics CRM4 Plug-in", "UserName", txtUserName.Text);
            // Stored encrypted, pairing with the GetCryptedValue reads here and in the plug-in.
            configurationManager.SetCryptedValue("Microsoft Dynamics CRM4 Plug-in", "Password", txtPassword.Text);
            configurationManager.SetValue("Microsoft Dynamics CRM4 Plug-in", "Domain", txtDomain.Text);
            configurationManager.SetValue("Microsoft Dynamics CRM4 Plug-in", "UseSecureConnection", chkUseSecureConnection.Checked.ToString());
        }

        private static string getString(string key)
        {
            // Keys are prefixed with the class name: "txtServer.Label" is looked up as
            // "DynamicsPluginConfigurationControl.txtServer.Label" under "Microsoft Dynamics CRM4
            // Plugin".
            return LocalizedResourceManager.GetString("Microsoft Dynamics CRM4 Plugin", "DynamicsPluginConfigurationControl." + key);
        }
    }
}
