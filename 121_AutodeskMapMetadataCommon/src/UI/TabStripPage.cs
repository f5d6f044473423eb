namespace Autodesk.Map.Metadata.Common.UI
{
    using System.Windows.Forms;

    /// <summary>
    /// A page of a tab strip; TabStripPageCollectionChange passes it.
    /// </summary>
    public class TabStripPage : Panel
    {
    }
}
