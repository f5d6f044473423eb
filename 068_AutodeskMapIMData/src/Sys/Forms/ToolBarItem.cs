using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Sys.Forms
{
    /// <summary>
    /// One row of the toolbar item table; BAR_ID links the item to its toolbar, and ID is unique
    /// and read-only.
    /// </summary>
    [FieldAttribute("ID", typeof(string), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [FieldAttribute("BAR_ID", typeof(long))]
    [FieldAttribute("CAPTION", typeof(string))]
    [FieldAttribute("NAME", typeof(string))]
    [FieldAttribute("PARENT_NAME", typeof(string))]
    [FieldAttribute("PICTUREFILE", typeof(string))]
    [System.Diagnostics.DebuggerDisplay("ID = {ID}")]
    public class ToolBarItem : MetaDataEntry, IEquatable<ToolBarItem>
    {
        /// <summary>
        /// Identifier that is used to identify the toolbar item.
        /// </summary>
        public const string ATTR_ID = "ID";

        /// <summary>
        /// The BarId of the tool bar to which this toolbar item is linked.
        /// </summary>
        public const string ATTR_BAR_ID = "BAR_ID";

        /// <summary>
        /// When not <c>null</c> or empty, the <see cref="ParentName"/> item is the parent of this toolbar item.
        /// </summary>
        public const string ATTR_PARENT_NAME = "PARENT_NAME";

        /// <summary>
        /// The caption of the toolbar item that is to be shown in a menu.
        /// </summary>
        public const string ATTR_CAPTION = "CAPTION";

        /// <summary>
        /// The name of the user interface object to which the menu item refers. This object can be a <see cref="System.Windows.Forms.ToolStripMenuItem"/>
        /// or a <see cref="System.Windows.Forms.ToolStripComboBox"/>.
        /// </summary>
        public const string ATTR_NAME = "NAME";

        /// <summary>
        /// The picture file associated to this toolbar item.
        /// </summary>
        public const string ATTR_PICTUREFILE = "PICTUREFILE";

        /// <summary>
        /// Initializes a new instance of <see cref="ToolBarItem"/>;
        /// </summary>
        public ToolBarItem()
        {
        }

        /// <summary>
        /// Matches on ID only. With a null ID on either side, only the same instance matches.
        /// </summary>
        public bool Equals(ToolBarItem other)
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
        /// When <c>obj</c> is not of type <see cref="ToolBarItem"/>, the two objects are never equal. Two <see cref="ToolBarItem"/>
        /// instances are equal if the <see cref="ID"/> properties are equivalent. Otherwise, the two objects are not equal.
        /// More specifically, this method determines whether the objects have the same type, and the <see cref="ID"/>
        /// values are equivalent, as determined by the <b>Equals</b> method on the type of the <see cref="ID"/> values.
        /// </remarks>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <returns><c>true</c> when <c>obj</c> is not <c>null</c> and all of the above is met. <c>false</c> otherwise.</returns>
        /// <seealso cref="Has"/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ToolBarItem);
        }

        // Leaving the blank line between ReSharper region and custom code allows regeneration of correct ReSharper
        // code when accidentally deleted, e.g. when renaming n attribute, parameter or local 
#region ReSharper generated code

        /// <summary>
        /// Serves as a hash function for a particular type, suitable for use in hashing algorithms
        /// and data structures like a hash table. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="ToolBarItem"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes by ID to stay consistent with Equals; a null ID hashes by reference identity.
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
        /// Gets or sets the BAR_ID.
        /// </summary>
        /// <value>The BAR_ID.</value>
        /// <remarks>
        /// Field name is BAR_ID.
        /// </remarks>
        [AttributeValidationRule("TB_GN_TOOLBAR_ITEM", "BAR_ID")]
        public long BarId
        {
            // An unset BAR_ID reads as -1, so a value of -1 means the item is linked to no
            // toolbar.
            get { return this.GetValueType(ATTR_BAR_ID, -1L); }
            set { this[ATTR_BAR_ID] = value; }
        }

        /// <summary>
        /// Gets or sets the PICTUREFILE.
        /// </summary>
        /// <value>The PICTUREFILE.</value>
        /// <remarks>
        /// Field name is PICTUREFILE.
        /// </remarks>
        [AttributeValidationRule("TB_GN_TOOLBAR_ITEM", "PICTUREFILE")]
        public string PictureFile
        {
            get { return this.GetObject<string>(ATTR_PICTUREFILE); }
            set { this[ATTR_PICTUREFILE] = value; }
        }

        /// <summary>
        /// Gets or sets the PARENT_NAME.
        /// </summary>
        /// <value>The PARENT_NAME.</value>
        /// <remarks>
        /// Field name is PARENT_NAME.
        /// </remarks>
        [AttributeValidationRule("TB_GN_TOOLBAR_ITEM", "PARENT_NAME")]
        public string ParentName
        {
            // An unset PARENT_NAME reads as an empty string, never null.
            get { return this.GetObject(ATTR_PARENT_NAME, ""); }
            set { this[ATTR_PARENT_NAME] = value; }
        }

        /// <summary>
        /// Gets or sets the CAPTION.
        /// </summary>
        /// <value>The CAPTION.</value>
        /// <remarks>
        /// Field name is CAPTION.
        /// </remarks>        
        [AttributeValidationRule("TB_GN_TOOLBAR_ITEM", "CAPTION")]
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
        [AttributeValidationRule("TB_GN_TOOLBAR_ITEM", "NAME")]
        public string Name
        {
            get { return this.GetObject<string>(ATTR_NAME); }
            set { this[ATTR_NAME] = value; }
        }
    }
}
