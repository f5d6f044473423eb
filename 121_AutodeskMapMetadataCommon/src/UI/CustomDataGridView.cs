namespace Autodesk.Map.Metadata.Common.UI
{
    using System.Windows.Forms;

    /// <summary>
    /// The grid that PropertyTreeView draws its nodes in.
    /// </summary>
    public class CustomDataGridView : DataGridView
    {
    }
}
