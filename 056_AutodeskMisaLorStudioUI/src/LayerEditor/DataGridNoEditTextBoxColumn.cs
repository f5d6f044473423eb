/*
 * A DataGrid text column that cannot be edited: the constructor marks it ReadOnly, and Edit is
 * overridden with an empty body, so a request to edit a cell does nothing.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.LayerEditor
{
	/// <summary>
	/// Summary description for DataGridNoEditTextBoxColumn.
	/// </summary>
	public class DataGridNoEditTextBoxColumn : DataGridTextBoxColumn
	{
		public DataGridNoEditTextBoxColumn() : base ()
		{
			ReadOnly = true;
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			// disable editing
		}

	}
}
