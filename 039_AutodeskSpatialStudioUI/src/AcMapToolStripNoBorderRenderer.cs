/*
 * Renders tool strips in the system style while drawing no border around them.
 */
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI
{
    public class AcMapToolStripNoBorderRenderer : ToolStripSystemRenderer
    {
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            //Draw nothing...
        }
    }
}
