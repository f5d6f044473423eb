/*
 * Reports a failed trace condition, either wrapping a database error whose message is formatted
 * into the resource text or carrying a plain message.
 */
namespace Autodesk.Map.IM.Tracing;

using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Tracing.Properties;

[Serializable]
public class InvalidTraceConditionException : IndustryModelException
{
  /// <summary>
  /// innerException must not be null, because its Message is read while the text is built.
  /// </summary>
  public InvalidTraceConditionException(DatabaseException innerException)
    : base(string.Format(Resources.InvalidTracingCondition, (object) innerException.Message), (Exception) innerException)
  {
  }

  public InvalidTraceConditionException(string message) : base(message)
  {
  }

  protected InvalidTraceConditionException(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }

  /// <summary>
  /// Hides the base property and casts it to DatabaseException.
  /// </summary>
  public DatabaseException InnerException
  {
    get => (DatabaseException) base.InnerException;
  }
}
