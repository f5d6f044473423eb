using System.Collections;
using System.Drawing;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// A run of text that a paragraph lays out and draws, possibly split over several lines.
    /// </summary>
    public interface ITextRegion
    {
        string Text { get; }
        Color BackColor { get; }
        Color ForeColor { get; }
        Font Font { get; }
        Size Size { get; }
        IList CachedDrawItems { get; }
    }
}
