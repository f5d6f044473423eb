using Autodesk.Map.IM.Exception;

using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;

using System;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using System.Diagnostics;

namespace Autodesk.Map.IM.Data.Doc.FeatureContainers {

    /// <summary>
    /// List of feature container profiles.
    /// </summary>
    [DebuggerDisplay("Count = {Count}"), DebuggerTypeProxy(typeof(MetaTableListDebugView))]
    public class FeatureContainerProfileList : MetaDataList<FeatureContainerProfile> {

        /// <summary>
        /// The name of the database table that is represented by instances of this class
        /// </summary>
        public const string TABLE_NAME = "TB_FCONT_PROFILE";

        /// <summary>
        /// Guid.Empty means no user group filter, and it is the value that remains when one of the
        /// other constructors is used.
        /// </summary>
        private readonly Guid filterUserGroup = Guid.Empty;
        /// <summary>
        /// This is null unless the bool constructor set it. The filter that applies it is not part
        /// of this class.
        /// </summary>
        private bool? onlyDefault;

        private TBConnection connection;
        private DBTable tableFeatureContainerProfile;

        /// <summary>
        /// Creates a new feature container profile list with filtering for the given user group.
        /// </summary>
        /// <param name="connection"><see cref="TBConnection"/></param>
        /// <param name="userGroupID">User group id for filtering.</param>
        public FeatureContainerProfileList(TBConnection connection, Guid userGroupID)
            : this(connection) {
            filterUserGroup = userGroupID;
        }

        /// <summary>
        /// Creates a new feature container profile list. The <paramref name="onlyDefault"/> flag is only kept: no profile is marked
        /// as the default, so the list holds every profile.
        /// </summary>
        /// <param name="connection"><see cref="TBConnection"/></param>
        /// <param name="onlyDefault">Flag, to indicate if only default profile should be included.</param>
        public FeatureContainerProfileList(TBConnection connection, bool onlyDefault)
            : this(connection) {
            this.onlyDefault = onlyDefault;
        }

        /// <summary>
        /// Filter for the profile list.
        /// </summary>
        internal Guid FilterUserGroup { get { return filterUserGroup; } }

        /// <summary>
        /// Returns the feature container profile at the given index.
        /// </summary>
        /// <param name="index">Index of the 
        /// feature container profile to return.</param>
        public FeatureContainerProfile this[int index] { [DelegationMethod] get { return GetItemByIndex(index); } }

        /// <summary>
        /// Returns the feature container profile with the given name. If not found, <c>null</c> is returned.
        /// </summary>
        /// <param name="name">Name of the feature container profile to return.</param>
        public FeatureContainerProfile this[string name] {
            get {
                // Names are matched case-insensitively, and the first match is returned.
                foreach (FeatureContainerProfile profile in this) {
                    if (string.Equals(profile.Name, name, System.StringComparison.InvariantCultureIgnoreCase)) {
                        return profile;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Determines whether the list contains an FeatureContainerProfile with the given name.
        /// </summary>
        /// <param name="name">The name to locate in this list.</param>
        /// <returns>True if an object with the given name is contained in the collection; otherwise false.</returns>
        public bool Contains(string name) {
            return IndexOf(name) != -1;
        }

        /// <summary>
        /// Retrieves the index of a specific <see cref="FeatureContainerProfile"/> with the given name.
        /// </summary>
        /// <param name="name">Name of the feature container profile to check.</param>
        /// <returns>The zero-based index of value if its <see cref="FeatureContainerProfile.Name"/> exists in the list; otherwise, –1.</returns>
        public int IndexOf(string name) {
            // IndexOf uses the same case-insensitive comparison as the name indexer, so Contains,
            // Remove and Add agree on what counts as the same name.
            for (int i = 0; i < Count; i++) {
                FeatureContainerProfile profile = this[i];
                if (string.Equals(profile.Name, name, System.StringComparison.InvariantCultureIgnoreCase)) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Removes a <see cref="FeatureContainerProfile"/> with the given name.
        /// </summary>
        /// <param name="name">Name of the profile to remove.</param>
        /// <returns><c>True</c> if <see cref="FeatureContainerProfile"/> was removed; otherwise, <c>false</c>.
        /// This method  also returns false if <see cref="FeatureContainerProfile"/> was not found in the original collection.</returns>
        /// <exception cref="Autodesk.Map.IM.Exception.UnsupportedMethodOperationException">Method is not supported for the list at current value of <see cref="MetaDataList{T}.WorkDisconnected"/>.</exception>
        public bool Remove(string name) {
            int index = IndexOf(name);
            if (index == -1) {
                return false;
            }
            RemoveAt(index);
            return true;
        }

        /// <inheritdoc />
        /// <exception cref="ProfileNameAlreadyUsedException">A profile with the same name already exists in the database.</exception>
        public override void Add(FeatureContainerProfile item) {
            // Profile names must be unique without regard to case. Adding "Main" when "MAIN"
            // already exists throws before anything is added. Only the entries loaded in this list
            // are checked.
            if (Contains(item.Name)) {
                throw new ProfileNameAlreadyUsedException(item);
            }
            base.Add(item);
        }

        /// <summary>
        /// The entry factory builds empty profiles for loading. Here both filters keep their
        /// defaults.
        /// </summary>
        internal FeatureContainerProfileList(TBConnection connection)
            : base(() => new FeatureContainerProfile()) {
            this.connection = connection;
        }

        /// <inheritdoc />
        public TBConnection Connection { get { return connection; } }

        /// <inheritdoc />
        protected override Table Table {
            get {
                // The table wrapper is created on first use and cached.
                if (tableFeatureContainerProfile == null) {
                    tableFeatureContainerProfile = new DBTable(connection, TABLE_NAME);
                }
                return tableFeatureContainerProfile;
            }
        }

    }
}
