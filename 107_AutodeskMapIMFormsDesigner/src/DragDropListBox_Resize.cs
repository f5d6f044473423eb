using System;

namespace Autodesk.Map.IM.Forms.Designer
{
    internal partial class DragDropListBox
    {
        /// <summary>
        /// The list's single column spans the list's width.
        /// </summary>
        private void DragDropListBox_Resize(object sender, EventArgs e)
        {
            if (ctl_ListView != null && ColumnHeader1 != null)
            {
                ColumnHeader1.Width = Math.Max(ctl_ListView.ClientSize.Width - 4, 0);
            }
        }
    }
}
