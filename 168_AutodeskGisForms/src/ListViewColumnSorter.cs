/*
 * Orders ListView items by the text of the sort column, compared case-insensitively, in the
 * direction given by Order; with SortOrder.None every pair compares equal. When built with
 * sortByCheck, ascending order puts checked items before unchecked ones and sorts by text within
 * each group. In that mode descending order sorts by text alone, without reversing it. The caller
 * sets SortColumn and Order before the ListView sorts.
 */
using System.Windows.Forms;

namespace Autodesk.Gis.Forms
{
	/// <summary>
	/// This class is an implementation of the 'IComparer' interface.
	/// </summary>
	public class ListViewColumnSorter : System.Collections.IComparer
	{
		private int ColumnToSort;
		private SortOrder OrderOfSort;

		private System.Collections.CaseInsensitiveComparer ObjectCompare;
		private bool sortByCheck;

		public ListViewColumnSorter()
		{
			ColumnToSort = 0;

			OrderOfSort = SortOrder.None;

			ObjectCompare = new System.Collections.CaseInsensitiveComparer();

			sortByCheck = false;
		}

		public ListViewColumnSorter( bool sortByCheck )
		{
			ColumnToSort = 0;

			OrderOfSort = SortOrder.None;

			ObjectCompare = new System.Collections.CaseInsensitiveComparer();

			this.sortByCheck = sortByCheck;
		}

		//*********************************************************************
		public int Compare( object x, object y )
		//*********************************************************************
		{
			int returnValue;

			// Both arguments must be ListViewItems, and each needs a subitem at ColumnToSort.
			ListViewItem listviewX = (ListViewItem)x;
			ListViewItem listviewY = (ListViewItem)y;


			if( sortByCheck )
			{
				if( OrderOfSort == SortOrder.Ascending )
				{
					returnValue = CompareCheck( listviewX, listviewY );
				}

				else if( OrderOfSort == SortOrder.Descending )
				{
					returnValue = CompareStrings( listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text );
				}

				else
				{
					returnValue = 0;
				}
			}

			else
			{
				returnValue = CompareStrings( listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text );

				if( OrderOfSort == SortOrder.Ascending )
				{
				}

				else if( OrderOfSort == SortOrder.Descending )
				{
					// Negating reverses ascending order; e.g. "a" against "B" gives a negative
					// result here, which becomes positive.
					returnValue = -returnValue;
				}

				else
				{
					returnValue = 0;
				}
			}

			return returnValue;
		}

		public virtual int CompareCheck( ListViewItem item1, ListViewItem item2 )
		{
			int returnValue = 0;

			// With equal check states the text decides, so items stay ordered within the checked
			// and unchecked groups.
			if( item1.Checked == item2.Checked )
			{
				returnValue = CompareStrings( item1.SubItems[ColumnToSort].Text, item2.SubItems[ColumnToSort].Text );

				return returnValue;
			}

			else if( item1.Checked == true && item2.Checked == false )
			{
				// Checked sorts before unchecked.
				returnValue = -1;
				return returnValue;
			}

			else if( item1.Checked == false && item2.Checked == true )
			{
				returnValue = 1;
				return returnValue;
			}

			return returnValue;
		}

		/// <summary>
		/// Virtual, so a subclass can replace the text comparison that both Compare and
		/// CompareCheck use.
		/// </summary>
		public virtual int CompareStrings( string string1, string string2 )
		{
			return ObjectCompare.Compare( string1, string2 );
		}

		public int SortColumn
		{
			set
			{
				ColumnToSort = value;
			}


			get
			{
				return ColumnToSort;
			}
		}

		public SortOrder Order
		{
			set
			{
				OrderOfSort = value;
			}


			get
			{
				return OrderOfSort;
			}
		}
	}
}
