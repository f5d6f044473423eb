/*
 * Flags the edit as changed and the grid's current cell as dirty on every text change of a stock
 * combo-box editing control.
 */
using System;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class DataGridViewComboBoxFEditingControl : System.Windows.Forms.DataGridViewComboBoxEditingControl
    {
        protected override void OnTextChanged(EventArgs e)
        {
            EditingControlValueChanged = true;
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
            base.OnTextChanged(e);
        }
    }
}
