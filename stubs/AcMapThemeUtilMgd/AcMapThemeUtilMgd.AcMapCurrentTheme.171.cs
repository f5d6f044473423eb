// Stands in for the CAD host's current theme colours (AcMapThemeUtilMgd.AcMapCurrentTheme): the
// colours of the themed buttons, check boxes, radio buttons, list views and split buttons that the
// user controls (171) paint, as plain system colours.
using System.Drawing;

namespace AcMapThemeUtilMgd
{
    public static partial class AcMapCurrentTheme
    {
        /// <summary>
        /// Each getter reads SystemColors anew, so these colours follow the Windows colour scheme
        /// of the moment and never the host's light or dark theme. Several states share one system
        /// colour: the pressed background and pressed border both come from ControlDark, and hover
        /// backgrounds all come from ControlLight.
        /// </summary>
        public static Color ButtonBackgroundColor { get { return SystemColors.Control; } }
        public static Color ButtonBorderColor { get { return SystemColors.ControlDark; } }
        public static Color CheckBoxBackgroundColor { get { return SystemColors.Window; } }
        public static Color CheckBoxBorderColor { get { return SystemColors.ControlDark; } }
        public static Color CheckBoxCheckColor { get { return SystemColors.ControlText; } }
        public static Color CheckBoxDisabledBackgroundColor { get { return SystemColors.GrayText; } }
        public static Color CheckBoxDisabledBorderColor { get { return SystemColors.GrayText; } }
        public static Color CheckBoxDisabledCheckColor { get { return SystemColors.GrayText; } }
        public static Color CheckBoxHoverBackgroundColor { get { return SystemColors.ControlLight; } }
        public static Color CheckBoxHoverBorderColor { get { return SystemColors.HotTrack; } }
        public static Color CheckBoxPressedBackgroundColor { get { return SystemColors.ControlDark; } }
        public static Color CheckBoxPressedBorderColor { get { return SystemColors.ControlDark; } }
        public static Color CollapsibleGroupBoxHeaderBackgroundColor { get { return SystemColors.Control; } }
        public static Color ListBoxBorderColor { get { return SystemColors.ControlDark; } }
        public static Color ListViewBackgroundColor { get { return SystemColors.Window; } }
        public static Color ListViewDisabledBackgroundColor { get { return SystemColors.Control; } }
        public static Color ListViewGridLinesColor { get { return SystemColors.ControlDark; } }
        public static Color ListViewHeaderBackgroundColor { get { return SystemColors.Control; } }
        public static Color ListViewHeaderGapColor { get { return SystemColors.ControlDark; } }
        public static Color ListViewSelectActiveBackgroundColor { get { return SystemColors.Highlight; } }
        public static Color ListViewSelectInactiveBackgroundColor { get { return SystemColors.InactiveCaption; } }
        public static Color PushButtonBackgroundColor { get { return SystemColors.Control; } }
        public static Color PushButtonBorderColor { get { return SystemColors.ControlDark; } }
        public static Color PushButtonDisabledBackgroundColor { get { return SystemColors.Control; } }
        public static Color PushButtonDisabledBorderColor { get { return SystemColors.ControlDark; } }
        public static Color PushButtonHoverBackgroundColor { get { return SystemColors.ControlLight; } }
        public static Color PushButtonHoverBorderColor { get { return SystemColors.HotTrack; } }
        public static Color PushButtonPressedBackgroundColor { get { return SystemColors.ControlDark; } }
        public static Color PushButtonPressedBorderColor { get { return SystemColors.ControlDark; } }
        public static Color RadioButtonBackgroundColor { get { return SystemColors.Window; } }
        public static Color RadioButtonBorderColor { get { return SystemColors.ControlDark; } }
        public static Color RadioButtonCheckColor { get { return SystemColors.ControlText; } }
        public static Color RadioButtonDisabledBackgroundColor { get { return SystemColors.Control; } }
        public static Color RadioButtonDisabledBorderColor { get { return SystemColors.ControlDark; } }
        public static Color RadioButtonDisabledCheckColor { get { return SystemColors.GrayText; } }
        public static Color RadioButtonHoverBackgroundColor { get { return SystemColors.ControlLight; } }
        public static Color RadioButtonHoverBorderColor { get { return SystemColors.HotTrack; } }
        public static Color RadioButtonPressedBackgroundColor { get { return SystemColors.ControlDark; } }
        public static Color RadioButtonPressedBorderColor { get { return SystemColors.ControlDark; } }
        public static Color ResizeHandleColor { get { return SystemColors.ControlDark; } }
        public static Color ShortcutButtonBorderColor { get { return SystemColors.ControlDark; } }
        public static Color ShortcutButtonTextColor { get { return SystemColors.ControlText; } }
        public static Color SplitButtonBackgroundColor { get { return SystemColors.Control; } }
        public static Color SplitButtonBorderColor { get { return SystemColors.ControlDark; } }
        public static Color SplitButtonDisabledBackgroundColor { get { return SystemColors.Control; } }
        public static Color SplitButtonDisabledBorderColor { get { return SystemColors.ControlDark; } }
        public static Color SplitButtonHoverBorderColor { get { return SystemColors.HotTrack; } }
        public static Color SplitButtonHoverDropdownColor { get { return SystemColors.ControlLight; } }
        public static Color SplitButtonPressedBorderColor { get { return SystemColors.ControlDark; } }
        public static Color SplitButtonPressedDropdownColor { get { return SystemColors.ControlDark; } }
    }
}
