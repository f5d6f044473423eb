using Autodesk.DataManagement.Client.Framework.Forms.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Services
{
    /// <summary>
    /// Interface representing a Vault Application Preferences manager for getting and setting vault related preferences.
    /// </summary>
    internal interface IVaultApplicationPreferencesManager
    {
        /// <summary>
        /// Provides an <see cref="IApplicationPreferencesService"/>
        /// </summary>
        /// <param name="conn">Connection.</param>
        IApplicationPreferencesService GetVaultPreferences(Connection conn);
    }
}
