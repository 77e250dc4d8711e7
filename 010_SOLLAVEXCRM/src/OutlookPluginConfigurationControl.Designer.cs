namespace SOLLAVEX.CRM
{
	partial class OutlookPluginConfigurationControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.GroupBox grpBoxContactLookupInformation;
		private System.Windows.Forms.MaskedTextBox txtMaxCompareLength;
		private System.Windows.Forms.Label lblMaxCompareLength;
		private System.Windows.Forms.GroupBox grpBoxContactsFolders;
		private System.Windows.Forms.Button moveUpButton;
		private System.Windows.Forms.Button moveDownButton;
		private System.Windows.Forms.CheckedListBox contactFolderListBox;
		private System.Windows.Forms.Button refreshButton;
		private System.Windows.Forms.ToolTip toolTipProvider;
		private System.Windows.Forms.PictureBox infoPictureShowFolderSelection;
		private System.Windows.Forms.CheckBox chkShowFolderSelectionDialog;

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.grpBoxContactLookupInformation = new System.Windows.Forms.GroupBox();
			this.infoPictureShowFolderSelection = new System.Windows.Forms.PictureBox();
			this.chkShowFolderSelectionDialog = new System.Windows.Forms.CheckBox();
			this.txtMaxCompareLength = new System.Windows.Forms.MaskedTextBox();
			this.lblMaxCompareLength = new System.Windows.Forms.Label();
			this.grpBoxContactsFolders = new System.Windows.Forms.GroupBox();
			this.refreshButton = new System.Windows.Forms.Button();
			this.contactFolderListBox = new System.Windows.Forms.CheckedListBox();
			this.moveUpButton = new System.Windows.Forms.Button();
			this.moveDownButton = new System.Windows.Forms.Button();
			this.toolTipProvider = new System.Windows.Forms.ToolTip(this.components);
			this.grpBoxContactLookupInformation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.infoPictureShowFolderSelection)).BeginInit();
			this.grpBoxContactsFolders.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpBoxContactLookupInformation
			// 
			this.grpBoxContactLookupInformation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grpBoxContactLookupInformation.Controls.Add(this.infoPictureShowFolderSelection);
			this.grpBoxContactLookupInformation.Controls.Add(this.chkShowFolderSelectionDialog);
			this.grpBoxContactLookupInformation.Controls.Add(this.txtMaxCompareLength);
			this.grpBoxContactLookupInformation.Controls.Add(this.lblMaxCompareLength);
			this.grpBoxContactLookupInformation.ForeColor = System.Drawing.SystemColors.WindowText;
			this.grpBoxContactLookupInformation.Location = new System.Drawing.Point(3, 150);
			this.grpBoxContactLookupInformation.Name = "grpBoxContactLookupInformation";
			this.grpBoxContactLookupInformation.Size = new System.Drawing.Size(374, 77);
			this.grpBoxContactLookupInformation.TabIndex = 1;
			this.grpBoxContactLookupInformation.TabStop = false;
			this.grpBoxContactLookupInformation.Text = "Contact Lookup";
			// 
			// infoPictureShowFolderSelection
			// 
			this.infoPictureShowFolderSelection.Image = global::SOLLAVEX.CRM.Properties.Resources.Information;
			this.infoPictureShowFolderSelection.Location = new System.Drawing.Point(180, 40);
			this.infoPictureShowFolderSelection.Name = "infoPictureShowFolderSelection";
			this.infoPictureShowFolderSelection.Size = new System.Drawing.Size(22, 22);
			this.infoPictureShowFolderSelection.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.infoPictureShowFolderSelection.TabIndex = 5;
			this.infoPictureShowFolderSelection.TabStop = false;
			// 
			// chkShowFolderSelectionDialog
			// 
			this.chkShowFolderSelectionDialog.AutoSize = true;
			this.chkShowFolderSelectionDialog.Checked = true;
			this.chkShowFolderSelectionDialog.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkShowFolderSelectionDialog.Location = new System.Drawing.Point(9, 45);
			this.chkShowFolderSelectionDialog.Name = "chkShowFolderSelectionDialog";
			this.chkShowFolderSelectionDialog.Size = new System.Drawing.Size(165, 17);
			this.chkShowFolderSelectionDialog.TabIndex = 3;
			this.chkShowFolderSelectionDialog.Text = "Show Folder Selection Dialog";
			this.chkShowFolderSelectionDialog.UseVisualStyleBackColor = true;
			this.chkShowFolderSelectionDialog.CheckedChanged += new System.EventHandler(this.chkShowFolderSelectionDialog_CheckedChanged);
			// 
			// txtMaxCompareLength
			// 
			this.txtMaxCompareLength.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtMaxCompareLength.HidePromptOnLeave = true;
			this.txtMaxCompareLength.Location = new System.Drawing.Point(173, 19);
			this.txtMaxCompareLength.Mask = "99";
			this.txtMaxCompareLength.Name = "txtMaxCompareLength";
			this.txtMaxCompareLength.Size = new System.Drawing.Size(195, 20);
			this.txtMaxCompareLength.TabIndex = 1;
			this.txtMaxCompareLength.TextChanged += new System.EventHandler(this.maskedTextBox_TextChanged);
			this.txtMaxCompareLength.GotFocus += new System.EventHandler(this.maskedTextBox_GotFocus);
			this.txtMaxCompareLength.Validating += new System.ComponentModel.CancelEventHandler(this.txtMaxCompareLength_Validating);
			// 
			// lblMaxCompareLength
			// 
			this.lblMaxCompareLength.AutoSize = true;
			this.lblMaxCompareLength.Location = new System.Drawing.Point(6, 22);
			this.lblMaxCompareLength.Name = "lblMaxCompareLength";
			this.lblMaxCompareLength.Size = new System.Drawing.Size(161, 13);
			this.lblMaxCompareLength.TabIndex = 0;
			this.lblMaxCompareLength.Text = "Maximum digit length to compare";
			// 
			// grpBoxContactsFolders
			// 
			this.grpBoxContactsFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grpBoxContactsFolders.Controls.Add(this.refreshButton);
			this.grpBoxContactsFolders.Controls.Add(this.contactFolderListBox);
			this.grpBoxContactsFolders.Controls.Add(this.moveUpButton);
			this.grpBoxContactsFolders.Controls.Add(this.moveDownButton);
			this.grpBoxContactsFolders.ForeColor = System.Drawing.SystemColors.WindowText;
			this.grpBoxContactsFolders.Location = new System.Drawing.Point(3, 3);
			this.grpBoxContactsFolders.Name = "grpBoxContactsFolders";
			this.grpBoxContactsFolders.Size = new System.Drawing.Size(374, 141);
			this.grpBoxContactsFolders.TabIndex = 0;
			this.grpBoxContactsFolders.TabStop = false;
			this.grpBoxContactsFolders.Text = "Contact's folders to use";
			// 
			// refreshButton
			// 
			this.refreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.refreshButton.Image = global::SOLLAVEX.CRM.Properties.Resources.Refresh;
			this.refreshButton.Location = new System.Drawing.Point(336, 91);
			this.refreshButton.Name = "refreshButton";
			this.refreshButton.Size = new System.Drawing.Size(30, 30);
			this.refreshButton.TabIndex = 3;
			this.refreshButton.UseVisualStyleBackColor = true;
			this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
			// 
			// contactFolderListBox
			// 
			this.contactFolderListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.contactFolderListBox.FormattingEnabled = true;
			this.contactFolderListBox.HorizontalScrollbar = true;
			this.contactFolderListBox.Location = new System.Drawing.Point(6, 19);
			this.contactFolderListBox.Name = "contactFolderListBox";
			this.contactFolderListBox.Size = new System.Drawing.Size(324, 109);
			this.contactFolderListBox.TabIndex = 0;
			this.contactFolderListBox.SelectedIndexChanged += new System.EventHandler(this.contactFolderListBox_SelectedIndexChanged);
			// 
			// moveUpButton
			// 
			this.moveUpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.moveUpButton.Enabled = false;
			this.moveUpButton.Image = global::SOLLAVEX.CRM.Properties.Resources.MoveUp;
			this.moveUpButton.Location = new System.Drawing.Point(336, 19);
			this.moveUpButton.Name = "moveUpButton";
			this.moveUpButton.Size = new System.Drawing.Size(30, 30);
			this.moveUpButton.TabIndex = 1;
			this.moveUpButton.UseVisualStyleBackColor = true;
			this.moveUpButton.Click += new System.EventHandler(this.moveUpButton_Click);
			// 
			// moveDownButton
			// 
			this.moveDownButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.moveDownButton.Enabled = false;
			this.moveDownButton.Image = global::SOLLAVEX.CRM.Properties.Resources.MoveDown;
			this.moveDownButton.Location = new System.Drawing.Point(336, 55);
			this.moveDownButton.Name = "moveDownButton";
			this.moveDownButton.Size = new System.Drawing.Size(30, 30);
			this.moveDownButton.TabIndex = 2;
			this.moveDownButton.UseVisualStyleBackColor = true;
			this.moveDownButton.Click += new System.EventHandler(this.moveDownButton_Click);
			// 
			// OutlookPluginConfigurationControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grpBoxContactLookupInformation);
			this.Controls.Add(this.grpBoxContactsFolders);
			this.Name = "OutlookPluginConfigurationControl";
			this.Size = new System.Drawing.Size(380, 230);
			this.Load += new System.EventHandler(this.OutlookPluginConfigurationControl_Load);
			this.grpBoxContactLookupInformation.ResumeLayout(false);
			this.grpBoxContactLookupInformation.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.infoPictureShowFolderSelection)).EndInit();
			this.grpBoxContactsFolders.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
