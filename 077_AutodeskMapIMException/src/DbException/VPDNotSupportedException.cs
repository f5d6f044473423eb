/*
 * DatabaseException subtype whose public constructors always use the MessageVPDNotSupported
 * resource as message; the one-argument form passes an empty command text, and the protected
 * constructors let subclasses set a message or let the runtime deserialize.
 */
using System;

using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
  [Serializable]
  public class VPDNotSupportedException : DatabaseException
  {
    public VPDNotSupportedException(System.Exception innerEx) :
      this(innerEx, string.Empty)
    {}
    public VPDNotSupportedException(System.Exception innerException, string commandText) :
      base(Resources.MessageVPDNotSupported, innerException, commandText)
    {}

    protected VPDNotSupportedException(string message, System.Exception innerException, string commandText) :
      base(message, innerException, commandText)
    {}

    protected VPDNotSupportedException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    {}
  }
}
