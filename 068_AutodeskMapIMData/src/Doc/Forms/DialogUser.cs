/*
 * Holds one row of TB_GN_DIALOG_USER: a user's saved dialog state. That state covers column
 * widths, start and default modes, docking, detail height, the active reference record, tab
 * visibility and the active tab, each keyed by a user ID. The constructor ties the record to its
 * parent dialog by copying the dialog's ID into the read-only DIALOG_ID column. Every other
 * property reads or writes one column by its ATTR_ key through the MetaDataEntry accessors.
 * Equality and hashing depend only on the ID column.
 */
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using System;
using System.Diagnostics;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
    /// <summary>
    /// MetaData class for DialogUser
    /// </summary>
    [DebuggerDisplay("ID = {ID}")]
    [Field("ID", typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field("DIALOG_ID", typeof(long), IsReadOnly = true)]
    [Field("COLWIDTHS", typeof(String))]
    [Field("STARTMODE", typeof(long))]
    [Field("DEFAULTMODE", typeof(long))]
    [Field("ISDOCKED", typeof(Boolean))]
    [Field("DETAILHEIGHT", typeof(long))]
    [Field("ACTIVEREFRECORD", typeof(String))]
    [Field("TABSVISIBLE", typeof(Boolean))]
    [Field("ACTIVETAB", typeof(long))]
    [Field("USER_ID", typeof(String))]
    public sealed class DialogUser : MetaDataEntry, IEquatable<DialogUser>
    {
        /// <summary>
        /// Column names used as keys for every get and set below; new hides any inherited members
        /// of the same name.
        /// </summary>
        public new const string ATTR_ID = "ID";
        public new const string ATTR_DIALOG_ID = "DIALOG_ID";
        public new const string ATTR_COLWIDTHS = "COLWIDTHS";
        public new const string ATTR_STARTMODE = "STARTMODE";
        public new const string ATTR_DEFAULTMODE = "DEFAULTMODE";
        public new const string ATTR_ISDOCKED = "ISDOCKED";
        public new const string ATTR_DETAILHEIGHT = "DETAILHEIGHT";
        public new const string ATTR_ACTIVEREFRECORD = "ACTIVEREFRECORD";
        public new const string ATTR_TABSVISIBLE = "TABSVISIBLE";
        public new const string ATTR_ACTIVETAB = "ACTIVETAB";
        public new const string ATTR_USER_ID = "USER_ID";

        /// <summary>
        /// Parent dialog, set once in the constructor.
        /// </summary>
        private readonly Dialog dialog;

        public DialogUser(Dialog dialog)
        {
            if (dialog == null) throw new ArgumentNullException("dialog");
            this.dialog = dialog;
            // DIALOG_ID is read-only, so it is stamped here from the parent rather than through a
            // setter.
            SetReadOnlyValue(ATTR_DIALOG_ID, dialog.ID);
        }

        /// <summary>
        /// Equality needs IDs on both sides; a record without an ID equals only itself.
        /// </summary>
        public bool Equals(DialogUser other)
        {
            if (other == null) return false;
            // Both IDs must be present to compare by value. Otherwise only the same instance
            // counts as equal.
            long? thisID = GetNullable<long>(ATTR_ID);
            long? otherID = other.GetNullable<long>(ATTR_ID);
            if (thisID.HasValue && otherID.HasValue)
                return thisID.Value == otherID.Value;
            else
                return ReferenceEquals(this, other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DialogUser);
        }

        public override int GetHashCode()
        {
            // An unset ID falls back to long.MinValue, so every unsaved record hashes alike.
            // Equals still separates them by reference, which keeps the two consistent.
            return this.ID.GetHashCode();
        }

        /// <summary>
        /// Gets the ID of this DialogUser
        /// </summary>
        public long ID
        {
            get { return GetValueType<long>(ATTR_ID, long.MinValue); }
        }

        /// <summary>
        /// Gets the ID of the dialog corepsonding to this DialogUser
        /// </summary>
        [AttributeValidationRule("TB_GN_DIALOG_USER", "DIALOG_ID")]
        public long? DialogId
        {
            // The type is long?, but this getter never returns null: an unset DIALOG_ID yields 0.
            get { return GetValueType<long>(ATTR_DIALOG_ID, 0); }
        }

        [AttributeValidationRule("TB_GN_DIALOG_USER", "COLWIDTHS")]
        public String ColWidths
        {
            // The widths are kept as one string column and are not parsed or checked in this
            // class.
            get { return GetObject<String>(ATTR_COLWIDTHS); }
            set { this[ATTR_COLWIDTHS] = value; }
        }

        [AttributeValidationRule("TB_GN_DIALOG_USER", "STARTMODE")]
        public long? StartMode
        {
            get { return GetNullable<long>(ATTR_STARTMODE); }
            set { this[ATTR_STARTMODE] = value; }
        }

        [AttributeValidationRule("TB_GN_DIALOG_USER", "DEFAULTMODE")]
        public long? DefaultMode
        {
            get { return GetNullable<long>(ATTR_DEFAULTMODE); }
            set { this[ATTR_DEFAULTMODE] = value; }
        }

        [AttributeValidationRule("TB_GN_DIALOG_USER", "ISDOCKED")]
        public bool? IsDocked
        {
            // Nullable bool, so an unset ISDOCKED reads as null, which is distinct from false.
            get { return GetNullable<bool>(ATTR_ISDOCKED); }
            set { this[ATTR_ISDOCKED] = value; }
        }

        [AttributeValidationRule("TB_GN_DIALOG_USER", "DETAILHEIGHT")]
        public long? DetailHeight
        {
            get { return GetNullable<long>(ATTR_DETAILHEIGHT); }
            set { this[ATTR_DETAILHEIGHT] = value; }
        }

        [AttributeValidationRule("TB_GN_DIALOG_USER", "ACTIVEREFRECORD")]
        public String ActiveRefRecord
        {
            get { return GetObject<String>(ATTR_ACTIVEREFRECORD); }
            set { this[ATTR_ACTIVEREFRECORD] = value; }
        }

        [AttributeValidationRule("TB_GN_DIALOG_USER", "TABSVISIBLE")]
        public bool? TabsVisible
        {
            // Also nullable, so an absent TABSVISIBLE value is not read as false.
            get { return GetNullable<bool>(ATTR_TABSVISIBLE); }
            set { this[ATTR_TABSVISIBLE] = value; }
        }

        [AttributeValidationRule("TB_GN_DIALOG_USER", "ACTIVETAB")]
        public long? ActiveTab
        {
            get { return GetNullable<long>(ATTR_ACTIVETAB); }
            set { this[ATTR_ACTIVETAB] = value; }
        }

        [AttributeValidationRule("TB_GN_DIALOG_USER", "USER_ID")]
        public String UserId
        {
            // USER_ID is a string column read as an object, with no fallback value.
            get { return GetObject<String>(ATTR_USER_ID); }
            set { this[ATTR_USER_ID] = value; }
        }

        /// <summary>
        /// Gets the dialog corepsonding to this DialogUser
        /// </summary>
        public Dialog Dialog
        {
            // Returns the dialog given to the constructor, with no lookup through DialogId.
            get { return dialog; }
        }
    }
}
