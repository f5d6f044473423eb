using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.SpatialService
{
	/// <summary>
	/// Union operation exception class
	/// </summary>
	public class UnionOperationException : SpatialServiceException
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public UnionOperationException() { }

		/// <summary>
		/// Construct with custom message
		/// </summary>
		/// <param name="message"></param>
		public UnionOperationException(string message) : base(message) { }

	}
}
