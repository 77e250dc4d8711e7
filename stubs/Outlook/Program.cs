// Stand-in for Microsoft Outlook: a console Outlook over the data file Outlook.xml that loads the
// Outlook add-in as Outlook does (its ThisAddIn with the Application, Startup, the ribbon and its
// callbacks named in the ribbon XML, Shutdown at quit) and turns typed commands into what a user
// does in Outlook's window.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace Microsoft.Office.Interop.Outlook
{
    internal static class Program
    {
        private static Application application;
        private static object ribbon;
        private static XmlDocument customUI = new XmlDocument();
        private static Dictionary<string, bool[]> ribbonStates = new Dictionary<string, bool[]>();

        /// <summary>
        /// Arguments: the add-in assembly, then the data file (Outlook.xml beside this program when
        /// none is given).
        /// </summary>
        public static void Main(string[] args)
        {
            application = new Application(args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Outlook.xml"));
            Assembly addInAssembly = Assembly.LoadFrom(Path.GetFullPath(args[0]));
            Type addInType = Array.Find(addInAssembly.GetTypes(), type => type.Name == "ThisAddIn");
            object addIn = Activator.CreateInstance(addInType, application);
            ribbon = addInType.GetMethod("CreateRibbonExtensibilityObject").Invoke(addIn, null);
            addInType.GetMethod("Startup").Invoke(addIn, null);
            customUI.LoadXml((string)callback("GetCustomUI", "Microsoft.Outlook.Explorer"));
            callback(customUI.DocumentElement.GetAttribute("onLoad"), proxy(addInAssembly.GetType("Microsoft.Office.Core.IRibbonUI"), null));
            foreach (string image in customUI.SelectNodes("//@image").Cast<XmlAttribute>().Select(attribute => attribute.Value).Distinct())
            {
                try
                {
                    callback(customUI.DocumentElement.GetAttribute("loadImage"), image);
                }
                catch (Exception exception)
                {
                    Console.WriteLine("Image " + image + " is empty: " + exception.GetBaseException().Message);
                }
            }
            Console.WriteLine("Loaded " + args[0]);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                string command = words.Length > 0 ? words[0].ToLowerInvariant() : string.Empty;
                string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
                if (command == "folders")
                    listFolders(application.GetNamespace("MAPI").Folders, false);
                else if (command == "contacts")
                    listFolders(application.GetNamespace("MAPI").Folders, true);
                else if (command == "select" && argument.Length > 0)
                    select(argument);
                else if (command == "ribbon")
                    listRibbon(addInAssembly.GetType("Microsoft.Office.Core.IRibbonControl"));
                else if (command == "click" && argument.Length > 0)
                    click(addInAssembly.GetType("Microsoft.Office.Core.IRibbonControl"), argument);
                else if (command == "forms" || command == "choose" || command == "press")
                    onDialogs(command, argument);
                else if (command == "quit")
                    break;
                else if (command.Length > 0)
                    Console.WriteLine("Commands: folders, contacts, select ENTRYID, ribbon, click CONTROLID, forms, choose TEXT, press TEXT, quit");
            }
            addInType.GetMethod("Shutdown").Invoke(addIn, null);
        }

        private static void listFolders(Folders folders, bool withContacts)
        {
            foreach (MAPIFolder folder in folders)
            {
                if (!withContacts)
                    Console.WriteLine(string.Format("{0} EntryID={1} StoreID={2} {3}", folder.FullFolderPath, folder.EntryID, folder.StoreID, folder.DefaultItemType));
                else if (folder.DefaultItemType == OlItemType.olContactItem)
                {
                    foreach (ContactItem contact in folder.Items)
                        Console.WriteLine(folder.FullFolderPath + " " + contact.Element.OuterXml);
                }
                listFolders(folder.Folders, withContacts);
            }
        }

        /// <summary>
        /// The contact with that EntryID becomes the explorer's selection.
        /// </summary>
        private static void select(string entryId)
        {
            XmlElement element = (XmlElement)application.Data.SelectSingleNode("//ContactItem[@EntryID=\"" + entryId.Replace("\"", "") + "\"]");
            if (element == null)
            {
                Console.WriteLine("No contact " + entryId);
                return;
            }
            application.ActiveExplorer().ClearSelection();
            application.ActiveExplorer().AddToSelection(new ContactItem(new MAPIFolder(application, (XmlElement)element.ParentNode), element));
            Console.WriteLine("Selected " + entryId);
        }

        /// <summary>
        /// Each button of the ribbon XML with its label, and whether it is visible and enabled for
        /// the selection, as the ribbon last asked its callbacks.
        /// </summary>
        private static void listRibbon(Type controlType)
        {
            foreach (XmlElement button in customUI.SelectNodes("//*[local-name()='button']"))
            {
                bool[] state = getState(controlType, button);
                Console.WriteLine(string.Format("{0} \"{1}\" visible={2} enabled={3}", button.GetAttribute("id"), button.GetAttribute("label"), state[0], state[1]));
            }
        }

        /// <summary>
        /// A visible and enabled button runs its onAction on a thread of its own, so that a message
        /// box it shows can be answered with forms and press.
        /// </summary>
        private static void click(Type controlType, string id)
        {
            XmlElement button = (XmlElement)customUI.SelectSingleNode("//*[@id=\"" + id.Replace("\"", "") + "\"]");
            bool[] state = button == null ? null : getState(controlType, button);
            if (state == null || !state[0] || !state[1])
            {
                Console.WriteLine("Cannot click " + id);
                return;
            }
            Thread thread = new Thread(() => callback(button.GetAttribute("onAction"), control(controlType, button)));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Console.WriteLine("Clicked " + id);
        }

        /// <summary>
        /// Outlook keeps what getVisible and getEnabled gave until the ribbon invalidates the control.
        /// </summary>
        private static bool[] getState(Type controlType, XmlElement button)
        {
            lock (ribbonStates)
            {
                bool[] state;
                if (!ribbonStates.TryGetValue(button.GetAttribute("id"), out state))
                {
                    object ribbonControl = control(controlType, button);
                    state = new bool[] { !button.HasAttribute("getVisible") || (bool)callback(button.GetAttribute("getVisible"), ribbonControl),
                        !button.HasAttribute("getEnabled") || (bool)callback(button.GetAttribute("getEnabled"), ribbonControl) };
                    ribbonStates[button.GetAttribute("id")] = state;
                }
                return state;
            }
        }

        /// <summary>
        /// The control as the ribbon hands it to a callback: a context menu's control has the
        /// selection as its context, any other the explorer.
        /// </summary>
        private static object control(Type controlType, XmlElement button)
        {
            object context = button.SelectSingleNode("ancestor::*[local-name()='contextMenu']") != null ? (object)application.ActiveExplorer().Selection : application.ActiveExplorer();
            return proxy(controlType, new object[] { button.GetAttribute("id"), context });
        }

        private static object callback(string name, params object[] arguments)
        {
            return ribbon.GetType().GetMethod(name).Invoke(ribbon, arguments);
        }

        /// <summary>
        /// An object of the add-in's own Office interface: a control gives its id and context; the
        /// ribbon's Invalidate and InvalidateControl drop what its callbacks gave.
        /// </summary>
        private static object proxy(Type type, object[] values)
        {
            return new InterfaceProxy(type, delegate(string method, object[] arguments)
            {
                if (method == "get_Id")
                    return values[0];
                if (method == "get_Context")
                    return values[1];
                lock (ribbonStates)
                {
                    if (method == "InvalidateControl")
                        ribbonStates.Remove((string)arguments[0]);
                    else
                        ribbonStates.Clear();
                }
                return null;
            }).GetTransparentProxy();
        }

        /// <summary>
        /// The open dialogs of the add-in: forms lists them with their choices and buttons, choose
        /// picks a list entry by its text, press clicks a button by its text (without '&').
        /// </summary>
        private static void onDialogs(string command, string text)
        {
            foreach (Form form in new List<Form>(System.Windows.Forms.Application.OpenForms.Cast<Form>()))
            {
                form.Invoke(new MethodInvoker(delegate
                {
                    if (command == "forms")
                        Console.WriteLine("Form \"" + form.Text + "\"");
                    foreach (Control child in allControls(form))
                    {
                        ComboBox comboBox = child as ComboBox;
                        if (comboBox != null && command == "choose" && comboBox.Items.Contains(text))
                            comboBox.SelectedItem = text;
                        else if (child is Button && command == "press" && child.Text.Replace("&", "") == text)
                            ((Button)child).PerformClick();
                        else if (command == "forms" && (comboBox != null || child is Button || child is Label))
                            Console.WriteLine(string.Format("  {0} \"{1}\"{2}", child.GetType().Name, child.Text, comboBox == null ? string.Empty : " choices: " + string.Join(" | ", comboBox.Items.Cast<object>())));
                    }
                }));
            }
            Console.WriteLine("Done " + command);
        }

        private static IEnumerable<Control> allControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in allControls(child))
                    yield return grandChild;
            }
        }

        private class InterfaceProxy : RealProxy
        {
            private readonly Func<string, object[], object> handler;

            public InterfaceProxy(Type type, Func<string, object[], object> handler) : base(type)
            {
                this.handler = handler;
            }

            public override IMessage Invoke(IMessage message)
            {
                IMethodCallMessage call = (IMethodCallMessage)message;
                return new ReturnMessage(handler(call.MethodName, call.Args), null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
