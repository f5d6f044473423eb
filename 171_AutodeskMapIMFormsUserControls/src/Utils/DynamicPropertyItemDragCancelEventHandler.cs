/*
 * Handler signature for a cancelable drag of a dynamic property item.
 */
namespace Autodesk.Map.IM.Forms.UserControls.Utils
{
    public delegate void DynamicPropertyItemDragCancelHandler(object sender, DynamicPropertyItemDragCancelEventArgs e);
}
