/*
 * Builds the context-menu check mark once, on first read, as a 16 by 16 bitmap drawn in the
 * current theme's text color.
 */
using System.Drawing;

namespace Autodesk.iLogic.CommonUI.UI
{
    /// <summary>The program's context menus: the check mark their chosen items show.</summary>
    public static class CommonContextMenuStrip
    {
        private static Image checkIcon;

        public static Image CheckIcon
        {
            get
            {
                if (checkIcon == null)
                {
                    var bitmap = new Bitmap(16, 16);
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    using (var pen = new Pen(ThemeState.BrowserTextColor, 2f))
                    {
                        graphics.DrawLines(pen, new[] { new Point(3, 8), new Point(7, 12), new Point(13, 4) });
                    }
                    checkIcon = bitmap;
                }
                return checkIcon;
            }
        }
    }
}
