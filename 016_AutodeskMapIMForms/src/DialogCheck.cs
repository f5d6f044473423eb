/*
 * Validates a document's stored form definitions against its database and can repair them. Check
 * first unloads all open dialogs and then runs CheckTBRelations over every TB_RELATIONS row. It
 * then walks each dialog: it tests whether the dialog's table exists, checks built-in text, combo,
 * check box and reference controls for missing columns or detail tables, and passes each control's
 * script code to the scripting helpers to detect errors. Every finding is appended as a message to
 * the shared Result list, and the Remove switches decide whether faulty dialogs, controls and
 * relation rows are deleted after the scans. Progress and cancellation go through StatusDisplay,
 * whose counter runs across both phases.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Data;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.Doc.Forms;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// checks the values in the dialog connected file.
    /// References: Autodesk.Map.IM.Data
    /// </summary>
    public class DialogCheck
    {
        private Document mDocument;
        /// <summary>
        /// Messages collected during Check. The list is cleared at the start of each run and handed
        /// out by Result as the same instance.
        /// </summary>
        private List<string> mResult;
        /// <summary>
        /// Null until it is first read or set; the StatusDisplay getter then fills in a
        /// DummyStatusDisplay.
        /// </summary>
        private IStatusDisplay mStatusDisplay;
        /// <summary>
        /// Governs only controls whose bound column is missing, as tested in CheckColumnExist.
        /// </summary>
        private bool mRemoveControlsOfDroppedColumns;
        /// <summary>
        /// Governs reference and combo box controls with missing detail tables or columns, and also
        /// the cleanup of orphaned dialog rows at the end of Check.
        /// </summary>
        private bool mRemoveInvalidControls;
        /// <summary>
        /// When set, a dialog is removed from the dialog list if its table is not a feature class,
        /// not a domain and not an existing database object.
        /// </summary>
        private bool mRemoveDialogsOfDroppedTables;
        /// <summary>
        /// When set, TB_RELATIONS rows that point to a missing table or column are deleted.
        /// </summary>
        private bool mRemoveInvalidTBRelationEntries;

        public Document Document
        {
            get
            {
                return mDocument;
            }
        }

        /// <summary>
        /// All removal switches start off, so a fresh instance only reports findings. Set the
        /// Remove properties before calling Check to make it repair.
        /// </summary>
        public DialogCheck(Document document)
        {
            mResult = new List<string>();
            mRemoveControlsOfDroppedColumns = false;
            mRemoveInvalidControls = false;
            mRemoveDialogsOfDroppedTables = false;
            mRemoveInvalidTBRelationEntries = false;
            mDocument = document;
        }

        /// <summary>
        /// Returns the live list, so a caller holding it sees it cleared and refilled by the next
        /// Check.
        /// </summary>
        public List<string> Result
        {
            get
            {
                return mResult;
            }
        }

        /// <summary>
        /// Never returns null: without an assigned display, a DummyStatusDisplay is created once
        /// and kept.
        /// </summary>
        public IStatusDisplay StatusDisplay
        {
            get
            {
                if (mStatusDisplay is null)
                {
                    mStatusDisplay = new DummyStatusDisplay();
                }

                return mStatusDisplay;
            }
            set
            {
                mStatusDisplay = value;
            }
        }

        public bool RemoveControlsOfDroppedColumns
        {
            get
            {
                return mRemoveControlsOfDroppedColumns;
            }
            set
            {
                mRemoveControlsOfDroppedColumns = value;
            }
        }

        public bool RemoveInvalidControls
        {
            get
            {
                return mRemoveInvalidControls;
            }
            set
            {
                mRemoveInvalidControls = value;
            }
        }

        public bool RemoveDialogsOfDroppedTables
        {
            get
            {
                return mRemoveDialogsOfDroppedTables;
            }
            set
            {
                mRemoveDialogsOfDroppedTables = value;
            }
        }

        public bool RemoveInvalidTBRelationEntries
        {
            get
            {
                return mRemoveInvalidTBRelationEntries;
            }
            set
            {
                mRemoveInvalidTBRelationEntries = value;
            }
        }

        /// <summary>
        /// Order matters here. Dialogs are unloaded before any definition is changed. Relations are
        /// checked before dialogs so the progress bar continues from where CheckTBRelations left
        /// it. All removals run after their loops so that no collection is changed while it is
        /// enumerated.
        /// </summary>
        public void Check()
        {
            // First of all: prevent a deadlock
            // Looks, as if the forms are not synchronized with the datamodel
            // But this is true about the modal dialogs only!
            ApplicationDesktop desktop = Document.ApplicationObject.Desktop;

            // Unloading must run on the desktop's UI thread: Invoke marshals the call there and
            // waits for it. Otherwise the call is made directly, which also covers the case where
            // there is no desktop.
            if (desktop is not null && desktop.InvokeRequired)
            {
                desktop.Invoke(new Action(Document.Dialogs.UnloadAll));
            }
            else
            {
                Document.Dialogs.UnloadAll();
            }
            
            string tableName;
            long dialogId;
            int invalidDialogs;
            int dialogsToRemove;
            long counter;

            mResult.Clear();

            // The progress maximum is one step per dialog plus one per TB_RELATIONS row. For
            // example, 3 dialogs and 5 relation rows give a maximum of 8.
            StatusDisplay.Maximum = Document.Connection.DialogList.Count;
            IStatusDisplay statusDisplayTmp = StatusDisplay;
            // The row count comes back as a long and is cast to int together with the dialog
            // count.
            statusDisplayTmp.Maximum = (int)(statusDisplayTmp.Maximum + Document.ConnectionTools.LngValue("select count(*) from TB_RELATIONS"));
            // CheckTBRelations will update the progress bar
            CheckTBRelations();
            // Counting continues from the last relation row: with 5 rows, the 3 dialogs are shown
            // as steps 6, 7 and 8.
            counter = StatusDisplay.Value;

            invalidDialogs = 0;
            dialogsToRemove = 0;
            List<Autodesk.Map.IM.Data.Doc.Forms.Dialog> lstDialogsToRemove = new();

            // Dialogs flagged for removal are only collected here and removed after this loop,
            // because the dialog list is being enumerated.
            foreach (Autodesk.Map.IM.Data.Doc.Forms.Dialog dialogItem in Document.Connection.DialogList)
            {
                tableName = dialogItem.TableName;
                dialogId = dialogItem.ID;
                counter++;

                // Cancelling stops the dialog loop, but the dialog removals and the orphan cleanup
                // after it still run for whatever was collected.
                if (StatusDisplay.IsCancelRequested())
                {
                    // User hit cancel
                    break;
                }

                StatusDisplay.Value = (int)counter;
                StatusDisplay.Status = string.Format(My.Resources.Resources.CheckForms, dialogItem.Caption);

                // InStr returns 0 when no '#' occurs, using a case-sensitive comparison. Names
                // that contain '#' skip all table, control and script checks.
                if (Strings.InStr(tableName, "#", Constants.vbBinaryCompare) == 0)
                {
                    // Not a TableView
                    if (string.IsNullOrEmpty(tableName) || !Document.Connection.FeatureClasses.Contains(tableName))
                    {
                        // no featureclass or featureclass not available locally
                        if (string.IsNullOrEmpty(tableName) || !Document.Connection.Domains.Contains(tableName))
                        {
                            // no domain or domain not available locally
                            if (!Document.ConnectionTools.ObjectExists(tableName))
                            {
                                // Reached only when the name is neither a local feature class nor
                                // a domain and the database reports no such object.
                                invalidDialogs++;

                                // Missing table
                                mResult.Add(string.Format(My.Resources.Resources.msgTableSynonymViewMissing1, tableName));

                                if (RemoveDialogsOfDroppedTables)
                                {
                                    mResult.Add(string.Format(My.Resources.Resources.DefinitionForDialogXYRemoved, tableName));
                                    dialogsToRemove++;
                                    lstDialogsToRemove.Add(dialogItem);
                                }
                            }
                        }
                    }

                    // Controls that fail a check are gathered here and removed from the dialog
                    // after the control loop, since Controls is being enumerated.
                    List<Autodesk.Map.IM.Data.Doc.Forms.Control> lstRemoveControls = new();

                    // A dialog already scheduled for removal gets no control or script checks.
                    if (!lstDialogsToRemove.Contains(dialogItem))
                    {
                        // Stays null for an empty table name, which skips the script checks below.
                        Table table = null;

                        if (!string.IsNullOrEmpty(tableName))
                        {
                            if (mDocument.Connection.FeatureClasses.Contains(tableName))
                                table = mDocument.Connection.FeatureClasses[tableName];
                            else
                            {
                                // Names that are not feature classes, such as domains or plain
                                // tables, are wrapped in a DBTable so the scripts can be checked
                                // against them.
                                table = new Autodesk.Map.IM.Data.DBTable(mDocument.Connection, tableName);
                            }
                        }

                        foreach (Autodesk.Map.IM.Data.Doc.Forms.Control ctrl in dialogItem.Controls)
                        {
                            string name = ctrl.Name;

                            // This break leaves only the control loop; the dialog loop notices the
                            // cancel at its next iteration.
                            if (StatusDisplay.CancelRequested)
                            {
                                // user hit cancel
                                break;
                            }

                            // Built-in controls are recognised by assembly file name and
                            // namespace, compared in upper case. Controls from other assemblies
                            // skip the column checks but still get the script checks.
                            if (ctrl.AssemblyName.ToUpper() == "AUTODESK.MAP.IM.FORMS.DLL" && ctrl.ClassNamespace.ToUpper() == "AUTODESK.MAP.IM.FORMS.DIALOGCONTROLS")
                            {
                                // Built-in dialog controls
                                switch (ctrl)
                                {
                                    case TextBoxControl textBoxControlItem:
                                        CheckTextBox(dialogId, tableName, textBoxControlItem, lstRemoveControls);
                                        break;
                                    case ComboBoxControl comboBoxControlItem:
                                        CheckComboBox(dialogId, tableName, comboBoxControlItem, lstRemoveControls);
                                        break;
                                    case CheckBoxControl checkBoxControlItem:
                                        CheckCheckBox(dialogId, tableName, checkBoxControlItem, lstRemoveControls);
                                        break;
                                    case ReferenceControl referenceControlItem:
                                        Reference(dialogId, tableName, referenceControlItem, lstRemoveControls);
                                        break;
                                }
                            }

                            if (table is not null)
                            {
                                CheckScriptCode(table, ctrl);
                            }
                        }

                        // Applies the collected removals. A control appears in the list once for
                        // each check it failed while removal was enabled.
                        foreach (Autodesk.Map.IM.Data.Doc.Forms.Control controlItem in lstRemoveControls)
                        {
                            dialogItem.Controls.Remove(controlItem);
                        }
                    }
                }
            }

            // Remove Dialogs in the list
            foreach (Autodesk.Map.IM.Data.Doc.Forms.Dialog dialogTmp in lstDialogsToRemove)
            {
                Document.Connection.DialogList.Remove(dialogTmp);
            }

            // Deletes rows in the dialog-related tables whose dialog ID no longer appears in
            // TB_GN_DIALOG. This runs whenever RemoveInvalidControls is set, whether or not any
            // dialog was removed in this run.
            if (RemoveInvalidControls)
            {
                Document.ConnectionTools.ExecuteNonQuery("delete from TB_GN_CONTROL where dialog_id not in (select id from tb_gn_dialog)");
                Document.ConnectionTools.ExecuteNonQuery("delete from TB_GN_DIALOG_FILTER where dialog_id not in (select id from tb_gn_dialog)");
                Document.ConnectionTools.ExecuteNonQuery("delete from TB_GN_DIALOG_DETAIL where MASTER_DIALOG_ID  not in (select id from tb_gn_dialog)");
                Document.ConnectionTools.ExecuteNonQuery("delete from TB_GN_DIALOG_HIGHLIGHT where dialog_id not in (select id from tb_gn_dialog)");
                Document.ConnectionTools.ExecuteNonQuery("delete from TB_GN_DIALOG_MACHINE_USER where dialog_id not in (select id from tb_gn_dialog)");
                Document.ConnectionTools.ExecuteNonQuery("delete from TB_GN_DIALOG_PROJECTION where dialog_id not in (select id from tb_gn_dialog)");
                Document.ConnectionTools.ExecuteNonQuery("delete from TB_GN_DIALOG_SCRIPTCODE where dialog_id not in (select id from tb_gn_dialog)");
                Document.ConnectionTools.ExecuteNonQuery("delete from TB_GN_REPORT where dialog_id not in (select id from tb_gn_dialog)");
                Document.ConnectionTools.ExecuteNonQuery("delete from TB_GN_REPORT_FILTER where dialog_id not in (select id from tb_gn_dialog)");
            }
        }

        /// <summary>
        /// Validation code applies to every control, while button and formula code exist only on
        /// their own control types. At most two kinds of script are therefore checked per control.
        /// </summary>
        private void CheckScriptCode(Table table, Autodesk.Map.IM.Data.Doc.Forms.Control ctrl)
        {
            // valdiation script code is available for all controls

            CheckValidationScriptCode(table, ctrl);

            if (ctrl is ScriptButtonControl scriptButtonControl)
            {
                CheckButtonScriptCode(table, scriptButtonControl);
            }
            else if (ctrl is FormulaControl formulaControl)
            {
                CheckFormulaScriptCode(table, formulaControl);
            }
        }

        private void CheckValidationScriptCode(Table table, Autodesk.Map.IM.Data.Doc.Forms.Control ctrl)
        {
            // Null code becomes empty and whitespace-only code is skipped, so only non-blank
            // scripts reach the scripting helper.
            string vscript = ctrl.ValidationCode ?? "";
            if (vscript.Trim() != "")
            {
                string errorInScriptCode = "";
                // The helper reports problems through errorInScriptCode. Any non-empty text is
                // recorded, followed on a new line by the dialog name, control name and caption.
                DialogControls.Tools.CreateValidationScriptingClass(mDocument.ApplicationObject, vscript, table, true, ref errorInScriptCode);
                if (errorInScriptCode.Length > 0)
                {
                    errorInScriptCode += "\r\n" + string.Format(My.Resources.Resources.ErrorInValidationScriptCode, ctrl.Dialog.DialogName, ctrl.Name, ctrl.Caption);
                    mResult.Add(errorInScriptCode);
                }
            }
        }

        private void CheckFormulaScriptCode(Table table, FormulaControl ctrl)
        {
            // LoadScriptCode receives the script ID and the inline formula, each with null turned
            // into empty, and returns the text that is then checked.
            string formula = DialogControls.Tools.LoadScriptCode(mDocument.Connection, ctrl.ScriptId ?? "", ctrl.Formula ?? "");
            if (formula.Trim() != "")
            {
                string errorInScriptCode = "";
                DialogControls.Tools.CreateFormulaScriptingClass(mDocument.ApplicationObject, formula, table, true, ref errorInScriptCode);
                if (errorInScriptCode.Length > 0)
                {
                    errorInScriptCode += "\r\n" + string.Format(My.Resources.Resources.ErrorInFormulaScriptCode, ctrl.Dialog.DialogName, ctrl.Name, ctrl.Caption);
                    mResult.Add(errorInScriptCode);
                }
            }
        }

        private void CheckButtonScriptCode(Table table, ScriptButtonControl ctrl)
        {
            // Follows the same pattern as the formula check, using the button's ScriptCode as the
            // inline text.
            var buttonScript = DialogControls.Tools.LoadScriptCode(mDocument.Connection, ctrl.ScriptId ?? "", ctrl.ScriptCode ?? "");
            if (buttonScript.Trim() != "")
            {
                string errorInScriptCode = "";
                DialogControls.Tools.CreateButtonScriptingClass(mDocument.ApplicationObject, buttonScript, table, true, ref errorInScriptCode);
                if (errorInScriptCode.Length > 0)
                {
                    errorInScriptCode += "\r\n" + string.Format(My.Resources.Resources.ErrorInScriptButtonScriptCode, ctrl.Dialog.DialogName, ctrl.Name, ctrl.Caption);
                    mResult.Add(errorInScriptCode);
                }
            }
        }

        /// <remarks>Verifies if the referenced columns and tables of the TB_Relations entries exist.</remarks>
        private void CheckTBRelations()
        {
            // The reader covers all TB_RELATIONS rows and is closed before any row is deleted, so
            // the table is not changed while it is being read.
            RecordReader rs = new(Document.Connection);

            StatusDisplay.Status = My.Resources.Resources.CheckTBRelations;
            
            string parentTable;
            string parentColumn;
            string childTable;
            string childColumn;

            // Incremented before each update, so after n rows the progress value is n, and Check
            // continues from there.
            long counter = 0;
            rs.Open("select * from tb_relations");
            ArrayList lstIdsToRemove = new ArrayList();
            while (rs.Read())
            {
                counter++;
                StatusDisplay.Value = (int)counter;

                // Breaking out still deletes the IDs collected so far, since the delete loop runs
                // after the reader is closed.
                if (StatusDisplay.IsCancelRequested())
                {
                    // just exit the loop
                    break;
                }

                // Names are upper-cased and trimmed before both the existence check and the
                // message.
                parentTable = rs.StrValue("PARENT_TABLE_NAME").ToUpper().Trim();
                parentColumn = rs.StrValue("PARENT_COLUMN_NAME").ToUpper().Trim();
                childTable = rs.StrValue("CHILD_TABLE_NAME").ToUpper().Trim();
                childColumn = rs.StrValue("CHILD_COLUMN_NAME").ToUpper().Trim();
                // An entry is invalid when either side's table or column is missing. Each failing
                // row gets a report line, plus a second line when it is scheduled for deletion.
                if (!(Document.ConnectionTools.ObjectExists(parentTable, parentColumn) && Document.ConnectionTools.ObjectExists(childTable, childColumn)))
                {
                    // One column is missing
                    mResult.Add(My.Resources.Resources.msgInvalidTbRelationsEntry + "ID " + rs.StrValue("ID") + ": " + parentTable + "." + parentColumn + "->" + childTable + "." + childColumn);
                    if (RemoveInvalidTBRelationEntries)
                    {
                        mResult.Add(My.Resources.Resources.msgInvalidTbRelationsEntryRemoved + "ID " + rs.StrValue("ID") + ": " + parentTable + "." + parentColumn + "->" + childTable + "." + childColumn);
                        lstIdsToRemove.Add(rs.LngValue("ID"));
                    }
                }
            }
            rs.Close();

            // Remove wrong IDs
            foreach (object idObject in lstIdsToRemove)
            {
                long id = Conversions.ToLong(idObject);
                // Each ID is bound to the :p1 parameter and deleted one row at a time.
                Document.ConnectionTools.ExecuteNonQuery("delete from tb_relations where id=:p1", id);
            }
        }

        /// <summary>
        /// Text boxes and check boxes only need their bound column to exist in the dialog's table.
        /// </summary>
        private void CheckTextBox(long dialogId, string tableName, TextBoxControl controlItem, List<Autodesk.Map.IM.Data.Doc.Forms.Control> removeControlList)
        {
            CheckColumnExist(dialogId, tableName, controlItem, removeControlList);
        }

        private void CheckCheckBox(long dialogId, string tableName, CheckBoxControl controlItem, List<Autodesk.Map.IM.Data.Doc.Forms.Control> removeControlList)
        {
            CheckColumnExist(dialogId, tableName, controlItem, removeControlList);
        }

        /// <summary>
        /// The detail table and column are checked only when DetailDocument is exactly empty, while
        /// the master column is always checked in the dialog's own table. A control that fails both
        /// a detail check and the master check is added to the removal list twice.
        /// </summary>
        private void Reference(long dialogId, string tableName, ReferenceControl controlItem, List<Autodesk.Map.IM.Data.Doc.Forms.Control> removeControlList)
        {
            string detailDocument = controlItem.DetailDocument;
            string detailTableName = controlItem.DetailTable;
            string detailColumnName = controlItem.DetailFieldName;
            string masterColumnName = controlItem.MasterFieldName;
            string controlName = controlItem.Name;

            if (detailDocument == "")
            {
                if (!Document.ConnectionTools.ObjectExists(detailTableName))
                {
                    mResult.Add(string.Format(My.Resources.Resources.DialogCheckRefControl, tableName, controlName, detailTableName));
                    if (RemoveInvalidControls)
                    {
                        mResult.Add(string.Format(My.Resources.Resources.DefinitionForControlXYRemoved, controlItem.Name));
                        removeControlList.Add(controlItem);
                    }
                }
                else if (!Document.ConnectionTools.ObjectExists(detailTableName, detailColumnName))
                {
                    mResult.Add(string.Format(My.Resources.Resources.DialogCheckRefControlField, tableName, controlName, detailTableName, detailColumnName));
                    if (RemoveInvalidControls)
                    {
                        mResult.Add(string.Format(My.Resources.Resources.DefinitionForControlXYRemoved, controlName));
                        removeControlList.Add(controlItem);
                    }
                }
            }

            if (!Document.ConnectionTools.ObjectExists(tableName, masterColumnName))
            {
                mResult.Add(string.Format(My.Resources.Resources.DialogCheckRefControlMasterField, tableName, controlName, tableName, masterColumnName));
                if (RemoveInvalidControls)
                {
                    mResult.Add(string.Format(My.Resources.Resources.DefinitionForControlXYRemoved, controlName));
                    removeControlList.Add(controlItem);
                }
            }
        }

        /// <summary>
        /// Detail tables are checked only when the combo box's own column exists and DetailDocument
        /// is exactly empty.
        /// </summary>
        private void CheckComboBox(long dialogId, string tableName, ComboBoxControl controlItem, List<Autodesk.Map.IM.Data.Doc.Forms.Control> removeControlList)
        {
            // Check ColumnName
            if (CheckColumnExist(dialogId, tableName, controlItem, removeControlList))
            {
                // now chekc DetailTable and DetailFieldName
                string detailDocument = controlItem.DetailDocument;
                string detailTableName = controlItem.DetailTable;
                string detailColumnName = controlItem.DetailFieldName;
                _ = controlItem.DetailFilter;
                _ = controlItem.DetailList;
                _ = controlItem.DetailOrderBy;
                string controlName = controlItem.Name;

                string[] detailTableArray;

                // Support for multiple detail tables
                if (Strings.InStr(detailTableName, "}", Constants.vbBinaryCompare) > 0)
                {
                    // A closing brace marks a list such as {PIPE,VALVE}: the braces are dropped
                    // and the text is split on commas into PIPE and VALVE. Entries are not
                    // trimmed, so {PIPE, VALVE} yields " VALVE" with a leading space.
                    detailTableName = detailTableName.Replace("{", "");
                    detailTableName = detailTableName.Replace("}", "");
                    detailTableArray = Strings.Split(detailTableName, ",", -1, Constants.vbBinaryCompare);
                }
                else
                {
                    // A single name is checked as a one-element array.
                    detailTableArray = new string[1];
                    detailTableArray[0] = detailTableName;
                }

                // Every listed table is checked against the same DetailFieldName, and the control
                // is added to the removal list once per failing table.
                foreach (string tName in detailTableArray)
                {
                    detailTableName = tName;
                    if (detailDocument == "")
                    {
                        if (!Document.ConnectionTools.ObjectExists(detailTableName))
                        {
                            mResult.Add(string.Format(My.Resources.Resources.DialogCheckComboBoxDetailTable, tableName, controlName, detailTableName));
                            if (RemoveInvalidControls)
                            {
                                mResult.Add(string.Format(My.Resources.Resources.DefinitionForControlXYRemoved, controlName));
                                removeControlList.Add(controlItem);
                            }
                        }
                        else if (!Document.ConnectionTools.ObjectExists(detailTableName, detailColumnName))
                        {
                            mResult.Add(string.Format(My.Resources.Resources.DialogCheckComboBoxFieldname, tableName, controlName, detailTableName, detailColumnName));
                            if (RemoveInvalidControls)
                            {
                                mResult.Add(string.Format(My.Resources.Resources.DefinitionForControlXYRemoved, controlName));
                                removeControlList.Add(controlItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the control's ColumnName exists in the table. Otherwise it reports the
        /// column with the DialogCheckCheckBox message, whatever the control type, and queues the
        /// control for removal if RemoveControlsOfDroppedColumns is set.
        /// </summary>
        private bool CheckColumnExist(long dialogId, string tablename, Autodesk.Map.IM.Data.Doc.Forms.Control controlItem, List<Autodesk.Map.IM.Data.Doc.Forms.Control> removeControlList)
        {
            bool result;
            if (mDocument.ConnectionTools.ObjectExists(tablename, controlItem.ColumnName))
            {
                result = true;
            }
            else
            {
                result = false;
                mResult.Add(string.Format(My.Resources.Resources.DialogCheckCheckBox, tablename, controlItem.Name, tablename, controlItem.ColumnName));
                if (RemoveControlsOfDroppedColumns)
                {
                    mResult.Add(string.Format(My.Resources.Resources.DefinitionForControlXYRemoved, controlItem.Name));
                    removeControlList.Add(controlItem);
                }
            }

            return result;
        }
    }
}
