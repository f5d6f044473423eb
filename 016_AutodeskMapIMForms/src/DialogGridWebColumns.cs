/*
 * Holds the grid's column definitions in an ArrayList and enumerates them in insertion order,
 * which fixes the buffer column positions.
 */
using System;
using System.Drawing;


namespace Autodesk.Map.IM.Forms
{
	internal class DialogGridWebColumn
	{
		public string Caption;
		public string Name;
		public int Width;
		public string Value;
		public StringFormat Format;
		public object Control;

		public DialogGridWebColumn()
		{
			Format = new StringFormat();
		}
	}

	internal class DialogGridWebColumns : System.Collections.IEnumerable
	{
		private System.Collections.ArrayList vmob_Items = new System.Collections.ArrayList();

		public DialogGridWebColumns()
		{
		}

		public void Clear()
		{
			vmob_Items.Clear();
		}

		public int Count
		{
			get
			{
				return vmob_Items.Count;
			}
		}

		public DialogGridWebColumn this[int index]
		{
			get
			{
				return (DialogGridWebColumn)vmob_Items[index];
			}
		}

		public DialogGridWebColumn LastItem
		{
			get
			{
				// Returns null when the list is empty.
				DialogGridWebColumn retur = null;
				if (vmob_Items.Count > 0)
				{
					retur = (DialogGridWebColumn)vmob_Items[vmob_Items.Count - 1];
				}
				return retur;
			}
		}

		public void Add(DialogGridWebColumn GridColumn)
		{
			// Names are uppercased and trimmed, so header clicks report the uppercase name; a null
			// Name throws here.
			GridColumn.Name = GridColumn.Name.ToUpper().Trim();
			if (GridColumn.Width == 0)
			{
				// A width of 0 defaults to 100 only in this overload; the name-based Add keeps
				// whatever width it is given.
				GridColumn.Width = 100;
			}
			vmob_Items.Add(GridColumn);
		}

		public void Add(string name, string caption, int width)
		{
			var column = new DialogGridWebColumn();
			column.Name = name.ToUpper().Trim();
			column.Caption = caption;
			column.Width = width;
			vmob_Items.Add(column);
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return vmob_Items.GetEnumerator();
		}
	}
}
