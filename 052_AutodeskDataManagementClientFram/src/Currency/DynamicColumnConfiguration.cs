using System;
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using static Autodesk.DataManagement.Client.Framework.Vault.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    /// <summary>
    /// Container for dynamic column layout config.
    /// </summary>
    public class DynamicColumnConfiguration
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="conn"><see cref="Connection"/>, must not be null.</param>
        /// <param name="persistenceKey">Key for the user-specified layout persistence, must not be null or empty (whitespace not considered empty).</param>
        /// <param name="availablePropDefs">null or available <see cref="PropertyDefinitionDictionary"/> for column layout construction.</param>
        public DynamicColumnConfiguration(Connection conn, string persistenceKey, PropertyDefinitionDictionary availablePropDefs)
        {
            this.Connection = conn;
            this.PersistenceKey = persistenceKey;

            // With no dictionary given, every definition is fetched through the connection, so
            // conn must be non-null here.
            if (availablePropDefs == null)
                this.PropertyDefinitions = conn.PropertyManager.GetPropertyDefinitions(null, null, PropertyDefinitionFilter.IncludeAll);
            else
                this.PropertyDefinitions = availablePropDefs;

            this.InitialSortCriteria = new List<ColumnSort>();
            this.InitialColumns = new List<string>();
            this.InitalQuickListColumns = new List<string>();
            this.FixedColumns = 0;

            // Each special id is set only when that system name exists; otherwise it is empty, and
            // the matching property getter returns null.
            this.IconPropertyId = this.PropertyDefinitions.ContainsKey("EntityIcon") ? "EntityIcon" : string.Empty;
            this.NamePropertyId = this.PropertyDefinitions.ContainsKey("Name") ? "Name" : string.Empty;
            this.ThumbnailPropertyId = this.PropertyDefinitions.ContainsKey("Thumbnail") ? "Thumbnail" : string.Empty;
        }

        #region Property Extensions

        /// <summary>
        /// Add extension functionality by registering a <see cref="IPropertyExtensionProvider"/> with implementation.
        /// </summary>
        /// <param name="provider"><see cref="IPropertyExtensionProvider"/></param>        
        public void AddPropertyExtensionProvider(IPropertyExtensionProvider provider)
        {
            // Providers are kept in registration order. Each provider sees the definitions added
            // by the ones before it, and it may add to or decorate the shared dictionary.
            this.m_propertyExtensionProviders.Add(provider);

            IEnumerable<PropertyDefinition> customPropDefs = provider.GetCustomPropertyDefinitions(this.Connection, this.PropertyDefinitions);
            if (customPropDefs != null)
            {
                foreach (PropertyDefinition pDef in customPropDefs)
                    this.PropertyDefinitions.Add(pDef);
            }

            // now allow property definition decoration
            provider.DecoratePropertyDefinitions(this.Connection, this.PropertyDefinitions);
        }

        /// <summary>
        /// Registered extension implementation of type <see cref="IPropertyExtensionProvider"/>.
        /// </summary>
        internal IEnumerable<IPropertyExtensionProvider> PropertyExtensionProviders
        {
            get { return this.m_propertyExtensionProviders; }
        }

        /// <summary>
        /// Registered extension implementation of type <see cref="IPropertyEditorProvider" />.
        /// </summary>
        internal IPropertyEditorProvider PropertyEditorProvider
        {
            get;
            set;
        }

        #endregion Property Extensions

        #region Members

        /// <summary>
        /// Our settings for sorting and column layout.
        /// </summary>
        private Dictionary<string, ColumnSettings> m_settings = new Dictionary<string, ColumnSettings>();

        /// <summary>
        /// Registered <see cref="IPropertyExtensionProvider"/>.
        /// </summary>
        private List<IPropertyExtensionProvider> m_propertyExtensionProviders = new List<IPropertyExtensionProvider>();

        #endregion Members

        #region Properties

        /// <summary>
        /// <see cref="Connection" /> to use for operating on column layout.
        /// </summary>
        internal Connection Connection { get; private set; }

        /// <summary>
        /// Key used for persistence of columns.
        /// </summary>
        internal string PersistenceKey { get; private set; }

        /// <summary>
        /// Property definition id to use for NAME tool tips. {optional}
        /// <para>NOTES:</para>
        ///     <list type="number">
        ///         <item> This will be null until <see cref="PropertyDefinitions" /> is set.  Any non null assignment will override any initial setting.</item>
        ///     </list>
        /// </summary>
        public string NamePropertyId { get; set; }

        /// <summary>
        /// Property definition id to use for icon creation (each item) of column layout. {optional}
        /// <para>NOTES:</para>
        ///     <list type="number">
        ///         <item> This will be null until <see cref="PropertyDefinitions" /> is set.  Any non null assignment will override any initial setting.</item>
        ///     </list>
        /// </summary>
        public string IconPropertyId { get; set; }

        /// <summary>
        /// Property definition id to use for thumnail usage for column layout. {optional}
        /// <para>NOTES:</para>
        ///     <list type="number">
        ///         <item> This will be null until <see cref="PropertyDefinitions" /> is set.  Any non null assignment will override any initial setting.</item>
        ///     </list>
        /// </summary>
        public string ThumbnailPropertyId { get; set; }

        /// <summary>
        /// Property definition id to define the default sort.
        /// </summary>
        public string DefaultSortPropertyId { get; set; }

        /// <summary>
        /// <see cref="PropertyDefinition"/> for <see cref="NamePropertyId"/>.
        /// <para>NOTES:</para>
        ///     <list type="number">
        ///         <item> This will be null until <see cref="PropertyDefinitions" /> is set.  Any non null assignment will override any initial setting.</item>
        ///     </list>
        /// </summary>
        internal PropertyDefinition NameProperty
        {
            // An empty id, or an id that is not in the dictionary, yields null instead of
            // throwing.
            get { return (!String.IsNullOrEmpty(this.NamePropertyId) && this.PropertyDefinitions.ContainsKey(this.NamePropertyId)) ? this.PropertyDefinitions[this.NamePropertyId] : null; }
        }

        /// <summary>
        /// <see cref="PropertyDefinition"/> for <see cref="IconPropertyId"/>.
        /// <para>NOTES:</para>
        ///     <list type="number">
        ///         <item> This will be null until <see cref="PropertyDefinitions" /> is set.  Any non null assignment will override any initial setting.</item>
        ///     </list>
        /// </summary>
        internal PropertyDefinition IconProperty
        {
            get { return (!String.IsNullOrEmpty(this.IconPropertyId) && this.PropertyDefinitions.ContainsKey(this.IconPropertyId)) ? this.PropertyDefinitions[this.IconPropertyId] : null; }
        }

        /// <summary>
        /// <see cref="PropertyDefinition"/> for <see cref="ThumbnailPropertyId"/>.
        /// <para>NOTES:</para>
        ///     <list type="number">
        ///         <item> This will be null until <see cref="PropertyDefinitions" /> is set.  Any non null assignment will override any initial setting.</item>
        ///     </list>
        /// </summary>
        internal PropertyDefinition ThumbnailProperty
        {
            get { return (!String.IsNullOrEmpty(this.ThumbnailPropertyId) && this.PropertyDefinitions.ContainsKey(this.ThumbnailPropertyId)) ? this.PropertyDefinitions[this.ThumbnailPropertyId] : null; }
        }

        /// <summary>
        /// <see cref="PropertyDefinitionDictionary" /> to use when building the column layout.
        /// </summary>
        internal PropertyDefinitionDictionary PropertyDefinitions { get; private set;}

        /// <summary>
        /// <see cref="ColumnSort"/> collection received.
        /// </summary>
        internal List<ColumnSort> InitialSortCriteria { get; private set; }

        /// <summary>
        /// Collection of column property definition system names in desired order.
        /// </summary>
        internal List<string> InitialColumns { get; private set; }

        /// <summary>
        /// Collection of Quick List Column property definition systems names in desired order
        /// </summary>
        internal List<string> InitalQuickListColumns { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Add an initial column for our layout. (optional)
        /// </summary>
        /// <param name="propdefSystemName">Property id.</param>
        public void AddInitialColumn(string propdefSystemName)
        {
            // Unknown names are silently ignored, so the initial columns only ever hold names
            // known at the time they are added.
            if (!this.PropertyDefinitions.ContainsKey(propdefSystemName))
                return;

            this.InitialColumns.Add(propdefSystemName);
        }

        /// <summary>
        /// Add in initial quick list column. (optional)
        /// </summary>
        /// <param name="propdefSystemName"></param>
        public void AddInitialQuickListColumn(string propdefSystemName)
        {
            if (!this.PropertyDefinitions.ContainsKey(propdefSystemName))
                return;

            this.InitalQuickListColumns.Add(propdefSystemName);
        }

        /// <summary>
        /// Add an initial sort criteria for our layout. (optional)
        /// </summary>
        /// <param name="propdefSystemName">Property system name.</param>
        /// <param name="sortAscending">Ascending, or not.</param>
        public void AddInitialSortCriteria(string propdefSystemName, bool sortAscending)
        {
            // Unknown names are ignored; criteria keep the order in which they were added.
            if (!this.PropertyDefinitions.ContainsKey(propdefSystemName))
                return;

            ColumnSort columnSort = new ColumnSort();
            columnSort.PropertyDefinitionSystemName = propdefSystemName;
            columnSort.Ascending = sortAscending;

            this.InitialSortCriteria.Add(columnSort);
        }

        /// <summary>
        /// Define fixed columns. (optional)
        /// </summary>
        public int FixedColumns { get; set; }

        /// <summary>
        /// This is the plain form of a sort entry used for initial criteria, holding a name and a
        /// direction rather than a PropertyDefinition.
        /// </summary>
        internal class ColumnSort
        {
            public string PropertyDefinitionSystemName;
            public bool Ascending;
        }

        /// <summary>
        /// Get <see cref="ColumnSettings" /> for a specified property definition.
        /// </summary>
        /// <param name="propdefSystemName">Id of property.</param>
        /// <returns><see cref="ColumnSettings"/>.</returns>
        public ColumnSettings GetColumnSettings(string propdefSystemName)
        {
            // An unknown name returns null, and nothing is cached for it.
            if (!this.PropertyDefinitions.ContainsKey(propdefSystemName))
                return null;

            ColumnSettings columnSettings = null;

            // The settings are cached per name, so the stored settings are loaded through the
            // connection at most once for each column.
            if (this.m_settings.ContainsKey(propdefSystemName))
            {
                columnSettings = this.m_settings[propdefSystemName];
            }
            else
            {
                columnSettings = Library.ColumnSettings.GetColumnSettings(this.Connection, propdefSystemName);

                // If a custom column width hasn't been populated, then use the default.
                if (columnSettings == null)
                {
                    // With no stored settings, defaults built from the definition are used, and
                    // these are also cached.
                    columnSettings = new ColumnSettings(this.PropertyDefinitions[propdefSystemName]);
                }

                this.m_settings[propdefSystemName] = columnSettings;
            }

            return columnSettings;
        }

        #endregion Methods
    }
}
