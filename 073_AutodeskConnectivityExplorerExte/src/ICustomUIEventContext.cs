using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
	#region ICustomUIEventContext
	/// <summary>This interface must be passed in to the methods on IExplorerExtension.</summary>
	[CLSCompliant(false)]

	public interface ICustomUIEventContext
	{
		/// <summary>Application object for the host machine.</summary>
		IApplication Application { get; }

		/// <summary>
		/// This is the currently selected item
		/// </summary>
		ISelection SelectedObject { get; }

		/// <summary>Explorer's user control.</summary>
		UserControl UserControl { get; }

		/// <summary>
		/// A set, unlike the single SelectedObject. IDockPanelContext has no such member.
		/// </summary>
		IEnumerable<ISelection> NavSelectionSet { get; }
		/// <summary>
		/// Refreshes the Explorer UI for an updated (dirty) item. 
		/// </summary>
		void Refresh();

    }
    #endregion ICustomUIEventContext
}
