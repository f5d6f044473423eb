using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Doc.FeatureContainers
{
    /// <summary>
    /// Represents an association between it's <see cref="FeatureContainer"/> and <see cref="FeatureContainerProfile"/>. If
    /// such a restriction entry persists the <see cref="FeatureContainer"/> is restricted from the <see cref="FeatureContainerProfile"/>, that
    /// means it plays no role to the user whether or not the <see cref="FeatureContainerProfile"/> is allowed for it's user groups.
    /// </summary>
    /// <remarks>use <see cref="FeatureContainerList.Restrictions"/> property to get all.</remarks>
    [DebuggerDisplay("ID = {ID}, FeatureContainerID = {FeatureContainerID}, FeatureContainerProfileID = {FeatureContainerProfileID}")]
    [Field(ATTR_FCONT_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_FCONT_PROFILE_ID, typeof(Int64), IsReadOnly = true)]
    [Field(ATTR_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    public class FeatureContainerFeatureContainerProfileRestriction : MetaDataEntry
    {
        #region Attribute constants
        /// <summary>Datenbankattribut <b>FCONT_ID</b> der Tabelle <b>TB_FCONT_FC_PROFILE_RESTR</b></summary>
        public const string ATTR_FCONT_ID = "FCONT_ID";
        /// <summary>Datenbankattribut <b>FCONT_PROFILE_ID</b> der Tabelle <b>TB_FCONT_FC_PROFILE_RESTR</b></summary>
        public const string ATTR_FCONT_PROFILE_ID = "FCONT_PROFILE_ID";
        /// <summary>Datenbankattribut <b>ID</b> der Tabelle <b>TB_FCONT_FC_PROFILE_RESTR</b></summary>
        public const string ATTR_ID = "ID";
        #endregion

        #region Constructors and Initializers
        /// <summary>
        /// Only the container is set here; the profile ID is filled in when the entry is inserted
        /// into a profile's list.
        /// </summary>
        public FeatureContainerFeatureContainerProfileRestriction( Int64 featureContainerID )
        {
            SetReadOnlyValue(ATTR_FCONT_ID, featureContainerID);
        }

        public FeatureContainerFeatureContainerProfileRestriction()
        {
        }
        #endregion

        /// <summary>
        /// Copies the owning list's profile ID into the read-only column just before insert; an
        /// entry outside such a list keeps no profile ID.
        /// </summary>
        protected internal override void OnInserting()
        {
            FeatureContainerFeatureContainerProfileRestrictionList list = (FeatureContainerFeatureContainerProfileRestrictionList)Collection;
            if (list != null)
            {
                SetReadOnlyValue(ATTR_FCONT_PROFILE_ID, list.FeatureContainerProfile.ID);
            }
        }

        #region Properties
        [AttributeValidationRule("TB_FCONT_FC_PROFILE_RESTR", "FCONT_ID")]
        public Int64 FeatureContainerID
        {
            get
            {
                // Returns -1 while the column is unset.
                return GetValueType<Int64>(ATTR_FCONT_ID, -1);
            }
            set
            {
                this[ATTR_FCONT_ID] = value;
            }
        }

        [AttributeValidationRule("TB_FCONT_FC_PROFILE_RESTR", "FCONT_PROFILE_ID")]
        public Int64 FeatureContainerProfileID
        {
            get
            {
                // Stays -1 until the entry has been inserted through a profile's restriction list.
                return GetValueType<Int64>(ATTR_FCONT_PROFILE_ID, -1);
            }
            set
            {
                this[ATTR_FCONT_PROFILE_ID] = value;
            }
        }

        public Int64? ID
        {
            // RO
            get
            {
                return GetNullable<Int64>(ATTR_ID);
            }
        }
        #endregion
    }
}
