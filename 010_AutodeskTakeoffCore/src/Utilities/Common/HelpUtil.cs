using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Common
{
    /// <summary>
    /// Opens the product's help files. They lie in the program's folder, under Help and the
    /// product locale (Help\en-US\UserManual.chm), one file a help type.
    /// </summary>
    public static class HelpUtil
    {
        public enum eHelpType
        {
            UserManual,
            WelcomeGuide
        }

        /// <summary>
        /// Opens the help file of the type with the program the system opens it with. A missing
        /// file, or one that nothing opens, is told to the user.
        /// </summary>
        public static void ShowHelp(eHelpType helpType)
        {
            string folder = Path.Combine(Path.GetDirectoryName(typeof(HelpUtil).Assembly.Location), "Help");
            string helpFile = Path.Combine(Path.Combine(folder, Locale.GetProductLocale()), helpType + ".chm");
            try
            {
                if (!File.Exists(helpFile))
                {
                    throw new FileNotFoundException(helpFile, helpFile);
                }
                CIP.waypointReachedHelp(Path.GetFileName(helpFile));
                Process.Start(new ProcessStartInfo(helpFile) { UseShellExecute = true });
            }
            catch (Exception e) when (e is FileNotFoundException || e is Win32Exception)
            {
                // The text is the utilities' own.
                ResourceManager resources = new ResourceManager("Autodesk.Takeoff.Utilities.Properties.Resources", typeof(CIP).Assembly);
                MessageBox.Show(resources.GetString("STR_HELP_FILE_NOT_FOUND") + Environment.NewLine + helpFile);
            }
        }
    }
}
