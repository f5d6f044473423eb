/*
 * A matrix that supports ILayout and has a border style, a context Menu and an explicit redraw.
 */
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    interface IMatrix : Interfaces.ILayout
    {
        System.Windows.Forms.BorderStyle BorderStyle { get; set; }
        void ReDraw();
        Menu ContextMenu { get; set; }
    }
}
