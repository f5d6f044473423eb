using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Sys.Forms
{
    /// <summary>
    /// One row of the menu filter table that links a UI object name to a user group, identified by
    /// a unique, read-only ID.
    /// </summary>
    [FieldAttribute("ID", typeof(string), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [FieldAttribute("NAME", typeof(string))]
    [FieldAttribute("USERGROUP_ID", typeof(string))]
    [System.Diagnostics.DebuggerDisplay("ID = {ID}")]
    public class MenuItemFilter : MetaDataEntry, IEquatable<MenuItemFilter>
    {
        /// <summary>
        /// Identifier that is used to identify the menu item.
        /// </summary>
        public const string ATTR_ID = "ID";

        /// <summary>
        /// The identifier of the user group to which this menu item is filtered.
        /// </summary>
        public const string ATTR_USERGROUP_ID = "USERGROUP_ID";

        /// <summary>
        /// The name of the user interface object to which the menu item is filtered. This object can be a <see cref="System.Windows.Forms.ToolStripMenuItem"/>
        /// or a <see cref="System.Windows.Forms.ToolStripComboBox"/>.
        /// </summary>

        public const string ATTR_NAME = "NAME";

        /// <summary>
        /// Initializes a new instance of <see cref="MenuItemFilter"/>;
        /// </summary>
        public MenuItemFilter()
        {
        }

        /// <summary>
        /// Equality rests only on ID; when either ID is null, only the same object is equal.
        /// </summary>
        public bool Equals(MenuItemFilter other)
        {
            if (other == null)
                return false;

            // fast path
            string thisKey = this.GetObject<string>(ATTR_ID);
            string otherKey = other.GetObject<string>(ATTR_ID);
            
            if (thisKey != null && otherKey != null)
                return thisKey.Equals(otherKey);

            return ReferenceEquals(this, other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> instances are considered equal.
        /// </summary>
        /// <remarks>
        /// When <c>obj</c> is not of type <see cref="MenuItemFilter"/>, the two objects are never equal. Two <see cref="MenuItemFilter"/>
        /// instances are equal if the <see cref="ID"/> properties are equivalent. Otherwise, the two objects are not equal.
        /// More specifically, this method determines whether the objects have the same type, and the <see cref="ID"/>
        /// values are equivalent, as determined by the <b>Equals</b> method on the type of the <see cref="ID"/> values.
        /// </remarks>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <returns><c>true</c> when <c>obj</c> is not <c>null</c> and all of the above is met. <c>false</c> otherwise.</returns>
        /// <seealso cref="Has"/>
        public override bool Equals(object obj)
        {
            return Equals(obj as MenuItemFilter);
        }

        // Leaving the blank line between ReSharper region and custom code allows regeneration of correct ReSharper
        // code when accidentally deleted, e.g. when renaming n attribute, parameter or local 
#region ReSharper generated code

        /// <summary>
        /// Serves as a hash function for a particular type, suitable for use in hashing algorithms
        /// and data structures like a hash table. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="MenuItemFilter"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Equal filters hash alike because both use ID; without an ID, by reference identity.
            return ID != null ? ID.GetHashCode() : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

#endregion ReSharper generated code

        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <remarks>
        /// Field name is ID.
        /// </remarks>
        public string ID
        {
            get { return this.GetObject<string>(ATTR_ID); }
        }

        /// <summary>
        /// Gets or sets the USERGROUP_ID.
        /// </summary>
        /// <value>The USERGROUP_ID.</value>
        /// <remarks>
        /// Field name is USERGROUP_ID.
        /// </remarks>
        [AttributeValidationRule("TB_GN_MENU_FILTER", "USERGROUP_ID")]
        public string UserGroupId
        {
            get { return this.GetObject<string>(ATTR_USERGROUP_ID); }
            set { this[ATTR_USERGROUP_ID] = value; }
        }
        
        /// <summary>
        /// Gets or sets the NAME.
        /// </summary>
        /// <value>The NAME.</value>
        /// <remarks>
        /// Field name is NAME.
        /// </remarks>
        [AttributeValidationRule("TB_GN_MENU_FILTER", "NAME")]
        public string Name
        {
            get { return this.GetObject<string>(ATTR_NAME); }
            set { this[ATTR_NAME] = value; }
        }
    }
}
