/*
 * Serializable DatabaseException subtype with no added state; the two-argument constructor
 * delegates with an empty command text, and the protected serialization constructor is what
 * deserialization calls to rebuild it.
 */
using System;

namespace Autodesk.Map.IM.Exception.DbException.Connectivity
{
  [Serializable]
  public class ServiceNameInvalidException : DatabaseException
  {
    public ServiceNameInvalidException(string message, System.Exception innerException) :
      this(message, innerException, string.Empty)
    {}
    public ServiceNameInvalidException(string message, System.Exception innerException, string commandText) :
      base(message, innerException, commandText)
    {}

    protected ServiceNameInvalidException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    {}
  }
}
