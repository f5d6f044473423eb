using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL;
using Table = Autodesk.Map.IM.Data.Table;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Doc.FeatureContainers
{
    /// <summary>
    /// This class represents the FeatureContainerProfileUserGroupRestrictions for a given
    /// <see cref="FeatureContainerProfile"/> as <c>MetaDataList&gt;FeatureContainerProfileUserGroupRestriction></c>.
    /// </summary>
    [DebuggerDisplay("Count = {Count}"), DebuggerTypeProxy(typeof(MetaTableListDebugView))]
    [DebuggerDisplay("Count = {Count}"), DebuggerTypeProxy(typeof(MetaTableListDebugView))]
    public class FeatureContainerProfileUserGroupRestrictionList :
        MetaDataList<FeatureContainerProfileUserGroupRestriction>
    {
        /// <summary>
        /// This constant contains the name of this table.
        /// </summary>
        public const string TABLE_NAME = "TB_FCONT_PROFILE_UG_RESTR";

        /// <summary>
        /// Fixed for the life of the list; GetFilterCondition and OnInserting of the entries both
        /// read it.
        /// </summary>
        private readonly FeatureContainerProfile featureContainerProfile;
        private TBConnection connection;
        private DBTable tableFeatureContainerProfileUserGroupRestriction;


        /// <summary>
        /// Constructs an empty instance of 
        /// <see cref="FeatureContainerProfileUserGroupRestrictionList"/>.
        /// </summary>
        /// <param name="connection">The <see cref="TBConnection"/> to be used to access this table.</param>
        /// <param name="profile">The referenced FeatureContainerProfile.</param>
        public FeatureContainerProfileUserGroupRestrictionList(TBConnection connection, FeatureContainerProfile profile)
            : this(connection)
        {
            // The internal constructor leaves this field null, so such a list must not be filtered
            // or inserted into through the profile.
            featureContainerProfile = profile;
        }

        /// <summary>
        /// Gets the belonging <see cref="FeatureContainerProfile"/>.
        /// </summary>
        public FeatureContainerProfile FeatureContainerProfile => featureContainerProfile;


        /// <summary>
        /// Gets the <see cref="FeatureContainerProfileUserGroupRestriction"/> which has the given user group IDs.
        /// </summary>
        /// <param name="userGroupID">A user group to match.</param>
        /// <returns>The <see cref="FeatureContainerProfileUserGroupRestriction"/> which has the given user group ID or <c>null</c> if not found.</returns>
        public FeatureContainerProfileUserGroupRestriction this[Guid userGroupID]
        {
            get
            {
                // Looks up through the unique index on the user group column, so at most one
                // restriction per group can match.
                if (TryGetWithIndex(FeatureContainerProfileUserGroupRestriction.ATTR_USERGROUP_ID, userGroupID, out FeatureContainerProfileUserGroupRestriction restriction))
                {
                    return restriction;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the element at the given <paramref name="index"/>.
        /// </summary>
        /// <param name="index">Index of the element to return.</param>
        /// <returns>The element at the given <paramref name="index"/>.</returns>
        public FeatureContainerProfileUserGroupRestriction this[int index]
        {
            // Plain positional access; the order is whatever the base list holds.
            [DelegationMethod]
            get => GetItemByIndex(index);
        }


        /// <inheritdoc cref="MetaDataList{T}.GetFilterCondition"/>
        protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
        {
            QField fieldID = new QField(table, FeatureContainerProfileUserGroupRestriction.ATTR_FCONT_PROFILE_ID);
            // An unsaved profile has no ID yet, so the list matches rows with no profile instead
            // of comparing against a missing value.
            if (!FeatureContainerProfile.ID.HasValue)
            {
                return fieldID.IsNull;
            }

            return fieldID == FeatureContainerProfile.ID.Value;
        }


        /// <summary>
        /// Checks if the given user group has a restriction defined.
        /// </summary>
        /// <param name="userGroupID">The user group to check.</param>
        /// <returns><c>true</c> if the group has a restriction defined, <c>false</c> otherwise.</returns>
        public bool ContainsRestriction(Guid userGroupID)
        {
            // Uses the same index lookup as the indexer, so a null result means no restriction.
            return this[userGroupID] != null;
        }


        /// <summary>
        /// Add a restriction for the given user group if it doesn't have a restriction already.
        /// </summary>
        /// <param name="userGroupID">The ID of the user group to be added.</param>
        /// <returns><c>true</c> if the group did not have a restriction before and was added, <c>false</c> otherwise.</returns>
        public bool AddRestriction(Guid userGroupID)
        {
            // Keeps at most one restriction per group, in line with the unique index; a second add
            // for the same group is a no-op returning false.
            if (this[userGroupID] == null)
            {
                Add(new FeatureContainerProfileUserGroupRestriction(userGroupID));
                return true;
            }

            return false;
        }


        /// <summary>
        /// Removes the restriction for the given user group (if it has a restriction yet).
        /// </summary>
        /// <param name="userGroupID">The ID of the user group whoses restriction should be deleted.</param>
        /// <returns><c>true</c> if the group had a restriction before and was removed, <c>false</c> otherwise.</returns>
        public bool RemoveRestriction(Guid userGroupID)
        {
            // An unknown group is a no-op that returns false rather than an error.
            FeatureContainerProfileUserGroupRestriction restriction = this[userGroupID];
            if (restriction != null)
            {
                Remove(restriction);
                return true;
            }

            return false;
        }
        

        /// <summary>
        /// The factory passed to the base creates blank entries for rows loaded from the table;
        /// these get their group from the row, not from the constructor.
        /// </summary>
        internal FeatureContainerProfileUserGroupRestrictionList(TBConnection connection) : base(() => new FeatureContainerProfileUserGroupRestriction())
        {
            this.connection = connection;
        }

        /// <summary>
        /// The TBConnection
        /// </summary>
        public TBConnection Connection => connection;

        /// <inheritdoc cref="MetaDataList{T}.Table"/>
        protected override Autodesk.Map.IM.Data.Table Table
        {
            get
            {
                // The table handle is created on first use and reused after that.
                if (tableFeatureContainerProfileUserGroupRestriction == null)
                {
                    tableFeatureContainerProfileUserGroupRestriction = new DBTable(connection, TABLE_NAME);
                }
                return tableFeatureContainerProfileUserGroupRestriction;
            }
        }
    }
}
