// Stands in for the native MdfModel library's data access functions that the wrappers call: each
// reads or writes one field of a native object (see Native), strings as null-terminated wide strings.
using System;

namespace MdfModel
{
    public static unsafe partial class UnmanagedDataManager
    {
        public static char* CStr(char* s) { return s; }
        public static void Delete(void* p) { Native.Delete(p); }
        /// <summary>Copies the fields of one native object into another of the same kind (copy assignment).</summary>
        public static void Copy(void* dst, void* src) { Native.CopyFields(dst, src); }
        public static char* GetAbstract(void* p) { return Native.GetStr(p, "Abstract"); }
        public static void CopyAbstract(void* p, char* s) { Native.SetStr(p, "Abstract", s); }
        public static char* GetBackgroundColor(void* p) { return Native.GetStr(p, "BackgroundColor"); }
        public static void CopyBackgroundColor(void* p, char* s) { Native.SetStr(p, "BackgroundColor", s); }
        public static char* GetBand(void* p) { return Native.GetStr(p, "Band"); }
        public static void CopyBand(void* p, char* s) { Native.SetStr(p, "Band", s); }
        public static char* GetContent(void* p) { return Native.GetStr(p, "Content"); }
        public static void CopyContent(void* p, char* s) { Native.SetStr(p, "Content", s); }
        public static char* GetCoordinateSystem(void* p) { return Native.GetStr(p, "CoordinateSystem"); }
        /// <summary>A map's extents, the corners' coordinates in the order min x, min y, max x, max y; zero until set.</summary>
        public static double GetExtents(void* p, int index) { double[] box = Native.Get<double[]>(p, "Extents"); return box != null ? box[index] : 0d; }
        public static void CopyExtents(void* p, double minX, double minY, double maxX, double maxY) { Native.Set(p, "Extents", new double[] { minX, minY, maxX, maxY }); }
        public static void CopyCoordinateSystem(void* p, char* s) { Native.SetStr(p, "CoordinateSystem", s); }
        public static char* GetDefaultColor(void* p) { return Native.GetStr(p, "DefaultColor"); }
        public static void CopyDefaultColor(void* p, char* s) { Native.SetStr(p, "DefaultColor", s); }
        public static char* GetFilter(void* p) { return Native.GetStr(p, "Filter"); }
        public static void CopyFilter(void* p, char* s) { Native.SetStr(p, "Filter", s); }
        public static char* GetGeometry(void* p) { return Native.GetStr(p, "Geometry"); }
        public static void CopyGeometry(void* p, char* s) { Native.SetStr(p, "Geometry", s); }
        public static char* GetImageLibrary(void* p) { return Native.GetStr(p, "ImageLibrary"); }
        public static void CopyImageLibrary(void* p, char* s) { Native.SetStr(p, "ImageLibrary", s); }
        public static char* GetImageName(void* p) { return Native.GetStr(p, "ImageName"); }
        public static void CopyImageName(void* p, char* s) { Native.SetStr(p, "ImageName", s); }
        public static char* GetLegendLabel(void* p) { return Native.GetStr(p, "LegendLabel"); }
        public static void CopyLegendLabel(void* p, char* s) { Native.SetStr(p, "LegendLabel", s); }
        public static char* GetMetadata(void* p) { return Native.GetStr(p, "Metadata"); }
        public static void CopyMetadata(void* p, char* s) { Native.SetStr(p, "Metadata", s); }
        public static char* GetName(void* p) { return Native.GetStr(p, "Name"); }
        public static void CopyName(void* p, char* s) { Native.SetStr(p, "Name", s); }
        public static char* GetResourceId(void* p) { return Native.GetStr(p, "ResourceId"); }
        public static void CopyResourceId(void* p, char* s) { Native.SetStr(p, "ResourceId", s); }
        public static char* GetRotation(void* p) { return Native.GetStr(p, "Rotation"); }
        public static void CopyRotation(void* p, char* s) { Native.SetStr(p, "Rotation", s); }
        public static char* GetSizeX(void* p) { return Native.GetStr(p, "SizeX"); }
        public static void CopySizeX(void* p, char* s) { Native.SetStr(p, "SizeX", s); }
        public static char* GetSizeY(void* p) { return Native.GetStr(p, "SizeY"); }
        public static void CopySizeY(void* p, char* s) { Native.SetStr(p, "SizeY", s); }
        public static char* GetString(void* p) { return Native.GetStr(p, "String"); }
        public static void CopyString(void* p, char* s) { Native.SetStr(p, "String", s); }
        public static char* GetTransparencyColor(void* p) { return Native.GetStr(p, "TransparencyColor"); }
        public static void CopyTransparencyColor(void* p, char* s) { Native.SetStr(p, "TransparencyColor", s); }
        public static char* GetVisibility(void* p) { return Native.GetStr(p, "Visibility"); }
        public static void CopyVisibility(void* p, char* s) { Native.SetStr(p, "Visibility", s); }
        public static char* GetFeatureName(void* p) { return Native.GetStr(p, "FeatureName"); }
        public static char* GetMapLayerGroup(void* p) { return Native.GetStr(p, "MapLayerGroup"); }
        public static void CopyMapLayerGroup(void* p, char* s) { Native.SetStr(p, "MapLayerGroup", s); }
        public static char* GetMapLayerGroupGroup(void* p) { return Native.GetStr(p, "MapLayerGroupGroup"); }
        public static void CopyMapLayerGroupGroup(void* p, char* s) { Native.SetStr(p, "MapLayerGroupGroup", s); }
        public static double GetAzimuth(void* p) { return Native.Get<double>(p, "Azimuth"); }
        public static void CopyAzimuth(void* p, double v) { Native.Set(p, "Azimuth", v); }
        public static double GetBrightnessFactor(void* p) { return Native.Get<double>(p, "BrightnessFactor"); }
        public static void CopyBrightnessFactor(void* p, double v) { Native.Set(p, "BrightnessFactor", v); }
        public static double GetContrastFactor(void* p) { return Native.Get<double>(p, "ContrastFactor"); }
        public static void CopyContrastFactor(void* p, double v) { Native.Set(p, "ContrastFactor", v); }
        public static double GetScaleFactor(void* p) { return Native.Get<double>(p, "ScaleFactor"); }
        public static void CopyScaleFactor(void* p, double v) { Native.Set(p, "ScaleFactor", v); }
        public static double GetZeroValue(void* p) { return Native.Get<double>(p, "ZeroValue"); }
        public static void CopyZeroValue(void* p, double v) { Native.Set(p, "ZeroValue", v); }
        public static double GetMinScale(void* p) { return Native.Get<double>(p, "MinScale"); }
        public static void CopyMinScale(void* p, double v) { Native.Set(p, "MinScale", v); }
        public static double GetRebuildFactor(void* p) { return Native.Get<double>(p, "RebuildFactor"); }
        public static void CopyRebuildFactor(void* p, double v) { Native.Set(p, "RebuildFactor", v); }
        public static double GetScaleLimit(void* p) { return Native.Get<double>(p, "ScaleLimit"); }
        public static void CopyScaleLimit(void* p, double v) { Native.Set(p, "ScaleLimit", v); }
        public static double GetFiniteDisplayScale(void* p) { return Native.Get<double>(p, "FiniteDisplayScale"); }
        public static void CopyFiniteDisplayScale(void* p, double v) { Native.Set(p, "FiniteDisplayScale", v); }
        public static double GetMaxScale(void* p) { return Native.Get<double>(p, "MaxScale"); }
        public static void CopyMaxScale(void* p, double v) { Native.Set(p, "MaxScale", v); }
        public static double GetAlttitude(void* p) { return Native.Get<double>(p, "Altitude"); }
        public static void CopyAltitude(void* p, double v) { Native.Set(p, "Altitude", v); }
        public static int GetSizeContext(void* p) { return Native.Get<int>(p, "SizeContext"); }
        public static void CopySizeContext(void* p, int v) { Native.Set(p, "SizeContext", v); }
        public static int GetSizeContextBase(void* p) { return Native.Get<int>(p, "SizeContextBase"); }
        public static void CopySizeContextBase(void* p, int v) { Native.Set(p, "SizeContextBase", v); }
        public static int GetPointUsage(void* p) { return Native.Get<int>(p, "PointUsage"); }
        public static void CopyPointUsage(void* p, int v) { Native.Set(p, "PointUsage", v); }
        public static int GetUsage(void* p) { return Native.Get<int>(p, "Usage"); }
        public static int GetSizeUnit(void* p) { return Native.Get<int>(p, "Unit"); }
        public static void CopySizeUnits(void* p, int v) { Native.Set(p, "Unit", v); }
        public static bool IsVisible(void* p) { return Native.Get<bool>(p, "Visible", true); }
        public static void CopyVisible(void* p, bool v) { Native.Set(p, "Visible", v); }
        public static bool GetSelectable(void* p) { return Native.Get<bool>(p, "Selectable", true); }
        public static void CopySelectable(void* p, bool v) { Native.Set(p, "Selectable", v); }
        public static bool GetShowInLegend(void* p) { return Native.Get<bool>(p, "ShowInLegend", true); }
        public static void CopyShowInLegend(void* p, bool v) { Native.Set(p, "ShowInLegend", v); }
        public static bool GetExpandInLegend(void* p) { return Native.Get<bool>(p, "ExpandInLegend", false); }
        public static void CopyExpandInLegend(void* p, bool v) { Native.Set(p, "ExpandInLegend", v); }
        public static ChannelBand* GetRedBand(void* p) { return Native.Member<ChannelBand>(p, "RedBand"); }
        public static void CopyRedBand(void* p, ChannelBand* band) { Native.CopyFields(GetRedBand(p), band); }
        public static ChannelBand* GetGreenBand(void* p) { return Native.Member<ChannelBand>(p, "GreenBand"); }
        public static void CopyGreenBand(void* p, ChannelBand* band) { Native.CopyFields(GetGreenBand(p), band); }
        public static ChannelBand* GetBlueBand(void* p) { return Native.Member<ChannelBand>(p, "BlueBand"); }
        public static void CopyBlueBand(void* p, ChannelBand* band) { Native.CopyFields(GetBlueBand(p), band); }
        public static GridColorStyle* GetColorStyle(void* p) { return (GridColorStyle*)Native.Get<IntPtr>(p, "ColorStyle"); }
        public static void AdoptColorStyle(void* p, GridColorStyle* v) { Native.Set(p, "ColorStyle", (IntPtr)v); }
        public static GridSurfaceStyle* GetSurfaceStyle(void* p) { return (GridSurfaceStyle*)Native.Get<IntPtr>(p, "SurfaceStyle"); }
        public static void AdoptSurfaceStyle(void* p, GridSurfaceStyle* v) { Native.Set(p, "SurfaceStyle", (IntPtr)v); }
        public static HillShade* GetHillShade(void* p) { return (HillShade*)Native.Get<IntPtr>(p, "HillShade"); }
        public static void AdoptHillShade(void* p, HillShade* v) { Native.Set(p, "HillShade", (IntPtr)v); }
        public static GridColor* GetGridColor(void* p) { return (GridColor*)Native.Get<IntPtr>(p, "GridColor"); }
        public static void AdoptGridColor(void* p, GridColor* v) { Native.Set(p, "GridColor", (IntPtr)v); }
        public static MdfOwnerCollection* GetScaleRanges(void* p) { return Native.Member<MdfOwnerCollection>(p, "ScaleRanges"); }
        public static MdfOwnerCollection* GetSymbolizations(void* p) { return Native.Member<MdfOwnerCollection>(p, "Symbolizations"); }
        public static MdfOwnerCollection* GetMapLayers(void* p) { return Native.Member<MdfOwnerCollection>(p, "MapLayers"); }
        public static MdfOwnerCollection* GetLayerGroups(void* p) { return Native.Member<MdfOwnerCollection>(p, "LayerGroups"); }
        public static MdfOwnerCollection* GetFiniteDisplayScales(void* p) { return Native.Member<MdfOwnerCollection>(p, "FiniteDisplayScales"); }
        public static MdfOwnerCollection* GetBaseMapLayerGroups(void* p) { return Native.Member<MdfOwnerCollection>(p, "BaseMapLayerGroups"); }
        public static MdfOwnerCollection* GetWatermarks(void* p) { return Native.Member<MdfOwnerCollection>(p, "Watermarks"); }
        public static MdfOwnerCollection* GetRules(void* p) { return Native.Member<MdfOwnerCollection>(p, "Rules"); }
    }
}
