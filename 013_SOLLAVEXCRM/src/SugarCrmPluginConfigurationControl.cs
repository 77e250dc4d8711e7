/*
 * Edits the SugarCRM plug-in settings kept by configurationManager under the "SugarCRM Plug-in"
 * section, across login, contact lookup and contact creation pages. The constructor builds the
 * controls, localizes and re-lays them out, then loads the stored values into them. Most change
 * handlers call notifyControlChanged, and several also keep dependent controls in step. Which
 * tables are searched, and in what order, lives only in the items of lookupOrderListBox: the
 * lookup checkboxes add or remove their localized name there, and Save turns each item's position
 * back into a stored order number.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SOLLAVEX.CRM {
    public partial class SugarCrmPluginConfigurationControl : PluginConfigurationControl {
        /// <summary>
        /// Order matters here. InitializeComponent creates the controls and wires their events.
        /// loadLabelsFromResources sizes the boxes from the localized label widths, so it needs the
        /// texts set first. loadInitialValues must run last, because checking a lookup checkbox
        /// fills the order list through its CheckedChanged handler, and selecting a mapping combo
        /// sets its custom box's Enabled through SelectedIndexChanged.
        /// </summary>
        public SugarCrmPluginConfigurationControl() {
            InitializeComponent();
            loadLabelsFromResources();
            loadInitialValues();
        }

        /// <summary>
        /// Writes every setting back from the current control state. Values come straight from the
        /// controls and are not checked again here, apart from the Validating rule on the compare
        /// length.
        /// </summary>
        public override void Save() {
            // Register configuration
            configurationManager.SetValue("SugarCRM Plug-in", "SugarCrmUrl", txtSugarCrmUrl.Text);
            configurationManager.SetValue("SugarCRM Plug-in", "ConnectionTimeout", txtTimeout.Text);
            configurationManager.SetValue("SugarCRM Plug-in", "UserName", txtUserName.Text);
            configurationManager.SetCryptedValue("SugarCRM Plug-in", "Password", txtPassword.Text);
            configurationManager.SetValue("SugarCRM Plug-in", "SendPassworkInPlainText", chkSendPasswordInPlainText.Checked ? "True" : "False");
            // Contact Lookup
            configurationManager.SetValue("SugarCRM Plug-in", "MaxCompareLength", txtMaxCompareLength.Text);
            // All three order keys are first reset to -1, so a table missing from the list stays
            // switched off. The loop then writes each listed table's position, for example a list
            // of Leads, Contacts stores LookupLeadsOrder=0, LookupContactsOrder=1 and
            // LookupAccountsOrder=-1.
            configurationManager.SetValue("SugarCRM Plug-in", "LookupContactsOrder", "-1");
            configurationManager.SetValue("SugarCRM Plug-in", "LookupLeadsOrder", "-1");
            configurationManager.SetValue("SugarCRM Plug-in", "LookupAccountsOrder", "-1");
            for (int i = 0; i < lookupOrderListBox.Items.Count; i++) { 
                // Items are recognised by comparing their text with the localized names, so the
                // list must only ever hold contactsText, leadsText or accountsText.
                if (lookupOrderListBox.Items[i].ToString() == contactsText)
                    configurationManager.SetValue("SugarCRM Plug-in", "LookupContactsOrder", i.ToString());
                else if (lookupOrderListBox.Items[i].ToString() == leadsText)
                    configurationManager.SetValue("SugarCRM Plug-in", "LookupLeadsOrder", i.ToString());
                else if (lookupOrderListBox.Items[i].ToString() == accountsText)
                    configurationManager.SetValue("SugarCRM Plug-in", "LookupAccountsOrder", i.ToString());
            }
            configurationManager.SetValue("SugarCRM Plug-in", "OpenCallLogOnCallStart", chkBoxOpenCallLog.Checked ? "T" : "F");
            configurationManager.SetValue("SugarCRM Plug-in", "UseDefaultBrowser", chkBoxUseDefaultBrowser.Checked ? "T" : "F");
            configurationManager.SetValue("SugarCRM Plug-in", "CustomBrowser", txtBrowser.Text);
            configurationManager.SetValue("SugarCRM Plug-in", "OpenCreatedContact", chkOpenCreatedContact.Checked ? "T" : "F");
            // Contact Administration
            configurationManager.SetValue("SugarCRM Plug-in", "FieldMappingFirstName", comboMapFirstName.SelectedItem.ToString());
            // Each mapping stores the chosen field name as text. When "custom field" is chosen,
            // that literal is stored, and the name typed in the matching custom box is saved
            // separately below.
            configurationManager.SetValue("SugarCRM Plug-in", "FieldMappingLastName", comboMapLastName.SelectedItem.ToString());
            configurationManager.SetValue("SugarCRM Plug-in", "FieldMappingCompany", comboMapCompany.SelectedItem.ToString());
            configurationManager.SetValue("SugarCRM Plug-in", "FieldMappingJobTitle", comboMapJobTitle.SelectedItem.ToString());
            configurationManager.SetValue("SugarCRM Plug-in", "FieldMappingEMail", comboMapEMail.SelectedItem.ToString());
            configurationManager.SetValue("SugarCRM Plug-in", "FieldMappingAddress", comboMapAddress.SelectedItem.ToString());
            configurationManager.SetValue("SugarCRM Plug-in", "FieldMappingCustomFirstName", txtMapCustomFirstName.Text);
            configurationManager.SetValue("SugarCRM Plug-in", "FieldMappingCustomLastName", txtMapCustomLastName.Text);
            configurationManager.SetValue("SugarCRM Plug-in", "FieldMappingCustomCompany", txtMapCustomCompany.Text);
            configurationManager.SetValue("SugarCRM Plug-in", "FieldMappingCustomJobTitle", txtMapCustomJobTitle.Text);
            configurationManager.SetValue("SugarCRM Plug-in", "FieldMappingCustomEMail", txtMapCustomEMail.Text);
            configurationManager.SetValue("SugarCRM Plug-in", "FieldMappingCustomAddress", txtMapCustomAddress.Text);
        }

        // Login Information Page
        private void textBox_GotFocus(object sender, EventArgs e) {
            // Shared by several text boxes, so the box comes from sender. Selecting everything on
            // focus lets typing replace the old value.
            TextBox textBox = sender as TextBox;
            textBox.SelectAll();
        }

        private void textBox_TextChanged(object sender, EventArgs e) {
            notifyControlChanged();
        }

        private void maskedTextBox_GotFocus(object sender, EventArgs e) {
            MaskedTextBox textBox = sender as MaskedTextBox;
            textBox.SelectAll();
        }

        private void maskedTextBox_TextChanged(object sender, EventArgs e) {
            notifyControlChanged();
        }

        /// <summary>
        /// An empty entry or a value below 5 shows an error and sets Cancel, which keeps focus in
        /// the box. The "99" mask already limits input to at most two digits, so accepted values
        /// run from 5 to 99. For example "4" is rejected and "12" passes. loadInitialValues applies
        /// the same floor of 5 to stored values.
        /// </summary>
        private void txtMaxCompareLength_Validating(object sender, CancelEventArgs e) {
            if (!string.IsNullOrEmpty(txtMaxCompareLength.Text)) {
                int enteredNumber = Convert.ToInt32(txtMaxCompareLength.Text);
                if (enteredNumber >= 5)
                    return;
            }
            MessageBox.Show(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.Error.InvalidMaxCompareLength"), "SugarCRM Plug-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
            e.Cancel = true;
        }

        private void chkSendPasswordInPlainText_CheckedChanged(object sender, EventArgs e) {
            notifyControlChanged();
        }

        // Contact Lookup Page
        private void chkLookupContacts_CheckedChanged(object sender, EventArgs e) {
            // A newly checked table is appended, so it lands last in the lookup order. Unchecking
            // removes it by its text.
            if (chkLookupContacts.Checked)
                lookupOrderListBox.Items.Add(contactsText);
            else
                lookupOrderListBox.Items.Remove(contactsText);
            notifyControlChanged();
        }

        private void chkLookupLeads_CheckedChanged(object sender, EventArgs e) {
            if (chkLookupLeads.Checked)
                lookupOrderListBox.Items.Add(leadsText);
            else
                lookupOrderListBox.Items.Remove(leadsText);
            notifyControlChanged();
        }

        private void chkLookupAccounts_CheckedChanged(object sender, EventArgs e) {
            if (chkLookupAccounts.Checked)
                lookupOrderListBox.Items.Add(accountsText);
            else
                lookupOrderListBox.Items.Remove(accountsText);
            notifyControlChanged();
        }

        private void lookupOrderListBox_SelectedIndexChanged(object sender, EventArgs e) {
            // Down is allowed only for a real selection that is not the last item, and up only
            // when the item is not the first. With three items and index 2 selected, down is
            // disabled and up is enabled. With no selection (-1), both are disabled.
            moveDownButton.Enabled = lookupOrderListBox.SelectedIndex >= 0 && lookupOrderListBox.SelectedIndex < lookupOrderListBox.Items.Count - 1;
            moveUpButton.Enabled = lookupOrderListBox.SelectedIndex > 0;
        }

        private void moveUpButton_Click(object sender, EventArgs e) {
            // The item is removed and then reinserted one place higher. It is then reselected,
            // which raises SelectedIndexChanged and refreshes both buttons. This relies on the
            // button being enabled only when the index is above 0.
            string item = lookupOrderListBox.SelectedItem.ToString();
            int index = lookupOrderListBox.SelectedIndex;
            lookupOrderListBox.Items.RemoveAt(index);
            lookupOrderListBox.Items.Insert(index - 1, item);
            lookupOrderListBox.SelectedIndex = index - 1;
            notifyControlChanged();
        }

        private void moveDownButton_Click(object sender, EventArgs e) {
            string item = lookupOrderListBox.SelectedItem.ToString();
            int index = lookupOrderListBox.SelectedIndex;
            lookupOrderListBox.Items.RemoveAt(index);
            lookupOrderListBox.Items.Insert(index + 1, item);
            lookupOrderListBox.SelectedIndex = index + 1;
            notifyControlChanged();
        }

        private void chkBoxOpenCallLog_CheckedChanged(object sender, EventArgs e) {
            notifyControlChanged();
        }

        private void chkBoxUseDefaultBrowser_CheckedChanged(object sender, EventArgs e) {
            // The custom browser path and its Browse button are usable only while the default
            // browser is off. The typed path is kept either way and is still saved.
            txtBrowser.Enabled = !chkBoxUseDefaultBrowser.Checked;
            selectBrowserButton.Enabled = !chkBoxUseDefaultBrowser.Checked;
            notifyControlChanged();
        }

        private void selectBrowserButton_Click(object sender, EventArgs e) {
            // Only an OK result replaces the path. Setting the text then fires txtBrowser's
            // TextChanged handler.
            if (selectBrowserDialog.ShowDialog() == DialogResult.OK)
                txtBrowser.Text = selectBrowserDialog.FileName;
        }

        // Contact Administration
        private void chkOpenCreatedContact_CheckedChanged(object sender, EventArgs e) {
            notifyControlChanged();
        }

        private void comboMapFirstName_SelectedIndexChanged(object sender, EventArgs e) {
            // The custom name box is enabled only when the last of the 30 combo items, "custom
            // field" at index 29, is selected. This depends on that entry staying last in the
            // designer's item list.
            txtMapCustomFirstName.Enabled = (comboMapFirstName.SelectedIndex == comboMapFirstName.Items.Count - 1);
            notifyControlChanged();
        }

        private void comboMapLastName_SelectedIndexChanged(object sender, EventArgs e) {
            txtMapCustomLastName.Enabled = (comboMapLastName.SelectedIndex == comboMapLastName.Items.Count - 1);
            notifyControlChanged();
        }

        private void comboMapCompany_SelectedIndexChanged(object sender, EventArgs e) {
            txtMapCustomCompany.Enabled = (comboMapCompany.SelectedIndex == comboMapCompany.Items.Count - 1);
            notifyControlChanged();
        }

        private void comboMapJobTitle_SelectedIndexChanged(object sender, EventArgs e) {
            txtMapCustomJobTitle.Enabled = (comboMapJobTitle.SelectedIndex == comboMapJobTitle.Items.Count - 1);
            notifyControlChanged();
        }

        private void comboMapEMail_SelectedIndexChanged(object sender, EventArgs e) {
            txtMapCustomEMail.Enabled = (comboMapEMail.SelectedIndex == comboMapEMail.Items.Count - 1);
            notifyControlChanged();
        }

        private void comboMapAddress_SelectedIndexChanged(object sender, EventArgs e) {
            txtMapCustomAddress.Enabled = (comboMapAddress.SelectedIndex == comboMapAddress.Items.Count - 1);
            notifyControlChanged();
        }

    }
}
