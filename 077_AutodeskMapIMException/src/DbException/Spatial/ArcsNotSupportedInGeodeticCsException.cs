/*
 * Serializable SpatialException subtype with no fields of its own: the two-argument constructor
 * forwards to the three-argument one with an empty command text, and the protected constructor
 * restores the base state during deserialization.
 */
using System;

namespace Autodesk.Map.IM.Exception.DbException.Spatial
{
  [Serializable]
  public class ArcsNotSupportedInGeodeticCsException : SpatialException
  {
    public ArcsNotSupportedInGeodeticCsException(string message, System.Exception innerException) :
      this(message, innerException, string.Empty)
    {}
    public ArcsNotSupportedInGeodeticCsException(string message, System.Exception innerException, string commandText) 
      : base(message, innerException, commandText)
    {}

    protected ArcsNotSupportedInGeodeticCsException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    {}
  }
}
