using Autodesk.DataManagement.Client.Framework.Forms.Settings;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings
{
    /// <summary>
    /// Login options: how an earlier login is restored and the window settings for the dialog.
    /// </summary>
    public class LoginSettings
    {
        /// <summary>
        /// How the login dialog treats a login it can restore.
        /// </summary>
        public enum AutoLoginModeValues
        {
            /// <summary>No automatic login; the dialog hides its auto-login option.</summary>
            None = 0,
            /// <summary>Restores the earlier login and runs it.</summary>
            RestoreAndExecute,
            /// <summary>Restores and runs the earlier login, or shows nothing when there is none.</summary>
            RestoreAndExecuteOrDoNothing
        }

        public LoginSettings()
        {
            OptionsWindow = new WindowSettings();
        }

        public WindowSettings OptionsWindow { get; private set; }
    }
}
