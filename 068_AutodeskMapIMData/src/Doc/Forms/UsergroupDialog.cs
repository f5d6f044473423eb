/*
 * Represents one row of TB_GN_USERGROUP_DIALOG, which links a dialog to a user group identified by
 * a string ID. The dialog passed to the constructor fixes DIALOG_ID as a read-only value. Entries
 * are compared by their stored ID and fall back to reference identity while an ID is missing.
 */
using System;

using Autodesk.Map.IM.Data.DataValidation ;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
    /// <summary>
    /// Stellt die Daten aus der Tabelle TB_GN_USERGROUP_DIALOG dar.
    /// Diese Tabelle hält für die Formulare der Applikation die je Benutzergruppe sichtbaren Anfrageformulare.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("ID = {ID}")]
    [Field(UsergroupDialog.ATTR_ID, typeof(Int64), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(UsergroupDialog.ATTR_USERGROUP_ID, typeof(String), HasIndex = true)]
    [Field(UsergroupDialog.ATTR_DIALOG_ID, typeof(Int64), HasIndex = true)]
    public class UsergroupDialog : MetaDataEntry
    {
        #region Attribute constants
        /// <summary>Datenbankattribut <b>ID</b> der Tabelle <b>TB_GN_USERGROUP_DIALOG</b></summary>
        public const string ATTR_ID = "ID";
        /// <summary>Datenbankattribut <b>USERGROUP_ID</b> der Tabelle <b>TB_GN_USERGROUP_DIALOG</b></summary>
        public const string ATTR_USERGROUP_ID = "USERGROUP_ID";
        /// <summary>Datenbankattribut <b>DIALOG_ID</b> der Tabelle <b>TB_GN_USERGROUP_DIALOG</b></summary>
        public const string ATTR_DIALOG_ID = "DIALOG_ID";
        #endregion

        private readonly Dialog dialog;
        #region Constructors
        /// <summary>
        /// Requires a dialog and copies its ID into DIALOG_ID when the entry is created.
        /// UsergroupDialogList creates its new entries through this constructor, passing its own
        /// dialog.
        /// </summary>
        public UsergroupDialog(Dialog dialog)
        {
            if (dialog == null)
                throw new ArgumentNullException("dialog");

            this.dialog = dialog;
            SetReadOnlyValue(ATTR_DIALOG_ID, dialog.ID);
        }
        #endregion

        /// <summary>
        /// Compares the stored IDs when both entries have one. Otherwise only the same instance
        /// counts as equal, so two entries without IDs for the same group stay distinct.
        /// </summary>
        public bool Equals(UsergroupDialog other)
        {
            if (other == null)
                return false;

            long? id = GetNullable<Int64>(ATTR_ID);
            long? otherId = other.GetNullable<Int64>(ATTR_ID);

            if (id != null && otherId != null)
                return id.Value == otherId.Value;

            return ReferenceEquals(this, other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as UsergroupDialog);
        }

        /// <summary>
        /// Hashes ID, which reads Int64.MinValue while unset, so an entry's hash code changes once
        /// its ID is stored.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ID.GetHashCode();
        }

        #region Properties
        public Int64 ID
        {
            get
            {
                return GetValueType<Int64>(ATTR_ID, Int64.MinValue);
            }
        }

        /// <summary>
        /// Reads 0 when DIALOG_ID holds no value.
        /// </summary>
        [AttributeValidationRule("TB_GN_USERGROUP_DIALOG", "DIALOG_ID")]
        public Int64 DialogId
        {
            get
            {
                return GetValueType<Int64>(ATTR_DIALOG_ID, 0);
            }
            set
            {
                this[ATTR_DIALOG_ID] = value;
            }
        }

        /// <summary>
        /// The group ID is kept as a string and is indexed like DIALOG_ID.
        /// </summary>
        [AttributeValidationRule("TB_GN_USERGROUP_DIALOG", "USERGROUP_ID")]
        public String UsergroupId
        {
            get
            {
                return GetObject<String>(ATTR_USERGROUP_ID);
            }
            set
            {
                this[ATTR_USERGROUP_ID] = value;
            }
        }
        #endregion
    }
}
