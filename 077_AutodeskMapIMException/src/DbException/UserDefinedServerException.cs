/*
 * Serializable DatabaseException subtype that serves as the base of
 * ThirdPartyUserDefinedServerException; it only forwards message, inner exception and command
 * text, using an empty command text in the two-argument form.
 */
using System;

namespace Autodesk.Map.IM.Exception.DbException
{
  [Serializable]
  public class UserDefinedServerException : DatabaseException
  {
   public UserDefinedServerException(string message, System.Exception innerException) :
    this(message, innerException, string.Empty)
   {}
   public UserDefinedServerException(string message, System.Exception innerException, string commandText) :
     base(message, innerException, commandText)
   {}

    protected UserDefinedServerException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    {}
  }
}
