using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    /// <summary>
    /// This class provides a column filter that allows columns belonging
    /// to the specific entity class to be displayed
    /// </summary>
    internal class PropertyGridCustomizationFilter: IGridCustomizationColumnFilterProvider
    {
        /// <summary>
        /// A null entity class leaves both Ids empty, which makes every column visible.
        /// </summary>
        private Connection m_vltConn;
        private EntityClass m_entityClass;
        private string m_entityClassId;
        private string m_serverEntityClassId;
        private PropertyGridCustomizationFilter()
        {
        }

        /// <summary>
        /// A grid customization filter to restrict columns to the provided entity class.
        /// </summary>
        /// <param name="vaultConn"></param>
        /// <param name="entityClass">If null is passed, then all column will be visible</param>
        public PropertyGridCustomizationFilter(Connection vaultConn, EntityClass entityClass)
        {
            m_entityClass = entityClass;
            m_vltConn = vaultConn;

            this.Name = entityClass != null ? entityClass.DisplayName : Resource.AllEntityClassFilterText;
            // When entityClass is null, Name falls back to the "all classes" text and both Ids
            // stay empty.
            m_entityClassId = entityClass != null ? entityClass.Id: string.Empty;
            m_serverEntityClassId = entityClass != null ? entityClass.ServerId : string.Empty;
        }

        /// <summary>
        /// Gets the display name for this filter
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// Determines whether a given column should or should not have its visible property set to true.
        /// </summary>
        /// <param name="columnId"></param>
        /// <returns></returns>
        public bool CanDisplayColumn(string columnId)
        {
            // An empty Id means no class was given, so no column lookup against the connection is
            // needed.
            if (string.IsNullOrEmpty(m_entityClassId))
            {
                // If no entity class ID is provided, we can't restrict the columns.
                // All can be made visible.
                return true;
            }

            bool canDisplayColumn = false;

            // Columns with no property definition for this system name are hidden whenever a class
            // filter is active.
            PropertyDefinition columnDefinition = m_vltConn.PropertyManager.GetPropertyDefinitionBySystemName(columnId);

            if (columnDefinition != null)
            {
                // Check to see if the DM Entity Class ID or the server assigned Class Id is
                // associated with this property. A property that is associated with the
                // ServerId should be shown for both.

               canDisplayColumn = 
                        columnDefinition.AssociatedEntityClasses.Find(f => 
                                        f.EntityClass.Id.Equals(m_entityClassId) ||
                                        f.EntityClass.Id.Equals(m_serverEntityClassId))
                                        != null;
            }

            return canDisplayColumn;
        }
    }
}
