using System;
using System.ComponentModel;

using AXDC = Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
	#region CommandBeginEventArgs + CommandEndEventArgs


	/// <summary>Provides arguments for the CommandBegin event.</summary>
	public class CommandBeginEventArgs : EventArgs
	{
		/// <summary>The ID of the command that started.</summary>
		public string CommandId { get; private set; }

		/// <summary>Constructor. Cannot be called by extension code.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CommandBeginEventArgs(string commandId)
		{
			// commandId is stored as given, with no null or empty check.
			this.CommandId = commandId;
		}
	}

	/// <summary>Provides arguments for the CommandEnd event.</summary>
	public class CommandEndEventArgs : EventArgs
	{
		/// <summary>The ID of the command that has ended.</summary>
		public string CommandId { get; private set; }

		/// <summary>Constructor. Cannot be called by extension code.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CommandEndEventArgs(string commandId)
		{
			// commandId is stored as given, with no null or empty check.
			this.CommandId = commandId;
		}
	}


	#endregion
}
