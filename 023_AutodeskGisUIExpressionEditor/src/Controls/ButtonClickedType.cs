/*
 * Names which of four dialog buttons a click came from.
 */
namespace Autodesk.Gis.UI.ExpressionEditor.Controls
{
    public enum ButtonClickedType
    {
        Ok = 0,
        Cancel = 1,
        Help = 2,
        LearMore = 3
    }
}
