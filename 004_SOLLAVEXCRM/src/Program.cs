using System.ServiceProcess;

namespace SOLLAVEX.CRM {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main() {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] { new OutboundCallListenerService() };
            // Blocks until the service stops, and only works when the Service Control Manager
            // starts the process.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
