/*
 * Wraps one Outlook explorer window and reacts to its selection in two ways. On each selection
 * change it raises InvalidateControl once per ribbon control ID, tab controls first and then
 * context-menu controls, so a subscriber can have the ribbon re-query them. The command-bar path,
 * commandBars_OnUpdate, acts only when exactly one contact is selected. It then has
 * OutlookMenuHelper rebuild a dial submenu in the context menu and in the Actions menu, recording
 * the COM objects it touches in the two lists; clearList releases such objects and empties a list.
 * The isUpdatingCommandBar flag skips a nested update while menus are being rebuilt.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using SOLLAVEX.CRM;
// Custom toolbar stuff for Outlook 2003
// http://msdn2.microsoft.com/en-us/library/44dw6s53.aspx

namespace SOLLAVEX.CRM
{
    internal class OutlookExplorer
    {
        /// <summary>
        /// Carries the ID of one control to redraw; a new instance is created for each ID raised,
        /// so handlers never see a shared or reused argument.
        /// </summary>
        public class InvalidateEventArgs : EventArgs
        {
            string controlID;

            public InvalidateEventArgs(string controlID)
            {
                this.controlID = controlID;
            }

            public string ControlID
            {
                get
                {
                    return controlID;
                }
            }
        }

        public event EventHandler Close;
        /// <summary>
        /// Raised many times in a row from the selection-change handler, once per control ID,
        /// rather than once with a list of IDs.
        /// </summary>
        public event EventHandler<InvalidateEventArgs> InvalidateControl;

        Explorer explorer;
        CommandBars explorerCommandBars;
        /// <summary>
        /// While true, commandBars_OnUpdate returns without reading the selection or touching any
        /// menu.
        /// </summary>
        bool isClosed;
        /// <summary>
        /// Set for the length of a menu rebuild and cleared in a finally block, so an update call
        /// that arrives while menus are being changed is skipped, and a failed rebuild does not
        /// leave updates blocked.
        /// </summary>
        bool isUpdatingCommandBar;
        /// <summary>
        /// Holds the Actions menu bar, the popup and sub-bar added under it, and finally the menu
        /// bar itself, so their COM references can be released together later.
        /// </summary>
        ArrayList activeActionsMenuItemList;
        /// <summary>
        /// Holds the context menu bar and the controls added to it for the selected contact;
        /// AddClickToDialMenu clears it before each refill.
        /// </summary>
        ArrayList activeRightClickMenuItemList;

        /// <summary>
        /// Follows the window's selection, so that the ribbon is invalidated when it changes.
        /// </summary>
        internal OutlookExplorer(Explorer explorer)
        {
            // Kept for the life of this object and handed out through Window.
            this.explorer = explorer;
            explorer.SelectionChange += explorer_SelectionChange;
        }

        /// <summary>
        /// Drives each COM wrapper's reference count to zero by calling ReleaseComObject until it
        /// returns 0, then empties the list. Entries that are not COM objects are only removed, and
        /// a release that throws is ignored so the remaining entries are still released.
        /// </summary>
        void clearList(ArrayList arrayList)
        {
            // clean references
            foreach (object obj in arrayList)
            {
                if ((Marshal.IsComObject(obj)))
                    try
                    {
                        while (Marshal.ReleaseComObject(obj) > 0) ;
                    }
                    catch { }
            }
            arrayList.Clear();
        }

        #region Outlook 2007 command bar

        /// <summary>
        /// Each ID gets its own event, in this order: the tab, its group and its buttons, then the
        /// context menu and its buttons. The two button sets cover the same sixteen phone kinds,
        /// the tab set carrying a Tab prefix, so adding a phone kind means adding an ID to both
        /// sets.
        /// </summary>
        void explorer_SelectionChange()
        {
            // invalidate the Normal tab menu 
            raiseInvalidateControl("Tab3CX");
            raiseInvalidateControl("CallVia3CXGroup");

            // for all properties, in all groups
            raiseInvalidateControl("TabCallBusinessVia3CXButton");
            raiseInvalidateControl("TabCallHomeVia3CXButton");
            raiseInvalidateControl("TabCallMobileVia3CXButton");
            raiseInvalidateControl("TabCallOtherVia3CXButton");
            raiseInvalidateControl("TabCallAssistantVia3CXButton");
            raiseInvalidateControl("TabCallBusiness2Via3CXButton");
            raiseInvalidateControl("TabCallBusinessFaxVia3CXButton");
            raiseInvalidateControl("TabCallCallbackVia3CXButton");
            raiseInvalidateControl("TabCallCarVia3CXButton");
            raiseInvalidateControl("TabCallHome2Via3CXButton");
            raiseInvalidateControl("TabCallHomeFaxVia3CXButton");
            raiseInvalidateControl("TabCallIsdnVia3CXButton");
            raiseInvalidateControl("TabCallOtherFaxVia3CXButton");
            raiseInvalidateControl("TabCallPagerVia3CXButton");
            raiseInvalidateControl("TabCallPrimaryVia3CXButton");
            raiseInvalidateControl("TabCallTelexVia3CXButton");

            // invalidate the context menu 
            raiseInvalidateControl("CallVia3CXMenu");

            // for all properties, in all groups
            raiseInvalidateControl("CallBusinessVia3CXButton");
            raiseInvalidateControl("CallHomeVia3CXButton");
            raiseInvalidateControl("CallMobileVia3CXButton");
            raiseInvalidateControl("CallOtherVia3CXButton");
            raiseInvalidateControl("CallAssistantVia3CXButton");
            raiseInvalidateControl("CallBusiness2Via3CXButton");
            raiseInvalidateControl("CallBusinessFaxVia3CXButton");
            raiseInvalidateControl("CallCallbackVia3CXButton");
            raiseInvalidateControl("CallCarVia3CXButton");
            raiseInvalidateControl("CallHome2Via3CXButton");
            raiseInvalidateControl("CallHomeFaxVia3CXButton");
            raiseInvalidateControl("CallIsdnVia3CXButton");
            raiseInvalidateControl("CallOtherFaxVia3CXButton");
            raiseInvalidateControl("CallPagerVia3CXButton");
            raiseInvalidateControl("CallPrimaryVia3CXButton");
            raiseInvalidateControl("CallTelexVia3CXButton");
        }

        void raiseInvalidateControl(string controlID)
        {
            // With no subscriber the ID is simply dropped and no argument object is created.
            if (InvalidateControl != null)
            {
                InvalidateControl(this, new InvalidateEventArgs(controlID));
            }
        }

        #endregion

        #region Outlook 2003 command bar

        void commandBars_OnUpdate()
        {
            try
            {
                // Both guards are checked before touching the explorer, so a closed window or a
                // rebuild in progress costs nothing.
                if (!isUpdatingCommandBar && !isClosed)
                {
                    Selection selection = explorer.Selection;
                    // Only a single-item selection qualifies; Outlook collections are 1-based, so
                    // selection[1] is that one item.
                    if ((selection != null) && (selection.Count == 1))
                    {
                        object item = selection[1];
                        // contact
                        if (item is ContactItem)
                        {
                            try
                            {
                                // Set before any menu is changed, so a nested update during the
                                // rebuild returns at the guard above.
                                isUpdatingCommandBar = true;

                                // add menus to Contact popup menu and Actions menu
                                ContactItem contactItem = item as ContactItem;

                                // Add submenu to Contact rightclick menu
                                CommandBar contextMenuBar = null;
                                try
                                {
                                    // The lookup by name is tried first; if the indexer throws,
                                    // the bar is searched for by its numeric ID instead, and a
                                    // null result skips this menu.
                                    contextMenuBar = (CommandBar)explorerCommandBars["Context Menu"];
                                }
                                catch (System.Exception)
                                {
                                    contextMenuBar = OutlookMenuHelper.FindControl(498, explorerCommandBars);
                                }
                                if (contextMenuBar != null)
                                {
                                    OutlookMenuHelper.AddClickToDialMenu(activeRightClickMenuItemList, contextMenuBar, contactItem);
                                }

                                // Add submenu to Actions menu of the menu bar
                                CommandBar menuBar = null;
                                try
                                {
                                    menuBar = (CommandBar)explorerCommandBars["Menu Bar"];
                                }
                                catch (System.Exception)
                                {
                                    menuBar = OutlookMenuHelper.FindControl(37, explorerCommandBars);
                                }
                                if (menuBar != null)
                                {
                                    // The dial submenu goes inside the Actions popup's own command
                                    // bar, not directly onto the menu bar.
                                    CommandBarPopup actionsMenu = OutlookMenuHelper.FindControl(30141, menuBar) as CommandBarPopup; // Actions menu
                                    if (actionsMenu != null)
                                    {
                                        CommandBar actionsMenuBar = actionsMenu.CommandBar;
                                        if (actionsMenuBar != null)
                                        {
                                            OutlookMenuHelper.AddClickToDialMenu(activeActionsMenuItemList, actionsMenuBar, contactItem);

                                            // Added after AddClickToDialMenu, which clears and
                                            // refills the list when it finds the Call Contact
                                            // entry, so the menu bar stays recorded next to the
                                            // new controls.
                                            activeActionsMenuItemList.Add(menuBar);
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                isUpdatingCommandBar = false;
                                // Released in finally so the contact's COM reference is let go
                                // even when a menu step throws.
                                Marshal.ReleaseComObject(item);
                                item = null;
                            }
                        }
                        else
                        {
                            // A selected item that is not a contact is released at once as well,
                            // so no wrapper is left behind for any item type.
                            if (item != null)
                            {
                                Marshal.ReleaseComObject(item);
                                item = null;
                            }
                        }
                    }
                }
            }
            catch (COMException err)
            {
                // ignore "This method or property is temporarily unavailable because Microsoft Outlook is busy"
                LogHelper.Log(Environment.SpecialFolder.ApplicationData,
                    "Outlook Add-in.log", "Safely ignoring COMException while updating " +
                    "command bar with ErrorCode='" + err.ErrorCode + "' - Message='" + err.Message + "'");
            }
            catch (System.Exception err)
            {
                // Both catch blocks only log, so no error from a menu update leaves this method.
                LogHelper.Log(Environment.SpecialFolder.ApplicationData,
                    "Outlook Add-in.log", "Error updating command bar: " + err.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Gives callers the wrapped explorer, for example to match this wrapper to an Outlook
        /// window.
        /// </summary>
        internal Explorer Window
        {
            get
            {
                return explorer;
            }
        }
    }
}
