namespace Autodesk.DataManagement.Client.Framework.Forms.Internal
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Scales sizes laid out for 96 dots per inch to the display's resolution.
    /// </summary>
    internal static class WindowUtilities
    {
        public static Size ScaleSize(Size size)
        {
            float scale;
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                scale = g.DpiX / 96f;
            }
            return new Size((int)Math.Round(size.Width * scale), (int)Math.Round(size.Height * scale));
        }
    }
}
