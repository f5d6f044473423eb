using System;

namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// The exception that is thrown when a map operation fails as a result of an invalid state.
	/// </summary>
	[Serializable]
	public class InvalidMapStateException : MapException
	{
		/// <summary>
		/// CsTransformation throws this when an instance that failed to initialize is used.
		/// </summary>
		public InvalidMapStateException()
		{ }

		public InvalidMapStateException(string message) : base(message)
		{ }
	}
}
