using Autodesk.DataManagement.Client.Framework.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.ViewModels
{
    /// <summary>
    /// Logs a connection out and tells the logout dialog what to say: the settings' message, or
    /// one naming the server, vault and user that were logged out.
    /// </summary>
    internal class LogoutViewModel
    {
        private readonly Connection m_connection;
        private readonly LogoutSettings m_settings;

        public LogoutViewModel(Connection conn, LogoutSettings settings)
        {
            m_connection = conn;
            m_settings = settings;
        }

        public string Message
        {
            get
            {
                if (m_settings != null && !string.IsNullOrEmpty(m_settings.LogOutMessage))
                {
                    return m_settings.LogOutMessage;
                }
                return string.Format(m_connection.IsAnonymousConnection ? Resource.LogoutTextAnomymous : Resource.LogoutText,
                    m_connection.Server, m_connection.Vault, m_connection.UserName);
            }
        }

        public WindowSettings WindowSettings
        {
            get { return m_settings == null ? null : m_settings.OptionsWindow; }
        }

        /// <summary>Releases the connection; false when the connection manager did not hold it.</summary>
        public bool LogOut()
        {
            return Vault.Library.ConnectionManager.LogOut(m_connection);
        }
    }
}
