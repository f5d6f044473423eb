/*
 * Holds one row of TB_GN_DIALOG_PROJECTION, which links a dialog to a projection name, a
 * projection dialog name and a filter string. As in the other dialog records, the constructor
 * copies the parent dialog's ID into the read-only DIALOG_ID column, which DialogProjectionList
 * then filters on. The remaining properties read and write their columns by ATTR_ key through the
 * MetaDataEntry accessors.
 */
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using System;
using System.Diagnostics;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
    /// <summary>
    /// MetaData class for DialogProjection
    /// </summary>
    [DebuggerDisplay("ID = {ID}")]
    [Field("ID", typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field("DIALOG_ID", typeof(long), IsReadOnly = true)]
    [Field("PROJECTION_FILTER", typeof(String))]
    [Field("PROJECTION_DIALOG_NAME", typeof(String))]
    [Field("PROJECTION_NAME", typeof(String))]
    public sealed class DialogProjection : MetaDataEntry, IEquatable<DialogProjection>
    {
        /// <summary>
        /// Keys for the column reads and writes below; new hides any inherited members of the same
        /// name.
        /// </summary>
        public new const string ATTR_ID = "ID";
        public new const string ATTR_DIALOG_ID = "DIALOG_ID";
        public new const string ATTR_PROJECTION_FILTER = "PROJECTION_FILTER";
        public new const string ATTR_PROJECTION_DIALOG_NAME = "PROJECTION_DIALOG_NAME";
        public new const string ATTR_PROJECTION_NAME = "PROJECTION_NAME";

        /// <summary>
        /// Parent dialog; it is the source of the DIALOG_ID value and is returned by the Dialog
        /// property.
        /// </summary>
        private readonly Dialog dialog;

        public DialogProjection(Dialog dialog)
        {
            if (dialog == null) throw new ArgumentNullException("dialog");
            this.dialog = dialog; 
            // DIALOG_ID is read-only, so it can only be stamped here. Without it, the list's
            // DIALOG_ID filter would not match this record.
            SetReadOnlyValue(ATTR_DIALOG_ID,dialog.ID);
        }

        /// <summary>
        /// Records without an ID, such as ones not yet stored, compare equal only to
        /// themselves.
        /// </summary>
        public bool Equals(DialogProjection other)
        {
            if (other == null) return false;
            long? thisID = GetNullable<long>(ATTR_ID);
            long? otherID = other.GetNullable<long>(ATTR_ID);
            if (thisID.HasValue && otherID.HasValue)
                return thisID.Value == otherID.Value;
            else
                return ReferenceEquals(this, other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DialogProjection);
        }

        public override int GetHashCode()
        {
            // An unset ID falls back to long.MinValue, so unsaved records share one hash. That
            // stays consistent with Equals, which treats them as equal only to themselves.
            return this.ID.GetHashCode();
        }

        /// <summary>
        /// Gets the ID of this DialogProjection
        /// </summary>
        public long ID
        {
            get { return GetValueType<long>(ATTR_ID, long.MinValue); }
        }

        /// <summary>
        /// Gets the ID of the dialog corepsonding to this DialogProjection
        /// </summary>
        [AttributeValidationRule("TB_GN_DIALOG_PROJECTION", "DIALOG_ID")]
        public long DialogId
        {
            // Unlike the sibling classes, this property is a plain long. An unset DIALOG_ID reads
            // as 0.
            get { return GetValueType<long>(ATTR_DIALOG_ID, 0); }
        }

        [AttributeValidationRule("TB_GN_DIALOG_PROJECTION", "PROJECTION_FILTER")]
        public String ProjectionFilter
        {
            get { return GetObject<String>(ATTR_PROJECTION_FILTER); }
            set { this[ATTR_PROJECTION_FILTER] = value; }
        }

        [AttributeValidationRule("TB_GN_DIALOG_PROJECTION", "PROJECTION_DIALOG_NAME")]
        public String ProjectionDialogName
        {
            get { return GetObject<String>(ATTR_PROJECTION_DIALOG_NAME); }
            set { this[ATTR_PROJECTION_DIALOG_NAME] = value; }
        }

        [AttributeValidationRule("TB_GN_DIALOG_PROJECTION", "PROJECTION_NAME")]
        public String ProjectionName
        {
            // DialogProjectionList's string indexer compares this value in upper case against the
            // upper-cased argument and skips entries where it is null. For example, "Main" finds a
            // stored "MAIN".
            get { return GetObject<String>(ATTR_PROJECTION_NAME); }
            set { this[ATTR_PROJECTION_NAME] = value; }
        }

        /// <summary>
        /// Gets the dialog corepsonding to this DialogProjection
        /// </summary>
        public Dialog Dialog
        {
            // Returns the constructor's dialog, not one resolved from DialogId.
            get { return dialog; }
        }
    }
}
