// Stands in for the CAD host's current theme colours (AcMapThemeUtilMgd.AcMapCurrentTheme): the light
// theme's colours as plain system colours.
using System.Drawing;

namespace AcMapThemeUtilMgd
{
    public static partial class AcMapCurrentTheme
    {
        public static Color ComboBoxSeparatorColor { get { return SystemColors.ControlDark; } }
        public static Color PaletteTabBackgroundColor { get { return SystemColors.Control; } }
    }
}
