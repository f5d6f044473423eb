using Autodesk.DataManagement.Client.Framework.Forms.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Services
{
    /// <summary>
    /// Interface representing a Grid preferences service for getting and setting user grid preferences.
    /// </summary>
    internal interface IGridPreferencesService
	{
		/// <summary>
		/// Returns vault application preference settings.
		/// </summary>
		/// <param name="conn">Connection.</param>
		IApplicationPreferencesService GetGridPreferences(Connection conn);
    }
}
