// Stands in for the native MdfModel library's classes (map, layer, style and symbol definitions)
// and the member functions that the wrappers call on them; the fields live in Native's table.
using System;

namespace MdfModel
{
    public partial struct MdfObject { }
    public partial struct MapDefinition { }
    public partial struct BaseMapLayer { }
    public partial struct MapLayer { }
    public partial struct MapLayerGroupCommon { }
    public partial struct MapLayerGroup { }
    public partial struct BaseMapLayerGroup { }
    public partial struct DisplayScale { }
    public partial struct WatermarkInstance { }
    public partial struct WatermarkAppearance { }
    public partial struct WatermarkPosition { }
    public partial struct LayerDefinition { }
    public partial struct GridLayerDefinition { }
    public partial struct GridScaleRange { }
    public partial struct FeatureTypeStyle { }
    public partial struct GridColorStyle { }
    public partial struct GridSurfaceStyle { }
    public partial struct HillShade { }
    public partial struct GridColor { }
    public partial struct GridColorBand { }
    public partial struct GridColorBands { }
    public partial struct GridColorExplicit { }
    public partial struct ChannelBand { }
    public partial struct GridColorRule { }
    public partial struct LineRule { }
    public partial struct Symbolization { }
    public unsafe partial struct LineSymbolization2D
    {
        /// <summary>Every line symbolization holds a stroke.</summary>
        public Stroke* GetStroke() { return Native.Member<Stroke>(Native.Addr(ref this), "Stroke"); }
    }
    public partial struct Stroke { }
    public partial struct Fill { }
    public partial struct ImageSymbol { }

    public unsafe partial struct Symbol
    {
        /// <summary>
        /// Gives the size context as a plain int; the native Symbol returns its size-context
        /// enumeration. GetUnit likewise gives an int where the native class returns its
        /// length-unit enumeration.
        /// </summary>
        public int GetSizeContext() { return Native.Get<int>(Native.Addr(ref this), "SizeContext"); }
        public int GetUnit() { return Native.Get<int>(Native.Addr(ref this), "Unit"); }
        public char* GetSizeX() { return Native.GetStr(Native.Addr(ref this), "SizeX"); }
        public char* GetSizeY() { return Native.GetStr(Native.Addr(ref this), "SizeY"); }
        public char* GetInsertionPointX() { return Native.GetStr(Native.Addr(ref this), "InsertionPointX"); }
        public char* GetInsertionPointY() { return Native.GetStr(Native.Addr(ref this), "InsertionPointY"); }
        public bool GetMaintainAspect() { return Native.Get<bool>(Native.Addr(ref this), "MaintainAspect"); }
        public char* GetRotation() { return Native.GetStr(Native.Addr(ref this), "Rotation"); }
    }

    public unsafe partial struct TextSymbol
    {
        public char* GetText() { return Native.GetStr(Native.Addr(ref this), "Text"); }
        public char* GetFontName() { return Native.GetStr(Native.Addr(ref this), "FontName"); }
        public char* GetForegroundColor() { return Native.GetStr(Native.Addr(ref this), "ForegroundColor"); }
        public char* GetBackgroundColor() { return Native.GetStr(Native.Addr(ref this), "BackgroundColor"); }
        public int GetBackgroundStyle() { return Native.Get<int>(Native.Addr(ref this), "BackgroundStyle"); }
        public char* GetHorizontalAlignment() { return Native.GetStr(Native.Addr(ref this), "HorizontalAlignment"); }
        public char* GetVerticalAlignment() { return Native.GetStr(Native.Addr(ref this), "VerticalAlignment"); }
        public char* GetBold() { return Native.GetStr(Native.Addr(ref this), "Bold"); }
        public char* GetItalic() { return Native.GetStr(Native.Addr(ref this), "Italic"); }
        public char* GetUnderlined() { return Native.GetStr(Native.Addr(ref this), "Underlined"); }
        public bool GetAdvancedPlacement() { return Native.Get<bool>(Native.Addr(ref this), "AdvancedPlacement"); }
        public double GetScaleLimit() { return Native.Get<double>(Native.Addr(ref this), "ScaleLimit"); }
    }

