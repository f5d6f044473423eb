using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.UserControls.Representation
{
    /// <summary>
    /// Paste target; the attribute puts Paste in the CopyCutPaste menu group with the Ctrl+V
    /// shortcut.
    /// </summary>
    public interface IPaste
    {
        /// <summary>
        /// Pastes items in the clipboard into this item.
        /// The applications state must be such that the internal state of
        /// child items of this item is not altered.
        /// The new items should either be added to this item.
        /// If this item cannot have any children, the items are pasted into
        /// this items parent node.
        /// </summary>
        [TreeNodeMenuItem("Paste", "MenuItem_Paste", MenuItemGroup.CopyCutPaste, ShortCutKeys = Keys.Control | Keys.V)]
        void Paste([NotNull] object sender, [NotNull] MenuItemEventArgs args);
    }

    /// <summary>
    /// T must be ICloneable because drag and drop pastes a clone, not the dragged instance itself.
    /// </summary>
    public interface IPaste<in T> : IPaste where T : ICloneable
    {
        /// <summary>
        /// Paste a clone of newItem into this item instead of the contents of the clipboard.
        /// Used to paste clones of items that are currently being copied/cut by dragging and dropping.
        /// </summary>
        /// <param name="newItem">A clone of the item currently being copied/cut.</param>
        void Paste([NotNull] T newItem);
    }
}
