/*
 * A grid column of numeric cells. Each cell reports double as its value type and edits through
 * DataGridViewDoubleEditingControl. Each time editing starts, the cell passes its EnhancedFormat
 * flag and its colors to that control.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewDoubleColumn : DataGridViewColumn
    {
        public DataGridViewDoubleColumn()
            : base(new DataGridViewDoubleCell())
        {
        }

        /// <summary>
        /// The flag is set on the template cell that the grid copies into new rows.
        /// </summary>
        public DataGridViewDoubleColumn(bool enhancedFormat)
            : base(new DataGridViewDoubleCell() { EnhancedFormat = enhancedFormat })
        {
        }
    }

    public class DataGridViewDoubleCell : DataGridViewTextBoxCell
    {
        public override Type EditType
        {
            get
            {
                return typeof(DataGridViewDoubleEditingControl);
            }
        }
        
        public override Type ValueType
        {
            get
            {
                return typeof(Double);
            }
        }
        /// <summary>
        /// Gets/Set whether this cell show the values in the base 16 (hex)
        /// </summary>
        public bool EnhancedFormat{ get; set; }

        public override object Clone()
        {
            // base.Clone builds a new cell without this subclass property, so it is copied here;
            // otherwise rows built from the template would lose EnhancedFormat.
            DataGridViewDoubleCell cell = (DataGridViewDoubleCell)base.Clone();
            cell.EnhancedFormat = EnhancedFormat;
            return cell;
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            DataGridViewDoubleEditingControl editingControl = DataGridView.EditingControl as DataGridViewDoubleEditingControl;
            if (editingControl != null)
            {
                //Assign this field with the value of the EnhancedFormat from this cell to avoid intertwin with the other cell.
                editingControl.EnhancedFormat = EnhancedFormat;
                // Colors come from the cell style given for this edit, so the text box matches the
                // cell.
                editingControl.BackColor = dataGridViewCellStyle.BackColor;
                editingControl.ForeColor = dataGridViewCellStyle.ForeColor;
            }
        }
    }
}
