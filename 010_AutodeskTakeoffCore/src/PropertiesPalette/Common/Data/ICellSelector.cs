/*
 * Contract exposing a TreeList and its selected cells, with methods that clear or remove cells and
 * check for an overridable selection.
 */
using System.Collections.Generic;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Data
{
	internal interface ICellSelector
	{
		// Properties
		DevExpress.XtraTreeList.TreeList TreeListControl
		{
			get;
		}

		IList<TreeListCell> SelectedCells
		{
			get;
		}

		// Methods
		void ClearCellSelectSet();
		bool IsOverridableCellSelected();
		void RemoveCells(IList<TreeListCell> cellList);

	}
}
