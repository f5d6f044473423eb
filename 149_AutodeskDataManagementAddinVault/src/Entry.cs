/*
 * A static facade that forwards lifecycle calls and settings to the shared Root instance and its
 * current DataController. ConfigFile, AppFont, CmdManager and WorkingFolder are all read through
 * ActiveConnection. Entry itself keeps no state, so each access looks up the controller again.
 */
using Autodesk.DataManagement.Addin.UI;
using Autodesk.DataManagement.Addin.Vault.Command;
using Autodesk.DataManagement.Addin.Vault.Configuration;
using Autodesk.DataManagement.Addin.Vault.Services;
using System.Drawing;

namespace Autodesk.DataManagement.Addin.Vault
{
    public class Entry
    {
        public static void Init(string systemName, string displayName)
        {
            Root.SharedInstance.Init(systemName, displayName);
        }

        public static bool Startup()
        {
            return Root.SharedInstance.Startup();
        }

        public static void Shutdown()
        {
            Root.SharedInstance.Shutdown();
        }

        public static string ConfigFile
        {
            get { return Options.ConfigFile; }
            // Writes go to the VaultOptions of whichever DataController is active at that moment.
            set { Options.ConfigFile = value; }
        }

        public static Options Options
        {
            // Nothing is cached here, so if the active DataController changes, this returns that
            // controller's options.
            get { return ActiveConnection.VaultOptions; }
        }

        /// <summary>
        /// Unlike Options, these come from Root itself rather than from the data controller.
        /// </summary>
        public static Framework.Configuration.Options SystemOptions
        {
            get { return Root.SharedInstance.SystemOptions; }
        }

        public static Framework.Services.Root SystemRoot
        {
            get { return Root.SharedInstance.SystemRoot; }
        }

        public static System.Drawing.Font AppFont
        {
            get { return Options.AppFont; }
            set { Options.AppFont = value; }
        }

        public static DataController ActiveConnection
        {
            get { return Root.SharedInstance.DataController; }
        }

        public static Command.Manager CmdManager
        {
            get { return Entry.ActiveConnection.CmdManager; }
        }

        public static string WorkingFolder
        {
            get { return Entry.ActiveConnection.WorkingFolder; }
            set { Entry.ActiveConnection.WorkingFolder = value; }
        }

        public static bool IsUnderWorkingFolder(string path)
        {
            // The check is fully delegated, so handling of null or relative paths is up to
            // DataController.
            return ActiveConnection.IsUnderWorkingFolder(path);
        }
    }
}
