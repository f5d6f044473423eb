using System.Drawing;

namespace Autodesk.iLogic.CommonUI.UI
{
    /// <summary>
    /// The colors of the program's current theme, light or dark.
    /// </summary>
    public static class ThemeState
    {
        /// <summary>Set when the host runs its dark theme.</summary>
        public static bool IsDarkTheme { get; set; }

        public static Color EditBackgroundColor => IsDarkTheme ? Color.FromArgb(59, 68, 83) : SystemColors.Window;
        public static Color ControlBackgroundColor => IsDarkTheme ? Color.FromArgb(52, 59, 72) : SystemColors.Control;
        public static Color ContextMenuBackgroundColor => IsDarkTheme ? Color.FromArgb(59, 68, 83) : SystemColors.Menu;
        public static Color ContextMenuHoverOpaqueColor => IsDarkTheme ? Color.FromArgb(76, 87, 105) : SystemColors.Highlight;
        public static Color BrowserTextColor => IsDarkTheme ? Color.FromArgb(245, 245, 245) : SystemColors.ControlText;
    }
}
