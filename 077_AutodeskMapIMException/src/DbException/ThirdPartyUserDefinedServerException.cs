/*
 * Subtype of UserDefinedServerException that keeps the caller's message and command text and
 * changes only FixedResponse, which returns ResponseFlags when that holds a value and otherwise
 * AbortAction.
 */
using System;

namespace Autodesk.Map.IM.Exception.DbException
{
  [Serializable]
  public class ThirdPartyUserDefinedServerException : UserDefinedServerException
  {
    public ThirdPartyUserDefinedServerException(string message, System.Exception innerException) :
      this(message, innerException, string.Empty)
    { }
    public ThirdPartyUserDefinedServerException(string message, System.Exception innerException, string commandText) :
      base(message, innerException, commandText)
    { }

    protected ThirdPartyUserDefinedServerException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    { }

    /// <inheritdoc />
    protected internal override Response? FixedResponse
    {
      get
      {
        // Because a null ResponseFlags falls back to AbortAction, this FixedResponse never returns
        // null; a set flag value, even None, is passed through unchanged.
        Response? flags = ResponseFlags;
        return flags != null ? flags : Response.AbortAction;
      }
    }
  }
}
