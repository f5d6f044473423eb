using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms;
/// <summary>
/// Class AlwaysEnabledListView.
/// Implements the <see cref="ListView" />
/// </summary>
/// <seealso cref="ListView" />
class AlwaysEnabledListView : ListView
{
    /// <summary>
    /// The kill focus window message.
    /// </summary>
    private const int WM_KILLFOCUS = 0x0008;
    /// <summary>
    /// The last ordered column
    /// </summary>
    private int? lastOrderedColumn;
    /// <summary>
    /// The sort order
    /// </summary>
    private SortOrder sortOrder = SortOrder.Ascending;
    /// <summary>
    /// Initializes a new instance of the <see cref="AlwaysEnabledListView" /> class.
    /// </summary>
    public AlwaysEnabledListView()
        : base()
    {
        // Built-in sorting is turned off; order comes only from the comparer set on column click.
        Sorting = SortOrder.None;
        Focus();
        this.ColumnClick += ListView_ColumnClick;
    }
    /// <summary>
    /// Listviews the column click.
    /// </summary>
    /// <param name="o">The o.</param>
    /// <param name="e">The <see cref="ColumnClickEventArgs"/> instance containing the event data.</param>
    private void ListView_ColumnClick(object o, ColumnClickEventArgs e)
    {
        ListView listView = (ListView)o;

        // Clicking the same column again toggles the direction; a different column always restarts
        // ascending.
        if ((lastOrderedColumn != null) && ((int)lastOrderedColumn == e.Column))
        {
            if (sortOrder == SortOrder.Ascending)
            {
                sortOrder = SortOrder.Descending;
            }
            else
            {
                sortOrder = SortOrder.Ascending;
            }
        }
        else
        {
            sortOrder = SortOrder.Ascending;
        }

        lastOrderedColumn = e.Column;

        // Assigning a new comparer makes the list view re-sort immediately.
        this.ListViewItemSorter = new ColumnSortingListViewItemComparer(e.Column, sortOrder);
    }
    /// <summary>
    /// Overrides WD procedure
    /// </summary>
    /// <param name="m"></param>
    protected override void WndProc(ref Message m)
    {
        // Dropping the kill-focus message keeps the list painted as focused, so the selection
        // stays highlighted after focus leaves.
        if (m.Msg != WM_KILLFOCUS) { base.WndProc(ref m); }
    }
    /// <summary>
    /// Class ColumnSortingListViewItemComparer.
    /// Implements the <see cref="System.Collections.IComparer" /> 
    /// </summary>
    private class ColumnSortingListViewItemComparer : System.Collections.IComparer
    {
        /// <summary>
        /// The col
        /// </summary>
        private int col;
        /// <summary>
        /// The order
        /// </summary>
        private SortOrder order;
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnSortingListViewItemComparer"/> class.
        /// </summary>
        /// <param name="column">The column.</param>
        public ColumnSortingListViewItemComparer(int column) : this(column, SortOrder.Ascending) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnSortingListViewItemComparer"/> class.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="order">The order.</param>
        public ColumnSortingListViewItemComparer(int column, SortOrder order)
        {
            col = column;
            this.order = order;
        }
        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>System.Int32.</returns>
        public int Compare(object x, object y)
        {
            if (order == SortOrder.Ascending)
            {
                // Case-insensitive, culture-aware text comparison, so numbers sort as text, e.g.
                // "10" before "9".
                return String.Compare(((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text, StringComparison.CurrentCultureIgnoreCase);
            }
            else
            {
                // Descending swaps the arguments instead of negating the result.
                return String.Compare(((ListViewItem)y).SubItems[col].Text, ((ListViewItem)x).SubItems[col].Text, StringComparison.CurrentCultureIgnoreCase);
            }
        }
    }
}
