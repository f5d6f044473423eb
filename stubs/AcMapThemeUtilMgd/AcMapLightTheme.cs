// Stands in for the CAD host's theme colours (AcMapThemeUtilMgd.AcMapLightTheme): the light theme's
// colours as plain system colours.
using System.Drawing;

namespace AcMapThemeUtilMgd
{
    public static partial class AcMapLightTheme
    {
        /// <summary>
        /// Each getter reads SystemColors on every call, so under a dark or high-contrast Windows
        /// scheme these light-theme colours change with it.
        /// </summary>
        public static Color StyleEditorBackColor { get { return SystemColors.Control; } }
        public static Color StyleEditorTextColor { get { return SystemColors.ControlText; } }
        public static Color DataGridViewBodyBackColor { get { return SystemColors.Window; } }
        public static Color DataGridViewBodyForeColor { get { return SystemColors.WindowText; } }
        public static Color DataGridViewHeaderBackColor { get { return SystemColors.Control; } }
        public static Color DataGridViewHeaderForeColor { get { return SystemColors.ControlText; } }
        public static Color DataGridViewGridColor { get { return SystemColors.ControlDark; } }
        public static Color ApplyButtonForeColor { get { return SystemColors.ControlText; } }
        public static Color ApplyButtonBackColor { get { return SystemColors.Control; } }
        public static Color ApplyButtonHoverBackColor { get { return SystemColors.ControlLight; } }
        public static Color ApplyButtonDisabledBackColor { get { return SystemColors.Control; } }
        public static Color ApplyButtonDisabledForeColor { get { return SystemColors.GrayText; } }
        public static Color HelpLinkerTextColor { get { return SystemColors.HotTrack; } }
    }
}
