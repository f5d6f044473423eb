namespace Autodesk.Map.IM.Chart
{
    /// <summary>
    /// The kinds of chart a <see cref="Chart"/> draws.
    /// </summary>
    public enum ChartType
    {
        Bar,
        Line,
        Pie,
        Point
    }
}
