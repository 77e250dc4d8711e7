using System;
using System.Windows.Forms;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// The settings page of a plug-in, shown by the main program. Subclasses call
    /// notifyControlChanged after every edit, and Save when the user presses Save.
    /// </summary>
    public class PluginConfigurationControl : UserControl
    {
        /// <summary>
        /// Raised when the user changed a value that Save has not stored yet.
        /// </summary>
        public event EventHandler ControlChanged;

        /// <summary>
        /// This function is called on pressing the Save button.
        /// </summary>
        public virtual void Save()
        {
        }

        protected void notifyControlChanged()
        {
            if (ControlChanged != null)
            {
                ControlChanged(this, EventArgs.Empty);
            }
        }
    }
}
