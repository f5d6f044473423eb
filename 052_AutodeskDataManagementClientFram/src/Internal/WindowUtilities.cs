namespace Autodesk.DataManagement.Client.Framework.Forms.Internal
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Scales sizes laid out for 96 dots per inch to the display's resolution.
    /// </summary>
    internal static class WindowUtilities
    {
        /// <summary>The display's dots per inch over 96 (1 at 96 DPI).</summary>
        public static double GetDpiScale()
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                return g.DpiX / 96.0;
            }
        }

        public static int ScaleLength(int length)
        {
            return (int)Math.Round(length * GetDpiScale());
        }

        public static Size ScaleSize(Size size)
        {
            return new Size(ScaleLength(size.Width), ScaleLength(size.Height));
        }

        /// <summary>A copy of the image scaled to the display's resolution.</summary>
        public static Image ScaleImage(Image image)
        {
            Size size = ScaleSize(image.Size);
            var scaled = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(scaled))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, new Rectangle(Point.Empty, size));
            }
            return scaled;
        }
    }
}
