/*
 * Loads and manages the user-group visibility entries of one dialog. Only rows of
 * TB_GN_USERGROUP_DIALOG whose DIALOG_ID equals that dialog's ID are read, new entries are created
 * bound to it, and each new row takes its primary key from the TB_GN_USERGROUP_DIALOG_S1 sequence.
 */
using System;

using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
    /// <summary>
    /// Auflistung der in der Tabelle TB_GN_USERGROUP_DIALOG befindlichen Sichtbarkeitseinstellungen für Formulare je Benutzergruppe.
    /// </summary>
    public class UsergroupDialogList : MetaDataList<UsergroupDialog>
    {
        #region Constants
        /// <summary>
        /// Tabellenname <b>TB_GN_USERGROUP_DIALOG</b>
        /// </summary>
        public const string TABLE_NAME = "TB_GN_USERGROUP_DIALOG" ;

        public const string TB_GN_USERGROUP_DIALOG_SEQUENCE_NAME = "TB_GN_USERGROUP_DIALOG_S1";
        #endregion

        #region Members
        private DBTable table;
        private readonly Dialog dialog;
        #endregion

        #region Constructors
        internal UsergroupDialogList(Dialog dialog)
            : base(() => new UsergroupDialog(dialog))
        {
            if (dialog == null)
                throw new ArgumentNullException("dialog");

            this.dialog = dialog;
        }
        #endregion

        public TBConnection Connection
        {
            get { return dialog.Connection; }
        }

        protected override Table Table
        {
            get
            {
                if (table == null)
                {
                    table = new DBTable(Connection, TABLE_NAME);
                    return table;
                }
                return table;
            }
        }

        /// <summary>
        /// Asks the dialog's connection for the next sequence value for every entry being inserted;
        /// the entry itself is not consulted.
        /// </summary>
        protected override object GetPrimaryKeyValue( UsergroupDialog entry )
        {
            return Connection.GetNextID( TB_GN_USERGROUP_DIALOG_SEQUENCE_NAME );
        }

        /// <summary>
        /// Restricts the query to the owning dialog, so entries of other dialogs never appear in
        /// this list.
        /// </summary>
        protected override DAL.Queries.Condition GetFilterCondition( DAL.Queries.QTable table, DAL.Queries.QTable[] joinTables )
        {
            var field = new DAL.Queries.QField( table, UsergroupDialog.ATTR_DIALOG_ID );
            return field == dialog.ID;
        }

        #region Gets
        public new UsergroupDialog this[int index]
        {
            [DelegationMethod]
            get { return GetItemByIndex(index); }
        }

        /// <summary>
        /// Finds an entry by its unique ID, or returns null. An int argument selects the positional
        /// indexer instead, so pass a long, for example 5L, to search by ID.
        /// </summary>
        public new UsergroupDialog this[Int64 ID]
        {
            get
            {
                UsergroupDialog value;
                if (TryGetWithIndex("ID", ID, out value))
                    return value;

                return null;
            }
        }
        #endregion
    }
}
