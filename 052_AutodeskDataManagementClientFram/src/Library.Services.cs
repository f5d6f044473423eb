using System;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Services.Implementation;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms
{
    // The column-settings, grid-preferences and entity-style services, moved here from Library.cs
    // so that the column configuration and the browser and tree controls that read them build
    // before the dialog entry points do.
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

        static readonly Lazy<IEntityStyleService> m_entityStyleService =
            new Lazy<IEntityStyleService>(() => new EntityStyleService());

        /// <summary>
        /// Gets the singleton EntityStyleService implementation.
        /// </summary>
        public static IEntityStyleService EntityStyleService { get { return m_entityStyleService.Value; } }
    }
}
