/*
 * Connects a grid view's editor events to the cell editing logic of its base class, turning each
 * row into an entity through the supplied delegate. The constructor subscribes to the showing,
 * shown, validating and value-changed events, so grid editing runs the base checks for the focused
 * row and column, keyed by the column's field name. ValidateEdit and CommitEdit run the same
 * validation and commit steps for a given row and column without the grid's editor. ValidateEdit
 * yields the cell value that CommitEdit then takes.
 */
using System;
using System.ComponentModel;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    internal class GridCellEditorManager : DevExpressCellEditorManager
    {
        private readonly GridView m_gridView;
        /// <summary>
        /// Takes the view and a row handle and returns that row's entity.
        /// IsPropertyInstanceEditable treats a null result as not editable.
        /// </summary>
        private readonly Func<ColumnView, int, IEntity> m_getEntityFromRowHandleFunc;

        public GridCellEditorManager(GridView gridView, Func<ColumnView, int, IEntity> getEntityFromRowHandleFunc)
            : base(gridView.GridControl.RepositoryItems)
        {
            m_gridView = gridView;
            m_getEntityFromRowHandleFunc = getEntityFromRowHandleFunc;

            gridView.ShowingEditor += gridView_ShowingEditor;
            gridView.ShownEditor += gridView_ShownEditor;
            gridView.ValidatingEditor += gridView_ValidatingEditor;
            gridView.CellValueChanged += gridView_CellValueChanged;
        }

        public bool ValidateEdit(int rowHandle, GridColumn col, string value, out object valueToPutInCell, out string errorMessage)
        {
            // These defaults mean that if validation throws, the caller gets the raw input as the
            // cell value and no message.
            valueToPutInCell = value;
            errorMessage = null;
            try
            {
                IEntity entity = m_getEntityFromRowHandleFunc(m_gridView, rowHandle);
                var e = new BaseContainerValidateEditorEventArgs(value);
                baseView_ValidatingEditor(entity, null, col.FieldName, e, out errorMessage, false);
                // Validation may replace the value, so the caller should store e.Value rather than
                // the raw string.
                valueToPutInCell = e.Value;
                return e.Valid;
            }
            catch (System.Exception ex)
            {
                // Any exception counts as an invalid edit, and its parsed message is returned
                // instead of being thrown.
                errorMessage = Framework.Library.ExceptionParser.GetMessage(ex);
                return false;
            }
        }

        public void CommitEdit(int rowHandle, GridColumn col, object valueToPutInCell)
        {
            IEntity entity = m_getEntityFromRowHandleFunc(m_gridView, rowHandle);
            baseView_CellValueChanged(entity, null, col.FieldName, valueToPutInCell);
        }

        public override void UpdateCurrentRow()
        {
            // PostEditor pushes the active editor's pending value into the cell first, so the row
            // update includes the edit in progress.
            m_gridView.PostEditor();
            m_gridView.UpdateCurrentRow();
        }

        internal bool IsPropertyInstanceEditable(int rowHandle, GridColumn col)
        {
            IEntity entity = m_getEntityFromRowHandleFunc(m_gridView, rowHandle);
            PropertyDefinition propDef;
            // TryGetValue leaves propDef null when the column's field name has no property
            // definition, and that case returns false below.
            m_propDefs.TryGetValue(col.FieldName, out propDef);
            if (entity == null || propDef == null)
                return false;
            return m_propertyEditorProvider.IsPropertyInstanceEditable(entity, propDef);
        }

        private void gridView_ShowingEditor(object sender, CancelEventArgs e)
        {
            IEntity entity = m_getEntityFromRowHandleFunc(m_gridView, m_gridView.FocusedRowHandle);
            baseView_ShowingEditor(entity, m_gridView.FocusedColumn.FieldName, e);
        }

        private void gridView_ShownEditor(object sender, System.EventArgs e)
        {
            IEntity entity = m_getEntityFromRowHandleFunc(m_gridView, m_gridView.FocusedRowHandle);
            baseView_ShownEditor(m_gridView.ActiveEditor, entity, m_gridView.FocusedColumn.FieldName);
        }

        private void gridView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            GridColumn gridColumn = m_gridView.FocusedColumn;
            // Edits in the check-box column are validated only while
            // m_repositoryItemCheckEdit_EditValueChangedExecuting is true; otherwise validation is
            // skipped here.
            if (gridColumn.ColumnEdit == repositoryItemCheckEdit && !m_repositoryItemCheckEdit_EditValueChangedExecuting)
                return;

            IEntity entity = m_getEntityFromRowHandleFunc(m_gridView, m_gridView.FocusedRowHandle);
            baseView_ValidatingEditor(entity, null, gridColumn.FieldName, e, true);
        }

        private void gridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            IEntity entity = m_getEntityFromRowHandleFunc(m_gridView, e.RowHandle);
            // Uses the event's own row and column, unlike the editor handlers, which read the
            // focused row and column.
            baseView_CellValueChanged(entity, null, e.Column.FieldName, e.Value);
        }
    }

}
