// Stands in for the CAD host's theme helper (AcMapThemeUtilMgd.AcMapThemeHelper): puts the current
// theme's container and text colours on a control that follows the theme.
using System.Windows.Forms;

namespace AcMapThemeUtilMgd
{
    public static class AcMapThemeHelper
    {
        public static void RefreshForTheme(Control control)
        {
            control.BackColor = AcMapCurrentTheme.PaletteContainerBackgroundColor;
            control.ForeColor = AcMapCurrentTheme.ControlTextColor;
            control.Invalidate(true);
        }
    }
}
