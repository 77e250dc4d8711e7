/*
 * Adds call buttons for a contact to Outlook's ribbon and context menu, and asks a separate
 * process over .NET Remoting to place an outbound call to the chosen number. Office first calls
 * GetCustomUI, which fills a ribbon XML resource with localized labels once and caches the result.
 * Ribbon_Load then hands over the IRibbonUI. Office then calls the get-callbacks to decide whether
 * the tab and each button are visible and enabled, and calls OnCallButtonClick when a button is
 * clicked. Every callback resolves the contact again from the control's Context through
 * getContactItem, and getTelephoneNumber picks the number field from the end of the control id.
 */
using Outlook = Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;
using System.Runtime.InteropServices;
using System;
using System.Windows.Forms;
using SOLLAVEX.CRM;

namespace DalvaLia
{
    /// <summary>
    /// Context menu for contacts in Outlook.
    /// </summary>
    [ComVisible(true)]
    public class ContactContextMenuRibbon : Office.IRibbonExtensibility
    {
        /// <summary>
        /// Ribbon handle received in Ribbon_Load; calling Invalidate or InvalidateControl on it
        /// makes Office run the visible and enabled callbacks again.
        /// </summary>
        private Office.IRibbonUI ribbon;
        /// <summary>
        /// Null until the first GetCustomUI call builds it. A null or empty value makes the next
        /// GetCustomUI call build it again.
        /// </summary>
        private string customUI;

