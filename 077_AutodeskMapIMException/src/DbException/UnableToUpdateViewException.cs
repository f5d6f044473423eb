/*
 * DatabaseException subtype that also implements IDatabaseOperationException; both public
 * constructors use the UnableToUpdateView resource as the message, the one-argument form with an
 * empty command text, while the protected one lets subclasses set their own message.
 */
using System;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
  [Serializable]
  public class UnableToUpdateViewException : DatabaseException, IDatabaseOperationException
  {
    public UnableToUpdateViewException(System.Exception innerException)
      : this(innerException, string.Empty)
    { }
    public UnableToUpdateViewException(System.Exception innerException, string commandText)
      : base(Resources.UnableToUpdateView, innerException, commandText)
    { }

    protected UnableToUpdateViewException(string message, System.Exception innerException, string commandText)
      : base(message, innerException, commandText)
    { }

    protected UnableToUpdateViewException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {}
  }
}
