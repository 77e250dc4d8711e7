/*
 * Lists contact folders by path in a drop-down so the user can pick where to create a contact
 * whose number was not found. The constructor builds the controls, then replaces their texts with
 * localized ones (the explanation takes the contact number as its {0} argument). It then fills the
 * combo in list order and cancels any earlier live instance. Because combo indexes match list
 * positions, SelectedFolder reads the chosen folder straight from the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace SOLLAVEX.CRM
{
    public class ContactFolderSelectionForm : Form
    {
       
        
        /// <summary>
        /// Source of both the combo items and SelectedFolder: combo item i is list entry i.
        /// </summary>
        private List<ContactFolder> contactFolderList;
        private string contactNumber;

        private IContainer components = null;
        private Label lblExplanation;
        private Label lblContactFolder;
        private ComboBox comboFolders;
        private Button cancelButton;
        private Button acceptButton;

        /// <summary>
        /// Most recently constructed dialog, shared by every instance and read or replaced only
        /// under lockObj.
        /// </summary>
        private static ContactFolderSelectionForm prevInstance = null;
        private static object lockObj = new object();

        private void loadLabelsFromResources()
        {
            Text = LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "ContactFolderSelectionForm.Text");
            lblExplanation.Text = string.Format(
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "ContactFolderSelectionForm.lblExplanation.Text"),
                contactNumber);
            lblContactFolder.Text =
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin",
                                                   "ContactFolderSelectionForm.lblContactFolder.Text");
            acceptButton.Text =
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin",
                                                   "ContactFolderSelectionForm.acceptButton.Text");
            cancelButton.Text =
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin",
                                                   "ContactFolderSelectionForm.cancelButton.Text");
        }

        private void loadInitialValues()
        {
            // Paths are added in list order, so the combo index equals the list index, which
            // SelectedFolder relies on.
            for (int i = 0; i < contactFolderList.Count; ++i)
            {
                ContactFolder folderInfo = contactFolderList[i];
                comboFolders.Items.Add(folderInfo.Path);
            }

            // With an empty list nothing is selected and OK is disabled, since SelectedFolder
            // would otherwise index the list with -1.
            if (comboFolders.Items.Count > 0)
            {
                comboFolders.SelectedIndex = 0;
            }
            else
            {
                acceptButton.Enabled = false;
            }
        }

		public ContactFolderSelectionForm(List<ContactFolder> contactFolderList, string contactNumber)
		{
			// Must run first because both loaders below use the controls it creates.
			InitializeComponent();
			this.contactFolderList = contactFolderList;
			this.contactNumber = contactNumber;
            loadLabelsFromResources();
            loadInitialValues();

            // Building a new dialog cancels and closes any earlier one, on the thread that shows it.
            // The lock keeps the swap of prevInstance consistent across threads.
            lock (lockObj)
            {
                // BeginInvoke needs a window handle, so an earlier dialog that was never shown is
                // simply dropped from prevInstance and not closed.
                if (prevInstance != null && prevInstance.IsHandleCreated)
                {
                    ContactFolderSelectionForm earlierInstance = prevInstance;
                    earlierInstance.BeginInvoke(new MethodInvoker(delegate
                    {
                        earlierInstance.DialogResult = DialogResult.Cancel;
                        earlierInstance.Close();
                    }));
                }

                prevInstance = this;
            }
		}

        private void acceptButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Returns the list entry at the combo's selected index. With nothing selected the index is
        /// -1 and the list indexer throws.
        /// </summary>
        public ContactFolder SelectedFolder
        {
            get
            {
                return contactFolderList[comboFolders.SelectedIndex];
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The texts set here are replaced by loadLabelsFromResources during construction. TopMost
        /// keeps the dialog above other windows. The minimum and maximum sizes pin the height at
        /// 134 while the width may range from 498 to 1024.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ContactFolderSelectionForm));
            this.lblExplanation = new Label();
            this.lblContactFolder = new Label();
            this.comboFolders = new ComboBox();
            this.cancelButton = new Button();
            this.acceptButton = new Button();
            this.SuspendLayout();
            // 
            // lblExplanation
            // 
            this.lblExplanation.AutoSize = true;
            this.lblExplanation.Location = new System.Drawing.Point(12, 9);
            this.lblExplanation.Name = "lblExplanation";
            this.lblExplanation.Size = new System.Drawing.Size(415, 13);
            this.lblExplanation.TabIndex = 0;
            this.lblExplanation.Text = "Contact '{0}' was not found. Select the folder where you want to create a new contact.";
            // 
            // lblContactFolder
            // 
            this.lblContactFolder.AutoSize = true;
            this.lblContactFolder.Location = new System.Drawing.Point(12, 32);
            this.lblContactFolder.Name = "lblContactFolder";
            this.lblContactFolder.Size = new System.Drawing.Size(76, 13);
            this.lblContactFolder.TabIndex = 1;
            this.lblContactFolder.Text = "Contact Folder";
            // 
            // comboFolders
            // 
            this.comboFolders.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.comboFolders.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboFolders.FormattingEnabled = true;
            this.comboFolders.Location = new System.Drawing.Point(94, 29);
            this.comboFolders.Name = "comboFolders";
            this.comboFolders.Size = new System.Drawing.Size(480, 21);
            this.comboFolders.TabIndex = 2;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.cancelButton.Location = new System.Drawing.Point(499, 61);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // acceptButton
            // 
            this.acceptButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.acceptButton.Location = new System.Drawing.Point(418, 61);
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.Size = new System.Drawing.Size(75, 23);
            this.acceptButton.TabIndex = 3;
            this.acceptButton.Text = "&OK";
            this.acceptButton.UseVisualStyleBackColor = true;
            this.acceptButton.Click += new EventHandler(this.acceptButton_Click);
            // 
            // ContactFolderSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(586, 96);
            this.Controls.Add(this.acceptButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.comboFolders);
            this.Controls.Add(this.lblContactFolder);
            this.Controls.Add(this.lblExplanation);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1024, 134);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(498, 134);
            this.Name = "ContactFolderSelectionForm";
            this.Text = "Select the folder where to create new contact";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
    
}
