using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using AXDC = Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
	#region IApplication
	/// <summary>This interface is be implemented by the host application.</summary>
	/// <remarks>Copies of IApplication objects are passed to the IExplorerExtension methods.</remarks>
	[CLSCompliant(false)]
	public interface IApplication
	{
		#region Properties
		/// <summary>Provides access to the data management connection.</summary>
		AXDC.Connection Connection { get; }

		/// <summary>The unique command IDs of the commands assigned by this extension.</summary>
		IEnumerable<string> CommandIds { get; }

		/// <summary>The unique tab page IDs of the tabs assigned by this extension.</summary>
		IEnumerable<string> TabPageIds { get; }

		/// <summary>The full name for the application.</summary>
		string Name { get; }

		/// <summary>The title for the application.</summary>
		string Title { get; }

		/// <summary>The version of the application.</summary>
		Version Version { get; }

		/// <summary>The icon for the application.</summary>
		System.Drawing.Icon Icon { get; }

		/// <summary>The icon for the application.</summary>
		/// <remarks>This is needed to get around marshalling issues when crossing the .NET/C++ boundry.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IntPtr GetIconAsIntPtr();

        #endregion

        #region Events

        /// <summary>The CommandBegin event is raised just before a command is executed.</summary>
		event EventHandler<CommandBeginEventArgs> CommandBegin;

		/// <summary>The CommandEnd event is raised just after a command is executed.</summary>
		event EventHandler<CommandEndEventArgs> CommandEnd;

		#endregion Events
	}
	#endregion IApplication
}
