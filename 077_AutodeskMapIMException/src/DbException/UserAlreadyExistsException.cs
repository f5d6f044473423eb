/*
 * Serializable DatabaseException subtype adding no state; the two-argument constructor forwards
 * with an empty command text, and the protected serialization constructor restores the base data.
 */
using System;

namespace Autodesk.Map.IM.Exception.DbException
{
  [Serializable]
  public class UserAlreadyExistsException : DatabaseException
  {
    public UserAlreadyExistsException(string message, System.Exception innerException) :
      this(message, innerException, string.Empty)
    {}
    public UserAlreadyExistsException(string message, System.Exception innerException, string commandText) :
      base(message, innerException, commandText)
    {}

    protected UserAlreadyExistsException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    {}
  }
}
