/*
 * Keeps the rows of a checked list in the UI element's own item list, so Count, the indexer and
 * enumeration read that element directly. Rows go in through Add. They change through the items'
 * setters, which call back RefreshItem or RefreshCheckedState to redraw their row. InitMode is
 * raised around every write into the list. The move methods shift the selected row and keep it
 * selected. LoadState and SaveState keep each row's check state per user and list name in a
 * database table.
 */
using System;
using System.Collections;
using System.Data;
using Autodesk.Map.IM.Data.Provider;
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

        /// <summary>
        /// Set by Add, RefreshItem and MoveItem around their writes into the list, and reset to
        /// false by each of them.
        /// </summary>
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
            // The check is drawn at the index the list's Add returns. The owner is set once the
            // row is in place, so later Value and Checked changes find their row.
            int index = mGui.Items.Add(item);
            item.SetOwner = this;
            ShowCheckedState(index, @checked);
            mInitMode = false;
            return item;
        }

        public void Clear()
        {
            // Owners are cleared before the rows go, so an item the caller still holds no longer
            // redraws a row of this list when its Value or Checked changes.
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
            // Each row is set through its Checked setter, which redraws that row's check through
            // RefreshCheckedState.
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
            // With no selection, SelectedIndex is -1; row 0 is already the top. Both fail this
            // test.
            if (index > 0)
            {
                MoveItem(index, index - 1);
            }
        }

        public void MoveDown()
        {
            int index = SelectedIndex;
            // Example with 5 rows: selected 2 moves to 3; selected 4, the last row, or -1 stays
            // put.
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
                // The target is counted before the removal. With 5 rows and row 1 selected, the
                // row is removed, leaving 4, then inserted at 4, which appends it as the new last
                // row.
                MoveItem(index, Count - 1);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return mGui.Items.GetEnumerator();
        }

        internal void RefreshCheckedState(CheckedListBoxItem item)
        {
            // An item that is not in this list (IndexOf gives -1) is ignored.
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
                // Writing the item back into its own slot makes the list show its new text, and
                // its check is drawn again. The selection is noted first and set again afterwards,
                // so a selected row stays selected.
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
            // The row is removed, then inserted at to, which counts rows after the removal, so to
            // is its final place. Example: 5 rows, from 1 to 3: after the removal 4 rows are left,
            // and the insert at 3 puts the row at 3. The selection is set only after init mode
            // ends.
            mGui.Items.RemoveAt(from);
            mGui.Items.Insert(to, item);
            ShowCheckedState(to, item.Checked);
            mInitMode = false;
            SelectedIndex = to;
        }

        /// <summary>
        /// Checks are drawn only when the element also implements ICheckedListBoxItems; otherwise
        /// this does nothing and the state stays in the items' own fields.
        /// </summary>
        private void ShowCheckedState(int index, bool @checked)
        {
            (mGui as ICheckedListBoxItems)?.RefreshCheckedState(index, @checked);
        }

        /// <summary>
        /// Checks the rows that <see cref="SaveState"/> stored for this user and list in the given table;
        /// a model without that table keeps the rows as they are.
        /// </summary>
        public void LoadState(Connection connection, string table, string userId, string listName)
        {
            // Without a connection or the table, it returns before any query.
            if (connection == null || !connection.ExistsTable(table))
                return;
            using (Command command = new Command("select ITEM_KEY, CHECKED from " + table + " where USER_ID=:userid and LIST_NAME=:listname", connection))
            {
                command.Parameters.Add(new DataParameter("userid", DbDataType.String, userId, ParameterDirection.Input));
                command.Parameters.Add(new DataParameter("listname", DbDataType.String, listName, ParameterDirection.Input));
                // Each stored key checks or clears every row with that key, so rows sharing a key
                // take the same state. Stored keys with no matching row are passed over, and rows
                // with no stored key keep their state. A CHECKED of 0 clears; any other number
                // checks.
                using (DataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string key = Convert.ToString(reader[0]);
                        for (int i = 0; i < Count; i++)
                        {
                            // Goes through the Checked setter, so each change is drawn in the
                            // list.
                            if (this[i].Key == key)
                                this[i].Checked = Convert.ToInt64(reader[1]) != 0;
                        }
                    }
                }
            }
        }

        /// <summary>Stores which rows are checked for this user and list, where the model has the table.</summary>
        public void SaveState(Connection connection, string table, string userId, string listName)
        {
            if (connection == null || !connection.ExistsTable(table))
                return;
            // The list's stored rows are deleted first, then one row is inserted per item. The
            // table then holds exactly the current rows, unchecked ones included.
            using (Command command = new Command("delete from " + table + " where USER_ID=:userid and LIST_NAME=:listname", connection))
            {
                command.Parameters.Add(new DataParameter("userid", DbDataType.String, userId, ParameterDirection.Input));
                command.Parameters.Add(new DataParameter("listname", DbDataType.String, listName, ParameterDirection.Input));
                command.ExecuteNonQuery();
            }
            foreach (CheckedListBoxItem item in this)
            {
                using (Command command = new Command("insert into " + table + " (USER_ID, LIST_NAME, ITEM_KEY, CHECKED) values (:userid, :listname, :itemkey, :checked)", connection))
                {
                    command.Parameters.Add(new DataParameter("userid", DbDataType.String, userId, ParameterDirection.Input));
                    command.Parameters.Add(new DataParameter("listname", DbDataType.String, listName, ParameterDirection.Input));
                    command.Parameters.Add(new DataParameter("itemkey", DbDataType.String, item.Key, ParameterDirection.Input));
                    // 1 or 0, which LoadState reads back as nonzero or zero.
                    command.Parameters.Add(new DataParameter("checked", DbDataType.Int64, item.Checked ? 1L : 0L, ParameterDirection.Input));
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
