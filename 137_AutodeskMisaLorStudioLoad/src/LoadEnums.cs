/*
 * Declares three enums with explicit integer values: source file types, overlap treatment modes
 * and SDF key handling modes.
 */
namespace Autodesk.MisaLor.Studio.Load
{
    public enum FileType
    {
        /// <summary>
        /// Numbers are explicit, so changing one changes what any stored value means.
        /// </summary>
        Dwf = 0,
        Sdf = 1,
        Shp = 2,
        Dwg = 3,
        Dxf = 4,
        Ecw = 5,
        Sid = 6,
        Bmp = 7,
        Cal = 8,
        Jpg = 9,
        Png = 10,
        Tga = 11,
        Tif = 12,
        SQLite = 13,
        Gif = 14,
        Ddf = 15,
        Raster = 16,
    }

    public enum OverlapTreatment
    {
        None = 0,
        ForegroundOn = 1,
        ForegroundOff = 2,
    }

    public enum SdfKeyTreatment
    {
        AutogenerateAll = 0,
        DiscardDuplicates = 1,
        MergeDuplicates = 2,
        KeepAll = 3,
    }
}
