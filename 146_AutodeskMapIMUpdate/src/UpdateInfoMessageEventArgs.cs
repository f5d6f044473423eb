using System;

namespace Autodesk.Map.IM.Update {
	/// <summary>
	/// Contains the information created when information messages during an update should be passed on to the process making the update.
	/// </summary>
	/// <add key="public">internal</add>
	/// <exclude accessor="member"/>
	public class UpdateInfoMessageEventArgs : EventArgs {
		/// <summary>
		/// Both fields are readonly and are set only in the constructor, so a handler cannot change
		/// the message it receives.
		/// </summary>
		private readonly string _message;
		private readonly UpdateMessageType _updateMessageType;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="message">Update message.</param>
		/// <add key="public">All</add>
		/// <exclude accessor="all"/>
		public UpdateInfoMessageEventArgs(string message) : this(message, UpdateMessageType.UserAndLog) {
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="message">Update message.</param>
		/// <param name="type">Type of update message within calling context (log only or both log and user)</param>
		/// <add key="public">All</add>
		/// <exclude accessor="all"/>
		public UpdateInfoMessageEventArgs(string message, UpdateMessageType type) {
			_message = message;
			_updateMessageType = type;
		}

		/// <summary>
		/// Gets the message
		/// </summary>
		/// <add key="public">All</add>
		/// <exclude accessor="all"/>
		public string Message {
			// Returns the message as passed in. It may be null, because the constructors do not
			// check it.
			get { return _message; }
		}

		/// <summary>
		/// Gets the message type.
		/// </summary>
		/// <add key="public">All</add>
		/// <exclude accessor="all"/>
		public UpdateMessageType Type
		{
			// Tells the caller whether to only log the message or also show it to the user.
			get { return _updateMessageType; }
		}
	}
}
