using System.Windows.Forms;

namespace Autodesk.Map.IM.Administrator
{
    /// <summary>
    /// Event argument for event LayerGridPropertyChanged
    /// </summary>
    internal class GridPropertyChanged
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="selectedRows">selectedRows</param>        
        public GridPropertyChanged(DataGridViewSelectedRowCollection selectedRows)
        {
            // Stores the collection as given; the constructor does not set DataGridViewCell, so it
            // stays null until a caller assigns it.
            SelectedRows = selectedRows;
        }

        /// <summary>
        /// SelectedRows
        /// </summary>
        public DataGridViewSelectedRowCollection SelectedRows { get; private set; }

        /// <summary>
        /// DataGridViewCell
        /// </summary>
        public DataGridViewCell DataGridViewCell { get; set; }
    }
}
