// Stands in for the native MdfModel library's watermark positions and offsets (an XY position, a
// tile position, their horizontal and vertical offsets) and the members that the wrappers call on
// them and on a watermark appearance; the fields live in Native's table.
namespace MdfModel
{
    public partial struct XYWatermarkPosition { }
    public partial struct TileWatermarkPosition { }
    public partial struct WatermarkXOffset { }
    public partial struct WatermarkYOffset { }

    public static unsafe partial class UnmanagedDataManager
    {
        public static double GetOffset(void* p) { return Native.Get<double>(p, "Offset"); }
        public static void CopyOffset(void* p, double v) { Native.Set(p, "Offset", v); }
        public static int GetOffsetUnit(void* p) { return Native.Get<int>(p, "OffsetUnit"); }
        public static void CopyOffsetUnit(void* p, int v) { Native.Set(p, "OffsetUnit", v); }
        public static int GetAlignment(void* p) { return Native.Get<int>(p, "Alignment"); }
        public static void CopyAlignment(void* p, int v) { Native.Set(p, "Alignment", v); }
        public static double GetTileWidth(void* p) { return Native.Get<double>(p, "TileWidth"); }
        public static void CopyTileWidth(void* p, double v) { Native.Set(p, "TileWidth", v); }
        public static double GetTileHeight(void* p) { return Native.Get<double>(p, "TileHeight"); }
        public static void CopyTileHeight(void* p, double v) { Native.Set(p, "TileHeight", v); }
        public static double GetWatermarkRotation(void* p) { return Native.Get<double>(p, "Rotation"); }
        public static void CopyWatermarkRotation(void* p, double v) { Native.Set(p, "Rotation", v); }
        public static double GetTransparency(void* p) { return Native.Get<double>(p, "Transparency"); }
        public static void CopyTransparency(void* p, double v) { Native.Set(p, "Transparency", v); }
    }
}
