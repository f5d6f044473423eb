/*
 * Wraps a WinForms DataGridViewColumnCollection, exposes its columns as ITBGridColumn items, and
 * hides a column named "PlaceHolder" from counting and name lookup. The constructor subscribes to
 * the inner collection's CollectionChanged event and re-raises each change with this wrapper as
 * the sender, so listeners see the wrapper instead of the grid's own collection. Filtered queries
 * such as GetFirstColumn, GetColumnsWidth and IndexOf pass straight through to the inner
 * collection, so they still see the placeholder. The generic enumerator yields only ITBGridColumn
 * instances, while the non-generic one yields every inner column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    public sealed class TBGridViewColumnCollection : IEnumerable, ITBGridViewColumnCollection, IEnumerable<ITBGridColumn>
    {
        /// <summary>
        /// This is the column collection owned by the grid, and every member reads it live, so
        /// counts and lookups reflect later additions and removals without any copy.
        /// </summary>
        private readonly DataGridViewColumnCollection innerList;

        public TBGridViewColumnCollection(DataGridViewColumnCollection baseCollection)
        {
            innerList = baseCollection;
            baseCollection.CollectionChanged += baseCollection_CollectionChanged;
        }

        public event CollectionChangeEventHandler CollectionChanged;

        /// <summary>
        /// Passes the inner collection's change event on unchanged except for the sender; when
        /// nothing is subscribed, the event is dropped.
        /// </summary>
        private void baseCollection_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }

        private DataGridViewColumnCollection InnerList
        {
            get { return innerList; }
        }

        #region ITBGridViewColumnCollection Members

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public int Count
        {
            get
            {
                // The placeholder is matched by name on the inner list, so five inner columns that
                // include "PlaceHolder" report a Count of 4.
                if (InnerList.Contains("PlaceHolder"))
                {
                    return InnerList.Count - 1;
                }

                return InnerList.Count;
            }
        }

        public ITBGridColumn this[int index]
        {
            get
            {
                // The index points into the full inner list, placeholder included, so it does not
                // line up with Count. An inner column that is not an ITBGridColumn comes back as
                // null instead of throwing.
                return InnerList[index] as ITBGridColumn;
            }
        }

        public ITBGridColumn this[string columnName]
        {
            get
            {
                // Looks the name up in the inner list; a name that exists but belongs to a column
                // that does not implement ITBGridColumn yields null.
                DataGridViewColumn col = InnerList[columnName];
                if (col is ITBGridColumn)
                {
                    return (ITBGridColumn)col;
                }

                return null;
            }
        }

        public bool Contains(ITBGridColumn tbGridViewColumn)
        {
            foreach (var column in InnerList)
            {
                // Only ITBGridColumn entries are compared, using the argument's Equals, so a null
                // argument throws as soon as an ITBGridColumn entry is reached.
                if (column is ITBGridColumn && tbGridViewColumn.Equals(column))
                {
                    return true;
                }
            }

            return false;
        }

        public bool Contains(string columnName)
        {
            // The placeholder is reported as absent in any letter case, which matches its
            // exclusion from Count.
            if (string.Equals("PlaceHolder", columnName, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            return InnerList.Contains(columnName);
        }

        public int GetColumnCount(DataGridViewElementStates includeFilter)
        {
            return InnerList.GetColumnCount(includeFilter);
        }

        public int GetColumnsWidth(DataGridViewElementStates includeFilter)
        {
            return InnerList.GetColumnsWidth(includeFilter);
        }

        public DataGridViewColumn GetFirstColumn(DataGridViewElementStates includeFilter)
        {
            return InnerList.GetFirstColumn(includeFilter);
        }

        public DataGridViewColumn GetFirstColumn(DataGridViewElementStates includeFilter,
                                                 DataGridViewElementStates excludeFilter)
        {
            return InnerList.GetFirstColumn(includeFilter, excludeFilter);
        }

        public DataGridViewColumn GetLastColumn(DataGridViewElementStates includeFilter,
                                                DataGridViewElementStates excludeFilter)
        {
            return InnerList.GetLastColumn(includeFilter, excludeFilter);
        }

        public DataGridViewColumn GetNextColumn(DataGridViewColumn dataGridViewColumnStart,
                                                DataGridViewElementStates includeFilter,
                                                DataGridViewElementStates excludeFilter)
        {
            return InnerList.GetNextColumn(dataGridViewColumnStart, includeFilter, excludeFilter);
        }

        public DataGridViewColumn GetPreviousColumn(DataGridViewColumn dataGridViewColumnStart,
                                                    DataGridViewElementStates includeFilter,
                                                    DataGridViewElementStates excludeFilter)
        {
            return InnerList.GetPreviousColumn(dataGridViewColumnStart, includeFilter, excludeFilter);
        }

        public int IndexOf(DataGridViewColumn dataGridViewColumn)
        {
            return InnerList.IndexOf(dataGridViewColumn);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Unlike the generic enumerator below, this one yields every inner column, including
            // any that is not an ITBGridColumn.
            return innerList.GetEnumerator();
        }

        #endregion

        public IEnumerator<ITBGridColumn> GetEnumerator()
        {
            // Filters lazily with a type test, so a foreach over ITBGridColumn skips other column
            // types instead of failing on a cast.
            foreach (var column in innerList)
            {
                if (column is ITBGridColumn) yield return (ITBGridColumn)column;
            }
        }
    }
}
