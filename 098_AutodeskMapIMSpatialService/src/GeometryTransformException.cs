using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.SpatialService
{
	/// <summary>
	/// Geometry transform exception class
	/// </summary>
	public class GeometryTransformException : SpatialServiceException
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public GeometryTransformException() { }

		/// <summary>
		/// Construct with custom message
		/// </summary>
		/// <param name="message"></param>
		public GeometryTransformException(string message) : base(message) { }

	}
}