        /// <summary>
        /// Create custom UI for ribbon.
        /// Has to be "late" so we can get the localised values.
        /// </summary>
        private void initializeCustomUI()
        {
            // The resource text is a format template, so argument order must match placeholder
            // numbers. {0} gets the main menu label and {1} to {16} get the sixteen call labels in
            // the order listed. Each call label is the localized "Call" word, a space and the
            // number type: "Call" and "Mobile" give "Call Mobile" for {3}. Any literal brace in
            // the XML has to be doubled for string.Format to accept it.
            customUI = string.Format(GetResourceText("DalvaLia.ContactContextMenuRibbon.xml"),
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.MainMenu"),
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Call") + " " + LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Business"), // business type
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Call") + " " + LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Home"),
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Call") + " " + LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Mobile"),
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Call") + " " + LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Other"),
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Call") + " " + LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Assistant"),
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Call") + " " + LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Business_2"),
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Call") + " " + LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Business_Fax"),
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Call") + " " + LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Callback"),
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Call") + " " + LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Car"),
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Call") + " " + LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Home_2"),
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Call") + " " + LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Home_Fax"),
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Call") + " " + LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.ISDN"),
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Call") + " " + LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Other_Fax"),
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Call") + " " + LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Pager"),
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Call") + " " + LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Primary"),
                LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Call") + " " + LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Telex"));
        }

        /// <summary>
        /// Get the selected contact item.
        /// </summary>
        private Outlook.ContactItem getContactItem(Office.IRibbonControl control)
        {
            // The kind of object in Context depends on where the control sits; each branch handles
            // one kind, and any other kind yields null.
            if (control.Context is Outlook.Explorer)
            {
                Outlook.Explorer explorer = control.Context as Outlook.Explorer;
                Outlook.Selection selection = explorer.Selection;
                // Outlook collections are 1-based, so selection[1] is the first item. Requiring
                // Count == 1 means a multiple selection or a single non-contact item gives null.
                if (selection.Count == 1 && selection[1] is Outlook.ContactItem)
                {
                    return selection[1] as Outlook.ContactItem;
                }
            }
            else if (control.Context is Outlook.Inspector)
            {
                Outlook.Inspector inspector = control.Context as Outlook.Inspector;
                // An item opened in its own window; an inspector showing anything other than a
                // contact falls through to null.
                if (inspector.CurrentItem is Outlook.ContactItem)
                {
                    return inspector.CurrentItem as Outlook.ContactItem;
                }
            }
            else if (control.Context is Outlook.Selection)
            {
                // A Selection passed directly as the context gets the same single-contact test as
                // the Explorer branch.
                Outlook.Selection selection = control.Context as Outlook.Selection;
                if (selection.Count == 1 && selection[1] is Outlook.ContactItem)
                {
                    return selection[1] as Outlook.ContactItem;
                }
            }
            else if (control.Context is Outlook.ContactItem)
            {
                return control.Context as Outlook.ContactItem;
            }
            // Null makes Tab3CX_GetVisible hide the tab and makes getTelephoneNumber return an
            // empty string.
            return null;
        }

        /// <summary>
        /// Get the selected contactitem's telephone number.
        /// </summary>
        private string getTelephoneNumber(Office.IRibbonControl control)
        {
            Outlook.ContactItem contact = getContactItem(control);
            if( contact != null)
            {
                // Only the end of the id is compared, so controls whose ids differ only in a
                // prefix map to the same contact field. No suffix tested here is the tail of
                // another, so the branch order does not change the result. The returned field can
                // itself be null or empty when the contact lacks that number.
                if (control.Id.EndsWith("CallBusinessVia3CXButton"))
                    return contact.BusinessTelephoneNumber;
                else if (control.Id.EndsWith("CallHomeVia3CXButton"))
                    return contact.HomeTelephoneNumber;
                else if (control.Id.EndsWith("CallMobileVia3CXButton"))
                    return contact.MobileTelephoneNumber;
                else if (control.Id.EndsWith("CallOtherVia3CXButton"))
                    return contact.OtherTelephoneNumber;
                else if (control.Id.EndsWith("CallAssistantVia3CXButton"))
                    return contact.AssistantTelephoneNumber;
                else if (control.Id.EndsWith("CallBusiness2Via3CXButton"))
                    return contact.Business2TelephoneNumber;
                else if (control.Id.EndsWith("CallBusinessFaxVia3CXButton"))
                    return contact.BusinessFaxNumber;
                else if (control.Id.EndsWith("CallCallbackVia3CXButton"))
                    return contact.CallbackTelephoneNumber;
                else if (control.Id.EndsWith("CallCarVia3CXButton"))
                    return contact.CarTelephoneNumber;
                else if (control.Id.EndsWith("CallHome2Via3CXButton"))
                    return contact.Home2TelephoneNumber;
                else if (control.Id.EndsWith("CallHomeFaxVia3CXButton"))
                    return contact.HomeFaxNumber;
                else if (control.Id.EndsWith("CallIsdnVia3CXButton"))
                    return contact.ISDNNumber;
                else if (control.Id.EndsWith("CallOtherFaxVia3CXButton"))
                    return contact.OtherFaxNumber;
                else if (control.Id.EndsWith("CallPagerVia3CXButton"))
                    return contact.PagerNumber;
                else if (control.Id.EndsWith("CallPrimaryVia3CXButton"))
                    return contact.PrimaryTelephoneNumber;
                else if (control.Id.EndsWith("CallTelexVia3CXButton"))
                    return contact.TelexNumber;
            }
            // Reached when no contact resolves or the id matches none of the suffixes. The empty
            // result hides the button and makes a click do nothing.
            return string.Empty;
        }
        #region IRibbonExtensibility Members

        public string GetCustomUI(string ribbonID)
        {
            // Only the main Explorer window and the contact inspector receive the XML. Every other
            // ribbon id gets an empty string, which adds no custom UI there.
            if (ribbonID == "Microsoft.Outlook.Explorer" || ribbonID == "Microsoft.Outlook.Contact")
            {
                // Built lazily on first use, so the localized strings are read only then and
                // reused for later ribbon ids.
                if (string.IsNullOrEmpty(customUI))
                    initializeCustomUI();

                return customUI;
            }

            return string.Empty;
        }
        #endregion

        #region Ribbon Callbacks

        public void Ribbon_Load(Office.IRibbonUI ribbonUI)
        {
            // Kept both here and on the add-in's RibbonUI property, so code outside this class can
            // reach the same ribbon handle.
            ribbon = ribbonUI;
            Globals.ThisAddIn.RibbonUI = ribbonUI;
        }

        /// <summary>
        /// Get the image for a ribbon button.
        /// </summary>
        public stdole.IPictureDisp Ribbon_LoadImage(string imageId)
        {
            // Any image id other than the three listed, including null, falls to the default
            // OtherPhone picture. Each call converts the bitmap anew.
            switch (imageId)
            {
                case "BusinessPhone":
                    return ConvertImage.Convert(DalvaLia.Properties.Resources.BusinessPhone);
                case "HomePhone":
                    return ConvertImage.Convert(DalvaLia.Properties.Resources.HomePhone);
                case "MobilePhone":
                    return ConvertImage.Convert(DalvaLia.Properties.Resources.MobilePhone);
                default:
                    return ConvertImage.Convert(DalvaLia.Properties.Resources.OtherPhone);
            }
        }
        
        /// <summary>
        /// Notify BRIVOLIA Phone 3 to do an outbound call to the tapped number.
        /// </summary>
        public void OnCallButtonClick(Office.IRibbonControl control)
        {
            string telephone = getTelephoneNumber(control);
            // With no number, the click does nothing and shows no message.
            if (!string.IsNullOrEmpty(telephone))
            {
                try
                {
                    // Activator.GetObject only builds a proxy for
                    // "<ChannelUri>/OutboundCallRequestServiceProvider" without contacting the
                    // other process. A missing listener therefore surfaces at the
                    // NotifyOutboundCallRequest call on the next line and lands in the catch
                    // blocks below.
                    OutboundCallRequestServiceProvider thisInstance = Activator.GetObject(typeof(OutboundCallRequestServiceProvider), string.Format("{0}/OutboundCallRequestServiceProvider", OutlookServiceProvider.configurationManager.GetValue("Microsoft Outlook Plugin", "ChannelUri", ""))) as OutboundCallRequestServiceProvider;
                    thisInstance.NotifyOutboundCallRequest(telephone);
                    // Written only after the notify call returns, so a failed request leaves no
                    // log line.
                    LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Outlook Add-in.log", string.Format("Sending outbound call request to number: {0}", telephone));
                }
                catch (System.Net.Sockets.SocketException)
                {
                    // Socket and remoting failures both mean the other process could not be
                    // reached. Both show the same "not running" message, with the number as {0}.
                    System.Windows.Forms.MessageBox.Show(string.Format(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.Error.RequestingOutboundCall.NotRunning"), telephone), "BRIVOLIA Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (System.Runtime.Remoting.RemotingException)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.Error.RequestingOutboundCall.NotRunning"), telephone), "BRIVOLIA Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception e)
                {
                    // Any other failure shows the general message, with the number as {0} and the
                    // exception text as {1}.
                    System.Windows.Forms.MessageBox.Show(string.Format(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.Error.RequestingOutboundCall.General"), telephone, e.Message), "BRIVOLIA Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Set the visibility of the "Call via BRIVOLIA" button.
        /// </summary>
        public bool CallVia3CXButton_GetVisible(Office.IRibbonControl control)
        {
            // A button for a number type shows only when the contact has that number; a contact
            // with only a mobile number shows just the mobile button.
            return !string.IsNullOrEmpty(getTelephoneNumber(control));
        }

        /// <summary>
        /// Set the enabled status of the "Call via BRIVOLIA button.
        /// </summary>
        public bool CallVia3CXButton_GetEnabled(Office.IRibbonControl control)
        {
            // The comparison is ordinal and case-sensitive. Only the exact text "True" enables the
            // buttons; "true", or a missing key that falls back to "False", disables them.
            return string.Equals(OutlookServiceProvider.configurationManager.GetValue("Microsoft Outlook Plugin", "IsRunning", "False"), "True");
        }

        /// <summary>
        /// Set the visibility of the "BRIVOLIA" tab.
        /// </summary>
        public bool Tab3CX_GetVisible(Office.IRibbonControl control)
        {
            // The tab is visible only when exactly one contact can be resolved from the context.
            return getContactItem(control) != null;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Compares manifest resource names case-insensitively, returns the full text of the first
        /// match, and returns null when nothing matches.
        /// </summary>
        private static string GetResourceText(string resourceName)
        {
            var asm = System.Reflection.Assembly.GetExecutingAssembly();
            string[] resourceNames = asm.GetManifestResourceNames();
            for (int i = 0; i < resourceNames.Length; ++i)
            {
                if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The reader owns the resource stream and disposes it when the using block
                    // ends.
                    using (System.IO.StreamReader resourceReader = new System.IO.StreamReader(asm.GetManifestResourceStream(resourceNames[i])))
                    {
                        if (resourceReader != null)
                        {
                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }
            return null;
        }

        #endregion

    }
}
