/*
 * Lets a user edit the plug-in's settings, which are kept in an ini file through
 * ConfigurationManager: login type, database server and name or PAD file, user name, password, the
 * maximum digit length to compare, and the order in which the Contacts and Companies tables are
 * looked up. The constructor builds the controls, applies localized texts and re-lays out the
 * inputs, then loads the stored values. Checking a lookup checkbox adds its text to the order list
 * box, and Save writes each entry's list position back to the file. Edits call
 * notifyControlChanged so the host can tell that settings changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace SOLLAVEX.CRM
{
    public partial class SageActPluginConfigurationControl : PluginConfigurationControl
    {
        /// <summary>
        /// Both loading and Save use this one instance and the "SageAct Plug-in" section.
        /// </summary>
        ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        /// <summary>
        /// These two strings are the list box entries themselves. Save recognises an entry only by
        /// comparing its text with them.
        /// </summary>
        string contactsText = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.Contacts.Text");
        string companiesText = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.Companies.Text");
        /// <summary>
        /// The combo is filled in this order, so index 0 is local-file login and index 1 is
        /// database login. Save stores index 0 as "T" and anything else as "F".
        /// </summary>
        string localFileLogin = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.LocalFileLogin.Text");
        string databaseLogin = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.DatabaseLogin.Text");
        public SageActPluginConfigurationControl()
        {
            // InitializeComponent must run before the next two calls, because both of them read
            // and change the designer's controls.
            InitializeComponent();
            loadLabelsFromResources();
            loadInitialValues();
        }


        /// <summary>
        /// Both order keys are first reset to -1 and then overwritten for the entries the list
        /// holds, so an unchecked table stays at -1. For example, a list of [Companies, Contacts]
        /// gives LookupCompaniesOrder=0 and LookupContactsOrder=1.
        /// </summary>
        public override void Save()
        {
            configurationManager.SetValue("SageAct Plug-in", "IsLocalLogin", (comboLoginType.SelectedIndex==0)?"T":"F");
            configurationManager.SetValue("SageAct Plug-in", "DatabaseServer", txtDatabaseServer.Text);
            configurationManager.SetValue("SageAct Plug-in", "DatabaseName", txtDatabaseName.Text);
            configurationManager.SetValue("SageAct Plug-in", "XmlPADFile", txtXmlPADFile.Text);
            configurationManager.SetValue("SageAct Plug-in", "UserName", txtUserName.Text);
            // Stored with SetCryptedValue and read back in loadInitialValues with GetCryptedValue.
            configurationManager.SetCryptedValue("SageAct Plug-in", "Password", txtPassword.Text);
            // The masked text is written as typed. Its range is enforced only by
            // txtMaxCompareLength_Validating.
            configurationManager.SetValue("SageAct Plug-in", "MaxCompareLength", txtMaxCompareLength.Text);
            configurationManager.SetValue("SageAct Plug-in", "LookupContactsOrder", "-1");
            configurationManager.SetValue("SageAct Plug-in", "LookupCompaniesOrder", "-1");

            for (int i = 0; i < lookupOrderListBox.Items.Count; i++)
            {
                if (lookupOrderListBox.Items[i].ToString() == contactsText)
                {
                    configurationManager.SetValue("SageAct Plug-in", "LookupContactsOrder", i.ToString());
                }
                else if (lookupOrderListBox.Items[i].ToString() == companiesText)
                {
                    configurationManager.SetValue("SageAct Plug-in", "LookupCompaniesOrder", i.ToString());
                }
            }
        }


        #region Private
        /// <summary>
        /// Index 0 (local file) enables the PAD path and Browse and disables server and name. Index
        /// 1 does the reverse. Setting SelectedIndex in loadInitialValues raises this event, so the
        /// first enabling matches the stored login type.
        /// </summary>
        private void comboLoginType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboLoginType.SelectedIndex == 0)
            {
                txtDatabaseServer.Enabled = false;
                txtDatabaseName.Enabled = false;
                txtXmlPADFile.Enabled = true;
                selectXmlPADFileButton.Enabled = true;
            }
            else
            {
                txtDatabaseServer.Enabled = true;
                txtDatabaseName.Enabled = true;
                txtXmlPADFile.Enabled = false;
                selectXmlPADFileButton.Enabled = false;
            }
            notifyControlChanged();
        }

        private void selectXmlPADFileButton_Click(object sender, EventArgs e)
        {
            // The path changes only on OK. Setting Text raises textBox_TextChanged, which reports
            // the change.
            if (selectXmlPADFileDialog.ShowDialog() == DialogResult.OK)
            {
                txtXmlPADFile.Text = selectXmlPADFileDialog.FileName;
            }
        }

        private void textBox_GotFocus(object sender, EventArgs e)
        {
            //Selects the content of the text box when receiving focus
            TextBox textBox = sender as TextBox;
            textBox.SelectAll();
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            notifyControlChanged();
        }

        private void maskedTextBox_GotFocus(object sender, EventArgs e)
        {
            //Selects the content of the text box when receiving focus
            MaskedTextBox textBox = sender as MaskedTextBox;
            textBox.SelectAll();
        }

        private void maskedTextBox_TextChanged(object sender, EventArgs e)
        {
            notifyControlChanged();
        }
        /// <summary>
        /// Rejects an empty value or one below 5. Setting e.Cancel keeps the focus in the box until
        /// the value is fixed. The mask "99" limits input to two digits, so accepted values run
        /// from 5 to 99. For example, "4" shows the error and cancels, while "07" parses to 7 and
        /// passes.
        /// </summary>
        private void txtMaxCompareLength_Validating(object sender, CancelEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtMaxCompareLength.Text))
            {
                int maxCompareLength = Convert.ToInt32(txtMaxCompareLength.Text);
                if (maxCompareLength >= 5)
                {
                    return;
                }
            }
            MessageBox.Show(LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.Error.InvalidMaxCompareLength"), "SageAct Plug-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
            e.Cancel = true;
        }

        /// <summary>
        /// Add appends to the end of the list, so a newly checked table becomes the last lookup.
        /// Unchecking removes the entry by its text.
        /// </summary>
        private void chkLookupContacts_CheckedChanged(object sender, EventArgs e)
        {
            if (chkLookupContacts.Checked)
            {
                lookupOrderListBox.Items.Add(contactsText);
            }
            else
            {
                lookupOrderListBox.Items.Remove(contactsText);
            }
            notifyControlChanged();
        }

        private void chkLookupCompanies_CheckedChanged(object sender, EventArgs e)
        {
            if (chkLookupCompanies.Checked)
            {
                lookupOrderListBox.Items.Add(companiesText);
            }
            else
            {
                lookupOrderListBox.Items.Remove(companiesText);
            }
            notifyControlChanged();
        }

        /// <summary>
        /// Up needs a selection that is not first. Down needs a selection that is not last. With
        /// two items and index 0 selected, Down is enabled and Up is disabled.
        /// </summary>
        private void lookupOrderListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            moveDownButton.Enabled = lookupOrderListBox.SelectedIndex >= 0 && lookupOrderListBox.SelectedIndex < (lookupOrderListBox.Items.Count - 1);
            moveUpButton.Enabled = lookupOrderListBox.SelectedIndex > 0;
        }

        /// <summary>
        /// Runs only while Up is enabled, so index is at least 1 and index-1 is a valid position.
        /// Removing the item clears the selection, so it is selected again at its new place. That
        /// raises SelectedIndexChanged and refreshes both buttons.
        /// </summary>
        private void moveUpButton_Click(object sender, EventArgs e)
        {
            string temp = lookupOrderListBox.SelectedItem.ToString();
            int index = lookupOrderListBox.SelectedIndex;
            lookupOrderListBox.Items.RemoveAt(index);
            lookupOrderListBox.Items.Insert(index-1, temp);
            lookupOrderListBox.SelectedIndex = index-1;
            notifyControlChanged();
        }

        /// <summary>
        /// Mirrors moveUpButton_Click. Down is enabled only below the last item, so index + 1 never
        /// passes the end of the list.
        /// </summary>
        private void moveDownButton_Click(object sender, EventArgs e)
        {
            string temp = lookupOrderListBox.SelectedItem.ToString();
            int index = lookupOrderListBox.SelectedIndex;
            lookupOrderListBox.Items.RemoveAt(index);
            lookupOrderListBox.Items.Insert(index + 1, temp);
            lookupOrderListBox.SelectedIndex = index + 1;
            notifyControlChanged();
        }

        //Loads texts from resource file
        private void loadLabelsFromResources()
        {
            // Localized texts can change the widths of the auto-sized labels, so the code below
            // moves the inputs after the texts are set.
            loginInformationTabPage.Text = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.loginInformationTabPage.Text");
            lblLoginType.Text = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.lblLoginType.Text");
            lblDatabaseServer.Text = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.lblDatabaseServer.Text");
            lblDatabaseName.Text = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.lblDatabaseName.Text");
            lblXmlPADFile.Text = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.lblXmlPADFile.Text");
            selectXmlPADFileButton.Text = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.selectXmlPADFileButton.Text");
            selectXmlPADFileDialog.Title = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.selectXmlPADFileDialog.Title");
            lblUserName.Text = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.lblUserName.Text");
            lblPassword.Text = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.lblPassword.Text");
            contactLookupTabPage.Text = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.contactLookupTabPage.Text");
            lblMaxCompareLength.Text = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.lblMaxCompareLength.Text");
            chkLookupContacts.Text = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.chkLookupContacts.Text");
            chkLookupCompanies.Text = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.chkLookupCompanies.Text");
            lblLookupOrder.Text = LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.lblLookupOrder.Text");

            // Every input on the login tab starts 6 pixels past the widest label and stretches to
            // 6 pixels short of the page edge. With the designer values, a widest label of 87 at x
            // 6 puts the inputs at 99, and the width is 372 - 99 - 6 = 267.
            int labelWidth = Math.Max(lblLoginType.Width, Math.Max(lblDatabaseServer.Width, Math.Max(lblDatabaseName.Width, Math.Max(lblXmlPADFile.Width, Math.Max(lblUserName.Width, lblPassword.Width)))));

            comboLoginType.Location = new Point(6 + lblLoginType.Location.X + labelWidth, comboLoginType.Location.Y);
            comboLoginType.Size = new Size(loginInformationTabPage.Width - comboLoginType.Location.X - 6, comboLoginType.Height);
            txtDatabaseServer.Location = new Point(6 + lblDatabaseServer.Location.X + labelWidth, txtDatabaseServer.Location.Y);
            txtDatabaseServer.Size = new Size(loginInformationTabPage.Width - txtDatabaseServer.Location.X - 6, txtDatabaseServer.Height);
            txtDatabaseName.Location = new Point(6 + lblDatabaseName.Location.X + labelWidth, txtDatabaseName.Location.Y);
            txtDatabaseName.Size = new Size(loginInformationTabPage.Width - txtDatabaseName.Location.X - 6, txtDatabaseName.Height);
            txtXmlPADFile.Location = new Point(6 + lblXmlPADFile.Location.X + labelWidth, txtXmlPADFile.Location.Y);
            // Also leaves room for the Browse button and two gaps: 372 - 99 - 75 - 12 = 186.
            txtXmlPADFile.Size = new Size(loginInformationTabPage.Width - txtXmlPADFile.Location.X - selectXmlPADFileButton.Width - 12, txtXmlPADFile.Height);
            txtUserName.Location = new Point(6 + lblUserName.Location.X + labelWidth, txtUserName.Location.Y);
            txtUserName.Size = new Size(loginInformationTabPage.Width - txtUserName.Location.X - 6, txtUserName.Height);
            txtPassword.Location = new Point(6 + lblPassword.Location.X + labelWidth, txtPassword.Location.Y);
            txtPassword.Size = new Size(loginInformationTabPage.Width - txtPassword.Location.X - 6, txtPassword.Height);
            // This box is on the other tab, so it is aligned to its own label only.
            txtMaxCompareLength.Location = new Point(6 + lblMaxCompareLength.Location.X + lblMaxCompareLength.Width, txtMaxCompareLength.Location.Y);
            txtMaxCompareLength.Size = new Size(contactLookupTabPage.Width - txtMaxCompareLength.Location.X - 6, txtMaxCompareLength.Height);
        }

        //Loads the configuration from the ini file
        private void loadInitialValues()
        {
            try
            {
                // The items must be added before SelectedIndex is set. A missing IsLocalLogin
                // defaults to "T", which selects local-file login.
                comboLoginType.Items.Add(localFileLogin);
                comboLoginType.Items.Add(databaseLogin);
                comboLoginType.SelectedIndex = (configurationManager.GetValue("SageAct Plug-in", "IsLocalLogin", "T") == "T") ? 0 : 1;
                txtDatabaseServer.Text = configurationManager.GetValue("SageAct Plug-in", "DatabaseServer", string.Empty);
                txtDatabaseName.Text = configurationManager.GetValue("SageAct Plug-in", "DatabaseName", string.Empty);
                txtXmlPADFile.Text = configurationManager.GetValue("SageAct Plug-in", "XmlPADFile", string.Empty);
                txtUserName.Text = configurationManager.GetValue("SageAct Plug-in", "UserName", string.Empty);
                txtPassword.Text = configurationManager.GetCryptedValue("SageAct Plug-in", "Password", string.Empty);
                // A missing key gives the default "7", and an empty value also falls back to 7. A
                // stored value below 5 is raised to 5, the validator's minimum. Non-numeric text
                // makes Convert.ToInt32 throw, and the catch then shows the error, so the later
                // settings are not loaded.
                string maxCompareLengthString = configurationManager.GetValue("SageAct Plug-in", "MaxCompareLength", "7");
                int maxCompareLength = (string.IsNullOrEmpty(maxCompareLengthString)) ? 7 : Convert.ToInt32(maxCompareLengthString);
                if (maxCompareLength < 5)
                {
                    maxCompareLength = 5;
                }
                txtMaxCompareLength.Text = maxCompareLength.ToString();
                // With no stored values, Contacts is at position 0 and Companies is -1, so only
                // Contacts starts checked.
                int lookupContactsOrder = Convert.ToInt32(configurationManager.GetValue("SageAct Plug-in", "LookupContactsOrder", "0"));
                int lookupCompaniesOrder = Convert.ToInt32(configurationManager.GetValue("SageAct Plug-in", "LookupCompaniesOrder", "-1"));
                // Walks positions 0 and 1 in order. Each checkbox that gets checked appends its
                // entry, so the list rebuilds the saved order. For example, contacts=1 and
                // companies=0 checks Companies first and then Contacts.
                for (int i = 0; i < 2; i++)
                {
                    addLookupOrderItem(i, lookupContactsOrder, lookupCompaniesOrder);
                }
                // With an empty list, both move buttons are disabled directly. Otherwise,
                // selecting item 0 raises SelectedIndexChanged, which sets both buttons.
                if (lookupOrderListBox.Items.Count == 0)
                {
                    moveDownButton.Enabled = false;
                    moveUpButton.Enabled = false;
                }
                else
                {
                    lookupOrderListBox.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(LocalizedResourceManager.GetString("SageAct Plugin", "SageActPluginConfigurationControl.Error.LoadingConfiguration"), ErrorHelper.GetErrorDescription(ex)), "SageAct Plug-in", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Contacts is tested first, so if both stored orders equal index, only Contacts is checked
        /// for that position.
        /// </summary>
        private void addLookupOrderItem(int index, int lookupContactsOrder, int lookupCompaniesOrder)
        {
            if (lookupContactsOrder == index)
            {
                chkLookupContacts.Checked = true;
            }
            else if (lookupCompaniesOrder == index)
            {
                chkLookupCompanies.Checked = true;
            }
        }
        #endregion
    }
}
