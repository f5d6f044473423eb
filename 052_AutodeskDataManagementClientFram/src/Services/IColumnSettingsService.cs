using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Services
{
    /// <summary>
    /// Interface representing a column settings service for getting and setting column settings data
    /// </summary>
    public interface IColumnSettingsService
    {
        /// <summary>
        /// Persists column settings in local storage for future future. In most cases you would expect the column settings object passed in to be the same as the current column settings.
        /// It is recommended to retrieve the existing settings using GetColumnSettings, update the settings explicitly and set them.
        /// </summary>
        /// <param name="conn">Connection.</param>
        /// <param name="propertySystemName">Property system name of the column.</param>
        /// <param name="settings">Settings.</param>
        void SetColumnSettings(Connection conn, string propertySystemName, ColumnSettings settings);

        /// <summary>
        /// Returns column settings persisted in local storage or Default column settings if none exist.
        /// </summary>
        /// <param name="conn">Connection.</param>
        /// <param name="propertySystemName">Property system name of the column.</param>
        /// <returns>column settings.</returns>
        ColumnSettings GetColumnSettings(Connection conn, string propertySystemName);
    }
}
