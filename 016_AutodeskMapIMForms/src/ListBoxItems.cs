using System.Collections;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// The rows of a <see cref="ListBox"/>, kept in the list its UI element shows. A row is a
    /// <see cref="KeyValueItem"/> or a plain object, whose key and value are both its text.
    /// </summary>
    public class ListBoxItems : IEnumerable
    {
        private readonly Ui.Desktop.ListBox mList;

        private bool mInitMode;

        internal ListBoxItems(Ui.Desktop.ListBox list)
        {
            mList = list;
        }

        /// <summary>
        /// True while rows are added, so adding raises no SelectionChanged.
        /// </summary>
        internal bool InitMode => mInitMode;

        public int Count => mList.Items.Count;

        public object this[int index] => mList.Items[index];

        public int Add(object item)
        {
            mInitMode = true;
            try
            {
                return mList.Items.Add(item);
            }
            finally
            {
                mInitMode = false;
            }
        }

        public int Add(string key, string value)
        {
            return Add(new KeyValueItem(key, value));
        }

        /// <summary>
        /// Adds a row with a tag, which SelectedTag gives back while the row is selected.
        /// </summary>
        public int Add(string key, string value, object tag)
        {
            return Add(new KeyValueItem(key, value) { Tag = tag });
        }

        /// <summary>
        /// Adds the rows of the query, as ComboBoxItems does: one column gives plain rows,
        /// otherwise the first column is the key and the second the value.
        /// </summary>
        public void Add(Autodesk.Map.IM.Data.Provider.Connection connection, string sql)
        {
            Autodesk.Map.IM.Data.Tools.RecordReader rs = new Autodesk.Map.IM.Data.Tools.RecordReader(connection);
            rs.Open(sql);
            while (rs.Read())
            {
                if (rs.FieldCount == 1)
                    Add(rs.StrValue(0));
                else
                    Add(rs.StrValue(0), rs.StrValue(1));
            }
            rs.Close();
        }

        /// <summary>
        /// Removes the first row with this key; an unknown key changes nothing.
        /// </summary>
        public void Remove(string key)
        {
            foreach (object item in mList.Items)
            {
                if (Key(item) == key)
                {
                    mList.Items.Remove(item);
                    break;
                }
            }
        }

        public void Clear()
        {
            mList.Items.Clear();
        }

        /// <summary>
        /// Moves the selected row one place up (MoveUp) or down (MoveDown) and keeps it selected; nothing at the list's end.
        /// </summary>
        public void MoveUp() { MoveSelected(-1); }

        public void MoveDown() { MoveSelected(1); }

        private void MoveSelected(int step)
        {
            int index = mList.SelectedIndex;
            int target = index + step;
            if (index < 0 || target < 0 || target >= mList.Items.Count)
                return;
            object item = mList.Items[index];
            mList.Items.RemoveAt(index);
            mList.Items.Insert(target, item);
            mList.SelectedIndex = target;
        }

        public object SelectedItem
        {
            get { return mList.SelectedItem; }
            set { mList.SelectedItem = value; }
        }

        /// <summary>
        /// The selected row's index, -1 without a selection.
        /// </summary>
        public int SelectedIndex
        {
            get { return mList.SelectedIndex; }
            set { mList.SelectedIndex = value; }
        }

        public ICollection SelectedItems => ((IListBoxItems)mList).SelectedItems;

        /// <summary>
        /// The selected row's tag, null without a selection or for a row added without one.
        /// </summary>
        public object SelectedTag => (SelectedItem as KeyValueItem)?.Tag;

        /// <summary>
        /// The selected row's key, or "" without a selection. Setting a key selects the first row
        /// with it; an unknown key leaves the selection as it is.
        /// </summary>
        public string SelectedKey
        {
            get { return SelectedItem == null ? "" : Key(SelectedItem); }
            set
            {
                foreach (object item in mList.Items)
                {
                    if (Key(item) == value)
                    {
                        mList.SelectedItem = item;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The selected row's value, or "" without a selection.
        /// </summary>
        public string SelectedValue
        {
            get
            {
                object item = SelectedItem;
                if (item == null)
                {
                    return "";
                }
                return item is KeyValueItem keyValue ? keyValue.Value : item.ToString();
            }
        }

        public IEnumerator GetEnumerator()
        {
            return mList.Items.GetEnumerator();
        }

        private static string Key(object item)
        {
            return item is KeyValueItem keyValue ? keyValue.Key : item.ToString();
        }
    }
}
