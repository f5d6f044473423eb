using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.SpatialContextUI
{
    /// <summary>
    /// A column of the spatial-context lists; HasAutoHideColumn marks a column (the WMS server's
    /// code) whose content the editor may hide.
    /// </summary>
    public class ColumnHeaderEx : ColumnHeader
    {
        public bool HasAutoHideColumn { get; set; }
    }
}
