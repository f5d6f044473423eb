// Stands in for the CAD host's map API (Autodesk.Gis.Map.HiPPI): the high-DPI helpers that the map
// metadata controls and the style editor call. High-DPI mode means a scale above 100%.
using System;
using System.Drawing;

namespace Autodesk.Gis.Map.HiPPI
{
    public static partial class HiDpi
    {
        public static bool IsHiPPIMode()
        {
            return GetDpiScalingValue() > 1.0;
        }

        public static double GetMonitorDpiYScale(IntPtr monitor)
        {
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                return g.DpiY / 96.0;
            }
        }

        public static Bitmap StretchBitmap(Image image, int width, int height)
        {
            Bitmap result = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.DrawImage(image, 0, 0, width, height);
            }
            return result;
        }
    }
}
