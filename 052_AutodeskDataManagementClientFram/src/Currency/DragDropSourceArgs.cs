/*
 * Pairs the data being dragged with the drag-drop effects that the source allows.
 */
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    public class DragDropSourceArgs
    {
        public DragDropSourceArgs(object dragDropData, DragDropEffects dragDropEffects)
        {
            this.DragDropData = dragDropData;
            // DragDropEffects is a flags enum, so Copy | Move permits either effect.
            this.DragDropAllowedEffects = dragDropEffects;
        }

        public object DragDropData { get; set; }

        public DragDropEffects DragDropAllowedEffects { get; set; }
    }
}
