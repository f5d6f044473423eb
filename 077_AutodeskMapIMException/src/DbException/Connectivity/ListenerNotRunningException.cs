/*
 * Serializable DatabaseException subtype carrying only what the base keeps: the two-argument
 * constructor forwards with an empty command text, and the protected (SerializationInfo,
 * StreamingContext) constructor restores the base state on deserialization.
 */
using System;

namespace Autodesk.Map.IM.Exception.DbException.Connectivity
{
  [Serializable]
  public class ListenerNotRunningException : DatabaseException
  {
    public ListenerNotRunningException(string message, System.Exception innerException) :
      this(message, innerException, string.Empty)
    {}
    public ListenerNotRunningException(string message, System.Exception innerException, string commandText) :
      base(message, innerException, commandText)
    {}

    protected ListenerNotRunningException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    {}
  }
}
