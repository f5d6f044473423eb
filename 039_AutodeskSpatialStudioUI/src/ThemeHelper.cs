/*
 * Applies the light theme's style-editor background and text colours to a control and,
 * recursively, to all its descendants, skipping each TextBox and anything inside it.
 */
using System.Windows.Forms;
using AcMapThemeUtilMgd;

namespace Autodesk.Spatial.Studio.UI
{
    public static class ThemeHelper
    {
        public static void RefreshForTheme(Control currentControl)
        {
            currentControl.BackColor = AcMapLightTheme.StyleEditorBackColor;
            currentControl.ForeColor = AcMapLightTheme.StyleEditorTextColor;

            foreach (Control c in currentControl.Controls)
            {
                if (c is TextBox)
                    continue;

                RefreshForTheme(c);
            }
        }
    }

}
