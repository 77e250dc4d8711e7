using System;
using System.Windows.Forms;

namespace SOLLAVEX.CRM
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Every CRM plug-in that builds; each one joins this list with its own part.
            IPlugin[] plugins = new IPlugin[] { new OutlookPlugin(), new SageActPlugin(), new GoogleAppsPlugin(), new SalesforcePlugin(), new SugarCrmPlugin(), new DynamicsPlugin() };

            MainForm mainForm = new MainForm(plugins);
            // Ctrl+C in the terminal that started it (under Xvfb there is no close button) closes
            // the window as its close button does.
            Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
            {
                e.Cancel = true;
                mainForm.BeginInvoke(new MethodInvoker(mainForm.Close));
            };
            Application.Run(mainForm);
        }
    }
}
