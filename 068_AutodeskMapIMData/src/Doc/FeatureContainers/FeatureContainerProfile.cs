/*
 * Holds one feature container profile row and hands out two restriction lists tied to it, one for
 * containers and one for user groups. Both lists are created on first access from the connection
 * of the FeatureContainerProfileList that owns the profile. The profile must therefore sit in such
 * a list before either list is read.
 */
using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Doc.FeatureContainers
{
    /// <summary>
    /// A named profile that restricts feature containers, and the user groups it applies to.
    /// </summary>
    [DebuggerDisplay("ID = {ID}, Name = {Name}")]
    [Field(FeatureContainerProfile.ATTR_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(FeatureContainerProfile.ATTR_NAME, typeof(String))]
    public class FeatureContainerProfile : MetaDataEntry
    {
        public const string ATTR_ID = "ID";

        public const string ATTR_NAME = "NAME";

        /// <summary>
        /// Each list is created on first access and then kept, so later reads return the same list
        /// even if the profile's owning collection changes.
        /// </summary>
        private FeatureContainerFeatureContainerProfileRestrictionList containerRestrictions;
        private FeatureContainerProfileUserGroupRestrictionList profileRestrictions;

        public FeatureContainerProfile()
        {
        }

        /// <summary>Null until the database has assigned the row ID.</summary>
        public Int64? ID
        {
            get { return GetNullable<Int64>(ATTR_ID); }
        }

        [AttributeValidationRule(FeatureContainerProfileList.TABLE_NAME, ATTR_NAME)]
        public String Name
        {
            get { return GetObject<String>(ATTR_NAME); }
            set { this[ATTR_NAME] = value; }
        }

        /// <summary>The feature containers this profile restricts.</summary>
        public FeatureContainerFeatureContainerProfileRestrictionList ContainerRestrictions
        {
            get
            {
                // Reading Connection here throws InvalidOperationException when the profile is not
                // in a FeatureContainerProfileList.
                if (containerRestrictions == null)
                    containerRestrictions = new FeatureContainerFeatureContainerProfileRestrictionList(Connection, this);
                return containerRestrictions;
            }
        }

        /// <summary>The user groups this profile applies to.</summary>
        public FeatureContainerProfileUserGroupRestrictionList ProfileRestrictions
        {
            get
            {
                if (profileRestrictions == null)
                    profileRestrictions = new FeatureContainerProfileUserGroupRestrictionList(Connection, this);
                return profileRestrictions;
            }
        }

        private TBConnection Connection
        {
            get
            {
                // The profile keeps no connection of its own; Collection is its only route to one,
                // and a collection of any other type counts as no list.
                var list = Collection as FeatureContainerProfileList;
                if (list == null)
                    throw new InvalidOperationException("The profile belongs to no profile list.");
                return list.Connection;
            }
        }
    }
}
