/*
 * Describes a context menu that has a Guid and is available both as a Menu and as a WinForms
 * ContextMenuStrip.
 */
namespace Autodesk.Map.IM.Forms.DialogControls.ContextMenus
{
    internal interface IContextMenu
    {
        string Guid { get; }

        Menu ContextMenu { get; }

        System.Windows.Forms.ContextMenuStrip ContextMenuWin { get; }
    }
}
