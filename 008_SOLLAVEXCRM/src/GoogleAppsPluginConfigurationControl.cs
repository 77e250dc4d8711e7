/*
 * Edits the GoogleApps Plug-in section of the shared INI file. The constructor lays out six
 * labelled inputs, loads each stored value into them, and only then wires the change handlers.
 * Save writes all six values back, with the password going through the encrypted accessors. The
 * custom browser box is enabled only while the default-browser box is unchecked, both at load and
 * on every toggle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// The Google Contacts settings that GoogleAppsPlugin and GoogleAppsSession read: the account,
    /// the connection timeout in seconds, the digits compared, and the browser that opens a contact.
    /// </summary>
    public class GoogleAppsPluginConfigurationControl : PluginConfigurationControl
    {
        /// <summary>
        /// This is a separate manager opened on the same file name that the add-in uses.
        /// </summary>
        ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");

        TextBox txtEmail = new TextBox();

        TextBox txtPassword = new TextBox();

        NumericUpDown txtConnectionTimeout = new NumericUpDown();

        NumericUpDown txtMaxCompareLength = new NumericUpDown();

        CheckBox chkUseDefaultBrowser = new CheckBox();

        TextBox txtCustomBrowser = new TextBox();

        public GoogleAppsPluginConfigurationControl()
        {
            txtPassword.UseSystemPasswordChar = true;
            // A stored timeout outside 1–3600 makes the Value assignment below throw.
            txtConnectionTimeout.Minimum = 1;
            txtConnectionTimeout.Maximum = 3600;
            // The same floor of 5 digits that the lookup applies.
            txtMaxCompareLength.Minimum = 5;
            // A stored length above 99 makes the Value assignment below throw.
            txtMaxCompareLength.Maximum = 99;

            TableLayoutPanel table = createTable();
            addRow(table, "txtEmail", getString("lblEmail.Text"), txtEmail);
            addRow(table, "txtPassword", getString("lblPassword.Text"), txtPassword);
            addRow(table, "txtConnectionTimeout", getString("lblConnectionTimeout.Text"), txtConnectionTimeout);
            addRow(table, "txtMaxCompareLength", getString("lblMaxCompareLength.Text"), txtMaxCompareLength);
            addCheckBox(table, "chkUseDefaultBrowser", getString("chkUseDefaultBrowser.Text"), chkUseDefaultBrowser);
            addRow(table, "txtCustomBrowser", getString("lblCustomBrowser.Text"), txtCustomBrowser);
            Controls.Add(table);
            Size = new Size(380, 230);

            txtEmail.Text = configurationManager.GetValue("GoogleApps Plug-in", "Email", "");
            txtPassword.Text = configurationManager.GetCryptedValue("GoogleApps Plug-in", "Password", "");
            txtConnectionTimeout.Value = Convert.ToInt32(configurationManager.GetValue("GoogleApps Plug-in", "ConnectionTimeout", "30"));
            string maxCompareLength = configurationManager.GetValue("GoogleApps Plug-in", "MaxCompareLength", "7");
            // An empty value falls back to 7, and anything below 5 is raised to 5: "3" becomes 5
            // and "12" stays 12. A value that is not a number throws FormatException.
            txtMaxCompareLength.Value = Math.Max(5, string.IsNullOrEmpty(maxCompareLength) ? 7 : Convert.ToInt32(maxCompareLength));
            // Only the exact text "T" checks the box. A missing key defaults to "T", so the
            // default browser is on.
            chkUseDefaultBrowser.Checked = configurationManager.GetValue("GoogleApps Plug-in", "UseDefaultBrowser", "T") == "T";
            txtCustomBrowser.Text = configurationManager.GetValue("GoogleApps Plug-in", "CustomBrowser", "");
            // This is set here by hand because the CheckedChanged handler is not wired yet.
            txtCustomBrowser.Enabled = !chkUseDefaultBrowser.Checked;

            // Wired after loading, so that only the user's changes enable saving.
            txtEmail.TextChanged += delegate { notifyControlChanged(); };
            txtPassword.TextChanged += delegate { notifyControlChanged(); };
            txtConnectionTimeout.ValueChanged += delegate { notifyControlChanged(); };
            txtMaxCompareLength.ValueChanged += delegate { notifyControlChanged(); };
            txtCustomBrowser.TextChanged += delegate { notifyControlChanged(); };
            chkUseDefaultBrowser.CheckedChanged += delegate
            {
                // Keeps the browser box in step with the checkbox on every toggle, not just at
                // load.
                txtCustomBrowser.Enabled = !chkUseDefaultBrowser.Checked;
                notifyControlChanged();
            };
        }

        public override void Save()
        {
            configurationManager.SetValue("GoogleApps Plug-in", "Email", txtEmail.Text);
            configurationManager.SetCryptedValue("GoogleApps Plug-in", "Password", txtPassword.Text);
            // NumericUpDown.Value is a decimal; the cast stores a plain integer such as "30".
            configurationManager.SetValue("GoogleApps Plug-in", "ConnectionTimeout", ((int)txtConnectionTimeout.Value).ToString());
            configurationManager.SetValue("GoogleApps Plug-in", "MaxCompareLength", ((int)txtMaxCompareLength.Value).ToString());
            configurationManager.SetValue("GoogleApps Plug-in", "UseDefaultBrowser", chkUseDefaultBrowser.Checked ? "T" : "F");
            configurationManager.SetValue("GoogleApps Plug-in", "CustomBrowser", txtCustomBrowser.Text);
        }

        private static string getString(string key)
        {
            // For example, "lblEmail.Text" is looked up as
            // "GoogleAppsPluginConfigurationControl.lblEmail.Text" in the GoogleApps Plugin
            // resources.
            return LocalizedResourceManager.GetString("GoogleApps Plugin", "GoogleAppsPluginConfigurationControl." + key);
        }
    }
}
