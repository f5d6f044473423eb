/*
 * A drop-down list combo box used as the editing control for band summary cells. Its
 * IDataGridViewEditingControl members are minimal, so the owning cell tracks changes through the
 * selection events rather than through the formatted value.
 */
using System.Windows.Forms;

// ReSharper disable once CheckNamespace
namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewGisGridBandSummaryEditingControl : ComboBox, IDataGridViewEditingControl
    {
        public DataGridViewGisGridBandSummaryEditingControl()
        {
            // DropDownList stops typing, so only items from the cell's DropdownItems can be
            // chosen.
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        #region IDataGridViewEditingControl Members

        public object EditingControlFormattedValue { get; set; }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
        }

        public int EditingControlRowIndex { get; set; }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            // Returning true keeps every key the grid asks about with the combo box, so arrow keys
            // move through the list instead of between cells.
            return true;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        public bool RepositionEditingControlOnValueChange => false;

        public DataGridView EditingControlDataGridView { get; set; }

        public bool EditingControlValueChanged { get; set; }

        public Cursor EditingPanelCursor => Cursor;

        #endregion
        
    }
}
