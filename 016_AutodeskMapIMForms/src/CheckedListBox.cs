/*
 * Wraps a checked list whose rows live in a desktop list element. The Items collection is built on
 * that same element, so adding, checking and moving rows acts on the list that is shown.
 */
using System.ComponentModel;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical checked list: rows that each carry a check box, see <see cref="CheckedListBoxItems"/>.
    /// </summary>
    [ToolboxItem(true)]
    public class CheckedListBox : Control
    {
        private readonly ICheckedListBox mGui;

        private readonly CheckedListBoxItems mItems;

        public CheckedListBox()
        {
            // Only the desktop builds an element; otherwise mGui stays null and Items is built on
            // null.
            if (IsDesktop)
            {
                mGui = new Ui.Desktop.CheckedListBox(this);
            }
            Gui = (IControl)mGui;
            mItems = new CheckedListBoxItems(mGui);
        }

        [Browsable(false)]
        public new Ui.Desktop.CheckedListBox Desktop => (Ui.Desktop.CheckedListBox)base.Desktop;

        [Browsable(false)]
        public CheckedListBoxItems Items => mItems;
    }
}
