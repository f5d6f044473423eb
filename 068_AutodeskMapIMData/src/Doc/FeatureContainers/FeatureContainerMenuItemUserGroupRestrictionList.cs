using System.Collections.Generic;
using System.Diagnostics;

using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Doc.FeatureContainers {
    /// <summary>
    /// List of menu item restrictions.
    /// </summary>
    [DebuggerDisplay("Count = {Count}"), DebuggerTypeProxy(typeof(MetaTableListDebugView))]
    public class FeatureContainerMenuItemUserGroupRestrictionList : MetaDataList<FeatureContainerMenuItemUserGroupRestriction> {

        /// <summary>
        /// The name of the database table that is represented by instances of this class
        /// </summary>
        public const string TABLE_NAME = "TB_FCONT_MENU_ITEM_UG_RESTR";

        /// <summary>
        /// This is the container whose menu items scope the list. Only the public constructor sets
        /// it.
        /// </summary>
        private readonly FeatureContainer featureContainer;

        private TBConnection connection;
        private DBTable tableFeatureContainerMenuItemUserGroupRestriction;

        /// <summary>
        /// Creats a mmenu item restriction list for the given feature container.
        /// </summary>
        /// <param name="connection"><see cref="TBConnection"/></param>
        /// <param name="featureContainer">Feature container</param>
        public FeatureContainerMenuItemUserGroupRestrictionList(TBConnection connection, FeatureContainer featureContainer)
            : this(connection) {
            this.featureContainer = featureContainer;
        }

        /// <summary>
        /// Returns the feature container.
        /// </summary>
        public FeatureContainer FeatureContainer { get { return featureContainer; } }

        /// <summary>
        /// Gest the restrictions by the given usergroup id.
        /// </summary>
        /// <param name="userGroupID">The id of the usergroup.</param>
        public ICollection<FeatureContainerMenuItemUserGroupRestriction> this[System.Guid userGroupID] {
            get {
                ICollection<FeatureContainerMenuItemUserGroupRestriction> restrictions;
                // Several restrictions can share one user group, which is why the USERGROUP_ID
                // index is non-unique and returns a collection. When nothing is found, an empty
                // list is returned instead of null.
                if (TryGetWithIndex(FeatureContainerMenuItemUserGroupRestriction.ATTR_USERGROUP_ID, userGroupID, out restrictions)) {
                    return restrictions;
                }
                return new List<FeatureContainerMenuItemUserGroupRestriction>(0);
            }
        }

        /// <summary>
        /// Tries to find a restriction for the given <see cref="FeatureContainerMenuItem"/> and <see cref="System.Guid"/> Id.
        /// </summary>
        /// <param name="menuItem">Menu item</param>
        /// <param name="userGroupID">UserGroup ID.</param>
        /// <returns><see cref="FeatureContainerMenuItemUserGroupRestriction"/> if found; otherwise <c>null</c>.</returns>
        public FeatureContainerMenuItemUserGroupRestriction this[FeatureContainerMenuItem menuItem, System.Guid userGroupID] {
            get {
                // The menu item must already have an ID, since Value throws for an item that has
                // not been saved.
                return this[menuItem.ID.Value, userGroupID];
            }
        }

        /// <summary>
        /// Tries to find a restriction for the given <see cref="FeatureContainerMenuItem"/> Id and <see cref="System.Guid"/> Id.
        /// </summary>
        /// <param name="menuItemID">Menu item ID.</param>
        /// <param name="userGroupID">UserGroup ID.</param>
        /// <returns><see cref="FeatureContainerMenuItemUserGroupRestriction"/> if found; otherwise <c>null</c>.</returns>
        public FeatureContainerMenuItemUserGroupRestriction this[long menuItemID, System.Guid userGroupID] {
            get {
                // The lookup first narrows to the item's restrictions and then compares group IDs
                // one by one, so the cost grows with the number of groups on that item.
                ICollection<FeatureContainerMenuItemUserGroupRestriction> items = this[menuItemID];
                foreach (FeatureContainerMenuItemUserGroupRestriction restriction in items) {
                    if (restriction.UserGroupID.Equals(userGroupID)) {
                        return restriction;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets all restrictions for the given <see cref="FeatureContainerMenuItem"/> object.
        /// </summary>
        /// <param name="menuItem">Menu item.</param>
        public ICollection<FeatureContainerMenuItemUserGroupRestriction> this[FeatureContainerMenuItem menuItem] { get { return this[menuItem.ID.Value]; } }

        /// <summary>
        /// Gets all restrictions for the given <see cref="FeatureContainerMenuItem"/> Id.
        /// </summary>
        /// <param name="menuItemID">Menu item Id.</param>
        public ICollection<FeatureContainerMenuItemUserGroupRestriction> this[long menuItemID] {
            get {
                ICollection<FeatureContainerMenuItemUserGroupRestriction> restriction;
                // FCONT_MENU_ITEM_ID is a non-unique index, so all restrictions of the item come
                // back together. An empty list is returned when there are none.
                if (TryGetWithIndex(FeatureContainerMenuItemUserGroupRestriction.ATTR_FCONT_MENU_ITEM_ID, menuItemID, out restriction)) {
                    return restriction;
                }
                return new List<FeatureContainerMenuItemUserGroupRestriction>(0);
            }
        }

        /// <summary>
        /// Gets the feature container menu item user group restriction at the specified index.
        /// </summary>
        /// <param name="index"></param>
        public FeatureContainerMenuItemUserGroupRestriction this[int index] { [DelegationMethod] get { return GetItemByIndex(index); } }

        /// <inheritdoc />
        protected override Condition GetFilterCondition(QTable table, QTable[] joinTables) {
            // Restriction rows do not hold the container ID themselves. The filter therefore uses
            // a subquery over the menu item table to keep only restrictions of this container's
            // items.
            ISqlBuilder builder = Connection.CreateSqlBuilder();
            ISchemaInfo schemaInfo = Connection.GetSchemaInfo();
            // The FCONT_ID attribute is passed along so the builder formats the literal to match
            // that column's schema type.
            Autodesk.Map.IM.Tools.Delegates.Lazy<Autodesk.Map.IM.Data.DAL.Schema.IAttribute> fcontIdLazyAttribute = schemaInfo.GetLazyAttribute(FeatureContainerMenuItemList.TABLE_NAME, FeatureContainerMenuItem.ATTR_FCONT_ID);
            // The container ID is turned into an SQL literal by the builder rather than pasted in
            // as text.
            string sql = string.Format(
                "FCONT_MENU_ITEM_ID in (select ID from TB_FCONT_MENU_ITEM where FCONT_ID = {0})",
                builder.GetSqlLiteral(FeatureContainer.ID, DbDataType.Int64, fcontIdLazyAttribute));
            return Condition.FromSql(sql);
        }

        /// <summary>
        /// Creates a new restriction for the menu items and the give usergroup.
        /// </summary>
        /// <param name="menuItem">Menu item to restrict.</param>
        /// <param name="userGroupID">User group id.</param>
        /// <returns><c>True</c> if restriction is added; otherwise <c>false</c>.</returns>
        public bool Add(FeatureContainerMenuItem menuItem, System.Guid userGroupID) {
            return Add(menuItem.ID.Value, userGroupID);
        }

        /// <summary>
        /// Creates a new restriction for the menu items and the give usergroup.
        /// </summary>
        /// <param name="menuItemID">Menu item Id to restrict.</param>
        /// <param name="userGroupID">User group id.</param>
        /// <returns><c>True</c> if restriction is added; otherwise <c>false</c>.</returns>
        public bool Add(long menuItemID, System.Guid userGroupID) {
            // The existence check stops a second restriction for the same item and group pair. A
            // duplicate request returns false.
            if (this[menuItemID, userGroupID] == null) {
                Add(new FeatureContainerMenuItemUserGroupRestriction(menuItemID, userGroupID));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes a restriction for the given menu items and the give usergroup.
        /// </summary>
        /// <param name="menuItem">Menu item to restrict.</param>
        /// <param name="userGroupID">User group id.</param>
        /// <returns><c>True</c> if restriction is removed; otherwise <c>false</c>.</returns>
        public bool Remove(FeatureContainerMenuItem menuItem, System.Guid userGroupID) {
            return Remove(menuItem.ID.Value, userGroupID);
        }

        /// <summary>
        /// Removes a restriction for the given menu items and the give usergroup.
        /// </summary>
        /// <param name="menuItemID">Menu item Id to restrict.</param>
        /// <param name="userGroupID">User group id.</param>
        /// <returns><c>True</c> if restriction is removed; otherwise <c>false</c>.</returns>
        public bool Remove(long menuItemID, System.Guid userGroupID) {
            FeatureContainerMenuItemUserGroupRestriction restriction = this[menuItemID, userGroupID];
            if (restriction == null) {
                return false;
            }
            // This calls the entry overload of Remove from the base list.
            Remove(restriction);
            return true;
        }

        /// <summary>
        /// Checks if a restriction exists for the given menu items and the give usergroup.
        /// </summary>
        /// <param name="menuItemID">Menu item Id to restrict.</param>
        /// <param name="userGroupID">User group id.</param>
        /// <returns><c>True</c> if restriction exists; otherwise <c>false</c>.</returns>
        public bool Contains(long menuItemID, System.Guid userGroupID) {
            return this[menuItemID, userGroupID] != null;
        }


        internal FeatureContainerMenuItemUserGroupRestrictionList(TBConnection connection) : base(() => new FeatureContainerMenuItemUserGroupRestriction()) {
            this.connection = connection;
        }

        /// <inheritdoc />
        public TBConnection Connection { get { return connection; } }

        /// <inheritdoc />
        protected override Table Table {
            get {
                if (tableFeatureContainerMenuItemUserGroupRestriction == null) {
                    // The DBTable is created lazily on first access.
                    tableFeatureContainerMenuItemUserGroupRestriction = new DBTable(connection, TABLE_NAME);
                }
                return tableFeatureContainerMenuItemUserGroupRestriction;
            }
        }
    }
}
