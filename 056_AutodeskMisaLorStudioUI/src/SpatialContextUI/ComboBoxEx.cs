using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.SpatialContextUI
{
    /// <summary>
    /// The combo box that the spatial-context editors embed in their list cells (see
    /// ListViewEx.AddEmbeddedControl); ComboBoxInputKey derives from it to receive Enter and
    /// Escape, which its host handles. It adds nothing to ComboBox that its callers use.
    /// </summary>
    [ToolboxItem(false)]
    public class ComboBoxEx : ComboBox
    {
    }
}
