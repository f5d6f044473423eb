/*
 * Obsolete subclass of ValueTooLargeException marked so that any reference to it fails to compile;
 * each constructor forwards its arguments unchanged, so it keeps the base's resource message and
 * its AbortAction FixedResponse.
 */
using System;

namespace Autodesk.Map.IM.Exception.DbException
{
  /// <summary>
  /// For backward compatibility.
  /// </summary>
  [Serializable]
  [Obsolete("Please use the exception ValueTooLargeException instead.",true)]
  public class ValueToLargeException : ValueTooLargeException
  {
    public ValueToLargeException(System.Exception innerEx) : base(innerEx)
    {}

    public ValueToLargeException(System.Exception innerException, string commandText) : base(innerException, commandText)
    {}

    public ValueToLargeException(string message, System.Exception innerException, string commandText)
      : base(message, innerException, commandText)
    {}

    protected ValueToLargeException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    {}
  }
}
