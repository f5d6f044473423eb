/*
 * A named filter that answers, for each column id, whether a column may be displayed.
 */
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Forms.Interfaces
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public interface IGridCustomizationColumnFilterProvider
	{
		string Name { get; }

		bool CanDisplayColumn(string columnId);
	}
}
