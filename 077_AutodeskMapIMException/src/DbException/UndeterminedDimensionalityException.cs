/*
 * DatabaseException subtype whose public constructors always use the
 * MessageUnableToDetermineDimensionalityOfGeometry resource as message; the one-argument form
 * forwards with an empty command text, and the protected serialization constructor restores the
 * base state.
 */
using System;

using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
  [Serializable]
  public class UndeterminedDimensionalityException : DatabaseException
  {
    public UndeterminedDimensionalityException(System.Exception innerEx) :
      this(innerEx, string.Empty)
    {}
    public UndeterminedDimensionalityException(System.Exception innerException, string commandText) :
      base(Resources.MessageUnableToDetermineDimensionalityOfGeometry, innerException, commandText)
    {}

    /// <summary>
    /// Protected so a subclass can replace the fixed resource message with its own text.
    /// </summary>
    protected UndeterminedDimensionalityException(string message, System.Exception innerException, string commandText) :
      base(message, innerException, commandText)
    {}

    protected UndeterminedDimensionalityException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
      base(info, context)
    {}
  }
}
