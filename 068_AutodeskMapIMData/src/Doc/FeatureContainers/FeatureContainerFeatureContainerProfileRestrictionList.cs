using System.Diagnostics;

using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Doc.FeatureContainers {
    /// <summary>
    /// This list con tains all Feature container profile's feature container list restrictions.
    /// </summary>
    [DebuggerDisplay("Count = {Count}"), DebuggerTypeProxy(typeof(MetaTableListDebugView))]
    public class FeatureContainerFeatureContainerProfileRestrictionList : MetaDataList<FeatureContainerFeatureContainerProfileRestriction> {
        /// <summary>
        /// Set only by the public constructor. Lists built through the internal constructor leave
        /// it null, and then GetFilterCondition applies no profile filter.
        /// </summary>
        private readonly FeatureContainerProfile featureContainerProfile;

        /// <summary>
        /// The name of the database table that is represented by instances of this class
        /// </summary>
        public const string TABLE_NAME = "TB_FCONT_FC_PROFILE_RESTR";

        private TBConnection connection;
        private DBTable tableFeatureContainerFeatureContainerProfileRestriction;

        /// <summary>
        /// Constructor of sub list, which only contains the restrictions for a given profile.
        /// </summary>
        /// <param name="connection"><see cref="TBConnection"/></param>
        /// <param name="profile">Profile filter or the list.</param>
        public FeatureContainerFeatureContainerProfileRestrictionList(TBConnection connection, FeatureContainerProfile profile) : this(connection) {
            // The base constructor runs first and stores the connection, so this list differs from
            // the internal one only by this filter.
            featureContainerProfile = profile;
        }

        /// <summary>
        /// Filter profile.
        /// </summary>
        public FeatureContainerProfile FeatureContainerProfile { get { return featureContainerProfile; } }

        /// <summary>
        /// Returns profile restriction by given index.
        /// </summary>
        /// <param name="index">Index of profile restriction.</param>
        public FeatureContainerFeatureContainerProfileRestriction this[int index] { [DelegationMethod] get { return GetItemByIndex(index); } }

        /// <summary>
        /// Poulates the datasource of this MetaDataList. This method is overridden, because we only want the restrictions of one profile.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="joinTables">The join tables.</param>
        /// <returns></returns>
        protected override Condition GetFilterCondition(QTable table, QTable[] joinTables) {
            // Rows are matched on their profile column, so each list instance sees only the
            // restrictions of one profile.
            if (FeatureContainerProfile == null) {
                return base.GetFilterCondition(table, joinTables);
            }
            QField field = new QField(table, "FCONT_PROFILE_ID");
            // A profile with no ID has no rows of its own yet, so the filter matches rows whose
            // profile column is null instead of comparing with a missing value.
            if (!FeatureContainerProfile.ID.HasValue) {
                return field.IsNull;
            }
            return field == FeatureContainerProfile.ID;
        }

        /// <summary>
        /// Returns the restriction for the give feature container.
        /// </summary>
        /// <param name="featureContainerID">Feature container ID</param>
        /// <returns>Restriction or <c>null</c> if not found.</returns>
        public FeatureContainerFeatureContainerProfileRestriction GetFeatureContainerRestriction(long featureContainerID) {
            FeatureContainerFeatureContainerProfileRestriction restriction;
            // This looks up the FCONT_ID index. Within one profile's filtered list a container ID
            // is expected to occur at most once, which is what AddRestriction keeps.
            if (TryGetWithIndex("FCONT_ID", featureContainerID, out restriction)) {
                return restriction;
            }
            return null;
        }

        /// <summary>
        /// Checks if a restriction exists for the given feature container.
        /// </summary>
        /// <param name="featureContainerID">Feature container ID</param>
        /// <returns><c>True</c> if a restriction exist; otherwise <c>false</c>.</returns>
        public bool ContainsRestriction(long featureContainerID) {
            return GetFeatureContainerRestriction(featureContainerID) != null;
        }

        /// <summary>
        /// Adds a restriction for the given feature container.
        /// </summary>
        /// <param name="featureContainerID">Feature container ID</param>
        /// <returns><c>True</c> if the restriction is added; otherwise <c>false</c>.</returns>
        public bool AddRestriction(long featureContainerID) {
            // The existence check keeps a container from being restricted twice by the same
            // profile. Asking for a duplicate returns false and leaves the list unchanged.
            if (!ContainsRestriction(featureContainerID)) {
                Add(new FeatureContainerFeatureContainerProfileRestriction(featureContainerID));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the restriction for the given feature container.
        /// </summary>
        /// <param name="featureContainerID">Feature container ID</param>
        /// <returns><c>True</c> if the restriction is removed; otherwise <c>false</c>.</returns>
        public bool RemoveRestriction(long featureContainerID) {
            // Removing a container that has no restriction returns false rather than throwing.
            FeatureContainerFeatureContainerProfileRestriction restriction = GetFeatureContainerRestriction(featureContainerID);
            if (restriction == null) {
                return false;
            }
            Remove(restriction);
            return true;
        }

        /// <summary>
        /// The entry factory lets the base list create empty rows when it loads. Only the
        /// connection is kept here, and no profile filter is set.
        /// </summary>
        internal FeatureContainerFeatureContainerProfileRestrictionList(TBConnection connection) : base(() => new FeatureContainerFeatureContainerProfileRestriction()) {
            this.connection = connection;
        }

        /// <inheritdoc />
        public TBConnection Connection { get { return connection; } }

        /// <inheritdoc />
        protected override Table Table {
            get {
                // The table wrapper is created the first time it is needed and then reused for
                // every later access.
                if (tableFeatureContainerFeatureContainerProfileRestriction == null) {
                    tableFeatureContainerFeatureContainerProfileRestriction = new DBTable(connection, TABLE_NAME);
                }
                return tableFeatureContainerFeatureContainerProfileRestriction;
            }
        }
    }
}
