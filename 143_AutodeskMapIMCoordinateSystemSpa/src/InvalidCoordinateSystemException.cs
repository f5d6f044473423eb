using System;
using Autodesk.Map.IM.CoordinateSystem.API;

namespace Autodesk.Map.IM.CoordinateSystem.SpatialReferenceApi
{
  /// <summary>
  /// InvalidCoordinateSystemException signals that used coordinate system is invalid.
  /// Either the code name is not registered or
  /// the parameters of a coordinate system created by WKT are invalid.
  /// </summary>
  [Serializable]
  public class InvalidCoordinateSystemException : CoordinateSystemException
  {
    /// <summary>
    ///   Initializes a new instance of the <see cref="InvalidCoordinateSystemException" /> class.
    /// </summary>
    public InvalidCoordinateSystemException()
    {
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="InvalidCoordinateSystemException" /> class.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception. </param>
    public InvalidCoordinateSystemException(string message)
      : base(message)
    {
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="InvalidCoordinateSystemException" /> class.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception. </param>
    /// <param name="innerException">The exception that is the cause of the current exception.</param>
    public InvalidCoordinateSystemException(string message, System.Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
