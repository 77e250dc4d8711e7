/*
 * Runs as a Windows service that creates an OutboundCallListenerManager in OnStart and disposes it
 * in OnStop, so the manager exists only while the service is running.
 */
using System.ComponentModel;
using System.ServiceProcess;

namespace SOLLAVEX.CRM {
    public class OutboundCallListenerService: ServiceBase
    {
        private IContainer components = null;

        OutboundCallListenerManager manager;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
        
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ServiceName = "BRIVOLIA CRM Integration Outbound Call Listener";
        }

        public OutboundCallListenerService()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            manager = new OutboundCallListenerManager();
        }

        protected override void OnStop()
        {
            if (manager != null)
            {
                manager.Dispose();
                // Clearing the field means a repeated OnStop skips disposal, and the next OnStart
                // builds a fresh manager.
                manager = null;
            }
        }
    }
}
