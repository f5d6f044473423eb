using System;
using System.Diagnostics;

using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Doc.FeatureContainers {

    /// <summary>
    /// A UserGroup restriction for a feature container menu item. 
    /// </summary>
    [DebuggerDisplay("ID = {ID}, FCONT_MENU_ITEM_ID = {FeatureContainerMenuItemID}, USERGROUP_ID = {UserGroupID}")]
    [Field(ATTR_FCONT_MENU_ITEM_ID, typeof(Int64), HasIndex = true, IndexIsUnique = false, IsReadOnly = true)]
    [Field(ATTR_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_USERGROUP_ID, typeof(Guid), HasIndex = true, IndexIsUnique = false, IsReadOnly = true)]
    public class FeatureContainerMenuItemUserGroupRestriction : MetaDataEntry {

        /// <summary>
        /// The attribute name of the column which contains the link to <see cref="FeatureContainerMenuItem" />
        /// </summary>
        public const string ATTR_FCONT_MENU_ITEM_ID = "FCONT_MENU_ITEM_ID";

        /// <summary>
        /// The attribute name of the column which contains the ID value.
        /// </summary>
        public const string ATTR_ID = "ID";


        /// <summary>
        /// The attribute name of the column which contains the user group which has the permission 
        /// to use the related <see cref="FeatureContainerMenuItem"/>
        /// </summary>
        public const string ATTR_USERGROUP_ID = "USERGROUP_ID";


        /// <summary>
        /// Creates a new User Group which has the permission to use the specified <see cref="FeatureContainerMenuItem"/>
        /// </summary>
        /// <param name="menuItem">The <see cref="FeatureContainerMenuItem"/> the obj depends on</param>
        /// <param name="userGroupID">The user group which has the permission to use the specified <see cref="FeatureContainerMenuItem"/></param>
        public FeatureContainerMenuItemUserGroupRestriction(FeatureContainerMenuItem menuItem, Guid userGroupID)
            : this(menuItem.ID.Value, userGroupID) {
        }

        /// <summary>
        /// Creates a new User Group which has the permission to use the specified <see cref="FeatureContainerMenuItem" /> id
        /// </summary>
        /// <param name="menuItemID">The id of the <see cref="FeatureContainerMenuItem" /> the obj depends on</param>
        /// <param name="userGroupID">The user group which has the permission to use the specified <see cref="FeatureContainerMenuItem" /></param>
        public FeatureContainerMenuItemUserGroupRestriction(long menuItemID, Guid userGroupID) {
            // Both links are stored as read-only fields, so a restriction cannot be moved to
            // another item or group after it is built.
            SetReadOnlyValue(ATTR_FCONT_MENU_ITEM_ID, menuItemID);
            SetReadOnlyValue(ATTR_USERGROUP_ID, userGroupID);
        }

        /// <summary>
        /// Constructor for BusinessObject use only
        /// </summary>
        public FeatureContainerMenuItemUserGroupRestriction() { }

        /// <summary>
        /// Gets the reference to a <see cref="FeatureContainerMenuItem"/> the instance depends on.
        /// </summary>
        [AttributeValidationRule(FeatureContainerMenuItemUserGroupRestrictionList.TABLE_NAME, ATTR_FCONT_MENU_ITEM_ID)]
        public long FeatureContainerMenuItemID { get { return GetValueType(ATTR_FCONT_MENU_ITEM_ID, -1L); } set { this[ATTR_FCONT_MENU_ITEM_ID] = value; } }

        /// <summary>
        /// Gets the ID of this times MenutItemUserGroup.
        /// </summary>
        public long? ID { get { return GetNullable<long>(ATTR_ID); } }

        /// <summary>
        /// Gets or sets the user group which has the permission to use the related <see cref="FeatureContainerMenuItem"/>
        /// </summary>
        [AttributeValidationRule(FeatureContainerMenuItemUserGroupRestrictionList.TABLE_NAME, ATTR_USERGROUP_ID)]
        public Guid UserGroupID { get { return GetValueType(ATTR_USERGROUP_ID, Guid.Empty); } set { if (!value.Equals(Guid.Empty)) { this[ATTR_USERGROUP_ID] = value; } else { this[ATTR_USERGROUP_ID] = null; } } }

    }
}
