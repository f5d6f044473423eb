/*
 * A system-style renderer whose empty override draws no tool strip border.
 */
using System.Windows.Forms;

namespace Autodesk.Gis.Forms;

public class BorderlessToolStripRenderer : ToolStripSystemRenderer
{
    protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
    {
    }
}
