using System;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Services.Implementation;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms
{
    // The column-settings and grid-preferences services, moved here from Library.cs so that the
    // column configuration and the browser and tree controls that read them build before the
    // dialog entry points do.
    public static partial class Library
    {
        static readonly Lazy<IColumnSettingsService> m_colSettingsService =
            new Lazy<IColumnSettingsService>(() => new ColumnSettingsService());

        static readonly Lazy<IGridPreferencesService> m_gridPreferencesService =
            new Lazy<IGridPreferencesService>(() => new GridPreferencesService());

        /// <summary>
        /// Gets the singleton ColumnSettingsService implementation.
        /// </summary>
        public static IColumnSettingsService ColumnSettings { get { return m_colSettingsService.Value; } }

        internal static IGridPreferencesService GridPreferences { get { return m_gridPreferencesService.Value; } }
    }
}
