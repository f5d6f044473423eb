/*
 * A tool strip drawn by the renderer that skips border drawing.
 */
using System.Windows.Forms;

namespace Autodesk.Gis.Forms;

public class BorderlessToolStrip : ToolStrip
{
    public BorderlessToolStrip()
    {
        Renderer = new BorderlessToolStripRenderer();
    }

    private void InitializeComponent()
    {
        SuspendLayout();
        ResumeLayout(false);
    }
}
