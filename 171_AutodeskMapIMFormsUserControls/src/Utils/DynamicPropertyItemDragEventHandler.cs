/*
 * Handler signature for drag events on a dynamic property item.
 */
namespace Autodesk.Map.IM.Forms.UserControls.Utils
{
    public delegate void DynamicPropertyItemDragEventHandler(object sender, DynamicPropertyItemDragEventArgs e);
}