    public unsafe partial struct Label
    {
        public TextSymbol* GetSymbol() { return (TextSymbol*)Native.Get<IntPtr>(Native.Addr(ref this), "Symbol"); }
        public void AdoptSymbol(TextSymbol* p) { Native.Set(Native.Addr(ref this), "Symbol", (IntPtr)p); }
    }

    public unsafe partial struct Rule
    {
        /// <summary>Every rule holds a label.</summary>
        public Label* GetLabel() { return Native.Member<Label>(Native.Addr(ref this), "Label"); }
        public void AdoptLabel(Label* p) { Native.Set(Native.Addr(ref this), "Label", (IntPtr)p); }
        public char* GetLegendLabel() { return Native.GetStr(Native.Addr(ref this), "LegendLabel"); }
        public char* GetFilter() { return Native.GetStr(Native.Addr(ref this), "Filter"); }
    }

    public unsafe partial struct AreaRule
    {
        public AreaSymbolization2D* GetSymbolization() { return (AreaSymbolization2D*)Native.Get<IntPtr>(Native.Addr(ref this), "Symbolization"); }
        public char* GetLegendLabel() { return Native.GetStr(Native.Addr(ref this), "LegendLabel"); }
        public void SetLegendLabel(char* s) { Native.SetStr(Native.Addr(ref this), "LegendLabel", s); }
        public char* GetFilter() { return Native.GetStr(Native.Addr(ref this), "Filter"); }
        public void SetFilter(char* s) { Native.SetStr(Native.Addr(ref this), "Filter", s); }
    }

    public unsafe partial struct AreaSymbolization2D
    {
        public Stroke* GetStroke() { return (Stroke*)Native.Get<IntPtr>(Native.Addr(ref this), "Stroke"); }
        public Fill* GetFill() { return (Fill*)Native.Get<IntPtr>(Native.Addr(ref this), "Fill"); }
        public void AdoptStroke(Stroke* p) { Native.Set(Native.Addr(ref this), "Stroke", (IntPtr)p); }
        public void AdoptFill(Fill* p) { Native.Set(Native.Addr(ref this), "Fill", (IntPtr)p); }
    }

    /// <summary>A collection that owns its elements (the native owner collection template).</summary>
    public unsafe partial struct MdfOwnerCollection
    {
        public int GetCount() { return Native.Items(Native.Addr(ref this)).Count; }
        public void* GetAt(int index) { return (void*)Native.Items(Native.Addr(ref this))[index]; }
        public void Insert(int index, void* element) { Native.Items(Native.Addr(ref this)).Insert(index, (IntPtr)element); }
        public void SetAt(int index, void* element) { Native.Items(Native.Addr(ref this))[index] = (IntPtr)element; }
        public void* OrphanAt(int index)
        {
            var items = Native.Items(Native.Addr(ref this));
            IntPtr p = items[index];
            items.RemoveAt(index);
            return (void*)p;
        }
    }

    public static unsafe class StringConvert
    {
        public static char* WCHARToLPWSTR(char* s) { return s; }
    }

    /// <summary>Length units by the codes of MdfLengthUnit: mm, cm, m, km, in, ft, yd, mi, pt.</summary>
    public static class LengthConversion
    {
        private static readonly double[] metersPerUnit = { 0.001, 0.01, 1.0, 1000.0, 0.0254, 0.3048, 0.9144, 1609.344, 0.0254 / 72.0 };

        public static double UnitToMeters(int unit, double val) { return val * metersPerUnit[unit]; }
        public static double MetersToUnit(int unit, double val) { return val / metersPerUnit[unit]; }
    }
}
