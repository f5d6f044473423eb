/*
 * Serializable DatabaseException subtype with no extra state; the two-argument constructor
 * supplies an empty command text, and the protected constructor is used to rebuild the exception
 * during deserialization.
 */
using System;

namespace Autodesk.Map.IM.Exception.DbException
{
  [Serializable]
  public class UngrantedPrivilegesRevokeException : DatabaseException
  {
    public UngrantedPrivilegesRevokeException(string message, System.Exception innerException) 
      : this(message, innerException, string.Empty)
    {}
    public UngrantedPrivilegesRevokeException(string message, System.Exception innerException, string commandText) 
      : base(message, innerException, commandText)
    {}

    protected UngrantedPrivilegesRevokeException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    {}
  }
}
