using System.Diagnostics;

using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Doc.FeatureContainers {
    /// <summary>
    /// List of features conatiners.
    /// </summary>
    [DebuggerDisplay("Count = {Count}"), DebuggerTypeProxy(typeof(MetaTableListDebugView))]
    public class FeatureContainerList : MetaDataList<FeatureContainer> {

        /// <summary>
        /// The name of the database table that is represented by instances of this class
        /// </summary>
        public const string TABLE_NAME = "TB_FCONT";

        /// <summary>
        /// Each list keeps its own connection, and the Table wrapper is built from it.
        /// </summary>
        private TBConnection connection;
        private DBTable tableFeatureContainer;

        /// <summary>
        /// Returns feature container by given name.
        /// </summary>
        /// <param name="name">Name of feature container.</param>
        public FeatureContainer this[string name] {
            get {
                FeatureContainer item;
                // The lookup uses the NAME index and returns null when no container has that name,
                // so Contains and Remove can rely on a null check.
                if (TryGetWithIndex("NAME", name, out item)) {
                    return item;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns feature container by given index.
        /// </summary>
        /// <param name="index">Index of feature container.</param>
        public FeatureContainer this[int index] { [DelegationMethod] get { return GetItemByIndex(index); } }

        /// <summary>
        /// Returns feature container by given id.
        /// </summary>
        /// <param name="id">ID of feature container.</param>
        public FeatureContainer this[long id] {
            get {
                FeatureContainer item;
                // The long overload looks up the ID index. A call with an int argument binds to
                // this[int] instead and is treated as a position in the list.
                if (TryGetWithIndex("ID", id, out item)) {
                    return item;
                }
                return null;
            }
        }

        /// <summary>
        /// Checks if a feature container exists in the list for the given name.
        /// </summary>
        /// <param name="name">Name of feature container.</param>
        /// <returns><c>True</c> if exists.</returns>
        public bool Contains(string name) {
            return this[name] != null;
        }

        /// <summary>
        /// Removes a feature container with the given name from the list.
        /// </summary>
        /// <param name="name">Name of feature container.</param>
        /// <returns><c>True</c> if removed; otherwise <c>false</c>.</returns>
        public bool Remove(string name) {
            FeatureContainer item = this[name];
            if (item == null) {
                return false;
            }
            // This calls the item overload of Remove from the base list, so the name is resolved
            // to an entry before anything is deleted.
            return Remove(item);
        }


        internal FeatureContainerList(TBConnection connection) : base(() => new FeatureContainer()) {
            this.connection = connection;
        }

        /// <inheritdoc />
        public TBConnection Connection { get { return connection; } }

        /// <inheritdoc />
        protected override Table Table {
            get {
                // The DBTable is created lazily and then kept for the life of the list.
                if (tableFeatureContainer == null) {
                    tableFeatureContainer = new DBTable(connection, TABLE_NAME);
                }
                return tableFeatureContainer;
            }
        }

    }
}
