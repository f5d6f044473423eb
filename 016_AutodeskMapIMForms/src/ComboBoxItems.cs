/*
 * Adapts the GUI combo box's raw item list and selection into a keyed collection. Entries are
 * either plain objects, usually strings, or KeyValueItem entries carrying key, value and an
 * optional tag, and each accessor handles both kinds. The Add overloads funnel into the two core
 * Add methods, which raise InitMode while they work so the owning ComboBox suppresses
 * SelectionChanged, and select the first entry if nothing was selected. Lookups by key or value
 * use case-sensitive binary comparison and stop at the first match.
 */
using System;
using System.Collections;
using System.Data;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;

namespace Autodesk.Map.IM.Forms
{
    public class ComboBoxItems : IEnumerable
    {
        /// <summary>
        /// The GUI widget that actually stores the items and the selection; this class keeps no
        /// item state of its own.
        /// </summary>
        private IComboBoxItems mOwner;

        /// <summary>
        /// Read by ComboBox to suppress SelectionChanged while items are being added or reordered.
        /// </summary>
        private bool mInitMode;

        internal ComboBoxItems( IComboBoxItems owner )
        {
            mInitMode = false;
            mOwner = owner;
        }

        internal bool InitMode
        {
            get
            {
                return mInitMode;
            }
        }

        public void Clear()
        {
            mOwner.Items.Clear();
        }

        /// <summary>
        /// Adding into an empty or unselected list makes the new entry the selection, so a freshly
        /// filled box always shows its first item.
        /// </summary>
        public void Add(string value)
        {
            mInitMode = true;
            mOwner.Items.Add(value);
            if (mOwner.SelectedIndex == -1)
                mOwner.SelectedIndex = 0;
            mInitMode = false;
        }

        public void Add(string key, string value)
        {
            var newItem = new KeyValueItem();
            newItem.Key = key;
            newItem.Value = value;
            Add(newItem);
        }

        public void Add(string key, string value, object tag)
        {
            var newItem = new KeyValueItem();
            newItem.Key = key;
            newItem.Value = value;
            newItem.Tag = tag;
            Add(newItem);
        }

        public void AddWebDisableItem(string key, string value, object tag)
        {
            var newItem = new KeyValueItem();
            newItem.Key = key;
            newItem.Value = value;
            newItem.Tag = tag;
            newItem.WebEnabled = false;
            Add(newItem);
        }

        /// <summary>
        /// Each element of a list is converted to a string and added separately, and the return
        /// value is the index of the last one added, or 0 for an empty list; for example, adding
        /// {"a","b"} to an empty box returns 1 and selects index 0. A string is not an IList, so it
        /// is added as a single item.
        /// </summary>
        public int Add(object item)
        {
            mInitMode = true;
            int retVal = default;
            if (item is IList)
            {
                foreach (var itemInList in (IEnumerable)item)
                {
                    retVal = mOwner.Items.Add(Conversions.ToString(itemInList));
                }
            }
            else
                retVal = mOwner.Items.Add(item);

            if (mOwner.SelectedIndex == -1)
                mOwner.SelectedIndex = 0;
            mInitMode = false;
            return retVal;
        }

