using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Events
{
	/// <summary>
	/// Event argument object that provides the events available when a command executes in the database
	/// and throws an exception.
	/// </summary>
	public class CommandExecuteExceptionEventArgs : EventArgs
	{
		#region Member Variables

		/// <summary>
		/// No null check is made, so a null exception only fails when ErrorMessage is read.
		/// </summary>
		private readonly IMException _exception;
		#endregion Member Variables
		
		public CommandExecuteExceptionEventArgs(IMException exception)
		{
			_exception = exception;
		}

		/// <summary>
		/// Gets the exception that was thrown when the command was executed in the database
		/// </summary>
		public IMException Exception
		{
			// Returns the same instance passed to the constructor.
			get { return _exception; }
		}

		/// <summary>
		/// Gets the message of the exception that was thrown when the command was executed in the database
		/// </summary>
		public string ErrorMessage
		{
			get
			{
				// Reads the message from the stored exception each time it is called.
				return _exception.Message;
			}
		}

	}
}
