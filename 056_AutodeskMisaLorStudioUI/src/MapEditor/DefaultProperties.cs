using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    /// <summary>
    /// The map editor's properties pane when no single layer or group is selected (the map root,
    /// several items, or none): LayerList brings it to the front over the layer and group panes.
    /// It holds no properties to edit.
    /// </summary>
    [ToolboxItem(false)]
    public class DefaultProperties : UserControl
    {
        public DefaultProperties()
        {
            Dock = DockStyle.Fill;
            Name = "DefaultProperties";
        }
    }
}
