using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using System;

namespace Autodesk.Map.IM.Data.Doc.Forms
{

    /// <summary>
    /// Meta data list for scriptcode's. Contains all scriptcodes for a specific dialog
    /// </summary>
    public class DialogScriptcodeList : MetaDataList<DialogScriptcode>
    {
        /// <summary>
        /// Name of DB table
        /// </summary>
        public const string TABLE_NAME = "TB_GN_DIALOG_SCRIPTCODE";

        /// <summary>
        /// Reference to the parent dialog
        /// </summary>
        private readonly Dialog dialog;

        /// <summary>
        /// Built on first request by the Table getter and reused afterwards.
        /// </summary>
        private DBTable table;

        /// <summary>
        /// The base factory gives every loaded script code the same parent dialog.
        /// </summary>
        internal DialogScriptcodeList(Dialog dialog)
            : base(() => new DialogScriptcode(dialog))
        {
            // Checked after the base call; the factory lambda has not run yet at this point.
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
                // Creates the table once and hands back the cached instance on later calls.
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
        /// Limits loading to script code rows whose DIALOG_ID equals the parent dialog's ID.
        /// </summary>
        protected override Condition GetFilterCondition(QTable table, params QTable[] joinTables)
        {
            QField f_dialogID = new QField(table, DialogScriptcode.ATTR_DIALOG_ID);
            return (f_dialogID == dialog.ID);
        }

        /// <summary>
        /// Gets the DialogScriptcode at the specified index. WARNING: DialogScriptcode's are not 
        /// guaranteed to be in a specific order when requested in this way!
        /// </summary>
        /// <param name="index">The index of DialogScriptcode to retrieve</param>
        public DialogScriptcode this[int index]
        {
            [DelegationMethod]
            get { return GetItemByIndex(index); }
        }

        /// <summary>
        /// Gets the DialogScriptcode with a specific EventType, if the given ID is in the list
        /// </summary>
        /// <param name="ID">The ID (EventType) of the DialogScriptcode to retrieve</param>
        /// <returns>The DialogScriptcode with a given ID, or null if not found</returns>
        public DialogScriptcode this[string ID]
        {
            get
            {
                DialogScriptcode dialogScriptcode;
                // Looks the key up through the index on DialogScriptcode.ATTR_ID; no match gives
                // null instead of an exception.
                if (TryGetWithIndex(DialogScriptcode.ATTR_ID, ID, out dialogScriptcode))
                    return dialogScriptcode;
                else
                    return null;
            }
        }
    }
}
