/*
 * Serializable DatabaseException subtype with no extra fields; callers supply the message and
 * inner exception, the shorter constructor fills the command text with an empty string, and the
 * protected serialization constructor lets the runtime restore the exception.
 */
using System;

namespace Autodesk.Map.IM.Exception.DbException.Connectivity
{
  [Serializable]
  public class ListenerBlockingNewConnectionsException : DatabaseException
  {
    public ListenerBlockingNewConnectionsException(string message, System.Exception innerException) :
      this(message, innerException, string.Empty)
    {}
    public ListenerBlockingNewConnectionsException(string message, System.Exception innerException, string commandText) :
      base(message, innerException, commandText)
    {}

    protected ListenerBlockingNewConnectionsException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    {}
  }
}
