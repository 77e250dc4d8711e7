// Stand-in for Sage ACT! and its UI API (Act.UI): a console ACT! that loads an add-in as ACT! does
// (each class of its assembly that implements Act.UI.IPlugin, with OnLoad), logs on to the database
// of a PAD file (then AfterLogon), shows on its UI thread the contacts and companies it is asked to
// show, and at quit logs off (BeforeLogoff first, then OnUnLoad).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.MutableEntities;

namespace Act.UI
{
    public interface IPlugin
    {
        void OnLoad(ActApplication actApp);
        void OnUnLoad();
    }

    /// <summary>
    /// The ACT! window: the thread that created it runs the message loop, and Invoke runs there.
    /// </summary>
    public class ActApplication : Control
    {
        public ActApplication()
        {
            ActFramework = new ActFramework();
            UIContactManager = new ContactUIManager(this);
            UICompanyManager = new CompanyUIManager(this);
            CreateHandle();
        }

        public ActFramework ActFramework { get; private set; }
        public ContactUIManager UIContactManager { get; private set; }
        public CompanyUIManager UICompanyManager { get; private set; }

        public event EventHandler AfterLogon;
        public event EventHandler BeforeLogoff;

        internal void LogOn(string xmlPADFile, string userName, string password)
        {
            ActFramework.LogOn(xmlPADFile, userName, password);
            if (AfterLogon != null)
                AfterLogon(this, EventArgs.Empty);
        }

        internal void LogOff()
        {
            if (BeforeLogoff != null)
                BeforeLogoff(this, EventArgs.Empty);
            ActFramework.LogOff();
        }

        /// <summary>
        /// Prints the record as the window would show it; only the UI thread may show one.
        /// </summary>
        internal void Show(string kind, MutableEntity record, params string[] columns)
        {
            if (InvokeRequired)
                throw new InvalidOperationException("ACT! shows a record on its UI thread only.");
            Console.WriteLine("Show " + kind + " " + record.ID + ": " + string.Join(" ", columns.Select(record.Field).Where(value => !string.IsNullOrEmpty(value))));
        }
    }

    public class ContactUIManager
    {
        private readonly ActApplication application;

        internal ContactUIManager(ActApplication application)
        {
            this.application = application;
        }

        public void ShowContact(Contact contact)
        {
            application.Show("contact", contact, "FIRSTNAME", "LASTNAME", "COMPANYNAME");
        }
    }

    public class CompanyUIManager
    {
        private readonly ActApplication application;

        internal CompanyUIManager(ActApplication application)
        {
            this.application = application;
        }

        public void ShowCompany(Company company)
        {
            application.Show("company", company, "NAME");
        }
    }

    internal static class Program
    {
        /// <summary>
        /// Arguments: the add-in assembly, the PAD file, the user name and the password. Typed
        /// commands: list (the database's contacts with their histories, and its companies), quit.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            ActApplication application = new ActApplication();
            List<IPlugin> addIns = Assembly.LoadFrom(Path.GetFullPath(args[0])).GetTypes()
                .Where(type => typeof(IPlugin).IsAssignableFrom(type) && !type.IsAbstract)
                .Select(type => (IPlugin)Activator.CreateInstance(type)).ToList();
            foreach (IPlugin addIn in addIns)
                addIn.OnLoad(application);
            Console.WriteLine("Loaded " + args[0]);
            try
            {
                application.LogOn(args[1], args[2], args.Length > 3 ? args[3] : string.Empty);
            }
            catch (Exception exception)
            {
                Console.WriteLine("Log on failed: " + exception.Message);
                return 1;
            }
            Console.WriteLine("Logged on to " + args[1] + " as " + args[2]);

            Thread console = new Thread(() => readCommands(application));
            console.IsBackground = true;
            console.Start();
            Application.Run();
            foreach (IPlugin addIn in addIns)
                addIn.OnUnLoad();
            return 0;
        }

        private static void readCommands(ActApplication application)
        {
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim() == "list")
                    application.Invoke(new MethodInvoker(() => list(application)));
                else if (line.Trim().Length > 0)
                    Console.WriteLine("Commands: list, quit");
            }
            application.Invoke(new MethodInvoker(() =>
            {
                application.LogOff();
                Application.Exit();
            }));
        }

        private static void list(ActApplication application)
        {
            foreach (XmlElement record in application.ActFramework.Load().DocumentElement.SelectNodes("Contact|Company"))
                Console.WriteLine(record.OuterXml);
        }
    }
}
