using System.Collections;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// The rows of a <see cref="CheckedListBox"/>, kept in the list its UI element shows, with
    /// the selection and the moves that reorder rows.
    /// </summary>
    public class CheckedListBoxItems : IEnumerable
    {
        private readonly ICheckedListBox mGui;

        private bool mInitMode;

        internal CheckedListBoxItems(ICheckedListBox gui)
        {
            mGui = gui;
        }

        /// <summary>
        /// True while this collection writes rows into the list, so the list does not copy its
        /// check changes back onto the items.
        /// </summary>
        internal bool InitMode => mInitMode;

        public int Count => mGui.Items.Count;

        public CheckedListBoxItem this[int index] => (CheckedListBoxItem)mGui.Items[index];

        public CheckedListBoxItem Add(string value)
        {
            return Add(value, value, null, false);
        }

        public CheckedListBoxItem Add(string value, bool @checked)
        {
            return Add(value, value, null, @checked);
        }

        public CheckedListBoxItem Add(string key, string value, bool @checked)
        {
            return Add(key, value, null, @checked);
        }

        public CheckedListBoxItem Add(string key, string value, object tag, bool @checked)
        {
            CheckedListBoxItem item = new CheckedListBoxItem(key, value, tag, @checked);
            mInitMode = true;
            int index = mGui.Items.Add(item);
            item.SetOwner = this;
            ShowCheckedState(index, @checked);
            mInitMode = false;
            return item;
        }

        public void Clear()
        {
            foreach (CheckedListBoxItem item in mGui.Items)
            {
                item.SetOwner = null;
            }
            mGui.Items.Clear();
        }

        public int SelectedIndex
        {
            get { return mGui.SelectedIndex; }
            set { mGui.SelectedIndex = value; }
        }

        public CheckedListBoxItem SelectedItem
        {
            get { return mGui.SelectedItem; }
            set { mGui.SelectedItem = value; }
        }

        /// <summary>
        /// The selected row's value, or "" without a selection.
        /// </summary>
        public string SelectedValue => SelectedItem?.Value ?? "";

        public void CheckAll()
        {
            foreach (CheckedListBoxItem item in mGui.Items)
            {
                item.Checked = true;
            }
        }

        public void UnCheckAll()
        {
            foreach (CheckedListBoxItem item in mGui.Items)
            {
                item.Checked = false;
            }
        }

        /// <summary>
        /// The moves take the selected row; it stays selected at its new place. Without a
        /// selection, or at the end it moves to, nothing changes.
        /// </summary>
        public void MoveUp()
        {
            int index = SelectedIndex;
            if (index > 0)
            {
                MoveItem(index, index - 1);
            }
        }

        public void MoveDown()
        {
            int index = SelectedIndex;
            if (index >= 0 && index < Count - 1)
            {
                MoveItem(index, index + 1);
            }
        }

        public void MoveToTop()
        {
            int index = SelectedIndex;
            if (index > 0)
            {
                MoveItem(index, 0);
            }
        }

        public void MoveToBottom()
        {
            int index = SelectedIndex;
            if (index >= 0 && index < Count - 1)
            {
                MoveItem(index, Count - 1);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return mGui.Items.GetEnumerator();
        }

        internal void RefreshCheckedState(CheckedListBoxItem item)
        {
            int index = mGui.Items.IndexOf(item);
            if (index >= 0)
            {
                ShowCheckedState(index, item.Checked);
            }
        }

        /// <summary>
        /// Puts the item back in its row, so the list shows its new value.
        /// </summary>
        internal void RefreshItem(CheckedListBoxItem item)
        {
            int index = mGui.Items.IndexOf(item);
            if (index >= 0)
            {
                bool selected = SelectedIndex == index;
                mInitMode = true;
                mGui.Items[index] = item;
                ShowCheckedState(index, item.Checked);
                mInitMode = false;
                if (selected)
                {
                    SelectedIndex = index;
                }
            }
        }

        private void MoveItem(int from, int to)
        {
            CheckedListBoxItem item = this[from];
            mInitMode = true;
            mGui.Items.RemoveAt(from);
            mGui.Items.Insert(to, item);
            ShowCheckedState(to, item.Checked);
            mInitMode = false;
            SelectedIndex = to;
        }

        private void ShowCheckedState(int index, bool @checked)
        {
            (mGui as ICheckedListBoxItems)?.RefreshCheckedState(index, @checked);
        }
    }
}
