/*
 * Exposes only text alignment, kept apart from other style values.
 */
namespace Autodesk.Gis.UI.ExpressionEditor
{
    public interface IDrawingTextStyle
    {
        TextAlignments TextAlignment {get;}
    }
}
