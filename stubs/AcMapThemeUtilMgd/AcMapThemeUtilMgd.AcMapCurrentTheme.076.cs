// Stands in for the CAD host's current theme colours (AcMapThemeUtilMgd.AcMapCurrentTheme): the
// border and text colours of a themed text box that the electric template-name step (076) marks
// valid or in error, as plain system colours.
using System.Drawing;

namespace AcMapThemeUtilMgd
{
    public static partial class AcMapCurrentTheme
    {
        public static Color TextBoxFocusBorderColor { get { return SystemColors.HotTrack; } }
        public static Color TextBoxNormalBorderColor { get { return SystemColors.ControlDark; } }
        public static Color TextBoxErrorBorderColor { get { return Color.Red; } }
        public static Color TextBoxErrorForeColor { get { return Color.Red; } }
    }
}
