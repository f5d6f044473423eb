/*
 * A text editor for filter cells. It marks the edit as changed and the grid's current cell as
 * dirty once its text differs from the stored string.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewGisGridFilterEditingControl : DataGridViewTextBoxEditingControl
    {
        protected override void OnTextChanged(EventArgs e)
        {
            var text = EditingControlDataGridView.CurrentCell.Value as string;
            // The comparison is ordinal; if the stored value is null or not a string, nothing is
            // flagged here.
            if (text != null && string.Compare(Text, text, StringComparison.Ordinal) != 0)
            {
                EditingControlValueChanged = true;
                EditingControlDataGridView.NotifyCurrentCellDirty(true);
            }
            base.OnTextChanged(e);
        }
    }
}
