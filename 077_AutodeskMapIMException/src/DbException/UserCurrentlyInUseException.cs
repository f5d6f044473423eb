/*
 * Serializable DatabaseException subtype with no fields of its own; callers give the message, the
 * shorter constructor fills the command text with an empty string, and deserialization uses the
 * protected constructor.
 */
using System;

namespace Autodesk.Map.IM.Exception.DbException
{
  [Serializable]
  public class UserCurrentlyInUseException : DatabaseException
  {
    public UserCurrentlyInUseException(string message, System.Exception innerException) :
      this(message, innerException, string.Empty)
    {}
    public UserCurrentlyInUseException(string message, System.Exception innerException, string commandText) :
      base(message, innerException, commandText)
    {}

    protected UserCurrentlyInUseException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    {}
  }
}
