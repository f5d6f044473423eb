/*
 * Sealed DatabaseException subtype with caller-supplied message; since nothing can derive from it,
 * its deserialization constructor is private rather than protected.
 */
using System;

namespace Autodesk.Map.IM.Exception.DbException
{
  [Serializable]
  public sealed class UnspecificDbException: DatabaseException
  {
    public UnspecificDbException(string message, System.Exception innerException) :
      this(message, innerException, string.Empty)
    {}
    public UnspecificDbException(string message, System.Exception innerException, string commandText) :
      base(message, innerException, commandText)
    {}

    private UnspecificDbException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    {}
  }
}
