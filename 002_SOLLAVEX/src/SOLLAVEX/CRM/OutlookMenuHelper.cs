/*
 * Finds command bars and their controls by numeric ID and builds a dial popup under the Call
 * Contact entry of a given menu. AddClickToDialMenu finds that entry by trying one ID and then the
 * other, resets the menu, and finds the entry again. It then lifts the no-customize protection if
 * set, inserts a popup right after the entry, and fills it through ThisAddIn with one call per
 * contact phone field, adding a placeholder when those calls report nothing. The COM objects it
 * uses and creates are appended to the caller's list so they can be released later. The
 * FindControl lookups log and return null on error instead of throwing.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using DalvaLia;
using Properties = DalvaLia.Properties;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// Helper class that allows searching for CommandBar controls.
    /// </summary>
    internal class OutlookMenuHelper
    {
        /// <summary>
        /// Finds a control in a CommandBars collection.
        /// </summary>
        /// <param name="id">The ID of the control.</param>
        /// <param name="commandBars">A CommandBars to search.</param>
        /// <returns>The Control interface for the control, or null if not found.</returns>
        internal static CommandBar FindControl(int id, CommandBars commandBars)
        {

            // A linear scan that returns the first bar whose Id matches. An exception while
            // enumerating is logged and treated as not found, so callers get null for both a
            // missing bar and a failed scan.
            try
            {
                foreach (CommandBar bar in commandBars)
                {
                    if (bar.Id == id) return bar;
                }
            }
            catch (System.Exception err)
            {
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, 
                    "Outlook Add-in.log", 
                    "Error finding control in CommandBars: " + err.ToString());
            }
            return null;
        }

        /// <summary>
        /// Searches a particular CommandBar object for a specific control.
        /// </summary>
        /// <param name="id">ID (identifier) of the control for which to search.</param>
        /// <param name="commandBar">CommandBar object to search.</param>
        /// <returns>CommandBarControl object that matches id, or null if not found.</returns>
        internal static CommandBarControl FindControl(int id, CommandBar commandBar)
        {
            // Only the bar's top-level Controls are scanned, not the bars of nested popups, and
            // the first control with a matching Id wins.
            try
            {
                foreach (CommandBarControl control in commandBar.Controls)
                {
                    if (control.Id == id) return control;
                }
            }
            catch (System.Exception err)
            {
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, 
                    "Outlook Add-in.log", 
                    "Error finding control in CommandBar: " + err.ToString());
            }
            return null;
        }

        /// <summary>
        /// Returns menu control representing "Call Contact", looking for idOffice2003 first
        /// and falling back to idOffice12. If not found, returns null.
        /// </summary>
        /// <param name="menu">Menu to search.</param>
        /// <returns>Menu control representing "Call Contact", or null if not found.</returns>
        internal static CommandBarControl GetCallContactMenuControl(CommandBar menu)
        {
            // For example, if no control with ID 568 is on the menu, the search is repeated with
            // 30173; if neither matches, null comes back and AddClickToDialMenu does nothing.
            CommandBarControl callContactControl = FindControl(idOffice2003, menu);
            if (callContactControl == null) callContactControl = FindControl(idOffice12, menu);
            return callContactControl;
        }
        
        #region Click-To-Dial Phone Number menu

        /// <summary>
        /// Adds submenu "Click-To-Dial Phone Number" after the "Call Contact".
        /// </summary>
        /// <param name="arrayList">ArrayList to store list of controls for cleaning afterwards.</param>
        /// <param name="menu">Menu to receive the submenu.</param>
        internal static void AddClickToDialMenu(ArrayList arrayList, CommandBar menu, ContactItem contactItem)
        {
                // 0) get control id for Call Contact button or menu, in order to insert it after
                CommandBarControl callContactControl = GetCallContactMenuControl(menu);
                // Without a Call Contact entry the method returns before clearing the list,
                // resetting the menu or adding anything, so the caller's list keeps its previous
                // contents.
                if (callContactControl != null)
                {
                    // 1) clean list that contains object references
                    arrayList.Clear();
                    // The list is emptied without releasing what it held, and the menu itself is
                    // recorded first.
                    arrayList.Add(menu);

                    // 2) reset menu to default state (removes any existing BRIVOLIA menu)
                    menu.Reset();

                    // 3) get Call Contact control again, since it's a new command bar
                    callContactControl = GetCallContactMenuControl(menu);
                    // Reset replaces the bar's controls, so the entry found before it cannot be
                    // reused, and the Index used for insertion must come from this fresh lookup; a
                    // reset that removes the entry ends the method here.
                    if (callContactControl != null)
                    {
                        // 4) if command bar customization is not allowed, enable it
                        MsoBarProtection protections = menu.Protection;
                        // The original protection value is kept in protections so step 8 can
                        // restore it exactly.
                        if ((protections & MsoBarProtection.msoBarNoCustomize) != 0)
                        {
                            // Only the no-customize bit is cleared; any other protection bits stay
                            // as they were.
                            menu.Protection = protections & ~MsoBarProtection.msoBarNoCustomize;
                        }

                        // 5) create button
                        CommandBarPopup btn = (CommandBarPopup)
                            menu.Controls.Add(MsoControlType.msoControlPopup, Type.Missing, "BRIVOLIA", callContactControl.Index + 1, true);
                        // The popup was inserted with Before set to Index + 1, so it sits directly
                        // after Call Contact; with Call Contact at index 4 the popup lands at 5.
                        // The final true argument makes it a temporary control, so it is not kept
                        // in Outlook's saved menus.
                        arrayList.Add(btn);

                        // 6) set button properties
                        btn.Caption = LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.MainMenu");
                        // Caption and tooltip come from localized resources, while the tag stays
                        // the fixed string that was also passed to Add.
                        btn.TooltipText = LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.MainMenuTooltip");
                        btn.Visible = true;
                        btn.Tag = "BRIVOLIA";
                        btn.Enabled = true;
                        // Priority 1 keeps the popup from being dropped when the bar runs short of
                        // space.
                        btn.Priority = 1;

                        // 7) fill subcontrols with contact object's phone numbers
                        CommandBar subcommandBar = btn.CommandBar;
                        // Entries are added to the popup's own command bar; if it is null the
                        // popup stays empty and only the protection restore runs.
                        if (subcommandBar != null)
                        {
                            arrayList.Add(subcommandBar);

                            // Accumulates the return values of the sixteen ThisAddIn calls; only
                            // whether the total is zero is used below.
                            int count = 0;
                            // Each call gets a localized label, one phone field of the contact and
                            // a pair of resources; several fields share the business, home, mobile
                            // or other pair.
                            count += ThisAddIn.AddClickToDialToInspector(arrayList, subcommandBar,
                                                                         LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Business"),
                                                                         contactItem.BusinessTelephoneNumber, 
                                                                         Properties.Resources.BusinessPhone, 
                                                                         Properties.Resources.BusinessPhoneMask);
                            count += ThisAddIn.AddClickToDialToInspector(arrayList, subcommandBar,
                                                                         LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Home"),
                                                                         contactItem.HomeTelephoneNumber, 
                                                                         Properties.Resources.HomePhone, 
                                                                         Properties.Resources.HomePhoneMask);
                            count += ThisAddIn.AddClickToDialToInspector(arrayList, subcommandBar,
                                                                         LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Mobile"),
                                                                         contactItem.MobileTelephoneNumber, 
                                                                         Properties.Resources.MobilePhone, 
                                                                         Properties.Resources.MobilePhoneMask);
                            count += ThisAddIn.AddClickToDialToInspector(arrayList, subcommandBar,
                                                                         LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Other"),
                                                                         contactItem.OtherTelephoneNumber, 
                                                                         Properties.Resources.OtherPhone, 
                                                                         Properties.Resources.OtherPhoneMask);
                            // The assistant, second business, business fax and callback numbers
                            // reuse the business resource pair.
                            count += ThisAddIn.AddClickToDialToInspector(arrayList, subcommandBar,
                                                                         LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Assistant"),
                                                                         contactItem.AssistantTelephoneNumber, 
                                                                         Properties.Resources.BusinessPhone, 
                                                                         Properties.Resources.BusinessPhoneMask);
                            count += ThisAddIn.AddClickToDialToInspector(arrayList, subcommandBar,
                                                                         LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Business_2"),
                                                                         contactItem.Business2TelephoneNumber, 
                                                                         Properties.Resources.BusinessPhone, 
                                                                         Properties.Resources.BusinessPhoneMask);
                            count += ThisAddIn.AddClickToDialToInspector(arrayList, subcommandBar,
                                                                         LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Business_Fax"),
                                                                         contactItem.BusinessFaxNumber, 
                                                                         Properties.Resources.BusinessPhone, 
                                                                         Properties.Resources.BusinessPhoneMask);
                            count += ThisAddIn.AddClickToDialToInspector(arrayList, subcommandBar,
                                                                         LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Callback"),
                                                                         contactItem.CallbackTelephoneNumber, 
                                                                         Properties.Resources.BusinessPhone, 
                                                                         Properties.Resources.BusinessPhoneMask);
                            // The car number uses the mobile pair, as does the pager number
                            // further down.
                            count += ThisAddIn.AddClickToDialToInspector(arrayList, subcommandBar,
                                                                         LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Car"),
                                                                         contactItem.CarTelephoneNumber, 
                                                                         Properties.Resources.MobilePhone, 
                                                                         Properties.Resources.MobilePhoneMask);
                            count += ThisAddIn.AddClickToDialToInspector(arrayList, subcommandBar,
                                                                         LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Home_2"),
                                                                         contactItem.Home2TelephoneNumber, 
                                                                         Properties.Resources.HomePhone, 
                                                                         Properties.Resources.HomePhoneMask);
                            count += ThisAddIn.AddClickToDialToInspector(arrayList, subcommandBar,
                                                                         LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Home_Fax"),
                                                                         contactItem.HomeFaxNumber, 
                                                                         Properties.Resources.HomePhone, 
                                                                         Properties.Resources.HomePhoneMask);
                            count += ThisAddIn.AddClickToDialToInspector(arrayList, subcommandBar,
                                                                         LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.ISDN"),
                                                                         contactItem.ISDNNumber, 
                                                                         Properties.Resources.BusinessPhone, 
                                                                         Properties.Resources.BusinessPhoneMask);
                            count += ThisAddIn.AddClickToDialToInspector(arrayList, subcommandBar,
                                                                         LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Other_Fax"),
                                                                         contactItem.OtherFaxNumber, 
                                                                         Properties.Resources.OtherPhone, 
                                                                         Properties.Resources.OtherPhoneMask);
                            count += ThisAddIn.AddClickToDialToInspector(arrayList, subcommandBar,
                                                                         LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Pager"),
                                                                         contactItem.PagerNumber, 
                                                                         Properties.Resources.MobilePhone, 
                                                                         Properties.Resources.MobilePhoneMask);
                            count += ThisAddIn.AddClickToDialToInspector(arrayList, subcommandBar,
                                                                         LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Primary"),
                                                                         contactItem.PrimaryTelephoneNumber, 
                                                                         Properties.Resources.BusinessPhone, 
                                                                         Properties.Resources.BusinessPhoneMask);
                            count += ThisAddIn.AddClickToDialToInspector(arrayList, subcommandBar,
                                                                         LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.Telex"),
                                                                         contactItem.TelexNumber, 
                                                                         Properties.Resources.BusinessPhone,
                                                                         Properties.Resources.BusinessPhoneMask);

                            // if no numbers found, show label that says so
                            if (count == 0)
                            {
                                // A total of zero means none of the calls reported an entry, so
                                // one placeholder entry is added in their place.
                                ThisAddIn.AddNoClickToDialToInspector(arrayList, subcommandBar);
                            }
                        }

                        // 8) return protection to normal state
                        if ((protections & MsoBarProtection.msoBarNoCustomize) != 0)
                        {
                            // The saved value is written back only when the no-customize bit was
                            // set at the start, so a menu that already allowed customization is
                            // left unchanged.
                            menu.Protection = protections;
                        }
                    }
                }
        }

        #endregion

        #region ControlIDs

        // "Call Contact" menu control IDs
        internal const int idOffice2003 = 568;
        /// <summary>
        /// GetCallContactMenuControl tries idOffice2003 first and idOffice12 only when the first is
        /// not found.
        /// </summary>
        internal const int idOffice12 = 30173;

        #endregion
    }
}
