using System.ComponentModel;

namespace Autodesk.MisaLor.Studio.SpatialContextUI
{
    /// <summary>
    /// The layer list of the WMS coordinate system editor: the list with embedded cell editors,
    /// which TreeGrid shows as the server's layer tree.
    /// </summary>
    [ToolboxItem(false)]
    public class WMSListView : ListViewEx
    {
    }
}
