using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

/// <summary>
/// Tool strip drawn in the current theme: the theme renderer unless a caller hands its own
/// (the feature container's history menu).
/// </summary>
public class AcMapThemedToolStrip : ToolStrip
{
    public AcMapThemedToolStrip()
        : this(new AcMapToolStripThemeRenderer())
    {
    }

    public AcMapThemedToolStrip(ToolStripRenderer renderer)
    {
        Renderer = renderer;
        ForeColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor;
    }
}
