using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Sys.Forms
{
    /// <summary>
    /// One row of the menu item table, identified by a unique, read-only ID; the caption, name and
    /// parent are stored as attributes.
    /// </summary>
    [FieldAttribute("ID", typeof(string), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [FieldAttribute("CAPTION", typeof(string))]
    [FieldAttribute("NAME", typeof(string))]
    [FieldAttribute("PARENT", typeof(string))]
    [System.Diagnostics.DebuggerDisplay("ID = {ID}")]
    public class MenuItem : MetaDataEntry, IEquatable<MenuItem>
    {
        /// <summary>
        /// Identifier that is used to identify the menu item.
        /// </summary>
        public const string ATTR_ID = "ID";

        /// <summary>
        /// When not <c>null</c> or empty, the <see cref="ParentName"/> menu item is the parent of this menu item.
        /// </summary>
        public const string ATTR_PARENT = "PARENT";

        /// <summary>
        /// The caption of the menu item that is to be shown in a menu.
        /// </summary>
        public const string ATTR_CAPTION = "CAPTION";

        /// <summary>
        /// The name of the user interface object to which the menu item refers. This object can be a <see cref="System.Windows.Forms.ToolStripMenuItem"/>
        /// or a <see cref="System.Windows.Forms.ToolStripComboBox"/>.
        /// </summary>
        public const string ATTR_NAME = "NAME";

        /// <summary>
        /// Initializes a new instance of <see cref="MenuItem"/>;
        /// </summary>
        public MenuItem()
        {
        }

        /// <summary>
        /// Two items are equal when both ID values are non-null and match ordinally. When either ID
        /// is null only the same instance is equal.
        /// </summary>
        public bool Equals(MenuItem other)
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
        /// When <c>obj</c> is not of type <see cref="MenuItem"/>, the two objects are never equal. Two <see cref="MenuItem"/>
        /// instances are equal if the <see cref="ID"/> properties are equivalent. Otherwise, the two objects are not equal.
        /// More specifically, this method determines whether the objects have the same type, and the <see cref="ID"/>
        /// values are equivalent, as determined by the <b>Equals</b> method on the type of the <see cref="ID"/> values.
        /// </remarks>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <returns><c>true</c> when <c>obj</c> is not <c>null</c> and all of the above is met. <c>false</c> otherwise.</returns>
        /// <seealso cref="Has"/>
        public override bool Equals(object obj)
        {
            return Equals(obj as MenuItem);
        }

        // Leaving the blank line between ReSharper region and custom code allows regeneration of correct ReSharper
        // code when accidentally deleted, e.g. when renaming n attribute, parameter or local 
#region ReSharper generated code

        /// <summary>
        /// Serves as a hash function for a particular type, suitable for use in hashing algorithms
        /// and data structures like a hash table. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="MenuItem"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashing by ID keeps equal items in the same hash bucket; an item whose ID is null
            // hashes by reference identity.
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
        /// Gets or sets the PARENT.
        /// </summary>
        /// <value>The PARENT.</value>
        /// <remarks>
        /// Field name is PARENT.
        /// </remarks>
        [AttributeValidationRule("TB_GN_MENU_ITEM", "PARENT")]
        public string ParentName
        {
            // PARENT reads as an empty string when unset, so callers can test for a top-level item
            // without a null check.
            get { return this.GetObject(ATTR_PARENT, ""); }
            set { this[ATTR_PARENT] = value; }
        }
        
        /// <summary>
        /// Gets or sets the CAPTION.
        /// </summary>
        /// <value>The CAPTION.</value>
        /// <remarks>
        /// Field name is CAPTION.
        /// </remarks>
        [AttributeValidationRule("TB_GN_MENU_ITEM", "CAPTION")]
        public string Caption
        {
            get { return this.GetObject<string>(ATTR_CAPTION); }
            set { this[ATTR_CAPTION] = value; }
        }
        
        /// <summary>
        /// Gets or sets the NAME.
        /// </summary>
        /// <value>The NAME.</value>
        /// <remarks>
        /// Field name is NAME.
        /// </remarks>
        [AttributeValidationRule("TB_GN_MENU_ITEM", "NAME")]
        public string Name
        {
            get { return this.GetObject<string>(ATTR_NAME); }
            set { this[ATTR_NAME] = value; }
        }
    }
}
