/*
 * Styling contract: inherit from a parent style, collect hyperlinks, and hit-test points.
 */
using System.Collections;
using System.Drawing;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    public interface IDrawingStyleBase
    {
        void UpdateDrawingStyle(IDrawingStyle parent,IDrawingContext drawContext);
        void GetHyperlinks(IList array);
        bool IsPointInHotArea(Point point);
    }
}
