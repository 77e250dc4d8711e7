/*
 * Converts a System.Drawing Image into the OLE IPictureDisp that Office image callbacks return,
 * reaching AxHost's protected static converter through this subclass.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using stdole;

namespace SOLLAVEX.CRM
{
    // http://support.microsoft.com/kb/814473
    public sealed class ConvertImage : System.Windows.Forms.AxHost
    {
        /// <summary>
        /// Private, so no AxHost instance is ever created; the class only gives access to the
        /// inherited static method.
        /// </summary>
        private ConvertImage() : base(null)
        {
            // only static methods
        }

        public static IPictureDisp Convert(Image image)
        {
            return AxHost.GetIPictureDispFromPicture(image) as IPictureDisp;
        }
    }
}
