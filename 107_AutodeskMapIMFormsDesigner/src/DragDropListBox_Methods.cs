/*
 * Item-level behaviour of the drag-and-drop list. Callers fill and empty it with AddItem and
 * Clear, read the first selection through SelectedKey, and receive DblClick with that key on a
 * double-click. Dragging selected items hands their texts to the drag-and-drop system as an
 * ArrayList, and anything dragged over the list is shown as a move.
 */
using System;
using System.Collections;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Designer
{
    partial class DragDropListBox
    {
        private bool vmbo_Init;
        private double vmdo_LastClick;
        public bool AllowDragDrop;

        // Is raised when the user double-clicks one of the items within the list
        internal delegate void DblClickEventHandler(string Key);
        private DblClickEventHandler DblClickEvent;

        /// <summary>
        /// The add and remove accessors update DblClickEvent without a lock. Each builds a new
        /// combined delegate and swaps it in with CompareExchange only if the field still holds the
        /// value just read; if another thread changed it in between, the loop rereads and retries.
        /// </summary>
        internal event DblClickEventHandler DblClick
        {
            add
            {
                DblClickEventHandler DblClickEventHandlerDelegate = DblClickEvent;
                DblClickEventHandler DblClickEventHandlerDelegatePrevious;
                do
                {
                    DblClickEventHandlerDelegatePrevious = DblClickEventHandlerDelegate;
                    DblClickEventHandler DblClickEventHandlerDelegateCombined = (DblClickEventHandler)Delegate.Combine(DblClickEventHandlerDelegatePrevious, value);
                    DblClickEventHandlerDelegate = System.Threading.Interlocked.CompareExchange(ref DblClickEvent, DblClickEventHandlerDelegateCombined, DblClickEventHandlerDelegatePrevious);
                }
                while (DblClickEventHandlerDelegate != DblClickEventHandlerDelegatePrevious);
            }

            remove
            {
                DblClickEventHandler DblClickEventHandlerDelegate = DblClickEvent;
                DblClickEventHandler DblClickEventHandlerDelegatePrevious;
                do
                {
                    DblClickEventHandlerDelegatePrevious = DblClickEventHandlerDelegate;
                    DblClickEventHandler DblClickEventHandlerDelegateRemoved = (DblClickEventHandler)Delegate.Remove(DblClickEventHandlerDelegatePrevious, value);
                    DblClickEventHandlerDelegate = System.Threading.Interlocked.CompareExchange(ref DblClickEvent, DblClickEventHandlerDelegateRemoved, DblClickEventHandlerDelegatePrevious);
                }
                while (DblClickEventHandlerDelegate != DblClickEventHandlerDelegatePrevious);
            }
        }

        public void Clear()
        {
            vmbo_Init = true;
            ctl_ListView.Items.Clear();
            vmbo_Init = false;
        }

        public int SelectedItemCount
        {
            get
            {
                return ctl_ListView.SelectedItems.Count;
            }
        }

        public string SelectedKey
        {
            get
            {
                string SelectedKeyRet = default;
                // With nothing selected the key is the empty string, never null; with several rows
                // selected, only the first entry of SelectedItems counts.
                if (ctl_ListView.SelectedItems.Count == 0)
                    SelectedKeyRet = "";
                else
                    SelectedKeyRet = ctl_ListView.SelectedItems[0].Text;
                return SelectedKeyRet;
            }
        }

        public void AddItem(string Key)
        {
            vmbo_Init = true;
            ctl_ListView.Items.Add(Key);
            vmbo_Init = false;
        }

        public void SortItems()
        {
            // Sort follows the list view's Sorting setting, which InitializeComponent sets to
            // ascending.
            ctl_ListView.Sort();
        }

        private void ctl_ListView_DoubleClick(object sender, EventArgs e)
        {
            // With text comparison off, CompareString returns a positive value for any non-empty
            // key, so a double-click with no selection raises nothing.
            if (Operators.CompareString(SelectedKey, "", false) > 0)
            {
                // The delegate is copied to a local so a concurrent unsubscribe cannot make it
                // null between the check and the call.
                DblClickEventHandler DblClickEventEvent = DblClickEvent;
                if (DblClickEventEvent != null)
                    DblClickEventEvent(SelectedKey);
            }
        }

        private void ctl_ListView_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Any data dragged over the list is accepted as a move, whatever its format.
            e.Effect = System.Windows.Forms.DragDropEffects.Move;
        }

        private void ctl_ListView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
        {
            System.Windows.Forms.ListViewItem lvi = default;
            var colNames = new ArrayList();
            // SelectedItems is read late-bound from the sender, the list view raising the event;
            // each entry is cast to ListViewItem and its text collected. For example, selected
            // rows A and B give an ArrayList holding A, then B.
            foreach (var selectedItem in (IEnumerable)NewLateBinding.LateGet(sender, null, "SelectedItems", new object[] { }, null, null, null))
            {
                lvi = (System.Windows.Forms.ListViewItem)selectedItem;
                colNames.Add(lvi.Text);
            }
            // The texts go out under the data format name System.Collections.ArrayList with Copy
            // as the only allowed effect, and DoDragDrop does not return until the drag ends.
            ctl_ListView.DoDragDrop(new System.Windows.Forms.DataObject("System.Collections.ArrayList", colNames), System.Windows.Forms.DragDropEffects.Copy);
        }
    }
}
