// Stands in for the CAD host's current theme colours (AcMapThemeUtilMgd.AcMapCurrentTheme): the light
// theme's colours as plain system colours.
using System.Drawing;

namespace AcMapThemeUtilMgd
{
    public static partial class AcMapCurrentTheme
    {
        /// <summary>
        /// These values follow only the Windows colour scheme, read on each call, and never a
        /// change of the host's theme.
        /// </summary>
        public static Color ComboBoxSeparatorColor { get { return SystemColors.ControlDark; } }
        public static Color PaletteTabBackgroundColor { get { return SystemColors.Control; } }
        public static Color ComboBoxBackgroundTopColor { get { return SystemColors.Window; } }
        public static Color ComboBoxHoverBackgroundTopColor { get { return SystemColors.Highlight; } }
        public static Color ComboBoxTextColor { get { return SystemColors.WindowText; } }
        public static Color DisabledTextBoxBackgroundColor { get { return SystemColors.Control; } }
        public static Color ControlDisabledTextColor { get { return SystemColors.GrayText; } }
        public static Color PaletteContainerBackgroundColor { get { return SystemColors.Control; } }
        public static Color PaletteTabInactiveColor { get { return SystemColors.ControlLight; } }
        public static Color ButtonClickBackgroundColor { get { return SystemColors.ControlDark; } }
        public static Color ButtonHoverBackgroundColor { get { return SystemColors.ControlLight; } }
        public static Color SquareButtonToggledBackgroundColor { get { return SystemColors.ControlLight; } }
        public static Color SquareButtonToggledBorderColor { get { return SystemColors.ControlDark; } }
        public static Color ControlTextColor { get { return SystemColors.ControlText; } }
        public static Color TreeControlLineColor { get { return SystemColors.ControlDark; } }
        public static Color TreeControlSelectActiveBackgroundColor { get { return SystemColors.Highlight; } }
        public static Color TreeControlSelectInactiveBackgroundColor { get { return SystemColors.InactiveCaption; } }
    }
}
