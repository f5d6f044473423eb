/*
 * Serializable SpatialException subtype that only passes message, inner exception and command text
 * to its base; the shorter constructor supplies an empty command text, and the protected
 * constructor serves deserialization.
 */
using System;

namespace Autodesk.Map.IM.Exception.DbException.Spatial
{
  [Serializable]
  public class SpatialObjectConstructionException : SpatialException
  {
    public SpatialObjectConstructionException(string message, System.Exception innerException) :
      this(message, innerException, string.Empty)
    {}
    public SpatialObjectConstructionException(string message, System.Exception innerException, string commandText) :
      base(message, innerException, commandText)
    {}

    protected SpatialObjectConstructionException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    {}
  }
}
