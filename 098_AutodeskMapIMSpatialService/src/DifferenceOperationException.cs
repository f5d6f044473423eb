using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.SpatialService
{
	/// <summary>
	/// Difference operation exception class
	/// </summary>
	public class DifferenceOperationException : SpatialServiceException
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public DifferenceOperationException() { }

		/// <summary>
		/// Construct with custom message
		/// </summary>
		/// <param name="message"></param>
		public DifferenceOperationException(string message) : base(message) { }

	}
}
