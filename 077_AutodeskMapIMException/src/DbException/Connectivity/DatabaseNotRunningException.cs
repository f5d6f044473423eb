/*
 * Serializable DatabaseException subtype that adds no state of its own: the two-argument
 * constructor passes an empty command text on to the three-argument one, and the protected
 * constructor rebuilds an instance during deserialization.
 */
using System;

namespace Autodesk.Map.IM.Exception.DbException.Connectivity
{
  [Serializable]
  public class DatabaseNotRunningException : DatabaseException
  {
    public DatabaseNotRunningException(string message, System.Exception innerException) :
      this(message, innerException, string.Empty)
    {}
    public DatabaseNotRunningException(string message, System.Exception innerException, string commandText) :
      base(message, innerException, commandText)
    {}

    protected DatabaseNotRunningException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    {}
  }
}
