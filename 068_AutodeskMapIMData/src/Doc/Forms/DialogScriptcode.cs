/*
 * Holds one script code row of a dialog, linking the dialog's ID to a script ID with an order
 * index. The owning dialog is fixed at construction, and its ID is written into the read-only
 * DIALOG_ID column. After that, only the script ID and the order index can be changed.
 */
using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Doc.Forms
{
    /// <summary>
    /// A piece of script code of a dialog, run in the order of its index.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("ID = {ID}")]
    [Field(DialogScriptcode.ATTR_ID, typeof(String), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(DialogScriptcode.ATTR_DIALOG_ID, typeof(Int64), HasIndex = true)]
    [Field(DialogScriptcode.ATTR_SCRIPT_ID, typeof(String))]
    [Field(DialogScriptcode.ATTR_ORDER_INDEX, typeof(Int64))]
    public class DialogScriptcode : MetaDataEntry
    {
        public const string ATTR_ID = "ID";
        public const string ATTR_DIALOG_ID = "DIALOG_ID";
        public const string ATTR_SCRIPT_ID = "SCRIPT_ID";
        public const string ATTR_ORDER_INDEX = "ORDER_INDEX";

        private readonly Dialog dialog;

        public DialogScriptcode(Dialog dialog)
        {
            if (dialog == null)
                throw new ArgumentNullException("dialog");
            this.dialog = dialog;
            // DIALOG_ID has no setter, so this is the only place it is filled.
            SetReadOnlyValue(ATTR_DIALOG_ID, dialog.ID);
        }

        public Dialog Dialog
        {
            get { return dialog; }
        }

        public String ID
        {
            get { return GetObject<String>(ATTR_ID); }
        }

        [AttributeValidationRule(DialogScriptcodeList.TABLE_NAME, ATTR_SCRIPT_ID)]
        public String ScriptId
        {
            get { return GetObject<String>(ATTR_SCRIPT_ID); }
            set { this[ATTR_SCRIPT_ID] = value; }
        }

        [AttributeValidationRule(DialogScriptcodeList.TABLE_NAME, ATTR_ORDER_INDEX)]
        public Int64 OrderIndex
        {
            // An unset index reads as 0, the same as an explicit 0, so the two cannot be told
            // apart here.
            get { return GetValueType<Int64>(ATTR_ORDER_INDEX, 0); }
            set { this[ATTR_ORDER_INDEX] = value; }
        }
    }
}
