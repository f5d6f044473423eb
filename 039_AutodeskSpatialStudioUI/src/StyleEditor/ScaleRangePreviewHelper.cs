using Autodesk.Gis;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    /// <summary>
    /// The value of a grid layer's scale range preview cell: the grid whose bands the range's colour rules are
    /// drawn over (StylePreview.CreateGridRangeStylePreview).
    /// </summary>
    public class ScaleRangePreviewHelper
    {
        public MgdGisGrid GisGrid { get; set; }
    }
}
