
/*
 * Contract for edit views that expose a settable BitmapWithFileName image.
 */
namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    interface EditViewWithBitmap
    {
        BitmapWithFileName Image { get; set; }
    }
}