        /// <summary>
        /// A single-column result gives plain string items; otherwise column 0 becomes the key and
        /// column 1 the value, and any further columns are ignored.
        /// </summary>
        public void Add(Autodesk.Map.IM.Data.Provider.Connection connection, string sql)
        {
            RecordReader rs;
            rs = new RecordReader(connection);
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

        public void Add(System.Data.DataTable dataTable, string keyColumnName, string valueColumnName)
        {
            // Concatenating with "" turns DBNull and null cells into empty strings instead of
            // failing.
            foreach (DataRow dr in dataTable.Rows)
                Add(dr[keyColumnName] + "", dr[valueColumnName] + "");
        }

        /// <summary>
        /// Removes only the first entry whose key matches, or a plain item equal to the key; the
        /// break right after Remove is required, because modifying the list would invalidate the
        /// running enumerator.
        /// </summary>
        public void Remove(string key)
        {
            foreach ( object item in mOwner.Items )
            {
                if ( item is KeyValueItem )
                {
                    KeyValueItem kvi = (KeyValueItem) item;
                    if ( Operators.CompareString( kvi.Key, key, false ) == 0 )
                    {
                        mOwner.Items.Remove( kvi );
                        break;
                    }
                }
                else
                {
                    if ( Operators.ConditionalCompareObjectEqual( item, (object) key, false ) )
                    {
                        mOwner.Items.Remove( (object) key );
                        break;
                    }
                }
            }
        }

        public void Remove(object value)
        {
            mOwner.Items.Remove(value);
        }

        public int Count
        {
            get
            {
                return mOwner.Items.Count;
            }
        }

        public string SelectedKey
        {
            get
            {
                // Returns "" when the list is empty or nothing is selected; a plain item returns
                // its ToString text as the key.
                if (Count == 0 || mOwner.SelectedItem == null)
                    return "";
                else if (mOwner.SelectedItem is KeyValueItem)
                    return ((KeyValueItem)mOwner.SelectedItem).Key;
                else
                    return mOwner.SelectedItem.ToString();
            }

            // If no entry matches, the selection is left unchanged.
            set
            {
                foreach ( object item in mOwner.Items )
                {
                    if ( item is KeyValueItem )
                    {
                        KeyValueItem kvi = (KeyValueItem) item;
                        if ( Operators.CompareString( kvi.Key, value, false ) == 0 )
                        {
                            mOwner.SelectedItem = kvi;
                            break;
                        }
                    }
                    else
                    {
                        if ( Operators.ConditionalCompareObjectEqual( item, (object) value, false ) )
                        {
                            mOwner.SelectedItem = item;
                            break;
                        }
                    }
                }
            }
        }

        public string SelectedValue
        {
            get
            {
                if (Count == 0 | mOwner.SelectedItem == null)
                    return "";
                else if (mOwner.SelectedItem is KeyValueItem)
                    return ((KeyValueItem)mOwner.SelectedItem).Value;
                else
                    return mOwner.SelectedItem.ToString();
            }

            // Unlike the key setter, this matches only plain items that are strings, besides
            // KeyValueItem values.
            set
            {
                foreach ( object item in mOwner.Items )
                {
                    if ( item is KeyValueItem )
                    {
                        var kvi = (KeyValueItem) item;
                        if ( Operators.CompareString( kvi.Value, value, false ) == 0 )
                        {
                            mOwner.SelectedItem = kvi;
                            break;
                        }
                    }
                    else if ( item is string && Operators.ConditionalCompareObjectEqual( item, (object) value, false ) )
                    {
                        mOwner.SelectedItem = item;
                        break;
                    }
                }
            }
        }

        public object SelectedItem
        {
            get
            {
                return mOwner.SelectedItem;
            }

            set
            {
                mOwner.SelectedItem = value;
            }
        }

        public object SelectedTag
        {
            get
            {
                if (Count == 0 | mOwner.SelectedItem == null)
                {
                    return null;
                }

                if (mOwner.SelectedItem is KeyValueItem)
                {
                    return ((KeyValueItem)mOwner.SelectedItem).Tag;
                }

                // Items that are not KeyValueItem are asked for a Tag member by late binding; if
                // they lack one or the call fails, null is returned.
                try
                {
                    return NewLateBinding.LateGet(mOwner.SelectedItem, null, "Tag", new object[0], null, null, null);
                }
                catch (System.Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    object retVal = null;
                    ProjectData.ClearProjectError();
                    return retVal;
                }
            }
        }

        public int SelectedIndex
        {
            get
            {
                return mOwner.SelectedIndex;
            }

            set
            {
                // Ignored while the list is empty.
                if (mOwner.Items.Count > 0)
                    mOwner.SelectedIndex = value;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return mOwner.Items.GetEnumerator();
        }

        public object this[int index]
        {
            get
            {
                return mOwner.Items[index];
            }

            set
            {
                mOwner.Items[index] = value;
            }
        }

        /// <summary>
        /// For a plain item, Key and Value both return the same string conversion of the item.
        /// </summary>
        public string Key(int index)
        {
            if (mOwner.Items[index] is KeyValueItem)
                return ((KeyValueItem)mOwner.Items[index]).Key;
            else
                return Conversions.ToString(mOwner.Items[index]);
        }

        public string Value(int index)
        {
            if (mOwner.Items[index] is KeyValueItem)
                return ((KeyValueItem)mOwner.Items[index]).Value;
            else
                return Conversions.ToString(mOwner.Items[index]);
        }

        public void MoveUp()
        {
            // The swap runs in init mode so that replacing the items stays silent; init mode ends
            // before the selection moves, so following the moved item can raise SelectionChanged.
            // For example, with [a,b,c] and index 2 selected, the list becomes [a,c,b] and index 1
            // (c) is selected.
            if (Count != 0 && SelectedIndex > 0)
            {
                mInitMode = true;
                SwapItems(SelectedIndex, SelectedIndex - 1);
                mInitMode = false;
                SelectedIndex -= 1;
            }
        }

        public void MoveDown()
        {
            // Requires a selection that is not the last item; otherwise it follows the same order
            // as MoveUp.
            if (Count != 0 && SelectedIndex >= 0 && SelectedIndex != Count - 1)
            {
                mInitMode = true;
                SwapItems(SelectedIndex, SelectedIndex + 1);
                mInitMode = false;
                SelectedIndex += 1;
            }
        }

        private void SwapItems(int index1, int index2)
        {
            var ItemVal1 = mOwner.Items[index1];
            mOwner.Items[index1] = mOwner.Items[index2];
            mOwner.Items[index2] = ItemVal1;
        }

        /// <summary>
        /// Case-sensitive; plain items are compared by their ToString text.
        /// </summary>
        public bool ContainsKey(string value)
        {
            foreach ( var item in mOwner.Items )
            {
                if ( item is KeyValueItem )
                {
                    if ( Operators.CompareString( ((KeyValueItem) item).Key, value, false ) == 0 )
                    {
                        return true;
                    }
                }
                else
                {
                    if ( Operators.CompareString( item.ToString(), value, false ) == 0 )
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
