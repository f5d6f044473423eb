using System.Collections.Generic;
using System.Diagnostics;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Doc.FeatureContainers {

    /// <summary>
    /// A list with menu items.
    /// </summary>
    [DebuggerDisplay("Count = {Count}"), DebuggerTypeProxy(typeof(MetaTableListDebugView))]
    public class FeatureContainerMenuItemList : MetaDataList<FeatureContainerMenuItem> {

        /// <summary>
        /// The name of the database table that is represented by instances of this class
        /// </summary>
        public const string TABLE_NAME = "TB_FCONT_MENU_ITEM";

        /// <summary>
        /// Set only by the public constructor. The filter and WorkDisconnected read it without a
        /// null check.
        /// </summary>
        private readonly FeatureContainer featureContainer;

        private TBConnection connection;
        private DBTable tableFeatureContainerMenuItem;

        /// <summary>
        /// Creates a feature contaienr menu item list for the give feature container.
        /// </summary>
        /// <param name="connection">TB connection.</param>
        /// <param name="featureContainer">Feature container.</param>
        public FeatureContainerMenuItemList(TBConnection connection, FeatureContainer featureContainer)
            : this(connection) {
            this.featureContainer = featureContainer;
        }

        /// <summary>
        /// Returns the feature container.
        /// </summary>
        public FeatureContainer FeatureContainer { get { return featureContainer; } }

        /// <summary>
        /// Returns the feature container menu item with the given index.
        /// </summary>
        /// <param name="index">Index of the menu item to return.</param>
        public FeatureContainerMenuItem this[int index] { [DelegationMethod] get { return GetItemByIndex(index); } }

        /// <summary>
        /// Returns the feature container menuitem with the given ID. If not found, <c>null</c> is returned.
        /// </summary>
        /// <param name="id">Menu item ID</param>
        public FeatureContainerMenuItem this[long id] {
            get {
                FeatureContainerMenuItem item;
                if (TryGetWithIndex(FeatureContainerMenuItem.ATTR_ID, id, out item)) {
                    return item;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the feature container menu item with the given key and type. If not found, <c>null</c> is returned.
        /// </summary>
        /// <param name="key">Key of the menu item to return.</param>
        /// <param name="type">Type of the menu item to return.</param>
        [CanBeNull]
        public FeatureContainerMenuItem this[string key, string type] {
            get {
                // Key and type are matched by a linear scan, ignoring case. The first match wins,
                // so duplicates that differ only by case stay hidden.
                int index = IndexOf(key, type);
                if (index == -1) {
                    return null;
                }
                return this[index];
            }
        }

        /// <inheritdoc/>
        public override bool WorkDisconnected {
            get {
                // A container that has not been saved has no ID. Its menu item list then works
                // disconnected, because there are no rows to query yet.
                return !FeatureContainer.ID.HasValue;
            }
        }

        /// <inheritdoc/>
        protected override Condition GetFilterCondition(QTable table, QTable[] joinTables) {
            QField field = new QField(table, FeatureContainerMenuItem.ATTR_FCONT_ID);
            // For a container without an ID, only rows whose FCONT_ID is null are selected.
            if (!FeatureContainer.ID.HasValue) {
                return field.IsNull;
            }
            return field == FeatureContainer.ID.Value;
        }

        /// <summary>
        /// Returns a list with the menu items of the given type.
        /// </summary>
        /// <param name="type">Type of the menu items.</param>
        public ICollection<FeatureContainerMenuItem> GetMenuItems(string type) {
            // Capacity is set to Count, which is the most items the filter can return. An empty
            // list is returned when nothing matches.
            List<FeatureContainerMenuItem> items = new List<FeatureContainerMenuItem>(Count);
            foreach (FeatureContainerMenuItem item in this) {
                if (string.Equals(item.Type, type, System.StringComparison.InvariantCultureIgnoreCase)) {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Checks if a <see cref="FeatureContainerMenuItem"/> exists with the given <see cref="FeatureContainerMenuItem.Key"/>
        /// and <see cref="FeatureContainerMenuItem.Type"/>.
        /// </summary>
        /// <param name="name">Key of the menu item to check.</param>
        /// <param name="type">Type of the menu item to check.</param>
        /// <returns><c>True</c> if the the menu item exists.</returns>
        public bool Contains(string name, string type) {
            return IndexOf(name, type) != -1;
        }

        /// <summary>
        /// Retrieves the index of a specific menu item.
        /// </summary>
        /// <param name="key">Key of the menu item to check.</param>
        /// <param name="type">Type of the menu item to check.</param>
        /// <returns>The zero-based index of value if found; otherwise, –1.</returns>
        public int IndexOf(string key, string type) {
            // The index is read on each pass through the loop, so this scans every item loaded in
            // the list.
            for (int i = 0; i < Count; i++) {
                FeatureContainerMenuItem item = this[i];
                if (string.Equals(item.Key, key, System.StringComparison.InvariantCultureIgnoreCase) &&
                    string.Equals(item.Type, type, System.StringComparison.InvariantCultureIgnoreCase)) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Removes a menu item with the given <see cref="FeatureContainerMenuItem.Key"/>
        /// and <see cref="FeatureContainerMenuItem.Type"/>.
        /// </summary>
        /// <param name="key">Key of the menu item to remove.</param>
        /// <param name="type">Type of the menu item to remove.</param>
        /// <returns><c>True</c> if <see cref="FeatureContainerMenuItem"/> was removed; otherwise, <c>false</c>.
        /// This method  also returns false if <see cref="FeatureContainerMenuItem"/> was not found in the original collection.</returns>
        /// <exception cref="UnsupportedMethodOperationException">Method is not supported for the list at current value of <see cref="MetaDataList{T}.WorkDisconnected"/>.</exception>
        public bool Remove(string key, string type) {
            int index = IndexOf(key, type);
            if (index == -1) {
                return false;
            }
            // Removing by position may be refused when the list works disconnected, as the
            // documented exception states.
            RemoveAt(index);
            return true;
        }

        /// <summary>
        /// This constructor only sets up the entry factory and the connection. A list built this
        /// way has no container, and its filter would throw.
        /// </summary>
        internal FeatureContainerMenuItemList(TBConnection connection) : base(() => new FeatureContainerMenuItem()) {
            this.connection = connection;
        }

        /// <inheritdoc />
        public TBConnection Connection { get { return connection; } }

        /// <inheritdoc />
        protected override Table Table {
            get {
                if (tableFeatureContainerMenuItem == null) {
                    // The table wrapper is built lazily once and reused.
                    tableFeatureContainerMenuItem = new DBTable(connection, TABLE_NAME);
                }
                return tableFeatureContainerMenuItem;
            }
        }


    }
}
