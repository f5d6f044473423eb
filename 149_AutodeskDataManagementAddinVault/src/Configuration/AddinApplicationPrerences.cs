/*
 * Adapts the Vault add-in's Options to IApplicationPreferences. The constructor copies title,
 * font, icon, help path and a storage wrapper once, so it needs vaultOptions.SystemOptions already
 * assigned. MainWindow is instead read live on every access.
 */
using Autodesk.DataManagement.Addin.UI.Currency;
using Autodesk.DataManagement.Addin.Vault.Services;

namespace Autodesk.DataManagement.Addin.Vault.Configuration
{
    /// <summary>
    /// Application preferences instance of IApplicationPreferences.
    /// </summary>
    public class AddinApplicationPrerences : IApplicationPreferences
    {
        public AddinApplicationPrerences(Options vaultOptions)
        {
            DialogTitle = vaultOptions.SystemOptions.DialogTitle;
            AppFont = vaultOptions.SystemOptions.Font;
            // Wraps the preferences held by SystemOptions rather than copying individual values.
            PersistentStorage = new AddinPersistentStorage(vaultOptions.SystemOptions.Preferences);
            HelpNamespace = vaultOptions.HelpFileFullPathName;    
            AppIcon = vaultOptions.SystemOptions.Icon;
        }

        public string DialogTitle { get; private set; }
        public string HelpNamespace { get; private set; }
        public IPersistentStorage PersistentStorage { get; private set; }
        /// <summary>
        /// Not captured at construction, so it follows later changes to the shared root's window
        /// handle.
        /// </summary>
        public nint MainWindow { get => Root.SharedInstance.SystemOptions.MainWindow; }

        public System.Drawing.Font AppFont { get; private set; }
        public System.Drawing.Icon AppIcon { get; private set; }
    }
}
