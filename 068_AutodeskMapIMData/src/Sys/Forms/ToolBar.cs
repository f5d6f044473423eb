/*
 * Maps one row of the tool bar table to an entry whose name and caption can be changed but whose
 * ID can only be read; equality and hashing go by that ID.
 */
using System;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Sys.Forms
{
    /// <summary>
    /// A tool bar of the generic forms (TB_GN_TOOLBAR); its buttons are the
    /// <see cref="ToolBarItem"/>s with its ID as BAR_ID.
    /// </summary>
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_NAME, typeof(string))]
    [Field(ATTR_CAPTION, typeof(string))]
    public class ToolBar : MetaDataEntry, IEquatable<ToolBar>
    {
        public const string ATTR_ID = "ID";
        public const string ATTR_NAME = "NAME";
        public const string ATTR_CAPTION = "CAPTION";

        public ToolBar()
        {
        }

        public long ID
        {
            get { return GetValueType(ATTR_ID, -1L); }
        }

        public string Name
        {
            get { return GetObject<string>(ATTR_NAME); }
            set { this[ATTR_NAME] = value; }
        }

        public string Caption
        {
            get { return GetObject<string>(ATTR_CAPTION); }
            set { this[ATTR_CAPTION] = value; }
        }

        /// <summary>
        /// Two tool bars with stored IDs are equal when the IDs match; if either has no ID yet,
        /// only the same instance counts as equal, so unsaved entries never merge.
        /// </summary>
        public bool Equals(ToolBar other)
        {
            if (other == null)
                return false;
            long? id = GetNullable<long>(ATTR_ID);
            long? otherId = other.GetNullable<long>(ATTR_ID);
            if (id.HasValue && otherId.HasValue)
                return id.Value == otherId.Value;
            return ReferenceEquals(this, other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ToolBar);
        }

        public override int GetHashCode()
        {
            // A missing ID hashes as -1, and equal objects still get equal hashes: ID-equal
            // objects share the ID, and reference-equal ones are one object.
            return ID.GetHashCode();
        }
    }
}
