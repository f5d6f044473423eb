/*
 * Grid column for choice values. Its CellTemplate getter swaps in a TBComboBoxCell whenever the
 * current template is of another type, so every cell built from the column is a TBComboBoxCell.
 * Caption and the ITBGridColumn members simply forward to the base column.
 */
using System;
using System.Windows.Forms;
using AcMapThemeUtilMgd;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;

namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
	public class TBComboBoxColumn : DataGridViewTextBoxColumn, ITBGridColumn
	{
	    public override DataGridViewCell CellTemplate
	    {
	        get
	        {
	            // This check also runs when a template of another cell type was assigned, which is
	            // replaced on first read.
	            if (base.CellTemplate == null || !(base.CellTemplate is TBComboBoxCell))
	            {
	                this.CellTemplate = new TBComboBoxCell();
	            }
	            return base.CellTemplate;
	        }
	    }

		public string Caption
		{
			get { return HeaderText; }
			set { HeaderText = value; }
		}


		#region ITBGridColumn Members

		String ITBGridColumn.Name
		{
			get { return Name; }
		}

		int ITBGridColumn.DisplayIndex
		{
			get { return DisplayIndex; }
			set { DisplayIndex = value; }
		}

		int ITBGridColumn.Width
		{
			get { return Width; }
			set { Width = value; }
		}

		#endregion
    }
}
