using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

/// <summary>
/// System rendering of a tool strip without the border around it (the unthemed explorer toolbar).
/// </summary>
public class AcMapToolStripNoBorderRenderer : ToolStripSystemRenderer
{
    protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
    {
    }
}
