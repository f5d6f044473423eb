using Autodesk.Map.IM.Exception;


namespace Autodesk.Map.IM.SpatialService
{
	/// <summary>
	/// Intersection operation exception class
	/// </summary>
	public class IntersectionOperationException : SpatialServiceException
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public IntersectionOperationException()
		{
		}

		/// <summary>
		/// Construct with custom message
		/// </summary>
		/// <param name="message"></param>
		public IntersectionOperationException(string message) : base(message)
		{
		}

	}

}
