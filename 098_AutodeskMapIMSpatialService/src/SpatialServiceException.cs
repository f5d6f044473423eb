using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.SpatialService
{
	/// <summary>
	/// Abstract base exception class for spatial service
	/// </summary>
	public abstract class SpatialServiceException : IndustryModelException
	{
		/// <summary>
		/// Fixed response for this exception type
		/// </summary>
		protected override Response? FixedResponse
		{
			// Every spatial service exception, including buffer, difference, intersection, union
			// and transform errors, gets the Ignore response; derived types do not override it.
			get { return Response.Ignore; }
		}

		/// <summary>
		/// Construct with default message
		/// </summary>
		public SpatialServiceException() { }

		/// <summary>
		/// Construct with custom message
		/// </summary>
		/// <param name="message"></param>
		public SpatialServiceException(string message) : base(message) { }

	}
}
