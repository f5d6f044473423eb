using System.Drawing;
using DevExpress.XtraEditors;

namespace Autodesk.iLogic.CommonUI.UI
{
    /// <summary>
    /// The skins that carry the host's own light and dark themes, and the look of buttons in them.
    /// </summary>
    public static class WinFormsTheme
    {
        public const string LightThemeName = "Inventor Light";
        public const string DarkThemeName = "Inventor Dark";

        private static bool initialized;

        /// <summary>Registers the theme skins once.</summary>
        public static void EnsureInitialization()
        {
            if (initialized)
                return;
            initialized = true;
            DevExpress.Skins.SkinManager.EnableFormSkins();
        }

        /// <summary>The button look the themes expect: flat, in the theme's colors.</summary>
        public static void SetDefaultValues(SimpleButton button)
        {
            button.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            button.BackColor = ThemeState.ControlBackgroundColor;
            button.ForeColor = ThemeState.BrowserTextColor;
        }
    }
}
