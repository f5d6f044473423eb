/*
 * Holds one row of TB_GN_DIALOG_MACHINE_USER: size and position values (width, height, top, left)
 * for a dialog, plus a user ID and a client identity string. The Field attributes declare the
 * columns. Each property reads or writes its column through the MetaDataEntry accessors, keyed by
 * the matching ATTR_ constant. DialogMachineUserList builds new entries through the constructor
 * with its own dialog and filters rows on DIALOG_ID equal to that dialog's ID, so the constructor
 * stamps that ID into the read-only column. Equality and hashing both rest on the ID column.
 */
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using System;
using System.Diagnostics;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
    /// <summary>
    /// MetaData class for DialogMachineUser
    /// </summary>
    [DebuggerDisplay("ID = {ID}")]
    [Field("ID", typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field("DIALOG_ID", typeof(long), IsReadOnly = true)]
    [Field("WIDTH", typeof(long))]
    [Field("HEIGHT", typeof(long))]
    [Field("TOP", typeof(long))]
    [Field("LEFT", typeof(long))]
    [Field("USER_ID", typeof(String))]
    [Field("CLIENT_IDENTITY", typeof(String))]
    public sealed class DialogMachineUser : MetaDataEntry, IEquatable<DialogMachineUser>
    {
        /// <summary>
        /// Column names used as keys for every read and write below; new marks them as hiding any
        /// inherited members of the same name.
        /// </summary>
        public new const string ATTR_ID = "ID";
        public new const string ATTR_DIALOG_ID = "DIALOG_ID";
        public new const string ATTR_WIDTH = "WIDTH";
        public new const string ATTR_HEIGHT = "HEIGHT";
        public new const string ATTR_TOP = "TOP";
        public new const string ATTR_LEFT = "LEFT";
        public new const string ATTR_USER_ID = "USER_ID";
        public new const string ATTR_CLIENT_IDENTITY = "CLIENT_IDENTITY";

        /// <summary>
        /// Parent dialog, fixed at construction and never replaced.
        /// </summary>
        private readonly Dialog dialog;

        public DialogMachineUser(Dialog dialog)
        {
            if (dialog == null) throw new ArgumentNullException("dialog");
            this.dialog = dialog;
            // DIALOG_ID is declared read-only, so it is set here through SetReadOnlyValue rather
            // than a property setter.
            SetReadOnlyValue(ATTR_DIALOG_ID, dialog.ID);
        }

        public bool Equals(DialogMachineUser other)
        {
            if (other == null) return false;
            // No ID is stored before the row exists in the table, so two such records compare
            // equal only when they are the same object.
            long? thisID = GetNullable<long>(ATTR_ID);
            long? otherID = other.GetNullable<long>(ATTR_ID);
            if (thisID.HasValue && otherID.HasValue)
                return thisID.Value == otherID.Value;
            else
                return ReferenceEquals(this, other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DialogMachineUser);
        }

        public override int GetHashCode()
        {
            // A missing ID falls back to long.MinValue, so all unsaved records share one hash.
            // This still agrees with Equals, because an unsaved record equals only itself.
            return this.ID.GetHashCode();
        }

        /// <summary>
        /// Gets the ID of this DialogMachineUser
        /// </summary>
        public long ID
        {
            get { return GetValueType<long>(ATTR_ID, long.MinValue); }
        }

        /// <summary>
        /// Gets the ID of the dialog corepsonding to this DialogMachineUser
        /// </summary>
        [AttributeValidationRule("TB_GN_DIALOG_MACHINE_USER", "DIALOG_ID")]
        public long? DialogId
        {
            // The type is long?, but this getter never returns null: an unset DIALOG_ID comes back
            // as 0.
            get { return GetValueType<long>(ATTR_DIALOG_ID, 0); }
        }

        [AttributeValidationRule("TB_GN_DIALOG_MACHINE_USER", "WIDTH")]
        public long? Width
        {
            get { return GetNullable<long>(ATTR_WIDTH); }
            set { this[ATTR_WIDTH] = value; }
        }

        [AttributeValidationRule("TB_GN_DIALOG_MACHINE_USER", "HEIGHT")]
        public long? Height
        {
            get { return GetNullable<long>(ATTR_HEIGHT); }
            set { this[ATTR_HEIGHT] = value; }
        }

        [AttributeValidationRule("TB_GN_DIALOG_MACHINE_USER", "TOP")]
        public long? Top
        {
            get { return GetNullable<long>(ATTR_TOP); }
            set { this[ATTR_TOP] = value; }
        }

        [AttributeValidationRule("TB_GN_DIALOG_MACHINE_USER", "LEFT")]
        public long? Left
        {
            get { return GetNullable<long>(ATTR_LEFT); }
            set { this[ATTR_LEFT] = value; }
        }

        [AttributeValidationRule("TB_GN_DIALOG_MACHINE_USER", "USER_ID")]
        public String UserId
        {
            // Strings are read as objects, so no fallback value applies here as it does for the
            // long columns.
            get { return GetObject<String>(ATTR_USER_ID); }
            set { this[ATTR_USER_ID] = value; }
        }

        [AttributeValidationRule("TB_GN_DIALOG_MACHINE_USER", "CLIENT_IDENTITY")]
        public String ClientIdentity
        {
            get { return GetObject<String>(ATTR_CLIENT_IDENTITY); }
            set { this[ATTR_CLIENT_IDENTITY] = value; }
        }

        /// <summary>
        /// Gets the dialog corepsonding to this DialogMachineUser
        /// </summary>
        public Dialog Dialog
        {
            // Returns the instance passed to the constructor; it is not looked up again from
            // DialogId.
            get { return dialog; }
        }
    }
}
