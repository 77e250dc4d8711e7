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

        /// <summary>
        /// The table of a settings page built in code: labels in the first column, their fields
        /// filling the second.
        /// </summary>
        protected static TableLayoutPanel createTable()
        {
            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Fill;
            table.ColumnCount = 2;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            return table;
        }

        /// <summary>
        /// Adds the field, named name, after a label with the text.
        /// </summary>
        protected static void addRow(TableLayoutPanel table, string name, string text, Control control)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            control.Name = name;
            control.Dock = DockStyle.Fill;
            table.Controls.Add(label);
            table.Controls.Add(control);
        }

        /// <summary>
        /// Adds the check box, named name, carrying the text itself, across both columns.
        /// </summary>
        protected static void addCheckBox(TableLayoutPanel table, string name, string text, CheckBox checkBox)
        {
            checkBox.Name = name;
            checkBox.Text = text;
            checkBox.AutoSize = true;
            table.Controls.Add(checkBox);
            table.SetColumnSpan(checkBox, 2);
        }
    }
}
