using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.SpatialService
{
	/// <summary>
	/// Buffer operation exception class
	/// </summary>
	public class BufferOperationException : SpatialServiceException
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public BufferOperationException() { }

		/// <summary>
		/// Construct with custom message
		/// </summary>
		/// <param name="message"></param>
		public BufferOperationException(string message) : base(message) { }

	}
}
