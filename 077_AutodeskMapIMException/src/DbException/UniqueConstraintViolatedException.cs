/*
 * DatabaseException subtype with caller-supplied message whose only behaviour change is
 * FixedResponse: it returns ResponseFlags when that has a value and otherwise AbortAction, so the
 * result is never null.
 */
using System;

namespace Autodesk.Map.IM.Exception.DbException
{
  [Serializable]
  public class UniqueConstraintViolatedException : DatabaseException
  {
    public UniqueConstraintViolatedException(string message, System.Exception innerException) :
      this(message, innerException, string.Empty)
    {}
    public UniqueConstraintViolatedException(string message, System.Exception innerException, string commandText) :
      base(message, innerException, commandText)
    {}

    protected UniqueConstraintViolatedException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    {}

    /// <inheritdoc />
    protected internal override Response? FixedResponse => ResponseFlags ?? Response.AbortAction;
  }
}
