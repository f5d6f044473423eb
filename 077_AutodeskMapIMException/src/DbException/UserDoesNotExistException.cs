/*
 * DatabaseException subtype with caller-supplied message whose FixedResponse is always
 * AbortAction, whatever ResponseFlags holds; the rest only forwards to the base and restores it on
 * deserialization.
 */
using System;

namespace Autodesk.Map.IM.Exception.DbException
{
  [Serializable]
  public class UserDoesNotExistException : DatabaseException
  {
    public UserDoesNotExistException(string message, System.Exception innerException) :
      this(message, innerException, string.Empty)
    {}
    public UserDoesNotExistException(string message, System.Exception innerException, string commandText) :
      base(message, innerException, commandText)
    {}

    protected UserDoesNotExistException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    {}

    /// <inheritdoc />
    protected internal override Response? FixedResponse => Response.AbortAction;
  }
}
