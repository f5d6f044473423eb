using System;
using System.Collections.Generic;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
	#region ICommandContext
	/// <summary>This interface must be passed in to the methods on IExplorerExtension.</summary>
	[CLSCompliant(false)]
	public interface ICommandContext
	{
		/// <summary>Application object for the host machine.</summary>
		IApplication Application { get; }

		/// <summary>Gets the list of currently selected items.</summary>
		IEnumerable<ISelection> CurrentSelectionSet { get; }

		/// <summary>Gets the list of items selected in the currently active view.</summary>
		IEnumerable<ISelection> ViewSelectionSet { get; }

		/// <summary>Gets the list of the items selected in the navigation pane.</summary>
		IEnumerable<ISelection> NavSelectionSet { get; }

		/// <summary>Gets the list of the items selected in the preview pane.</summary>
		IEnumerable<ISelection> PreviewSelectionSet { get; }


		/// <summary>Sets a flag to cause the host application to refresh the current object.</summary>
		bool ForceRefresh { set; }

		/// <summary>Sets the view in the host app to a particular displayed location.</summary>
		LocationContext GoToLocation { set; }
	}
	#endregion ICommandContext
}
