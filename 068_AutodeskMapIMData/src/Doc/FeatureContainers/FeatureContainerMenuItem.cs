using JetBrains.Annotations;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Data.DataValidation;

using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Doc.FeatureContainers {

    /// <summary>
    /// A container for menu items and feature container.
    /// </summary>
    [DebuggerDisplay("ID = {ID}, Key = {Key}, Caption = {Caption}, FeatureContainerID = {FeatureContainerID}")]
    [Field(ATTR_CAPTION, typeof(string))]
    [Field(ATTR_FCONT_ID, typeof(Int64), IsReadOnly = true)]
    [Field(ATTR_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_IMAGE, typeof(string))]
    [Field(ATTR_KEY, typeof(string), IsReadOnly = true)]
    [Field(ATTR_TOOLTIP, typeof(string))]
    [Field(ATTR_TYPE, typeof(string), IsReadOnly = true)]
    public class FeatureContainerMenuItem : MetaDataEntry, IComparable, IComparable<FeatureContainerMenuItem> {

        /// <summary>
        /// The attribute name of the caption of the menu item.
        /// </summary>
        public const string ATTR_CAPTION = "CAPTION";

        /// <summary>
        /// The attribute name of the feature container Id, which is bound to.
        /// </summary>
        public const string ATTR_FCONT_ID = "FCONT_ID";

        /// <summary>
        /// The identifier attribute name.
        /// </summary>
        public const string ATTR_ID = "ID";
        /// <summary>
        /// The attribute name of the image of the menu item.
        /// </summary>
        public const string ATTR_IMAGE = "IMAGE";

        /// <summary>
        /// The attribute name of the key of the menu item.
        /// </summary>
        public const string ATTR_KEY = "KEY";

        /// <summary>
        /// The attribute name of the tooltip of the menu item.
        /// </summary>
        public const string ATTR_TOOLTIP = "TOOLTIP";

        /// <summary>
        /// The attribute name of the type of the menu item.
        /// </summary>
        public const string ATTR_TYPE = "TYPE";


        /// <summary>
        /// Filled on first use by MenutItemRestrictions and cached afterwards. It stays null while
        /// the item is not in a FeatureContainerMenuItemList.
        /// </summary>
        private FeatureContainerMenuItemUserGroupRestrictionList menutItemRestrictions;

     
        /// <summary>
        /// Creates a menu item with the given parameters.
        /// </summary>
        public FeatureContainerMenuItem(string key, string caption, string type) {
            // Key and type are read-only fields, so they are set through SetReadOnlyValue.
            // Assigning them through the property setters would go through the normal write path
            // instead.
            SetReadOnlyValue(ATTR_KEY, key);
            SetReadOnlyValue(ATTR_TYPE, type);
            Caption = caption;
        }


        /// <summary>
        /// The restriction list belongs to the owning container, not to the item. It is resolved
        /// through the connection's container list using FeatureContainerID, which falls back to -1
        /// when it is unset.
        /// </summary>
        internal FeatureContainerMenuItemUserGroupRestrictionList MenutItemRestrictions {
            get {
                if (menutItemRestrictions == null) {
                    // Collection is the list that holds this entry. While the item belongs to no
                    // list the property returns null.
                    FeatureContainerMenuItemList list = (FeatureContainerMenuItemList)Collection;
                    if (list != null) {
                        menutItemRestrictions = list.Connection.FeatureContainerBase.Containers[FeatureContainerID].MenuItemRestrictions;
                    }
                }
                return menutItemRestrictions;
            }
        }

        /// <summary>
        /// Before the row is inserted, the owning list's container ID is copied into the read-only
        /// FCONT_ID field. This needs that container to have an ID already, since Value throws when
        /// it has none.
        /// </summary>
        protected internal override void OnInserting() {
            FeatureContainerMenuItemList list = (FeatureContainerMenuItemList)Collection;
            if (list != null) {
                SetReadOnlyValue(ATTR_FCONT_ID, list.FeatureContainer.ID.Value);
            }
        }

        /// <summary>
        /// When a menu item is deleted, its user group restrictions are removed too, so no
        /// restriction rows point to a missing item. This needs the item's ID and a reachable
        /// restriction list.
        /// </summary>
        protected internal override void OnDeleted() {
            ICollection<FeatureContainerMenuItemUserGroupRestriction> items = MenutItemRestrictions[this];
            foreach (FeatureContainerMenuItemUserGroupRestriction restriction in items) {
                MenutItemRestrictions.Remove(restriction);
            }
        }

        /// <summary>
        /// Adds a new user group restrition.
        /// </summary>
        /// <param name="userGroupID">UserGroup id</param>
        /// <returns><c>True</c> if restriction is added; otherwise <c>false</c>.</returns>
        public bool AddRestriction(Guid userGroupID) {
            // Returns false if this user group already has a restriction for the item.
            return MenutItemRestrictions.Add(this, userGroupID);
        }

        /// <summary>
        /// Removes a user group restriction.
        /// </summary>
        /// <param name="userGroupID">UserGroup id.</param>
        /// <returns><c>True</c> if the restriction is removed; otherwise <c>false</c>.</returns>
        public bool RemoveRestriction(Guid userGroupID) {
            return MenutItemRestrictions.Remove(this, userGroupID);
        }

        /// <summary>
        /// Checks if a restriction for the given user group exists.
        /// </summary>
        /// <param name="userGroupID">UserGroup id.</param>
        /// <returns><c>true</c> if the restriction exists; otherwise <c>false</c>.</returns>
        public bool ContainsRestriction(Guid userGroupID) {
            return MenutItemRestrictions[this, userGroupID] != null;
        }

        /// <inheritdoc />
        public int CompareTo(FeatureContainerMenuItem other) {
            // A null comparand sorts after this item.
            if (other == null) {
                return -1;
            }
            // Menu items are ordered by caption, ignoring case in the invariant culture. For
            // example, "edit" and "Edit" compare as equal.
            return string.Compare(Caption, other.Caption, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <inheritdoc />
        public int CompareTo(object obj) {
            return CompareTo(obj as FeatureContainerMenuItem);
        }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public FeatureContainerMenuItem() { }

        /// <summary>
        /// Gets or sets the <see cref="Caption"/>
        /// </summary>
        [AttributeValidationRule(FeatureContainerMenuItemList.TABLE_NAME, ATTR_CAPTION)]
        public string Caption { get { return GetObject<string>(ATTR_CAPTION); } set { this[ATTR_CAPTION] = value; } }

        /// <summary>
        /// Gets or sets the feature container Id, which is bound to.
        /// </summary>
        [AttributeValidationRule(FeatureContainerMenuItemList.TABLE_NAME, ATTR_FCONT_ID)]
        public long FeatureContainerID { get { return GetValueType(ATTR_FCONT_ID, -1L); } set { this[ATTR_FCONT_ID] = value; } }

        /// <summary>
        /// Gets the <see cref="ID"/>
        /// </summary>
        public long? ID { get { return GetNullable<long>(ATTR_ID); } }

        /// <summary>
        /// Gets or sets the <see cref="Image"/>
        /// </summary>
        [AttributeValidationRule(FeatureContainerMenuItemList.TABLE_NAME, ATTR_IMAGE)]
        public string Image { get { return GetObject<string>(ATTR_IMAGE); } set { this[ATTR_IMAGE] = value; } }

        /// <summary>
        /// Gets or sets the <see cref="Key"/>
        /// </summary>
        [AttributeValidationRule(FeatureContainerMenuItemList.TABLE_NAME, ATTR_KEY)]
        public string Key { get { return GetObject<string>(ATTR_KEY); } set { this[ATTR_KEY] = value; } }

        /// <summary>
        /// Tooltip
        /// </summary>
        [AttributeValidationRule(FeatureContainerMenuItemList.TABLE_NAME, ATTR_TOOLTIP)]
        public string Tooltip { get { return GetObject<string>(ATTR_TOOLTIP); } set { this[ATTR_TOOLTIP] = value; } }

        /// <summary>
        /// Type
        /// </summary>
        [AttributeValidationRule(FeatureContainerMenuItemList.TABLE_NAME, ATTR_TYPE)]
        public string Type { get { return GetObject<string>(ATTR_TYPE); } set { this[ATTR_TYPE] = value; } }

    }
}
