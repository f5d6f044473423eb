/*
 * Internal surface of a matrix grid: border style, context menu and scrolling settings, plus an
 * explicit redraw call.
 */
using Autodesk.Map.IM.Forms.UserControls.ToolStripWeb;

namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
    internal interface IMatrix
    {
        System.Windows.Forms.BorderStyle BorderStyle { get; set; }
        ContextMenuStrip ContextMenu { get; set; }
        bool AutoScroll { get; set; }

        void ReDraw();
    }
}
