using System;

namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// The exception that is thrown when an CS operation fails as a result of an invalid validation/conversion configuration.
	/// </summary>
	[Serializable]
	public class CsValidationStateException : MapException
	{
		/// <summary>
		/// The document-based CsTransformation constructor turns this exception into one
		/// configuration-invalid message.
		/// </summary>
		public CsValidationStateException()
		{ }

		public CsValidationStateException(string message) : base(message)
		{}
	}
}
