using System.Windows.Controls;

namespace Autodesk.Map.IM.Forms.WpfControls.SortableListView
{
    /// <summary>
    /// A column of a <see cref="SortableListView"/>: clicking its header sorts by <see cref="SortPropertyName"/>.
    /// </summary>
    public class SortableGridViewColumn : GridViewColumn
    {
        /// <summary>
        /// Name of the item property the list sorts by; empty for a column that does not sort.
        /// </summary>
        public string SortPropertyName { get; set; }

        /// <summary>
        /// Whether the list is sorted by this column when it is loaded.
        /// </summary>
        public bool IsDefaultSortColumn { get; set; }
    }
}
