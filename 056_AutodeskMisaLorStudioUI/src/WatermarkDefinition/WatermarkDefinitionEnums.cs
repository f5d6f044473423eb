namespace Autodesk.Gis.ObjectModels.WatermarkDefinition
{
    // The watermark definition model's value types, as the watermark editors name them. The
    // position editor names the same values in another version's spelling (PIXEL, CENTER,
    // MIDDLE...); those names stand here as aliases of the same values.

    /// <summary>
    /// Unit of a watermark offset.
    /// </summary>
    public enum Unit
    {
        Pixels,
        Inches,
        Centimeters,
        Millimeters,
        Points,
        Pica,
        PIXEL = Pixels,
        INCH = Inches,
        CENTIMETER = Centimeters,
        MILLIMETER = Millimeters,
        POINT = Points
    }

    /// <summary>
    /// Where a watermark is shown: by WMS requests, by the viewer, or by both.
    /// </summary>
    public enum Usage
    {
        All,
        WMS,
        Viewer
    }

    public enum WatermarkHorizontalAlignment
    {
        Left,
        Center,
        Right,
        CENTER = Center
    }

    public enum WatermarkVerticalAlignment
    {
        Top,
        Center,
        Bottom,
        MIDDLE = Center
    }
}
