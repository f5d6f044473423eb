namespace Autodesk.Takeoff.Core.ADRTools
{
    /// <summary>
    /// Identify names of the tools that take theirs from here rather than from a literal
    /// (each is the tool's name in capitals, like the identifies the other tools set).
    /// </summary>
    internal static class ToolIdentify
    {
        public const string PolylineBackoutTool = "POLYLINEBACKOUTTOOL";

        public const string RectangleLinearTakeoffTool = "RECTANGLELINEARTAKEOFFTOOL";
    }
}
