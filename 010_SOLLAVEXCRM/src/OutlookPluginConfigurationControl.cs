/*
 * Settings panel that lets the user choose and order Outlook contact folders, set a minimum-five
 * digit compare length, and toggle a folder selection dialog, storing everything through a
 * ConfigurationManager bound to an INI file. The constructor restores the saved checked folders
 * into the list box. A refresh fetches the live folder list from a remoting proxy whose URL comes
 * from the stored ChannelUri, but only when the add-in's IsRunning key reads "True", and merges it
 * into the list box. contactFolderList caches local ContactFolder copies that
 * GetEnabledContactFolderList draws on. A refresh requested before Load is deferred through
 * isRefreshPending and replayed once Load runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SOLLAVEX.CRM
{
	public partial class OutlookPluginConfigurationControl : PluginConfigurationControl
	{
		/// <summary>
		/// List of all contact folders used in the plug-in.
		/// </summary>
		private List<ContactFolder> contactFolderList;

		/// <summary>
		/// Configuration manager instance for accessing configuration informations.
		/// </summary>
		private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");

		/// <summary>
		/// Determines how to fill up the enabled contact folder list.
		/// </summary>
		private bool isEveryContactFolderEnabled = true;

		/// <summary>
		/// Determines if form initialization has been completed (and can access other components).
		/// </summary>
		private bool isInitialized;

		/// <summary>
		/// Determines if a refresh was pending when the form was loaded (initialized).
		/// </summary>
		private bool isRefreshPending;

		/// <summary>
		/// Determines if this is the first time the contact folder list is refreshed.
		/// </summary>
		private bool isFirstRefresh = true;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="OutlookPluginConfigurationControl"/> class.
		/// </summary>
		public OutlookPluginConfigurationControl()
		{
			// InitializeComponent must come first because both following calls touch the controls
			// it creates; labels are localized before values so the repositioning in
			// loadLabelsFromResources uses the translated label widths.
			InitializeComponent();
			loadLabelsFromResources();
			loadInitialValues();
		}

		#endregion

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

		/// <summary>
		/// This function is called on pressing the Save button.
		/// </summary>
		public override void Save()
		{
			// Once saved, the checked list becomes the authority, in memory and on disk, so
			// GetEnabledContactFolderList returns checked items and later refreshes append newly
			// found folders unchecked.
			isEveryContactFolderEnabled = false;
			configurationManager.SetValue("Microsoft Outlook Plugin", "IsEveryContactFolderEnabled", "False");
			// The count is written so loadInitialValues reads exactly that many
			// EnabledContactFolder_N keys. contactFolderIndex advances only on checked items,
			// keeping keys dense: A checked, B unchecked, C checked writes _0=A, _1=C and a count
			// of 2, in list box order so moved items keep their order.
			configurationManager.SetValue("Microsoft Outlook Plugin", "EnabledContactFolderCount",
				contactFolderListBox.CheckedItems.Count.ToString());
			int contactFolderIndex = 0;
			for (int i = 0; i < contactFolderListBox.Items.Count; i++)
			{
				if (contactFolderListBox.GetItemChecked(i))
				{
					configurationManager.SetValue("Microsoft Outlook Plugin","EnabledContactFolder_" + contactFolderIndex.ToString(),
						contactFolderListBox.Items[i].ToString());
					contactFolderIndex += 1;
				}
			}
			// These two keys go to the add-in section, the same section loadInitialValues reads
			// them from.
			configurationManager.SetValue("Microsoft Outlook Add-in", "MaxCompareLength", txtMaxCompareLength.Text);
			configurationManager.SetValue("Microsoft Outlook Add-in", "ShowFolderSelectionDialog", chkShowFolderSelectionDialog.Checked ? "True" : "False");
		}

		/// <summary>
		/// Gets the ContactFolder object which is associated with the give folder path.
		/// </summary>
		/// <param name="path">The path of the contact folder in Microsoft Outlook.</param>
		/// <returns>The corresponding ContactFolder object.</returns>
		private ContactFolder getContactFolder(string path)
		{
			// Exact, case-sensitive path match over the cache; with no cache or no match a
			// ContactFolder holding only the path is built, so the result is never null.
			if (contactFolderList != null)
			{
				foreach (ContactFolder contactFolder in contactFolderList)
				{
					if (contactFolder.Path == path) return contactFolder;
				}
			}
			return new ContactFolder(path);
		}

		/// <summary>
		/// Gets the list of the enabled contact folders.
		/// </summary>
		public List<ContactFolder> GetEnabledContactFolderList()
		{
			// With no cache yet, the folder list is fetched here; if IsRunning is not exactly
			// "True" an ApplicationException carrying a localized message is thrown.
			if (contactFolderList == null)
			{
				if (configurationManager.GetValue("Microsoft Outlook Add-in", "IsRunning", "False") != "True")
				{
					throw new ApplicationException(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookPluginConfigurationControl.MessageBox.Error.OutlookAddinIsNotRunning"));
				}
				else
				{
					// The proxy URL is the ChannelUri value followed by "/OutlookServiceProvider".
					IOutlookServiceProvider outlookServiceProvider = Activator.GetObject(typeof(IOutlookServiceProvider),
						string.Format("{0}/OutlookServiceProvider", configurationManager.GetValue("Microsoft Outlook Add-in", "ChannelUri", ""))) as IOutlookServiceProvider;
					cloneContactFolderList(outlookServiceProvider.GetContactFolderList());
				}
			}

			List<ContactFolder> enabledContactFolderList = new List<ContactFolder>();
			// All cached folders in the order Outlook returned them, or else the checked list box
			// paths in display order mapped back to cached folders.
			if (isEveryContactFolderEnabled)
			{
				foreach (ContactFolder contactFolder in contactFolderList)
				{
					enabledContactFolderList.Add(contactFolder);
				}
			}
			else
			{
				foreach (string contactFolderPath in contactFolderListBox.CheckedItems)
				{
					enabledContactFolderList.Add(getContactFolder(contactFolderPath));
				}
			}

			return enabledContactFolderList;
		}

		/// <summary>
		/// Reloads the contact folder list from the Outlook add-in.
		/// </summary>
		public void RefreshContactFolderList()
		{
			// Once loaded with a window handle, the full refresh runs on the control's UI thread
			// through Invoke, so refreshButton_Click's own catch handles its errors.
			if (isInitialized && IsHandleCreated)
			{
				Invoke(new EventHandler(refreshButton_Click), new object[] { refreshButton, EventArgs.Empty });
			}
			else
			{
				// Set before the running check, so even when this throws, Load still replays the
				// refresh; until then only the cache is filled and the list box is left unchanged.
				isRefreshPending = true;
				if (configurationManager.GetValue("Microsoft Outlook Add-in", "IsRunning", "False") != "True")
				{
					throw new ApplicationException(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookPluginConfigurationControl.MessageBox.Error.OutlookAddinIsNotRunning"));
				}
				else
				{
					IOutlookServiceProvider outlookServiceProvider = Activator.GetObject(typeof(IOutlookServiceProvider),
						string.Format("{0}/OutlookServiceProvider", configurationManager.GetValue("Microsoft Outlook Add-in", "ChannelUri", ""))) as IOutlookServiceProvider;
					cloneContactFolderList(outlookServiceProvider.GetContactFolderList());
				}
			}
		}

		/// <summary>
		/// Fills the control's labels with language dependent contents.
		/// </summary>
		private void loadLabelsFromResources()
		{
			grpBoxContactsFolders.Text = LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookPluginConfigurationControl.grpBoxContactsFolders.Text");
			grpBoxContactLookupInformation.Text = LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookPluginConfigurationControl.grpBoxContactLookupInformation.Text");
			lblMaxCompareLength.Text = LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookPluginConfigurationControl.lblMaxCompareLength.Text");
			chkShowFolderSelectionDialog.Text = LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookPluginConfigurationControl.chkShowFolderSelectionDialog.Text");
			toolTipProvider.SetToolTip(infoPictureShowFolderSelection, LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookPluginConfigurationControl.chkShowFolderSelectionDialog.InfoText"));

			// Keeps the text box 6 pixels right of the translated label and 6 pixels from the
			// group box edge: label X 6 width 161 gives X 173 and width 374 - 173 - 6 = 195.
			txtMaxCompareLength.Location = new System.Drawing.Point(6 + lblMaxCompareLength.Location.X + lblMaxCompareLength.Width, txtMaxCompareLength.Location.Y);
			txtMaxCompareLength.Size = new System.Drawing.Size(grpBoxContactLookupInformation.Width - txtMaxCompareLength.Location.X - 6, txtMaxCompareLength.Height);

			// The info icon likewise follows the checkbox, whose width can change with its
			// localized text.
			infoPictureShowFolderSelection.Location = new System.Drawing.Point(6 + chkShowFolderSelectionDialog.Location.X + chkShowFolderSelectionDialog.Width, infoPictureShowFolderSelection.Location.Y);
		}

		/// <summary>
		/// Fills the control's form elements with values loaded from settings file.
		/// </summary>
		private void loadInitialValues()
		{
			// Only the exact string "True" enables all folders; a missing key defaults to enabled.
			isEveryContactFolderEnabled = configurationManager.GetValue("Microsoft Outlook Plugin", "IsEveryContactFolderEnabled", "True") == "True";
			// Convert.ToInt32 throws on a non-numeric stored count.
			int enabledContactFolderCount = Convert.ToInt32(configurationManager.GetValue("Microsoft Outlook Plugin", "EnabledContactFolderCount", "0"));
			for (int i = 0; i < enabledContactFolderCount; i++)
			{
				string contactFolder = configurationManager.GetValue("Microsoft Outlook Plugin", "EnabledContactFolder_" + i.ToString(), "");
				// Duplicate stored paths are skipped; each restored folder is added checked.
				if (!contactFolderListBox.Items.Contains(contactFolder))
				{
					contactFolderListBox.Items.Add(contactFolder, true);
				}
			}

			string maxCompareLengthString = configurationManager.GetValue("Microsoft Outlook Add-in", "MaxCompareLength", "7");
			// Empty falls back to 7 and anything under 5 is raised to 5, so a stored "3" shows as
			// "5".
			int maxCompareLength = string.IsNullOrEmpty(maxCompareLengthString) ? 7 : Convert.ToInt32(maxCompareLengthString);
			if (maxCompareLength < 5) maxCompareLength = 5;
			txtMaxCompareLength.Text = maxCompareLength.ToString();

			// A missing key yields unchecked, overriding the designer's checked default.
			chkShowFolderSelectionDialog.Checked = (configurationManager.GetValue("Microsoft Outlook Add-in", "ShowFolderSelectionDialog", "False") == "True");
		}

		/// <summary>
		/// Copies the given contact folder list into the local copy.
		/// </summary>
		/// <param name="remoteContactFolderList">Remote contact folder list.</param>
		private void cloneContactFolderList(List<ContactFolder> remoteContactFolderList)
		{
			// The cache is replaced, not merged: each remote entry becomes a new ContactFolder
			// built from its Path, EntryId and StoreId.
			contactFolderList = new List<ContactFolder>();
			foreach (ContactFolder contactFolder in remoteContactFolderList)
			{
				contactFolderList.Add(new ContactFolder(contactFolder.Path, contactFolder.EntryId, contactFolder.StoreId));
			}
		}

		private void OutlookPluginConfigurationControl_Load(object sender, EventArgs e)
		{
			// From here RefreshContactFolderList may invoke the click handler directly; a deferred
			// request is replayed once and the flag cleared.
			isInitialized = true;
			if (isRefreshPending)
			{
				refreshButton.PerformClick();
				isRefreshPending = false;
			}
		}

		#region Form Events

		private void maskedTextBox_GotFocus(object sender, EventArgs e)
		{
			MaskedTextBox maskedTextBox = sender as MaskedTextBox;
			// Selecting everything on focus lets typed digits replace the old value instead of
			// hitting the two-digit mask limit.
			maskedTextBox.SelectAll();
		}

		private void maskedTextBox_TextChanged(object sender, EventArgs e)
		{
			notifyControlChanged();
		}

		private void txtMaxCompareLength_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Empty text or a value under 5 shows an error and cancels validation, keeping focus
			// in the box; "12" passes, "4" fails.
			if (!string.IsNullOrEmpty(txtMaxCompareLength.Text))
			{
				int maxCompareLength = Convert.ToInt32(txtMaxCompareLength.Text);
				if (maxCompareLength >= 5) return;
			}
			MessageBox.Show(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookPluginConfigurationControl.MessageBox.Error.InvalidMaxCompareLength"),
				"BRIVOLIA Outlook plug-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
			e.Cancel = true;
		}

		private void chkShowFolderSelectionDialog_CheckedChanged(object sender, EventArgs e)
		{
			notifyControlChanged();
		}

		private void contactFolderListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Up needs a row above, down a row below: with three items, index 0 enables only down,
			// index 2 only up, and no selection (-1) disables both.
			moveUpButton.Enabled = (contactFolderListBox.SelectedIndex > 0);
			moveDownButton.Enabled = ((contactFolderListBox.SelectedIndex >= 0) &&
				(contactFolderListBox.SelectedIndex < contactFolderListBox.Items.Count - 1));
			notifyControlChanged();
		}

		private void moveUpButton_Click(object sender, EventArgs e)
		{
			// The item is removed and reinserted one row up; its check state is read first so it
			// can be restored on the new row, and reselecting it updates the buttons through
			// SelectedIndexChanged.
			int selectedIndex = contactFolderListBox.SelectedIndex;
			string selectedItem = contactFolderListBox.Items[selectedIndex].ToString();
			bool selectedItemCheckState = contactFolderListBox.GetItemChecked(selectedIndex);

			contactFolderListBox.Items.RemoveAt(selectedIndex);
			contactFolderListBox.Items.Insert(selectedIndex - 1, selectedItem);
			contactFolderListBox.SetItemChecked(selectedIndex - 1, selectedItemCheckState);
			contactFolderListBox.SelectedIndex = selectedIndex - 1;

			notifyControlChanged();
		}

		private void moveDownButton_Click(object sender, EventArgs e)
		{
			// Mirror of moving up, reinserting one row down; the down button is enabled only when
			// a row below exists.
			int selectedIndex = contactFolderListBox.SelectedIndex;
			string selectedItem = contactFolderListBox.Items[selectedIndex].ToString();
			bool selectedItemCheckState = contactFolderListBox.GetItemChecked(selectedIndex);

			contactFolderListBox.Items.RemoveAt(selectedIndex);
			contactFolderListBox.Items.Insert(selectedIndex + 1, selectedItem);
			contactFolderListBox.SetItemChecked(selectedIndex + 1, selectedItemCheckState);
			contactFolderListBox.SelectedIndex = selectedIndex + 1;

			notifyControlChanged();
		}

		#endregion

		private void refreshButton_Click(object sender, EventArgs e)
		{
			try
			{
				// The wait cursor is restored in the finally block whether or not the refresh
				// fails.
				Cursor = Cursors.WaitCursor;
				if (configurationManager.GetValue("Microsoft Outlook Add-in", "IsRunning", "False") != "True")
				{
					throw new ApplicationException(LocalizedResourceManager.GetString(
						"Microsoft Outlook Plugin",
						"OutlookPluginConfigurationControl.MessageBox.Error.OutlookAddinIsNotRunning"));
				}
				else
				{
					IOutlookServiceProvider outlookServiceProvider = Activator.GetObject(
						typeof(IOutlookServiceProvider),
						string.Format( "{0}/OutlookServiceProvider",
							configurationManager.GetValue( "Microsoft Outlook Add-in", "ChannelUri", "") ) ) as IOutlookServiceProvider;
					cloneContactFolderList(outlookServiceProvider.GetContactFolderList());

					// Every current row starts marked for removal; rows whose path Outlook still
					// reports are unmarked, keeping their position and check state.
					List<int> indexesToRemove = new List<int>();
					for (int i = 0; i < contactFolderListBox.Items.Count; i++)
					{
						indexesToRemove.Add(i);
					}

					foreach (ContactFolder contactFolder in contactFolderList)
					{
						bool isFound = false;
						for (int i = 0; i < contactFolderListBox.Items.Count; i++)
						{
							if (contactFolderListBox.Items[i].ToString() == contactFolder.Path)
							{
								contactFolderListBox.Items[i] = contactFolder.Path;
								indexesToRemove.Remove(i);
								isFound = true;
								break;
							}
						}
						if (!isFound)
						{
							// Folders not yet listed are appended, checked only while every folder
							// counts as enabled.
							contactFolderListBox.Items.Add(contactFolder.Path, isEveryContactFolderEnabled);
						}
					}
					// The marked indexes ascend, so removing from the end keeps earlier ones
					// valid: with rows 0 to 3 and rows 1 and 3 stale, row 3 goes first, then row
					// 1. Appended rows lie past all marked indexes and are untouched.
					while (indexesToRemove.Count > 0)
					{
						contactFolderListBox.Items.RemoveAt(indexesToRemove[indexesToRemove.Count - 1]);
						indexesToRemove.RemoveAt(indexesToRemove.Count - 1);
					}
				}
			}
			catch (Exception exc)
			{
				// The first failure this control meets is swallowed silently; every later one
				// shows the exception message in an information box.
				if (isFirstRefresh)
				{
					isFirstRefresh = false;
				}
				else
				{
					MessageBox.Show(string.Format(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookPluginConfigurationControl.MessageBox.Error.GettingContactFolderList"), exc.Message),
						"BRIVOLIA Outlook plug-in", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}
	}
}
