/*
 * Drag source: CanDrag reports the drag-and-drop effects it allows, and DoDrag starts the drag.
 */
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.Representation
{
    public interface IDrag
    {
        DragDropEffects CanDrag();

        void DoDrag();
    }
}
