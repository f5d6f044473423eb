/*
 * DatabaseException subtype whose FixedResponse is always AbortAction; the first two constructors
 * use the ValueTooLargeExceptionText resource as message, the one-argument form with an empty
 * command text, and the third lets the caller supply the message.
 */
using System;

using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
  [Serializable]
  public class ValueTooLargeException : DatabaseException
  {
    /// <inheritdoc />
    protected internal override Response? FixedResponse => Response.AbortAction;

    public ValueTooLargeException(System.Exception innerEx) :
      this(innerEx, string.Empty)
    {}

    public ValueTooLargeException(System.Exception innerException, string commandText) :
      base(Resources.ValueTooLargeExceptionText, innerException, commandText)
    {}

    /// <summary>
    /// Public, unlike the protected message constructors of similar classes, so any caller can
    /// replace the resource text.
    /// </summary>
    public ValueTooLargeException(string message, System.Exception innerException, string commandText) :
      base(message, innerException, commandText)
    {}

    protected ValueTooLargeException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    {}
  }
}
