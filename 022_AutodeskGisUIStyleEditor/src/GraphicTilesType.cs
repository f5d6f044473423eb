namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// The kinds of graphic tiles that a style preview draws. The name is what the preview shows
    /// where a tile has nothing to draw.
    /// </summary>
    internal static class GraphicTilesType
    {
        public const string SYMBOL = "SYMBOL";
    }
}
