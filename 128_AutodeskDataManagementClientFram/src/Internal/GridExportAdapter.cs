using DevExpress.XtraGrid;

namespace Autodesk.DataManagement.Client.Framework.Forms.Internal
{
    /// <summary>
    /// Exports the grid a control shows. The control creates it on first use of its ExportAdapter.
    /// </summary>
    public class GridExportAdapter
    {
        private readonly GridControl m_gridControl;

        public GridExportAdapter(GridControl gridControl)
        {
            m_gridControl = gridControl;
        }
    }
}
