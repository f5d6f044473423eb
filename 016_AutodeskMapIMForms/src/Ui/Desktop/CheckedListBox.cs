/*
 * WinForms checked list box used as the desktop GUI of the form CheckedListBox, whose items are
 * CheckedListBoxItem objects. Changes to a row's check state are copied into the matching item,
 * unless the owner's item list is in InitMode. RefreshCheckedState goes the other way and sets a
 * row from code. With CheckOnClick off, a mouse press near the left edge toggles the selected row
 * under the conditions in the MouseDown handler.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Collections;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    [ToolboxItem(false)]
    public class CheckedListBox : global::System.Windows.Forms.CheckedListBox, IControl , ICheckedListBox , ICheckedListBoxItems
    {
        private new Autodesk.Map.IM.Forms.CheckedListBox mOwner;

        /// <summary>
        /// Index recorded at the last SelectedIndexChanged. -99 is never a valid index, so it
        /// differs from any selection until the first change is recorded.
        /// </summary>
        private int mOldIndex;

        internal CheckedListBox(Autodesk.Map.IM.Forms.CheckedListBox owner)
        {
            base.ItemCheck += new ItemCheckEventHandler(CheckedListBox_ItemCheck);
            base.SelectedIndexChanged += new EventHandler(CheckedListBox_SelectedIndexChanged);
            base.MouseDown += new MouseEventHandler(CheckedListBox_MouseDown);
            mOldIndex = -99;
            mOwner = owner;
            CheckOnClick = false;
        }

        public Control Owner
        {
            get
            {
                Control Owner = mOwner;
                return Owner;
            }
        }

        public new IList Items
        {
            get
            {
                IList Items = base.Items;
                return Items;
            }
        }

        public override int SelectedIndex
        {
            get
            {
                int SelectedIndex = base.SelectedIndex;
                return SelectedIndex;
            }
            set
            {
                base.SelectedIndex = value;
            }
        }

        public new CheckedListBoxItem SelectedItem
        {
            get
            {
                CheckedListBoxItem SelectedItem = (CheckedListBoxItem)base.SelectedItem;
                return SelectedItem;
            }
            set
            {
                base.SelectedItem = value;
            }
        }

        public void RefreshCheckedState(int index, bool @checked)
        {
            // SetItemChecked raises ItemCheck, whose handler writes to the item only when its
            // Checked differs. Refreshing from the item's own value therefore causes no further
            // write.
            SetItemChecked(index, @checked);
        }


        private void CheckedListBox_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            // While the owner's items are in InitMode, check changes stay in the control and are
            // not copied back to the items.
            if (!mOwner.Items.InitMode)
            {
                bool isChecked = e.NewValue == CheckState.Checked;
                // Every entry in Items must be a CheckedListBoxItem, or this cast throws.
                CheckedListBoxItem checkedListBoxItem = (CheckedListBoxItem)Items[e.Index];
                if (checkedListBoxItem.Checked != isChecked)
                {
                    checkedListBoxItem.Checked = isChecked;
                }
            }
        }

        private void CheckedListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            mOldIndex = SelectedIndex;
        }

        private void CheckedListBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Toggles only when all four conditions hold: the list has rows, the press is in the
            // leftmost pixels (x 0 to 19) where the check boxes sit, a row is selected, and
            // mOldIndex differs from that selection. The toggle raises ItemCheck, which updates
            // the item.
            if (Items.Count > 0 && e.X < 20 && SelectedIndex >= 0 && mOldIndex != SelectedIndex)
            {
                SetItemChecked(SelectedIndex, !GetItemChecked(SelectedIndex));
            }
        }
    }
}
