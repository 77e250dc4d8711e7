namespace SOLLAVEX.CRM
{
    partial class SageActPluginConfigurationControl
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
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtDatabaseServer = new System.Windows.Forms.TextBox();
            this.lblDatabaseServer = new System.Windows.Forms.Label();
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.loginInformationTabPage = new System.Windows.Forms.TabPage();
            this.selectXmlPADFileButton = new System.Windows.Forms.Button();
            this.txtXmlPADFile = new System.Windows.Forms.TextBox();
            this.lblXmlPADFile = new System.Windows.Forms.Label();
            this.txtDatabaseName = new System.Windows.Forms.TextBox();
            this.lblDatabaseName = new System.Windows.Forms.Label();
            this.lblLoginType = new System.Windows.Forms.Label();
            this.comboLoginType = new System.Windows.Forms.ComboBox();
            this.contactLookupTabPage = new System.Windows.Forms.TabPage();
            this.lblLookupOrder = new System.Windows.Forms.Label();
            this.lookupOrderListBox = new System.Windows.Forms.ListBox();
            this.lblMaxCompareLength = new System.Windows.Forms.Label();
            this.chkLookupCompanies = new System.Windows.Forms.CheckBox();
            this.txtMaxCompareLength = new System.Windows.Forms.MaskedTextBox();
            this.moveUpButton = new System.Windows.Forms.Button();
            this.chkLookupContacts = new System.Windows.Forms.CheckBox();
            this.moveDownButton = new System.Windows.Forms.Button();
            this.selectXmlPADFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.mainTabControl.SuspendLayout();
            this.loginInformationTabPage.SuspendLayout();
            this.contactLookupTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(6, 114);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(60, 13);
            this.lblUserName.TabIndex = 9;
            this.lblUserName.Text = "User Name";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(6, 140);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(53, 13);
            this.lblPassword.TabIndex = 11;
            this.lblPassword.Text = "Password";
            // 
            // txtUserName
            // 
            this.txtUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUserName.Location = new System.Drawing.Point(99, 111);
            this.txtUserName.MaxLength = 1024;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(267, 20);
            this.txtUserName.TabIndex = 10;
            this.txtUserName.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.txtUserName.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPassword.Location = new System.Drawing.Point(99, 137);
            this.txtPassword.MaxLength = 1024;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(267, 20);
            this.txtPassword.TabIndex = 12;
            this.txtPassword.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.txtPassword.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // txtDatabaseServer
            // 
            this.txtDatabaseServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDatabaseServer.Enabled = false;
            this.txtDatabaseServer.Location = new System.Drawing.Point(99, 33);
            this.txtDatabaseServer.MaxLength = 1024;
            this.txtDatabaseServer.Name = "txtDatabaseServer";
            this.txtDatabaseServer.Size = new System.Drawing.Size(267, 20);
            this.txtDatabaseServer.TabIndex = 3;
            this.txtDatabaseServer.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.txtDatabaseServer.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // lblDatabaseServer
            // 
            this.lblDatabaseServer.AutoSize = true;
            this.lblDatabaseServer.Location = new System.Drawing.Point(6, 36);
            this.lblDatabaseServer.Name = "lblDatabaseServer";
            this.lblDatabaseServer.Size = new System.Drawing.Size(87, 13);
            this.lblDatabaseServer.TabIndex = 2;
            this.lblDatabaseServer.Text = "Database Server";
            // 
            // mainTabControl
            // 
            this.mainTabControl.Controls.Add(this.loginInformationTabPage);
            this.mainTabControl.Controls.Add(this.contactLookupTabPage);
            this.mainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTabControl.Location = new System.Drawing.Point(0, 0);
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.SelectedIndex = 0;
            this.mainTabControl.Size = new System.Drawing.Size(380, 308);
            this.mainTabControl.TabIndex = 0;
            // 
            // loginInformationTabPage
            // 
            this.loginInformationTabPage.Controls.Add(this.selectXmlPADFileButton);
            this.loginInformationTabPage.Controls.Add(this.txtXmlPADFile);
            this.loginInformationTabPage.Controls.Add(this.lblXmlPADFile);
            this.loginInformationTabPage.Controls.Add(this.txtDatabaseName);
            this.loginInformationTabPage.Controls.Add(this.lblDatabaseName);
            this.loginInformationTabPage.Controls.Add(this.lblLoginType);
            this.loginInformationTabPage.Controls.Add(this.comboLoginType);
            this.loginInformationTabPage.Controls.Add(this.txtDatabaseServer);
            this.loginInformationTabPage.Controls.Add(this.lblDatabaseServer);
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
            // selectXmlPADFileButton
            // 
            this.selectXmlPADFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selectXmlPADFileButton.Location = new System.Drawing.Point(291, 83);
            this.selectXmlPADFileButton.Name = "selectXmlPADFileButton";
            this.selectXmlPADFileButton.Size = new System.Drawing.Size(75, 23);
            this.selectXmlPADFileButton.TabIndex = 8;
            this.selectXmlPADFileButton.Text = "&Browse";
            this.selectXmlPADFileButton.UseVisualStyleBackColor = true;
            this.selectXmlPADFileButton.Click += new System.EventHandler(this.selectXmlPADFileButton_Click);
            // 
            // txtXmlPADFile
            // 
            this.txtXmlPADFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtXmlPADFile.Location = new System.Drawing.Point(99, 85);
            this.txtXmlPADFile.MaxLength = 1024;
            this.txtXmlPADFile.Name = "txtXmlPADFile";
            this.txtXmlPADFile.Size = new System.Drawing.Size(186, 20);
            this.txtXmlPADFile.TabIndex = 7;
            this.txtXmlPADFile.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.txtXmlPADFile.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // lblXmlPADFile
            // 
            this.lblXmlPADFile.AutoSize = true;
            this.lblXmlPADFile.Location = new System.Drawing.Point(6, 88);
            this.lblXmlPADFile.Name = "lblXmlPADFile";
            this.lblXmlPADFile.Size = new System.Drawing.Size(48, 13);
            this.lblXmlPADFile.TabIndex = 6;
            this.lblXmlPADFile.Text = "PAD File";
            // 
            // txtDatabaseName
            // 
            this.txtDatabaseName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDatabaseName.Enabled = false;
            this.txtDatabaseName.Location = new System.Drawing.Point(99, 59);
            this.txtDatabaseName.MaxLength = 1024;
            this.txtDatabaseName.Name = "txtDatabaseName";
            this.txtDatabaseName.Size = new System.Drawing.Size(267, 20);
            this.txtDatabaseName.TabIndex = 5;
            this.txtDatabaseName.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.txtDatabaseName.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            // 
            // lblDatabaseName
            // 
            this.lblDatabaseName.AutoSize = true;
            this.lblDatabaseName.Location = new System.Drawing.Point(6, 62);
            this.lblDatabaseName.Name = "lblDatabaseName";
            this.lblDatabaseName.Size = new System.Drawing.Size(84, 13);
            this.lblDatabaseName.TabIndex = 4;
            this.lblDatabaseName.Text = "Database Name";
            // 
            // lblLoginType
            // 
            this.lblLoginType.AutoSize = true;
            this.lblLoginType.Location = new System.Drawing.Point(6, 9);
            this.lblLoginType.Name = "lblLoginType";
            this.lblLoginType.Size = new System.Drawing.Size(60, 13);
            this.lblLoginType.TabIndex = 0;
            this.lblLoginType.Text = "Login Type";
            // 
            // comboLoginType
            // 
            this.comboLoginType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboLoginType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboLoginType.FormattingEnabled = true;
            this.comboLoginType.Location = new System.Drawing.Point(99, 6);
            this.comboLoginType.Name = "comboLoginType";
            this.comboLoginType.Size = new System.Drawing.Size(267, 21);
            this.comboLoginType.TabIndex = 1;
            this.comboLoginType.SelectedIndexChanged += new System.EventHandler(this.comboLoginType_SelectedIndexChanged);
            // 
            // contactLookupTabPage
            // 
            this.contactLookupTabPage.Controls.Add(this.lblLookupOrder);
            this.contactLookupTabPage.Controls.Add(this.lookupOrderListBox);
            this.contactLookupTabPage.Controls.Add(this.lblMaxCompareLength);
            this.contactLookupTabPage.Controls.Add(this.chkLookupCompanies);
            this.contactLookupTabPage.Controls.Add(this.txtMaxCompareLength);
            this.contactLookupTabPage.Controls.Add(this.moveUpButton);
            this.contactLookupTabPage.Controls.Add(this.chkLookupContacts);
            this.contactLookupTabPage.Controls.Add(this.moveDownButton);
            this.contactLookupTabPage.Location = new System.Drawing.Point(4, 22);
            this.contactLookupTabPage.Name = "contactLookupTabPage";
            this.contactLookupTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.contactLookupTabPage.Size = new System.Drawing.Size(372, 282);
            this.contactLookupTabPage.TabIndex = 1;
            this.contactLookupTabPage.Text = "Contact Lookup";
            this.contactLookupTabPage.UseVisualStyleBackColor = true;
            // 
            // lblLookupOrder
            // 
            this.lblLookupOrder.AutoSize = true;
            this.lblLookupOrder.Location = new System.Drawing.Point(6, 87);
            this.lblLookupOrder.Name = "lblLookupOrder";
            this.lblLookupOrder.Size = new System.Drawing.Size(70, 13);
            this.lblLookupOrder.TabIndex = 4;
            this.lblLookupOrder.Text = "Lookup order";
            // 
            // lookupOrderListBox
            // 
            this.lookupOrderListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lookupOrderListBox.FormattingEnabled = true;
            this.lookupOrderListBox.Location = new System.Drawing.Point(9, 103);
            this.lookupOrderListBox.Name = "lookupOrderListBox";
            this.lookupOrderListBox.Size = new System.Drawing.Size(321, 173);
            this.lookupOrderListBox.TabIndex = 5;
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
            // chkLookupCompanies
            // 
            this.chkLookupCompanies.AutoSize = true;
            this.chkLookupCompanies.Location = new System.Drawing.Point(9, 60);
            this.chkLookupCompanies.Name = "chkLookupCompanies";
            this.chkLookupCompanies.Size = new System.Drawing.Size(157, 17);
            this.chkLookupCompanies.TabIndex = 3;
            this.chkLookupCompanies.Text = "Look up in Companies table";
            this.chkLookupCompanies.UseVisualStyleBackColor = true;
            this.chkLookupCompanies.CheckedChanged += new System.EventHandler(this.chkLookupCompanies_CheckedChanged);
            // 
            // txtMaxCompareLength
            // 
            this.txtMaxCompareLength.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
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
            // moveUpButton
            // 
            this.moveUpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.moveUpButton.Image = global::SOLLAVEX.CRM.Properties.Resources.MoveUp;
            this.moveUpButton.Location = new System.Drawing.Point(336, 103);
            this.moveUpButton.Name = "moveUpButton";
            this.moveUpButton.Size = new System.Drawing.Size(30, 30);
            this.moveUpButton.TabIndex = 6;
            this.moveUpButton.UseVisualStyleBackColor = true;
            this.moveUpButton.Click += new System.EventHandler(this.moveUpButton_Click);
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
            // moveDownButton
            // 
            this.moveDownButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.moveDownButton.Image = global::SOLLAVEX.CRM.Properties.Resources.MoveDown;
            this.moveDownButton.Location = new System.Drawing.Point(336, 139);
            this.moveDownButton.Name = "moveDownButton";
            this.moveDownButton.Size = new System.Drawing.Size(30, 30);
            this.moveDownButton.TabIndex = 7;
            this.moveDownButton.UseVisualStyleBackColor = true;
            this.moveDownButton.Click += new System.EventHandler(this.moveDownButton_Click);
            // 
            // selectXmlPADFileDialog
            // 
            this.selectXmlPADFileDialog.DefaultExt = "pad";
            this.selectXmlPADFileDialog.Filter = "PAD Files|*.pad|All files|*.*";
            this.selectXmlPADFileDialog.Title = "Select PAD File";
            // 
            // SageActPluginConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainTabControl);
            this.Name = "SageActPluginConfigurationControl";
            this.Size = new System.Drawing.Size(380, 308);
            this.mainTabControl.ResumeLayout(false);
            this.loginInformationTabPage.ResumeLayout(false);
            this.loginInformationTabPage.PerformLayout();
            this.contactLookupTabPage.ResumeLayout(false);
            this.contactLookupTabPage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtDatabaseServer;
        private System.Windows.Forms.Label lblDatabaseServer;
        private System.Windows.Forms.TabControl mainTabControl;
        private System.Windows.Forms.TabPage loginInformationTabPage;
        private System.Windows.Forms.TabPage contactLookupTabPage;
        private System.Windows.Forms.Label lblLookupOrder;
        private System.Windows.Forms.ListBox lookupOrderListBox;
        private System.Windows.Forms.Label lblMaxCompareLength;
        private System.Windows.Forms.CheckBox chkLookupCompanies;
        private System.Windows.Forms.MaskedTextBox txtMaxCompareLength;
        private System.Windows.Forms.Button moveUpButton;
        private System.Windows.Forms.CheckBox chkLookupContacts;
        private System.Windows.Forms.Button moveDownButton;
        private System.Windows.Forms.Label lblLoginType;
        private System.Windows.Forms.ComboBox comboLoginType;
        private System.Windows.Forms.TextBox txtXmlPADFile;
        private System.Windows.Forms.Label lblXmlPADFile;
        private System.Windows.Forms.TextBox txtDatabaseName;
        private System.Windows.Forms.Label lblDatabaseName;
        private System.Windows.Forms.OpenFileDialog selectXmlPADFileDialog;
        private System.Windows.Forms.Button selectXmlPADFileButton;
    }
}
