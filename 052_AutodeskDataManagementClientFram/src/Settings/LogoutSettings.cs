/*
 * Holds the message text and the window settings for the logout form, and creates the window
 * settings when it is constructed.
 */
using Autodesk.DataManagement.Client.Framework.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Settings;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings
{
    public class LogoutSettings
    {
        public LogoutSettings()
        {
            OptionsWindow = new WindowSettings();
        }

        public string LogOutMessage { get; set; }

        public WindowSettings OptionsWindow { get; private set; }
    }
}
