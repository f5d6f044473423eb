/*
 * Opens help content for whichever product is currently running. Every ShowDesktopHelp overload
 * funnels into ShowHelp. Under AutoCAD it hands the context to the AutoCAD help API. Under AutoCAD
 * Online, ShowAutoCADHelp builds a web URL and launches it with the shell-associated program.
 * Otherwise ShowHelp resolves a file under the installation's Help folder and opens it through
 * Windows Forms help.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.Util.Properties;
using System.Runtime.InteropServices;

namespace Autodesk.Map.IM.Util.Help
{
    public class HelpUtility
    {
        private const string DEFAULT_HELPFILE = "AdministratorGuide.chm";
        private const string DEFAULT_WEBHELPFILE = "index.html";
        private const string DEFAULT_WEBHELPFILE_PARAMETER = "?contextId=";
        private const string DEFAULT_HELPFILEEXTENSION = ".CHM";
        private const string DEFAULT_MAINHELPSUBDIRECTORY = "Help";
        private const string DEFAULT_WEBSUBDIRECTORY = "";
        private const string HelpContextIdExtension = ".htm";
        private const string DefaultWebBrowser = "iexplore.exe";

        /// <summary>
        /// Win32 FindExecutable writes the associated program path into the result buffer and
        /// returns a value greater than 32 on success.
        /// </summary>
        [DllImport( "shell32.dll", EntryPoint = "FindExecutable" )]
    private static extern long FindExecutableA(
      string file,
      string directory,
      StringBuilder result );

        public static void ShowAutoCADHelp(string contextId)
        {
            var defaultUrl = Properties.Resources.Help_Online_Link;
            // The shell is asked which executable is associated with the online help link; the
            // result is null when the lookup fails.
            var defaultPath = FindExecutable(defaultUrl);
            if (string.IsNullOrEmpty(defaultPath))
            {
                // When no association is found, the fixed browser name is started instead.
                defaultPath = DefaultWebBrowser;
            }
            
            string url;
            if (!string.IsNullOrEmpty(contextId))
            {
                contextId = contextId.Trim();
                // A trailing ".htm" is removed case-insensitively, e.g. " Topic.HTM " trims to
                // "Topic.HTM" and then becomes "Topic", giving link + "?contextId=Topic".
                if (contextId.EndsWith(HelpContextIdExtension, true, null))
                {
                    contextId = contextId.Substring(0, contextId.LastIndexOf(".", StringComparison.Ordinal));
                }

                url = string.Format("{0}{1}{2}", defaultUrl, DEFAULT_WEBHELPFILE_PARAMETER, contextId);
            }
            else
            {
                url = defaultUrl;
            }

            // Any failure to start the process is swallowed, so the call then shows nothing and
            // raises nothing.
            try
            {
                var sInfo = new ProcessStartInfo(defaultPath, url)
                            {UseShellExecute = true};
                Process.Start(sInfo);
            }
            catch (System.Exception)
            {
            }
        }

        private static string FindExecutable(string filename)

    {

      // The 1024-character buffer receives the executable path from the native call.
      StringBuilder stringBuilder = new StringBuilder( 1024 );

      long returnCode = HelpUtility.FindExecutableA( filename, string.Empty, stringBuilder );

      // Return values below 32 are error codes, so null is returned and the caller falls back to
      // the default browser.
      if ( returnCode >= 32L )

        return stringBuilder.ToString();

      else

        return null;

    }

        public static void ShowDesktopHelp(Control control)
        {
            // Empty strings mean the default help file and no context; the web filename argument
            // is unused by ShowHelp.
            ShowHelp(control, "", "", "");
        }

        public static void ShowDesktopHelp(Control control, string desktopContext)
        {
            ShowHelp(control, "", desktopContext, "");
        }

        public static void ShowDesktopHelp(Control control, string desktopFilename, string desktopContext)
        {
            ShowHelp(control, desktopFilename, desktopContext, "");
        }

        public static void ShowDesktopHelp()
        {
            ShowHelp(null, "", "", "");

        }

        public static void ShowDesktopHelp(string desktopContext)
        {
            ShowHelp(null, "", desktopContext, "");
        }

        public static void ShowDesktopHelp(string desktopFilename, string desktopContext)
        {
            ShowHelp(null, desktopFilename, desktopContext, "");
        }

        private static void ShowHelp(object parent, string desktopFilename, string desktopContext, string webFilename)
        {
            // Only a Control or null is accepted as parent; any other object shows the
            // help-not-found message.
            if (parent is Control || parent == null)
            {
                // AutoCAD products return before any file lookup, so the desktop filename is
                // ignored there.
                if (ProductInfo.CurrentlyRunning == Product.AutoCAD)
                {
                    ShowWithAutoCADHelp(desktopContext);
                    return;
                }
                if (ProductInfo.CurrentlyRunning == Product.AutoCADOnline)
                {
                    ShowAutoCADHelp(desktopContext);
                    return;
                }

                // A null or empty filename falls back to the administrator guide CHM.
                if ((desktopFilename == null) || (desktopFilename == string.Empty))
                    desktopFilename = DEFAULT_HELPFILE;

                // The trimmed name is resolved under "<install root>\Help", e.g.
                // "<root>\Help\AdministratorGuide.chm".
                desktopFilename = Path.Combine(Path.Combine(InstallationInfo.RootDirectory.FullName, DEFAULT_MAINHELPSUBDIRECTORY), desktopFilename.Trim());

                // A missing file is reported with its full path and nothing is opened.
                if (!File.Exists(desktopFilename))
                {
                    MessageBox.Show(String.Format(Resources.HelpUtilityFileNotFound, desktopFilename));
                    return;
                }

                FileInfo fileTypeInfo = new FileInfo(desktopFilename);
                // The extension is upper-cased so ".chm" and ".Chm" both match ".CHM".
                string fileExtension = fileTypeInfo.Extension.ToUpper();
                
		Control parentForm = (System.Windows.Forms.Control)parent;
                
                // A context topic is passed only for CHM files; any other file type is opened
                // without one.
                if (fileExtension == DEFAULT_HELPFILEEXTENSION)
                {
                    if (string.IsNullOrEmpty(desktopContext))
                        System.Windows.Forms.Help.ShowHelp(parentForm, desktopFilename);
                    else
                        System.Windows.Forms.Help.ShowHelp(parentForm, desktopFilename, desktopContext);
                }
                else
                {
                    System.Windows.Forms.Help.ShowHelp(parentForm, desktopFilename);
                }
            }
            else
                MessageBox.Show(Resources.HelpUtilityHelpNotFound);
        }

        private static void ShowWithAutoCADHelp(string contextId)
        {
            // The context is forwarded untrimmed and without the ".htm" stripping done for the
            // online path.
            Autodesk.Map.IM.AutoCADHelp.AutoCADHelp.ShowHelp(contextId);
        }
    }
}
