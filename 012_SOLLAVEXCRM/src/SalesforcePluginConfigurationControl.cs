/*
 * Shows and stores the Salesforce plug-in settings in the "Salesforce Plug-in" section of one ini
 * file. The constructor builds a table of labelled rows, loads every value into its control, then
 * hooks the change events so that later edits call notifyControlChanged. Save writes each control
 * back to the same keys the constructor read. The password alone goes through the GetCryptedValue
 * and SetCryptedValue pair, and every label text comes from the localized resources through
 * getString.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// The Salesforce settings that SalesforcePlugin, SalesforceSession and ContactFinder read: the
    /// login, whether the click-to-dial fields are created, the digits compared and searched, and
    /// the tables looked up.
    /// </summary>
    public class SalesforcePluginConfigurationControl : PluginConfigurationControl
    {
        /// <summary>
        /// Shared by the constructor, which reads every setting, and Save, which writes them back,
        /// so both always use this same file and section.
        /// </summary>
        private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        private TextBox txtUserName = new TextBox();
        private TextBox txtPassword = new TextBox();
        private TextBox txtSecurityToken = new TextBox();
        private CheckBox chkCreateCustomFields = new CheckBox();
        private NumericUpDown txtMaxCompareLength = new NumericUpDown();
        private NumericUpDown txtLikeCriteriaLength = new NumericUpDown();
        private CheckBox chkLookupContacts = new CheckBox();
        private CheckBox chkLookupLeads = new CheckBox();
        private CheckBox chkLookupAccounts = new CheckBox();

        public SalesforcePluginConfigurationControl()
        {
            TableLayoutPanel table = createTable();
            txtPassword.UseSystemPasswordChar = true;
            // Minimum 1 keeps both digit counts positive. Maximum stays at the control's default
            // of 100, so a loaded value below 1 or above 100 makes the Value assignments further
            // down throw ArgumentOutOfRangeException.
            txtMaxCompareLength.Minimum = 1;
            txtLikeCriteriaLength.Minimum = 1;
            addRow(table, "txtUserName", getString("txtUserName.Label"), txtUserName);
            addRow(table, "txtPassword", getString("txtPassword.Label"), txtPassword);
            addRow(table, "txtSecurityToken", getString("txtSecurityToken.Label"), txtSecurityToken);
            addRow(table, "txtMaxCompareLength", getString("txtMaxCompareLength.Label"), txtMaxCompareLength);
            addRow(table, "txtLikeCriteriaLength", getString("txtLikeCriteriaLength.Label"), txtLikeCriteriaLength);
            addCheckBox(table, "chkCreateCustomFields", getString("chkCreateCustomFields.Text"), chkCreateCustomFields);
            addCheckBox(table, "chkLookupContacts", getString("chkLookupContacts.Text"), chkLookupContacts);
            addCheckBox(table, "chkLookupLeads", getString("chkLookupLeads.Text"), chkLookupLeads);
            addCheckBox(table, "chkLookupAccounts", getString("chkLookupAccounts.Text"), chkLookupAccounts);
            Controls.Add(table);
            Size = new Size(380, 280);

            txtUserName.Text = configurationManager.GetValue("Salesforce Plug-in", "UserName", "");
            // The password is read through GetCryptedValue here and written through
            // SetCryptedValue in Save, unlike the other settings; the two calls are kept as a
            // pair.
            txtPassword.Text = configurationManager.GetCryptedValue("Salesforce Plug-in", "Password", "");
            txtSecurityToken.Text = configurationManager.GetValue("Salesforce Plug-in", "SecurityToken", "");
            // The box is checked only when the stored text is exactly "True"; "true" or "1" leaves
            // it unchecked.
            chkCreateCustomFields.Checked = configurationManager.GetValue("Salesforce Plug-in", "HasToCreateCustomFields", "True") == "True";
            string maxCompareLength = configurationManager.GetValue("Salesforce Plug-in", "MaxCompareLength", "7");
            // An empty stored value falls back to 7, so a key saved as "" reads as 7; text that is
            // not a whole number makes Convert.ToInt32 throw FormatException.
            txtMaxCompareLength.Value = string.IsNullOrEmpty(maxCompareLength) ? 7 : Convert.ToInt32(maxCompareLength);
            txtLikeCriteriaLength.Value = Convert.ToInt32(configurationManager.GetValue("Salesforce Plug-in", "LikeCriteriaLength", "4"));
            chkLookupContacts.Checked = configurationManager.GetValue("Salesforce Plug-in", "LookupContacts", "True") == "True";
            chkLookupLeads.Checked = configurationManager.GetValue("Salesforce Plug-in", "LookupLeads", "True") == "True";
            chkLookupAccounts.Checked = configurationManager.GetValue("Salesforce Plug-in", "LookupAccounts", "True") == "True";

            // Wired after loading, so that only the user's changes enable saving.
            foreach (Control control in new Control[] { txtUserName, txtPassword, txtSecurityToken })
                control.TextChanged += delegate { notifyControlChanged(); };
            foreach (NumericUpDown box in new NumericUpDown[] { txtMaxCompareLength, txtLikeCriteriaLength })
                box.ValueChanged += delegate { notifyControlChanged(); };
            foreach (CheckBox checkBox in new CheckBox[] { chkCreateCustomFields, chkLookupContacts, chkLookupLeads, chkLookupAccounts })
                checkBox.CheckedChanged += delegate { notifyControlChanged(); };
        }

        /// <summary>
        /// The flags are saved as "True" or "False", the text the plug-in compares with.
        /// </summary>
        public override void Save()
        {
            // Every setting is written on each Save, changed or not.
            configurationManager.SetValue("Salesforce Plug-in", "UserName", txtUserName.Text);
            configurationManager.SetCryptedValue("Salesforce Plug-in", "Password", txtPassword.Text);
            configurationManager.SetValue("Salesforce Plug-in", "SecurityToken", txtSecurityToken.Text);
            configurationManager.SetValue("Salesforce Plug-in", "HasToCreateCustomFields", chkCreateCustomFields.Checked.ToString());
            // The cast drops any decimal part; with the control's default of no decimal places the
            // value is already whole, so 7m is written as "7".
            configurationManager.SetValue("Salesforce Plug-in", "MaxCompareLength", ((int)txtMaxCompareLength.Value).ToString());
            configurationManager.SetValue("Salesforce Plug-in", "LikeCriteriaLength", ((int)txtLikeCriteriaLength.Value).ToString());
            configurationManager.SetValue("Salesforce Plug-in", "LookupContacts", chkLookupContacts.Checked.ToString());
            configurationManager.SetValue("Salesforce Plug-in", "LookupLeads", chkLookupLeads.Checked.ToString());
            configurationManager.SetValue("Salesforce Plug-in", "LookupAccounts", chkLookupAccounts.Checked.ToString());
        }

        private static string getString(string key)
        {
            // Keys are prefixed with the class name, so "txtUserName.Label" is looked up as
            // "SalesforcePluginConfigurationControl.txtUserName.Label" in the "Salesforce Plugin"
            // resources.
            return LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforcePluginConfigurationControl." + key);
        }
    }
}
