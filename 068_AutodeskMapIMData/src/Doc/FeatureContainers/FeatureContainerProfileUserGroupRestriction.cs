using System;
using System.Data;
using System.Diagnostics;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.Doc.FeatureContainers
{    
    /// <summary>
    /// This class is a helper class which represents a db meta data entry 
    /// in the table <see cref="FeatureContainerProfileUserGroupRestrictionList.TABLE_NAME"/>
    /// This class is normally not used externally but can be used to understand
    /// the structure of the underlying database meta data table.
    /// </summary>
    [DebuggerDisplay("ID = {ID}, FeatureContainerProfileID = {FeatureContainerProfileID}, UserGroupID = {UserGroupID}")]
    [Data.MetaData.Field(FeatureContainerProfileUserGroupRestriction.ATTR_FCONT_PROFILE_ID, typeof(Int64))]
    [Data.MetaData.Field(FeatureContainerProfileUserGroupRestriction.ATTR_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Data.MetaData.Field(FeatureContainerProfileUserGroupRestriction.ATTR_USERGROUP_ID, typeof(Guid), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    public class FeatureContainerProfileUserGroupRestriction : Data.MetaData.MetaDataEntry
    {
        /// <summary>
        /// This attribute contains the foreign key to the referenced FeatureContainerCollection which is secured with this
        /// row in the table.
        /// </summary>
        public const string ATTR_FCONT_PROFILE_ID = "FCONT_PROFILE_ID";

        /// <summary>
        /// This attribute contains the technical ID of the row in the table as defined in the database
        /// and is therefore by definition always <c>Int64</c>.
        /// </summary>
        public const string ATTR_ID = "ID";

        /// <summary>
        /// This attribute defines which user group is restriced from accessing all or parts
        /// of the referenced FeatureContainerCollection.
        /// </summary>
        public const string ATTR_USERGROUP_ID = "USERGROUP_ID";


        /// <summary>
        /// Constructs an empty instance of 
        /// <see cref="FeatureContainerProfileUserGroupRestriction"/>.
        /// </summary>
        /// <param name="userGroupID">The ID of the user group to which the restriction applies.</param>
        public FeatureContainerProfileUserGroupRestriction(Guid userGroupID)
        {
            // The user group is read-only on the entry, so it is fixed here at construction; the
            // UserGroupID setter writes through the indexer instead.
            SetReadOnlyValue(ATTR_USERGROUP_ID, userGroupID);
        }

        /// <summary>
        /// Called internally when an insert process is initialized.
        /// </summary>
        protected internal override void OnInserting()
        {
            // Only an entry that belongs to a restriction list learns its profile; an entry
            // inserted through any other collection keeps whatever profile ID it already has.
            if (Collection is FeatureContainerProfileUserGroupRestrictionList col)
            {
                // The foreign key is taken at insert time rather than at construction, so the
                // profile's ID must already be assigned when the insert starts.
                SetReadOnlyValue(ATTR_FCONT_PROFILE_ID, col.FeatureContainerProfile.ID);
            }
        }


        /// <summary>
        /// Constructs an empty instance of 
        /// <see cref="FeatureContainerProfileUserGroupRestriction"/>.
        /// </summary>
        public FeatureContainerProfileUserGroupRestriction()
        {
        }

        /// <summary>
        /// This attribute contains the foreign key to the referenced FeatureContainerCollection which is secured with this
        /// row in the table.
        /// </summary>
        [DataValidation.AttributeValidationRule("TB_FCONT_PROFILE_UG_RESTR", ATTR_FCONT_PROFILE_ID)]
        public long FeatureContainerProfileID
        {
            // -1 stands for "no profile set", since the column value may be missing before the
            // entry is inserted.
            get { return GetValueType<Int64>(ATTR_FCONT_PROFILE_ID, -1); }
            set { this[ATTR_FCONT_PROFILE_ID] = value; }
        }


        /// <summary>
        /// This attribute contains the technical ID of the row in the table as defined in the database
        /// and is therefore by definition always <c>Int64</c>.
        /// </summary>
        public Int64? ID
        {
            // Stays null until the database has assigned the row ID.
            get { return GetNullable<Int64>(ATTR_ID); }
        }


        /// <summary>
        /// This attribute defines which user group is restriced from accessing all or parts
        /// of the referenced FeatureContainerCollection.
        /// </summary>
        [DataValidation.AttributeValidationRule("TB_FCONT_PROFILE_UG_RESTR", ATTR_USERGROUP_ID)]
        public Guid UserGroupID
        {
            // An unset group reads as Guid.Empty, which mirrors the setter storing Guid.Empty as
            // null.
            get { return GetValueType<Guid>(ATTR_USERGROUP_ID, Guid.Empty); }
            set
            {
                // Guid.Empty is never stored; it is written as null, so an empty group and a
                // missing group look the same in the table.
                if (!value.Equals(Guid.Empty))
                {
                    this[ATTR_USERGROUP_ID] = value;
                }
                else
                {
                    this[ATTR_USERGROUP_ID] = null;
                }
            }
        }
    }
}
