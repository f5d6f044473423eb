// Stands in for the CAD host's high-DPI helpers (Autodesk.Gis.Map.HiPPI.HiDpi): the horizontal
// scale of the screen and an image stretched by scale factors, as the forms framework's layout
// helper calls them.
using System;
using System.Drawing;

namespace Autodesk.Gis.Map.HiPPI
{
    public static partial class HiDpi
    {
        public static double GetMonitorDpiXScale(IntPtr monitor)
        {
            return GetDpiScalingValue();
        }

        public static Bitmap StretchBitmap(Image image, double scaleX, double scaleY)
        {
            return StretchBitmap(image, (int)Math.Round(image.Width * scaleX), (int)Math.Round(image.Height * scaleY));
        }
    }
}
