/*
 * Lists the TB_GN_DIALOG_USER rows of one Dialog. Only rows whose DIALOG_ID equals that dialog's
 * ID are loaded, new entries are created bound to it, and the table is opened lazily on its
 * connection.
 */
using System;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
    public class DialogUserList : MetaDataList<DialogUser>
    {
        public const string TABLE_NAME = "TB_GN_DIALOG_USER";

        private DBTable table;
        private readonly Dialog dialog;

        /// <summary>
        /// A null dialog is rejected, since the filter, the connection and every new entry depend
        /// on it.
        /// </summary>
        internal DialogUserList(Dialog dialog)
            : base(() => new DialogUser(dialog))
        {
            if (dialog == null)
                throw new ArgumentNullException("dialog");

            this.dialog = dialog;
        }

        public TBConnection Connection
        {
            get { return dialog.Connection; }
        }

        protected override DAL.Queries.Condition GetFilterCondition( DAL.Queries.QTable table, DAL.Queries.QTable[] joinTables )
        {
            var field = new DAL.Queries.QField(table, DialogUser.ATTR_DIALOG_ID );
            return field == dialog.ID;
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

        #region Gets
        public new DialogUser this[int index]
        {
            [DelegationMethod]
            get { return GetItemByIndex(index); }
        }

        /// <summary>
        /// Searches the unique ID index and returns null when no row has that ID. An int argument
        /// selects the positional indexer instead, so list[5] goes by position while list[5L]
        /// searches for ID 5.
        /// </summary>
        public new DialogUser this[Int64 ID]
        {
            get
            {
                DialogUser d;
                if (TryGetWithIndex("ID", ID, out d))
                    return d;

                return null;
            }
        }
        #endregion
    }
}
