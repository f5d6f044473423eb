// Stands in for the CAD host's high-DPI helpers (Autodesk.Gis.Map.HiPPI.HiDpi): the standard monitor DPI.
namespace Autodesk.Gis.Map.HiPPI
{
    public static partial class HiDpi
    {
        /// <summary>The DPI that forms are designed at (100 % scaling).</summary>
        public static double GetMonitorStandardDpiX() => 96.0;

        public static double GetMonitorStandardDpiY() => 96.0;
    }
}
