/*
 * Orders ListView items by the ordinal text of one sub-item column, so a ListView can sort its
 * rows on that column.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Autodesk.Map.IM.DBMaintenance
{
    internal class ListViewItemComparer : IComparer
    {
        readonly int column;
        readonly bool ascending;

        internal ListViewItemComparer(int column, bool ascending)
        {
            this.column = column;
            this.ascending = ascending;
        }

        public int Compare(object x, object y)
        {
            // A row with no sub-item at this column yields null, which string.Compare orders
            // before any text, so short rows gather at one end.
            string left = ((ListViewItem)x).SubItems.Count > column ? ((ListViewItem)x).SubItems[column].Text : null;
            string right = ((ListViewItem)y).SubItems.Count > column ? ((ListViewItem)y).SubItems[column].Text : null;

            // Ordinal comparison goes by character code and is case-sensitive, so "B" comes before
            // "a".
            var compareValue = string.Compare(left, right, StringComparison.Ordinal);

            if (ascending)
            {
                compareValue *= -1;
            }

            return compareValue;
        }
    }
}
