/*
 * Color combo box adapted as the editing control for band detail color cells. The formatted value,
 * row index, grid and changed flag are plain stored properties that the grid reads and writes; the
 * value is not derived from the chosen color here. Every key is claimed, so arrows and Enter go to
 * the combo box instead of moving the grid selection.
 */
using System.Windows.Forms;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns.Util;
using Autodesk.Spatial.Studio.UI.Forms;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewGisGridBandDetailColorEditingControl : ColorComboBox, IDataGridViewEditingControl
    {
        public object EditingControlFormattedValue
        {
            get;
            set;
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
        }

        public int EditingControlRowIndex
        {
            get;
            set;
        }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            return true;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public DataGridView EditingControlDataGridView
        {
            get;
            set;
        }

        public bool EditingControlValueChanged
        {
            get;
            set;
        }

        public Cursor EditingPanelCursor
        {
            get { return base.Cursor; }
        }
    }
}
