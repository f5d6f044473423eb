using System;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI
{
    /// <summary>
    /// Starts the map authoring studio: its main form restores the preferences, builds the site
    /// explorer and editors, and shows the getting started page.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MisaLorStudio());
        }
    }
}
