namespace Autodesk.Gis.ObjectModels.WatermarkDefinition
{
    // The watermark definition model's value types, as the watermark editors name them.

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
        Pica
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
        Right
    }

    public enum WatermarkVerticalAlignment
    {
        Top,
        Center,
        Bottom
    }
}
