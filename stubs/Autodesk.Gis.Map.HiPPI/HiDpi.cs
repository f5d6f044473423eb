// Stands in for the CAD host's map API (Autodesk.Gis.Map.HiPPI): the high-DPI helpers. The host
// scales its user interface from the monitor's DPI; here the screen's DPI against 96 is used.
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Autodesk.Gis.Map.HiPPI
{
    public static partial class HiDpi
    {
        public static double GetDpiScalingValue()
        {
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                return g.DpiX / 96.0;
            }
        }

        public static void LoadImageListDpiAware(ImageList imageList, string resourceName, ResourceManager resources)
        {
            ImageListStreamer stream = resources.GetObject(resourceName) as ImageListStreamer;
            if (stream != null)
                imageList.ImageStream = stream;
        }
    }
}
