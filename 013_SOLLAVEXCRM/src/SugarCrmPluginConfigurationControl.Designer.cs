using System;
using System.Windows.Forms;

namespace SOLLAVEX.CRM
{
    partial class SugarCrmPluginConfigurationControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtSugarCrmUrl = new System.Windows.Forms.TextBox();
            this.lblSugarCrmUrl = new System.Windows.Forms.Label();
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.loginInformationTabPage = new System.Windows.Forms.TabPage();
            this.infoPicture = new System.Windows.Forms.PictureBox();
            this.chkSendPasswordInPlainText = new System.Windows.Forms.CheckBox();
            this.txtTimeout = new System.Windows.Forms.MaskedTextBox();
            this.lblTimeout = new System.Windows.Forms.Label();
            this.contactLookupTabPage = new System.Windows.Forms.TabPage();
            this.chkBoxOpenCallLog = new System.Windows.Forms.CheckBox();
            this.selectBrowserButton = new System.Windows.Forms.Button();
            this.txtBrowser = new System.Windows.Forms.TextBox();
            this.lblSelectBrowser = new System.Windows.Forms.Label();
            this.chkBoxUseDefaultBrowser = new System.Windows.Forms.CheckBox();
            this.lblLookupOrder = new System.Windows.Forms.Label();
            this.lookupOrderListBox = new System.Windows.Forms.ListBox();
            this.lblMaxCompareLength = new System.Windows.Forms.Label();
            this.chkLookupAccounts = new System.Windows.Forms.CheckBox();
            this.txtMaxCompareLength = new System.Windows.Forms.MaskedTextBox();
            this.chkLookupContacts = new System.Windows.Forms.CheckBox();
            this.chkLookupLeads = new System.Windows.Forms.CheckBox();
            this.moveUpButton = new System.Windows.Forms.Button();
            this.moveDownButton = new System.Windows.Forms.Button();
            this.createContactTabPage = new System.Windows.Forms.TabPage();
            this.grpBoxFieldMapping = new System.Windows.Forms.GroupBox();
            this.txtMapCustomAddress = new System.Windows.Forms.TextBox();
            this.comboMapAddress = new System.Windows.Forms.ComboBox();
            this.lblMapAddress = new System.Windows.Forms.Label();
            this.txtMapCustomEMail = new System.Windows.Forms.TextBox();
            this.comboMapEMail = new System.Windows.Forms.ComboBox();
            this.lblMapEMail = new System.Windows.Forms.Label();
            this.txtMapCustomJobTitle = new System.Windows.Forms.TextBox();
            this.comboMapJobTitle = new System.Windows.Forms.ComboBox();
            this.lblMapJobTitle = new System.Windows.Forms.Label();
            this.txtMapCustomCompany = new System.Windows.Forms.TextBox();
            this.comboMapCompany = new System.Windows.Forms.ComboBox();
            this.lblMapCompany = new System.Windows.Forms.Label();
            this.txtMapCustomLastName = new System.Windows.Forms.TextBox();
            this.comboMapLastName = new System.Windows.Forms.ComboBox();
            this.lblMapLastName = new System.Windows.Forms.Label();
            this.txtMapCustomFirstName = new System.Windows.Forms.TextBox();
            this.comboMapFirstName = new System.Windows.Forms.ComboBox();
            this.lblMapFirstName = new System.Windows.Forms.Label();
            this.chkOpenCreatedContact = new System.Windows.Forms.CheckBox();
            this.selectBrowserDialog = new System.Windows.Forms.OpenFileDialog();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mainTabControl.SuspendLayout();
            this.loginInformationTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoPicture)).BeginInit();
            this.contactLookupTabPage.SuspendLayout();
            this.createContactTabPage.SuspendLayout();
            this.grpBoxFieldMapping.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(6, 61);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(60, 13);
            this.lblUserName.TabIndex = 4;
            this.lblUserName.Text = "User Name";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(6, 87);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(53, 13);
            this.lblPassword.TabIndex = 6;
            this.lblPassword.Text = "Password";
            // 
            // txtUserName
            // 
            this.txtUserName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUserName.Location = new System.Drawing.Point(96, 58);
            this.txtUserName.MaxLength = 1024;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(270, 20);
            this.txtUserName.TabIndex = 5;
            this.txtUserName.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.txtUserName.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPassword.Location = new System.Drawing.Point(96, 84);
            this.txtPassword.MaxLength = 1024;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(270, 20);
            this.txtPassword.TabIndex = 7;
            this.txtPassword.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.txtPassword.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // txtSugarCrmUrl
            // 
            this.txtSugarCrmUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSugarCrmUrl.Location = new System.Drawing.Point(96, 6);
            this.txtSugarCrmUrl.MaxLength = 1024;
            this.txtSugarCrmUrl.Name = "txtSugarCrmUrl";
            this.txtSugarCrmUrl.Size = new System.Drawing.Size(270, 20);
            this.txtSugarCrmUrl.TabIndex = 1;
            this.txtSugarCrmUrl.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.txtSugarCrmUrl.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // lblSugarCrmUrl
            // 
            this.lblSugarCrmUrl.AutoSize = true;
            this.lblSugarCrmUrl.Location = new System.Drawing.Point(6, 9);
            this.lblSugarCrmUrl.Name = "lblSugarCrmUrl";
            this.lblSugarCrmUrl.Size = new System.Drawing.Size(84, 13);
            this.lblSugarCrmUrl.TabIndex = 0;
            this.lblSugarCrmUrl.Text = "SugarCRM URL";
            // 
            // mainTabControl
            // 
            this.mainTabControl.Controls.Add(this.loginInformationTabPage);
            this.mainTabControl.Controls.Add(this.contactLookupTabPage);
            this.mainTabControl.Controls.Add(this.createContactTabPage);
            this.mainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTabControl.Location = new System.Drawing.Point(0, 0);
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.SelectedIndex = 0;
            this.mainTabControl.Size = new System.Drawing.Size(380, 308);
            this.mainTabControl.TabIndex = 0;
            // 
            // loginInformationTabPage
            // 
            this.loginInformationTabPage.Controls.Add(this.infoPicture);
            this.loginInformationTabPage.Controls.Add(this.chkSendPasswordInPlainText);
            this.loginInformationTabPage.Controls.Add(this.txtTimeout);
            this.loginInformationTabPage.Controls.Add(this.lblTimeout);
            this.loginInformationTabPage.Controls.Add(this.txtSugarCrmUrl);
            this.loginInformationTabPage.Controls.Add(this.lblSugarCrmUrl);
            this.loginInformationTabPage.Controls.Add(this.lblUserName);
            this.loginInformationTabPage.Controls.Add(this.txtUserName);
            this.loginInformationTabPage.Controls.Add(this.txtPassword);
            this.loginInformationTabPage.Controls.Add(this.lblPassword);
            this.loginInformationTabPage.Location = new System.Drawing.Point(4, 22);
            this.loginInformationTabPage.Name = "loginInformationTabPage";
            this.loginInformationTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.loginInformationTabPage.Size = new System.Drawing.Size(372, 282);
            this.loginInformationTabPage.TabIndex = 0;
            this.loginInformationTabPage.Text = "Login Information";
            this.loginInformationTabPage.UseVisualStyleBackColor = true;
            // 
            // infoPicture
            // 
            this.infoPicture.Image = global::SOLLAVEX.CRM.Properties.Resources.Information;
            this.infoPicture.Location = new System.Drawing.Point(289, 111);
            this.infoPicture.Name = "infoPicture";
            this.infoPicture.Size = new System.Drawing.Size(16, 16);
            this.infoPicture.TabIndex = 10;
            this.infoPicture.TabStop = false;
            // 
            // chkSendPasswordInPlainText
            // 
            this.chkSendPasswordInPlainText.AutoSize = true;
            this.chkSendPasswordInPlainText.Location = new System.Drawing.Point(9, 110);
            this.chkSendPasswordInPlainText.Name = "chkSendPasswordInPlainText";
            this.chkSendPasswordInPlainText.Size = new System.Drawing.Size(274, 17);
            this.chkSendPasswordInPlainText.TabIndex = 8;
            this.chkSendPasswordInPlainText.Text = "Send password in plain text instead of the MD5 hash";
            this.chkSendPasswordInPlainText.UseVisualStyleBackColor = true;
            this.chkSendPasswordInPlainText.CheckedChanged += new System.EventHandler(this.chkSendPasswordInPlainText_CheckedChanged);
            // 
            // txtTimeout
            // 
            this.txtTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTimeout.HidePromptOnLeave = true;
            this.txtTimeout.Location = new System.Drawing.Point(96, 32);
            this.txtTimeout.Mask = "99";
            this.txtTimeout.Name = "txtTimeout";
            this.txtTimeout.Size = new System.Drawing.Size(270, 20);
            this.txtTimeout.TabIndex = 3;
            this.txtTimeout.TextChanged += new System.EventHandler(this.maskedTextBox_TextChanged);
            this.txtTimeout.GotFocus += new System.EventHandler(this.maskedTextBox_GotFocus);
            // 
            // lblTimeout
            // 
            this.lblTimeout.AutoSize = true;
            this.lblTimeout.Location = new System.Drawing.Point(6, 35);
            this.lblTimeout.Name = "lblTimeout";
            this.lblTimeout.Size = new System.Drawing.Size(71, 13);
            this.lblTimeout.TabIndex = 2;
            this.lblTimeout.Text = "Timeout (sec)";
            // 
            // contactLookupTabPage
            // 
            this.contactLookupTabPage.Controls.Add(this.chkBoxOpenCallLog);
            this.contactLookupTabPage.Controls.Add(this.selectBrowserButton);
            this.contactLookupTabPage.Controls.Add(this.txtBrowser);
            this.contactLookupTabPage.Controls.Add(this.lblSelectBrowser);
            this.contactLookupTabPage.Controls.Add(this.chkBoxUseDefaultBrowser);
            this.contactLookupTabPage.Controls.Add(this.lblLookupOrder);
            this.contactLookupTabPage.Controls.Add(this.lookupOrderListBox);
            this.contactLookupTabPage.Controls.Add(this.lblMaxCompareLength);
            this.contactLookupTabPage.Controls.Add(this.chkLookupAccounts);
            this.contactLookupTabPage.Controls.Add(this.txtMaxCompareLength);
            this.contactLookupTabPage.Controls.Add(this.chkLookupContacts);
            this.contactLookupTabPage.Controls.Add(this.chkLookupLeads);
            this.contactLookupTabPage.Controls.Add(this.moveUpButton);
            this.contactLookupTabPage.Controls.Add(this.moveDownButton);
            this.contactLookupTabPage.Location = new System.Drawing.Point(4, 22);
            this.contactLookupTabPage.Name = "contactLookupTabPage";
            this.contactLookupTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.contactLookupTabPage.Size = new System.Drawing.Size(372, 282);
            this.contactLookupTabPage.TabIndex = 1;
            this.contactLookupTabPage.Text = "Contact Lookup";
            this.contactLookupTabPage.UseVisualStyleBackColor = true;
            // 
            // chkBoxOpenCallLog
            // 
            this.chkBoxOpenCallLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkBoxOpenCallLog.AutoSize = true;
            this.chkBoxOpenCallLog.Location = new System.Drawing.Point(9, 207);
            this.chkBoxOpenCallLog.Name = "chkBoxOpenCallLog";
            this.chkBoxOpenCallLog.Size = new System.Drawing.Size(308, 17);
            this.chkBoxOpenCallLog.TabIndex = 13;
            this.chkBoxOpenCallLog.Text = "Open new call log in SugarCRM when a contact is matched";
            this.chkBoxOpenCallLog.UseVisualStyleBackColor = true;
            this.chkBoxOpenCallLog.CheckedChanged += new System.EventHandler(this.chkBoxOpenCallLog_CheckedChanged);
            // 
            // selectBrowserButton
            // 
            this.selectBrowserButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.selectBrowserButton.Location = new System.Drawing.Point(291, 251);
            this.selectBrowserButton.Name = "selectBrowserButton";
            this.selectBrowserButton.Size = new System.Drawing.Size(75, 23);
            this.selectBrowserButton.TabIndex = 12;
            this.selectBrowserButton.Text = "&Browse";
            this.selectBrowserButton.UseVisualStyleBackColor = true;
            this.selectBrowserButton.Click += new System.EventHandler(this.selectBrowserButton_Click);
            // 
            // txtBrowser
            // 
            this.txtBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBrowser.Location = new System.Drawing.Point(90, 253);
            this.txtBrowser.Name = "txtBrowser";
            this.txtBrowser.Size = new System.Drawing.Size(195, 20);
            this.txtBrowser.TabIndex = 11;
            this.txtBrowser.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.txtBrowser.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // lblSelectBrowser
            // 
            this.lblSelectBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblSelectBrowser.AutoSize = true;
            this.lblSelectBrowser.Location = new System.Drawing.Point(6, 258);
            this.lblSelectBrowser.Name = "lblSelectBrowser";
            this.lblSelectBrowser.Size = new System.Drawing.Size(78, 13);
            this.lblSelectBrowser.TabIndex = 10;
            this.lblSelectBrowser.Text = "Select Browser";
            // 
            // chkBoxUseDefaultBrowser
            // 
            this.chkBoxUseDefaultBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkBoxUseDefaultBrowser.AutoSize = true;
            this.chkBoxUseDefaultBrowser.Location = new System.Drawing.Point(9, 230);
            this.chkBoxUseDefaultBrowser.Name = "chkBoxUseDefaultBrowser";
            this.chkBoxUseDefaultBrowser.Size = new System.Drawing.Size(120, 17);
            this.chkBoxUseDefaultBrowser.TabIndex = 9;
            this.chkBoxUseDefaultBrowser.Text = "Use default browser";
            this.chkBoxUseDefaultBrowser.UseVisualStyleBackColor = true;
            this.chkBoxUseDefaultBrowser.CheckedChanged += new System.EventHandler(this.chkBoxUseDefaultBrowser_CheckedChanged);
            // 
            // lblLookupOrder
            // 
            this.lblLookupOrder.AutoSize = true;
            this.lblLookupOrder.Location = new System.Drawing.Point(6, 112);
            this.lblLookupOrder.Name = "lblLookupOrder";
            this.lblLookupOrder.Size = new System.Drawing.Size(70, 13);
            this.lblLookupOrder.TabIndex = 5;
            this.lblLookupOrder.Text = "Lookup order";
            // 
            // lookupOrderListBox
            // 
            this.lookupOrderListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lookupOrderListBox.FormattingEnabled = true;
            this.lookupOrderListBox.Location = new System.Drawing.Point(9, 128);
            this.lookupOrderListBox.Name = "lookupOrderListBox";
            this.lookupOrderListBox.Size = new System.Drawing.Size(321, 69);
            this.lookupOrderListBox.TabIndex = 6;
            this.lookupOrderListBox.SelectedIndexChanged += new System.EventHandler(this.lookupOrderListBox_SelectedIndexChanged);
            // 
            // lblMaxCompareLength
            // 
            this.lblMaxCompareLength.AutoSize = true;
            this.lblMaxCompareLength.Location = new System.Drawing.Point(6, 9);
            this.lblMaxCompareLength.Name = "lblMaxCompareLength";
            this.lblMaxCompareLength.Size = new System.Drawing.Size(161, 13);
            this.lblMaxCompareLength.TabIndex = 0;
            this.lblMaxCompareLength.Text = "Maximum digit length to compare";
            // 
            // chkLookupAccounts
            // 
            this.chkLookupAccounts.AutoSize = true;
            this.chkLookupAccounts.Location = new System.Drawing.Point(9, 83);
            this.chkLookupAccounts.Name = "chkLookupAccounts";
            this.chkLookupAccounts.Size = new System.Drawing.Size(150, 17);
            this.chkLookupAccounts.TabIndex = 4;
            this.chkLookupAccounts.Text = "Look up in Accounts table";
            this.chkLookupAccounts.UseVisualStyleBackColor = true;
            this.chkLookupAccounts.CheckedChanged += new System.EventHandler(this.chkLookupAccounts_CheckedChanged);
            // 
            // txtMaxCompareLength
            // 
            this.txtMaxCompareLength.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaxCompareLength.HidePromptOnLeave = true;
            this.txtMaxCompareLength.Location = new System.Drawing.Point(173, 6);
            this.txtMaxCompareLength.Mask = "99";
            this.txtMaxCompareLength.Name = "txtMaxCompareLength";
            this.txtMaxCompareLength.Size = new System.Drawing.Size(193, 20);
            this.txtMaxCompareLength.TabIndex = 1;
            this.txtMaxCompareLength.TextChanged += new System.EventHandler(this.maskedTextBox_TextChanged);
            this.txtMaxCompareLength.GotFocus += new System.EventHandler(this.maskedTextBox_GotFocus);
            this.txtMaxCompareLength.Validating += new System.ComponentModel.CancelEventHandler(this.txtMaxCompareLength_Validating);
            // 
            // chkLookupContacts
            // 
            this.chkLookupContacts.AutoSize = true;
            this.chkLookupContacts.Location = new System.Drawing.Point(9, 37);
            this.chkLookupContacts.Name = "chkLookupContacts";
            this.chkLookupContacts.Size = new System.Drawing.Size(147, 17);
            this.chkLookupContacts.TabIndex = 2;
            this.chkLookupContacts.Text = "Look up in Contacts table";
            this.chkLookupContacts.UseVisualStyleBackColor = true;
            this.chkLookupContacts.CheckedChanged += new System.EventHandler(this.chkLookupContacts_CheckedChanged);
            // 
            // chkLookupLeads
            // 
            this.chkLookupLeads.AutoSize = true;
            this.chkLookupLeads.Location = new System.Drawing.Point(9, 60);
            this.chkLookupLeads.Name = "chkLookupLeads";
            this.chkLookupLeads.Size = new System.Drawing.Size(134, 17);
            this.chkLookupLeads.TabIndex = 3;
            this.chkLookupLeads.Text = "Look up in Leads table";
            this.chkLookupLeads.UseVisualStyleBackColor = true;
            this.chkLookupLeads.CheckedChanged += new System.EventHandler(this.chkLookupLeads_CheckedChanged);
            // 
            // moveUpButton
            // 
            this.moveUpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.moveUpButton.Image = global::SOLLAVEX.CRM.Properties.Resources.MoveUp;
            this.moveUpButton.Location = new System.Drawing.Point(336, 128);
            this.moveUpButton.Name = "moveUpButton";
            this.moveUpButton.Size = new System.Drawing.Size(30, 30);
            this.moveUpButton.TabIndex = 7;
            this.moveUpButton.UseVisualStyleBackColor = true;
            this.moveUpButton.Click += new System.EventHandler(this.moveUpButton_Click);
            // 
            // moveDownButton
            // 
            this.moveDownButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.moveDownButton.Image = global::SOLLAVEX.CRM.Properties.Resources.MoveDown;
            this.moveDownButton.Location = new System.Drawing.Point(336, 164);
            this.moveDownButton.Name = "moveDownButton";
            this.moveDownButton.Size = new System.Drawing.Size(30, 30);
            this.moveDownButton.TabIndex = 8;
            this.moveDownButton.UseVisualStyleBackColor = true;
            this.moveDownButton.Click += new System.EventHandler(this.moveDownButton_Click);
            // 
            // createContactTabPage
            // 
            this.createContactTabPage.Controls.Add(this.grpBoxFieldMapping);
            this.createContactTabPage.Controls.Add(this.chkOpenCreatedContact);
            this.createContactTabPage.Location = new System.Drawing.Point(4, 22);
            this.createContactTabPage.Name = "createContactTabPage";
            this.createContactTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.createContactTabPage.Size = new System.Drawing.Size(372, 282);
            this.createContactTabPage.TabIndex = 2;
            this.createContactTabPage.Text = "Create Contact";
            this.createContactTabPage.UseVisualStyleBackColor = true;
            // 
            // grpBoxFieldMapping
            // 
            this.grpBoxFieldMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBoxFieldMapping.Controls.Add(this.txtMapCustomAddress);
            this.grpBoxFieldMapping.Controls.Add(this.comboMapAddress);
            this.grpBoxFieldMapping.Controls.Add(this.lblMapAddress);
            this.grpBoxFieldMapping.Controls.Add(this.txtMapCustomEMail);
            this.grpBoxFieldMapping.Controls.Add(this.comboMapEMail);
            this.grpBoxFieldMapping.Controls.Add(this.lblMapEMail);
            this.grpBoxFieldMapping.Controls.Add(this.txtMapCustomJobTitle);
            this.grpBoxFieldMapping.Controls.Add(this.comboMapJobTitle);
            this.grpBoxFieldMapping.Controls.Add(this.lblMapJobTitle);
            this.grpBoxFieldMapping.Controls.Add(this.txtMapCustomCompany);
            this.grpBoxFieldMapping.Controls.Add(this.comboMapCompany);
            this.grpBoxFieldMapping.Controls.Add(this.lblMapCompany);
            this.grpBoxFieldMapping.Controls.Add(this.txtMapCustomLastName);
            this.grpBoxFieldMapping.Controls.Add(this.comboMapLastName);
            this.grpBoxFieldMapping.Controls.Add(this.lblMapLastName);
            this.grpBoxFieldMapping.Controls.Add(this.txtMapCustomFirstName);
            this.grpBoxFieldMapping.Controls.Add(this.comboMapFirstName);
            this.grpBoxFieldMapping.Controls.Add(this.lblMapFirstName);
            this.grpBoxFieldMapping.Location = new System.Drawing.Point(6, 29);
            this.grpBoxFieldMapping.Name = "grpBoxFieldMapping";
            this.grpBoxFieldMapping.Size = new System.Drawing.Size(360, 186);
            this.grpBoxFieldMapping.TabIndex = 1;
            this.grpBoxFieldMapping.TabStop = false;
            this.grpBoxFieldMapping.Text = "Field mapping";
            // 
            // txtMapCustomAddress
            // 
            this.txtMapCustomAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMapCustomAddress.Enabled = false;
            this.txtMapCustomAddress.Location = new System.Drawing.Point(228, 154);
            this.txtMapCustomAddress.Name = "txtMapCustomAddress";
            this.txtMapCustomAddress.Size = new System.Drawing.Size(126, 20);
            this.txtMapCustomAddress.TabIndex = 17;
            this.txtMapCustomAddress.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.txtMapCustomAddress.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // comboMapAddress
            // 
            this.comboMapAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comboMapAddress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboMapAddress.FormattingEnabled = true;
            this.comboMapAddress.Items.AddRange(new object[] {
            "description",
            "salutation",
            "first_name",
            "last_name",
            "title",
            "department",
            "phone_home",
            "phone_mobile",
            "phone_work",
            "phone_other",
            "phone_fax",
            "email1",
            "email2",
            "primary_address_street",
            "primary_address_city",
            "primary_address_state",
            "primary_address_postalcode",
            "primary_address_country",
            "alt_address_street",
            "alt_address_city",
            "alt_address_state",
            "alt_address_postalcode",
            "alt_address_country",
            "assistant",
            "assistant_phone",
            "account_name",
            "report_to_name",
            "birthdate",
            "campaign_name",
            "custom field"});
            this.comboMapAddress.Location = new System.Drawing.Point(69, 154);
            this.comboMapAddress.Name = "comboMapAddress";
            this.comboMapAddress.Size = new System.Drawing.Size(153, 21);
            this.comboMapAddress.TabIndex = 16;
            this.comboMapAddress.SelectedIndexChanged += new System.EventHandler(this.comboMapAddress_SelectedIndexChanged);
            // 
            // lblMapAddress
            // 
            this.lblMapAddress.AutoSize = true;
            this.lblMapAddress.Location = new System.Drawing.Point(6, 157);
            this.lblMapAddress.Name = "lblMapAddress";
            this.lblMapAddress.Size = new System.Drawing.Size(45, 13);
            this.lblMapAddress.TabIndex = 15;
            this.lblMapAddress.Text = "Address";
            // 
            // txtMapCustomEMail
            // 
            this.txtMapCustomEMail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMapCustomEMail.Enabled = false;
            this.txtMapCustomEMail.Location = new System.Drawing.Point(228, 127);
            this.txtMapCustomEMail.Name = "txtMapCustomEMail";
            this.txtMapCustomEMail.Size = new System.Drawing.Size(126, 20);
            this.txtMapCustomEMail.TabIndex = 14;
            this.txtMapCustomEMail.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.txtMapCustomEMail.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // comboMapEMail
            // 
            this.comboMapEMail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comboMapEMail.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboMapEMail.FormattingEnabled = true;
            this.comboMapEMail.Items.AddRange(new object[] {
            "description",
            "salutation",
            "first_name",
            "last_name",
            "title",
            "department",
            "phone_home",
            "phone_mobile",
            "phone_work",
            "phone_other",
            "phone_fax",
            "email1",
            "email2",
            "primary_address_street",
            "primary_address_city",
            "primary_address_state",
            "primary_address_postalcode",
            "primary_address_country",
            "alt_address_street",
            "alt_address_city",
            "alt_address_state",
            "alt_address_postalcode",
            "alt_address_country",
            "assistant",
            "assistant_phone",
            "account_name",
            "report_to_name",
            "birthdate",
            "campaign_name",
            "custom field"});
            this.comboMapEMail.Location = new System.Drawing.Point(69, 127);
            this.comboMapEMail.Name = "comboMapEMail";
            this.comboMapEMail.Size = new System.Drawing.Size(153, 21);
            this.comboMapEMail.TabIndex = 13;
            this.comboMapEMail.SelectedIndexChanged += new System.EventHandler(this.comboMapEMail_SelectedIndexChanged);
            // 
            // lblMapEMail
            // 
            this.lblMapEMail.AutoSize = true;
            this.lblMapEMail.Location = new System.Drawing.Point(6, 130);
            this.lblMapEMail.Name = "lblMapEMail";
            this.lblMapEMail.Size = new System.Drawing.Size(36, 13);
            this.lblMapEMail.TabIndex = 12;
            this.lblMapEMail.Text = "E-Mail";
            // 
            // txtMapCustomJobTitle
            // 
            this.txtMapCustomJobTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMapCustomJobTitle.Enabled = false;
            this.txtMapCustomJobTitle.Location = new System.Drawing.Point(228, 100);
            this.txtMapCustomJobTitle.Name = "txtMapCustomJobTitle";
            this.txtMapCustomJobTitle.Size = new System.Drawing.Size(126, 20);
            this.txtMapCustomJobTitle.TabIndex = 11;
            this.txtMapCustomJobTitle.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.txtMapCustomJobTitle.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // comboMapJobTitle
            // 
            this.comboMapJobTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comboMapJobTitle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboMapJobTitle.FormattingEnabled = true;
            this.comboMapJobTitle.Items.AddRange(new object[] {
            "description",
            "salutation",
            "first_name",
            "last_name",
            "title",
            "department",
            "phone_home",
            "phone_mobile",
            "phone_work",
            "phone_other",
            "phone_fax",
            "email1",
            "email2",
            "primary_address_street",
            "primary_address_city",
            "primary_address_state",
            "primary_address_postalcode",
            "primary_address_country",
            "alt_address_street",
            "alt_address_city",
            "alt_address_state",
            "alt_address_postalcode",
            "alt_address_country",
            "assistant",
            "assistant_phone",
            "account_name",
            "report_to_name",
            "birthdate",
            "campaign_name",
            "custom field"});
            this.comboMapJobTitle.Location = new System.Drawing.Point(69, 100);
            this.comboMapJobTitle.Name = "comboMapJobTitle";
            this.comboMapJobTitle.Size = new System.Drawing.Size(153, 21);
            this.comboMapJobTitle.TabIndex = 10;
            this.comboMapJobTitle.SelectedIndexChanged += new System.EventHandler(this.comboMapJobTitle_SelectedIndexChanged);
            // 
            // lblMapJobTitle
            // 
            this.lblMapJobTitle.AutoSize = true;
            this.lblMapJobTitle.Location = new System.Drawing.Point(6, 103);
            this.lblMapJobTitle.Name = "lblMapJobTitle";
            this.lblMapJobTitle.Size = new System.Drawing.Size(47, 13);
            this.lblMapJobTitle.TabIndex = 9;
            this.lblMapJobTitle.Text = "Job Title";
            // 
            // txtMapCustomCompany
            // 
            this.txtMapCustomCompany.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMapCustomCompany.Enabled = false;
            this.txtMapCustomCompany.Location = new System.Drawing.Point(228, 73);
            this.txtMapCustomCompany.Name = "txtMapCustomCompany";
            this.txtMapCustomCompany.Size = new System.Drawing.Size(126, 20);
            this.txtMapCustomCompany.TabIndex = 8;
            this.txtMapCustomCompany.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.txtMapCustomCompany.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // comboMapCompany
            // 
            this.comboMapCompany.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comboMapCompany.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboMapCompany.FormattingEnabled = true;
            this.comboMapCompany.Items.AddRange(new object[] {
            "description",
            "salutation",
            "first_name",
            "last_name",
            "title",
            "department",
            "phone_home",
            "phone_mobile",
            "phone_work",
            "phone_other",
            "phone_fax",
            "email1",
            "email2",
            "primary_address_street",
            "primary_address_city",
            "primary_address_state",
            "primary_address_postalcode",
            "primary_address_country",
            "alt_address_street",
            "alt_address_city",
            "alt_address_state",
            "alt_address_postalcode",
            "alt_address_country",
            "assistant",
            "assistant_phone",
            "account_name",
            "report_to_name",
            "birthdate",
            "campaign_name",
            "custom field"});
            this.comboMapCompany.Location = new System.Drawing.Point(69, 73);
            this.comboMapCompany.Name = "comboMapCompany";
            this.comboMapCompany.Size = new System.Drawing.Size(153, 21);
            this.comboMapCompany.TabIndex = 7;
            this.comboMapCompany.SelectedIndexChanged += new System.EventHandler(this.comboMapCompany_SelectedIndexChanged);
            // 
            // lblMapCompany
            // 
            this.lblMapCompany.AutoSize = true;
            this.lblMapCompany.Location = new System.Drawing.Point(6, 76);
            this.lblMapCompany.Name = "lblMapCompany";
            this.lblMapCompany.Size = new System.Drawing.Size(51, 13);
            this.lblMapCompany.TabIndex = 6;
            this.lblMapCompany.Text = "Company";
            // 
            // txtMapCustomLastName
            // 
            this.txtMapCustomLastName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMapCustomLastName.Enabled = false;
            this.txtMapCustomLastName.Location = new System.Drawing.Point(228, 46);
            this.txtMapCustomLastName.Name = "txtMapCustomLastName";
            this.txtMapCustomLastName.Size = new System.Drawing.Size(126, 20);
            this.txtMapCustomLastName.TabIndex = 5;
            this.txtMapCustomLastName.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.txtMapCustomLastName.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // comboMapLastName
            // 
            this.comboMapLastName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comboMapLastName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboMapLastName.FormattingEnabled = true;
            this.comboMapLastName.Items.AddRange(new object[] {
            "description",
            "salutation",
            "first_name",
            "last_name",
            "title",
            "department",
            "phone_home",
            "phone_mobile",
            "phone_work",
            "phone_other",
            "phone_fax",
            "email1",
            "email2",
            "primary_address_street",
            "primary_address_city",
            "primary_address_state",
            "primary_address_postalcode",
            "primary_address_country",
            "alt_address_street",
            "alt_address_city",
            "alt_address_state",
            "alt_address_postalcode",
            "alt_address_country",
            "assistant",
            "assistant_phone",
            "account_name",
            "report_to_name",
            "birthdate",
            "campaign_name",
            "custom field"});
            this.comboMapLastName.Location = new System.Drawing.Point(69, 46);
            this.comboMapLastName.Name = "comboMapLastName";
            this.comboMapLastName.Size = new System.Drawing.Size(153, 21);
            this.comboMapLastName.TabIndex = 4;
            this.comboMapLastName.SelectedIndexChanged += new System.EventHandler(this.comboMapLastName_SelectedIndexChanged);
            // 
            // lblMapLastName
            // 
            this.lblMapLastName.AutoSize = true;
            this.lblMapLastName.Location = new System.Drawing.Point(6, 49);
            this.lblMapLastName.Name = "lblMapLastName";
            this.lblMapLastName.Size = new System.Drawing.Size(58, 13);
            this.lblMapLastName.TabIndex = 3;
            this.lblMapLastName.Text = "Last Name";
            // 
            // txtMapCustomFirstName
            // 
            this.txtMapCustomFirstName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMapCustomFirstName.Enabled = false;
            this.txtMapCustomFirstName.Location = new System.Drawing.Point(228, 19);
            this.txtMapCustomFirstName.Name = "txtMapCustomFirstName";
            this.txtMapCustomFirstName.Size = new System.Drawing.Size(126, 20);
            this.txtMapCustomFirstName.TabIndex = 2;
            this.txtMapCustomFirstName.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.txtMapCustomFirstName.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // comboMapFirstName
            // 
            this.comboMapFirstName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comboMapFirstName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboMapFirstName.FormattingEnabled = true;
            this.comboMapFirstName.Items.AddRange(new object[] {
            "description",
            "salutation",
            "first_name",
            "last_name",
            "title",
            "department",
            "phone_home",
            "phone_mobile",
            "phone_work",
            "phone_other",
            "phone_fax",
            "email1",
            "email2",
            "primary_address_street",
            "primary_address_city",
            "primary_address_state",
            "primary_address_postalcode",
            "primary_address_country",
            "alt_address_street",
            "alt_address_city",
            "alt_address_state",
            "alt_address_postalcode",
            "alt_address_country",
            "assistant",
            "assistant_phone",
            "account_name",
            "report_to_name",
            "birthdate",
            "campaign_name",
            "custom field"});
            this.comboMapFirstName.Location = new System.Drawing.Point(69, 19);
            this.comboMapFirstName.Name = "comboMapFirstName";
            this.comboMapFirstName.Size = new System.Drawing.Size(153, 21);
            this.comboMapFirstName.TabIndex = 1;
            this.comboMapFirstName.SelectedIndexChanged += new System.EventHandler(this.comboMapFirstName_SelectedIndexChanged);
            // 
            // lblMapFirstName
            // 
            this.lblMapFirstName.AutoSize = true;
            this.lblMapFirstName.Location = new System.Drawing.Point(6, 22);
            this.lblMapFirstName.Name = "lblMapFirstName";
            this.lblMapFirstName.Size = new System.Drawing.Size(57, 13);
            this.lblMapFirstName.TabIndex = 0;
            this.lblMapFirstName.Text = "First Name";
            // 
            // chkOpenCreatedContact
            // 
            this.chkOpenCreatedContact.AutoSize = true;
            this.chkOpenCreatedContact.Location = new System.Drawing.Point(6, 6);
            this.chkOpenCreatedContact.Name = "chkOpenCreatedContact";
            this.chkOpenCreatedContact.Size = new System.Drawing.Size(222, 17);
            this.chkOpenCreatedContact.TabIndex = 0;
            this.chkOpenCreatedContact.Text = "Open contact in SugarCRM after creation";
            this.chkOpenCreatedContact.UseVisualStyleBackColor = true;
            this.chkOpenCreatedContact.CheckedChanged += new System.EventHandler(this.chkOpenCreatedContact_CheckedChanged);
            // 
            // selectBrowserDialog
            // 
            this.selectBrowserDialog.DefaultExt = "exe";
            this.selectBrowserDialog.Filter = "Exe Files|*.exe|All files|*.*";
            this.selectBrowserDialog.Title = "Select Browser";
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // SugarCrmPluginConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainTabControl);
            this.Name = "SugarCrmPluginConfigurationControl";
            this.Size = new System.Drawing.Size(380, 308);
            this.mainTabControl.ResumeLayout(false);
            this.loginInformationTabPage.ResumeLayout(false);
            this.loginInformationTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoPicture)).EndInit();
            this.contactLookupTabPage.ResumeLayout(false);
            this.contactLookupTabPage.PerformLayout();
            this.createContactTabPage.ResumeLayout(false);
            this.createContactTabPage.PerformLayout();
            this.grpBoxFieldMapping.ResumeLayout(false);
            this.grpBoxFieldMapping.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtSugarCrmUrl;
        private System.Windows.Forms.Label lblSugarCrmUrl;
        private System.Windows.Forms.TabControl mainTabControl;
        private System.Windows.Forms.TabPage loginInformationTabPage;
        private System.Windows.Forms.TabPage contactLookupTabPage;
        private System.Windows.Forms.Label lblLookupOrder;
        private System.Windows.Forms.ListBox lookupOrderListBox;
        private System.Windows.Forms.Label lblMaxCompareLength;
        private System.Windows.Forms.CheckBox chkLookupAccounts;
        private System.Windows.Forms.MaskedTextBox txtMaxCompareLength;
        private System.Windows.Forms.Button moveUpButton;
        private System.Windows.Forms.CheckBox chkLookupContacts;
        private System.Windows.Forms.CheckBox chkLookupLeads;
        private System.Windows.Forms.Button moveDownButton;
        private System.Windows.Forms.Button selectBrowserButton;
        private System.Windows.Forms.TextBox txtBrowser;
        private System.Windows.Forms.Label lblSelectBrowser;
        private System.Windows.Forms.CheckBox chkBoxUseDefaultBrowser;
        private System.Windows.Forms.OpenFileDialog selectBrowserDialog;
        private System.Windows.Forms.MaskedTextBox txtTimeout;
        private System.Windows.Forms.Label lblTimeout;
        private System.Windows.Forms.TabPage createContactTabPage;
        private System.Windows.Forms.CheckBox chkOpenCreatedContact;
        private System.Windows.Forms.GroupBox grpBoxFieldMapping;
        private System.Windows.Forms.Label lblMapFirstName;
        private System.Windows.Forms.TextBox txtMapCustomFirstName;
        private System.Windows.Forms.ComboBox comboMapFirstName;
        private System.Windows.Forms.TextBox txtMapCustomAddress;
        private System.Windows.Forms.ComboBox comboMapAddress;
        private System.Windows.Forms.Label lblMapAddress;
        private System.Windows.Forms.TextBox txtMapCustomEMail;
        private System.Windows.Forms.ComboBox comboMapEMail;
        private System.Windows.Forms.Label lblMapEMail;
        private System.Windows.Forms.TextBox txtMapCustomJobTitle;
        private System.Windows.Forms.ComboBox comboMapJobTitle;
        private System.Windows.Forms.Label lblMapJobTitle;
        private System.Windows.Forms.TextBox txtMapCustomCompany;
        private System.Windows.Forms.ComboBox comboMapCompany;
        private System.Windows.Forms.Label lblMapCompany;
        private System.Windows.Forms.TextBox txtMapCustomLastName;
        private System.Windows.Forms.ComboBox comboMapLastName;
        private System.Windows.Forms.Label lblMapLastName;
        private System.Windows.Forms.CheckBox chkBoxOpenCallLog;
        private System.Windows.Forms.CheckBox chkSendPasswordInPlainText;
        private System.Windows.Forms.PictureBox infoPicture;
        #region Custom implementation
        private System.Windows.Forms.ToolTip toolTip;

        private void loadLabelsFromResources() {
            // Form
            loginInformationTabPage.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.loginInformationTabPage.Text");
            lblSugarCrmUrl.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.lblSugarCrmUrl.Text");
            lblTimeout.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.lblTimeout.Text");
            lblUserName.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.lblUserName.Text");
            lblPassword.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.lblPassword.Text");
            chkSendPasswordInPlainText.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.chkSendPasswordInPlainText.Text");
            toolTip.SetToolTip(infoPicture, LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.chkSendPasswordInPlainText.InfoText"));
            contactLookupTabPage.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.contactLookupTabPage.Text");
            lblMaxCompareLength.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.lblMaxCompareLength.Text");
            chkLookupContacts.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.chkLookupContacts.Text");
            chkLookupLeads.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.chkLookupLeads.Text");
            chkLookupAccounts.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.chkLookupAccounts.Text");
            lblLookupOrder.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.lblLookupOrder.Text");
            chkBoxOpenCallLog.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.chkBoxOpenCallLog.Text");
            chkBoxUseDefaultBrowser.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.chkBoxUseDefaultBrowser.Text");
            lblSelectBrowser.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.lblSelectBrowser.Text");
            selectBrowserButton.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.selectBrowserButton.Text");
            selectBrowserDialog.Title = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.selectBrowserDialog.Title");
            createContactTabPage.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.createContactTabPage.Text");
            chkOpenCreatedContact.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.chkOpenCreatedContact.Text");
            grpBoxFieldMapping.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.grpBoxFieldMapping.Text");
            lblMapFirstName.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.lblMapFirstName.Text");
            lblMapLastName.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.lblMapLastName.Text");
            lblMapCompany.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.lblMapCompany.Text");
            lblMapJobTitle.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.lblMapJobTitle.Text");
            lblMapEMail.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.lblMapEMail.Text");
            lblMapAddress.Text = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.lblMapAddress.Text");
            // Fixing the size of the text boxes
            int maxLabelWidth = Math.Max(lblSugarCrmUrl.Width, Math.Max(lblTimeout.Width, Math.Max(lblUserName.Width, lblPassword.Width)));
            txtSugarCrmUrl.Location = new System.Drawing.Point(6 + lblSugarCrmUrl.Location.X + maxLabelWidth, txtSugarCrmUrl.Location.Y);
            txtSugarCrmUrl.Size = new System.Drawing.Size(loginInformationTabPage.Width - txtSugarCrmUrl.Location.X - 6, txtSugarCrmUrl.Height);
            txtTimeout.Location = new System.Drawing.Point(6 + lblTimeout.Location.X + maxLabelWidth, txtTimeout.Location.Y);
            txtTimeout.Size = new System.Drawing.Size(loginInformationTabPage.Width - txtTimeout.Location.X - 6, txtTimeout.Height);
            txtUserName.Location = new System.Drawing.Point(6 + lblUserName.Location.X + maxLabelWidth, txtUserName.Location.Y);
            txtUserName.Size = new System.Drawing.Size(loginInformationTabPage.Width - txtUserName.Location.X - 6, txtUserName.Height);
            txtPassword.Location = new System.Drawing.Point(6 + lblPassword.Location.X + maxLabelWidth, txtPassword.Location.Y);
            txtPassword.Size = new System.Drawing.Size(loginInformationTabPage.Width - txtPassword.Location.X - 6, txtPassword.Height);
            infoPicture.Location = new System.Drawing.Point(6 + chkSendPasswordInPlainText.Location.X + chkSendPasswordInPlainText.Width, infoPicture.Location.Y);
            txtMaxCompareLength.Location = new System.Drawing.Point(6 + lblMaxCompareLength.Location.X + lblMaxCompareLength.Width, txtMaxCompareLength.Location.Y);
            txtMaxCompareLength.Size = new System.Drawing.Size(contactLookupTabPage.Width - txtMaxCompareLength.Location.X - 6, txtMaxCompareLength.Height);
            txtBrowser.Location = new System.Drawing.Point(6 + lblSelectBrowser.Location.X + lblSelectBrowser.Width, txtBrowser.Location.Y);
            txtBrowser.Size = new System.Drawing.Size(contactLookupTabPage.Width - txtBrowser.Location.X - selectBrowserButton.Width - 12, txtBrowser.Height);
            maxLabelWidth = Math.Max(lblMapFirstName.Width, Math.Max(lblMapLastName.Width, Math.Max(lblMapCompany.Width, Math.Max(lblMapJobTitle.Width, Math.Max(lblMapEMail.Width, lblMapAddress.Width)))));
            comboMapFirstName.Location = new System.Drawing.Point(6 + lblMapFirstName.Location.X + maxLabelWidth, comboMapFirstName.Location.Y);
            comboMapFirstName.Size = new System.Drawing.Size(grpBoxFieldMapping.Width - comboMapFirstName.Location.X - txtMapCustomFirstName.Width - 12, comboMapFirstName.Height);
            comboMapLastName.Location = new System.Drawing.Point(6 + lblMapLastName.Location.X + maxLabelWidth, comboMapLastName.Location.Y);
            comboMapLastName.Size = new System.Drawing.Size(grpBoxFieldMapping.Width - comboMapLastName.Location.X - txtMapCustomLastName.Width - 12, comboMapLastName.Height);
            comboMapCompany.Location = new System.Drawing.Point(6 + lblMapCompany.Location.X + maxLabelWidth, comboMapCompany.Location.Y);
            comboMapCompany.Size = new System.Drawing.Size(grpBoxFieldMapping.Width - comboMapCompany.Location.X - txtMapCustomCompany.Width - 12, comboMapCompany.Height);
            comboMapJobTitle.Location = new System.Drawing.Point(6 + lblMapJobTitle.Location.X + maxLabelWidth, comboMapJobTitle.Location.Y);
            comboMapJobTitle.Size = new System.Drawing.Size(grpBoxFieldMapping.Width - comboMapJobTitle.Location.X - txtMapCustomJobTitle.Width - 12, comboMapJobTitle.Height);
            comboMapEMail.Location = new System.Drawing.Point(6 + lblMapEMail.Location.X + maxLabelWidth, comboMapEMail.Location.Y);
            comboMapEMail.Size = new System.Drawing.Size(grpBoxFieldMapping.Width - comboMapEMail.Location.X - txtMapCustomEMail.Width - 12, comboMapEMail.Height);
            comboMapAddress.Location = new System.Drawing.Point(6 + lblMapAddress.Location.X + maxLabelWidth, comboMapAddress.Location.Y);
            comboMapAddress.Size = new System.Drawing.Size(grpBoxFieldMapping.Width - comboMapAddress.Location.X - txtMapCustomAddress.Width - 12, comboMapAddress.Height);
        }
        
        private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        private string contactsText = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.Contacts.Text");
        private string leadsText = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.Leads.Text");
        private string accountsText = LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.Accounts.Text");

        private void loadInitialValues() {
            try {
                txtSugarCrmUrl.Text = configurationManager.GetValue("SugarCRM Plug-in", "SugarCrmUrl", "");
                txtTimeout.Text = configurationManager.GetValue("SugarCRM Plug-in", "ConnectionTimeout", "20");
                txtUserName.Text = configurationManager.GetValue("SugarCRM Plug-in", "UserName", "");
                txtPassword.Text = configurationManager.GetCryptedValue("SugarCRM Plug-in", "Password", "");
                chkSendPasswordInPlainText.Checked = (configurationManager.GetValue("SugarCRM Plug-in", "SendPassworkInPlainText", "False") == "True");
                // Load 'ContactLookup' configuration
                string compareLengthString = configurationManager.GetValue("SugarCRM Plug-in", "MaxCompareLength", "7");
                int compareLength = string.IsNullOrEmpty(compareLengthString) ? 7 : Convert.ToInt32(compareLengthString);
                if (compareLength < 5)
                    compareLength = 5;
                txtMaxCompareLength.Text = compareLength.ToString();

                int lookupContactsOrder = Convert.ToInt32(configurationManager.GetValue("SugarCRM Plug-in", "LookupContactsOrder", "0"));
                int lookupLeadsOrder = Convert.ToInt32(configurationManager.GetValue("SugarCRM Plug-in", "LookupLeadsOrder", "1"));
                int lookupAccountsOrder = Convert.ToInt32(configurationManager.GetValue("SugarCRM Plug-in", "LookupAccountsOrder", "-1"));

                for (int i = 0; i < 3; i++)
                    addLookupOrderItem(i, lookupContactsOrder, lookupLeadsOrder, lookupAccountsOrder);
                if (lookupOrderListBox.Items.Count == 0) {
                    moveDownButton.Enabled = false;
                    moveUpButton.Enabled = false;
                }
                else
                    lookupOrderListBox.SelectedIndex = 0;
                chkBoxOpenCallLog.Checked = configurationManager.GetValue("SugarCRM Plug-in", "OpenCallLogOnCallStart", "F") == "T";
                chkBoxUseDefaultBrowser.Checked = configurationManager.GetValue("SugarCRM Plug-in", "UseDefaultBrowser", "T") == "T";
                txtBrowser.Text = configurationManager.GetValue("SugarCRM Plug-in", "CustomBrowser", "");
                // Load 'ContactCreation' configuration
                chkOpenCreatedContact.Checked = configurationManager.GetValue("SugarCRM Plug-in", "OpenCreatedContact", "T") == "T";

                comboMapFirstName.SelectedItem = configurationManager.GetValue("SugarCRM Plug-in", "FieldMappingFirstName", "first_name");
                comboMapLastName.SelectedItem = configurationManager.GetValue("SugarCRM Plug-in", "FieldMappingLastName", "last_name");
                comboMapCompany.SelectedItem = configurationManager.GetValue("SugarCRM Plug-in", "FieldMappingCompany", "account_name");
                comboMapJobTitle.SelectedItem = configurationManager.GetValue("SugarCRM Plug-in", "FieldMappingJobTitle", "title");
                comboMapEMail.SelectedItem = configurationManager.GetValue("SugarCRM Plug-in", "FieldMappingEMail", "email1");
                comboMapAddress.SelectedItem = configurationManager.GetValue("SugarCRM Plug-in", "FieldMappingAddress", "primary_address_street");
                txtMapCustomFirstName.Text = configurationManager.GetValue("SugarCRM Plug-in", "FieldMappingCustomFirstName", "");
                txtMapCustomLastName.Text = configurationManager.GetValue("SugarCRM Plug-in", "FieldMappingCustomLastName", "");
                txtMapCustomCompany.Text = configurationManager.GetValue("SugarCRM Plug-in", "FieldMappingCustomCompany", "");
                txtMapCustomJobTitle.Text = configurationManager.GetValue("SugarCRM Plug-in", "FieldMappingCustomJobTitle", "");
                txtMapCustomEMail.Text = configurationManager.GetValue("SugarCRM Plug-in", "FieldMappingCustomEMail", "");
                txtMapCustomAddress.Text = configurationManager.GetValue("SugarCRM Plug-in", "FieldMappingCustomAddress", "");
            } catch (Exception ex) {
                MessageBox.Show(String.Format(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPluginConfigurationControl.Error.LoadingConfiguration"), ErrorHelper.GetErrorDescription(ex)), "SugarCRM Plug-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void addLookupOrderItem(int index, int lookupContactsOrder, int lookupLeadsOrder, int lookupAccountsOrder) {
            if (lookupContactsOrder == index)
                chkLookupContacts.Checked = true;
            else if (lookupLeadsOrder == index)
                chkLookupLeads.Checked = true;
            else if (lookupAccountsOrder == index)
                chkLookupAccounts.Checked = true;
        }
        #endregion
    }
}
