// Stands in for the CAD host's high-DPI helpers (Autodesk.Gis.Map.HiPPI.HiDpi): the error provider's
// icon at the screen's scaling; answers whether the icon was replaced.
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Gis.Map.HiPPI
{
    public static partial class HiDpi
    {
        public static bool LoadErrorIconDPIAware(ErrorProvider errorProvider)
        {
            double scale = GetDpiScalingValue();
            if (errorProvider == null || errorProvider.Icon == null || scale == 1.0)
                return false;
            int size = (int)(16 * scale);
            errorProvider.Icon = new Icon(errorProvider.Icon, size, size);
            return true;
        }
    }
}
