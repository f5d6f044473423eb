using System;
using System.Collections.Generic;

using System.Windows.Forms;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
	#region IDetailTabContext
	/// <summary>Provides programmatic access to various objects from within the Vault Professional Explorer.</summary>
	/// <remarks>IExplorerExtension methods accept objects of this type as parameters.</remarks>
	[CLSCompliant(false)]
	public interface IDetailTabContext
	{
		#region Properties
		/// <summary>Application object for the host machine.</summary>
		IApplication Application { get; }

		/// <summary>Explorer's user control.</summary>
		UserControl UserControl { get; }

		/// <summary>
		/// Returns the currently selected ISelection object.
		/// </summary>
		ISelection SelectedObject { get; }

		/// <summary>
		/// Dock panels get no NavSelectionSet; only this context and ICustomUIEventContext expose
		/// it.
		/// </summary>
		IEnumerable<ISelection> NavSelectionSet { get; }

		#endregion
	}
	#endregion IDetailTabContext
}
