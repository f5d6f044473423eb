using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using System;

namespace Autodesk.Map.IM.Data.Doc.Forms
{

    /// <summary>
    /// Meta data list for DialogMachineUser's
    /// </summary>
    public class DialogMachineUserList : MetaDataList<DialogMachineUser>
    {
        /// <summary>
        /// Name of DB table
        /// </summary>
        public const string TABLE_NAME = "TB_GN_DIALOG_MACHINE_USER";

        /// <summary>
        /// Created on first use by the Table getter and reused afterwards.
        /// </summary>
        private DBTable table;

        private readonly Dialog dialog;

        /// <summary>
        /// The base factory builds each loaded item bound to this same dialog, so loaded records
        /// carry the parent's DIALOG_ID.
        /// </summary>
        internal DialogMachineUserList(Dialog dialog)
            : base(() => new DialogMachineUser(dialog))
        {
            // Null is checked after the base call; the factory lambda only captures the dialog and
            // is not run here.
            if (dialog == null) throw new ArgumentNullException("dialog");
            this.dialog = dialog;
        }

        public TBConnection Connection
        {
            get { return dialog.Connection; }
        }

        protected override Table Table
        {
            get
            {
                // The table object is built once per list and shared by every later query.
                if (table == null)
                {
                    table = new DBTable(Connection, TABLE_NAME);
                    return table;
                }
                else
                {
                    return table;
                }
            }
        }

        /// <summary>
        /// Restricts the loaded rows to those whose DIALOG_ID equals the parent dialog's ID.
        /// </summary>
        protected override Condition GetFilterCondition(QTable table, params QTable[] joinTables)
        {
            QField f_dialogID = new QField(table, DialogMachineUser.ATTR_DIALOG_ID);
            return (f_dialogID == dialog.ID);
        }

        /// <summary>
        /// Gets the DialogMachineUser at the specified index. WARNING: DialogMachineUser's are not 
        /// guaranteed to be in a specific order when requested in this way!
        /// </summary>
        /// <param name="index">The index of DialogMachineUser to retrieve</param>
        public DialogMachineUser this[int index]
        {
            [DelegationMethod]
            get { return GetItemByIndex(index); }
        }

        /// <summary>
        /// Gets the DialogMachineUser with a specific ID, if the given ID is in the list
        /// </summary>
        /// <param name="ID">The ID of the DialogMachineUser to retrieve</param>
        /// <returns>The DialogMachineUser with a given ID, or null if not found</returns>
        public DialogMachineUser this[long ID]
        {
            get
            {
                DialogMachineUser dialogMachineUser;
                // Uses the unique ID index; a missing ID gives null rather than an exception.
                if (TryGetWithIndex(DialogMachineUser.ATTR_ID, ID, out dialogMachineUser))
                    return dialogMachineUser;
                else
                    return null;
            }
        }
    }
}
