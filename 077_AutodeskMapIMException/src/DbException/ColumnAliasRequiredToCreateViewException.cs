namespace Autodesk.Map.IM.Exception.DbException
{
  using System;
  using System.Runtime.Serialization;
  using JetBrains.Annotations;

  /// <summary>
  /// This exception is thrown by the medium database plug-in in "column alias is required" cases.
  /// </summary>
  [Serializable()]
  public sealed class ColumnAliasRequiredToCreateViewException : DatabaseException
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ColumnAliasRequiredToCreateViewException"/> class.
    /// </summary>
    /// <param name="message">Message describing the exception</param>
    public ColumnAliasRequiredToCreateViewException([NotNull] string message)
      : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColumnAliasRequiredToCreateViewException"/> class.
    /// </summary>
    /// <param name="message">Message describing the exception</param>
    /// <param name="innerException">Inner exception</param>
    public ColumnAliasRequiredToCreateViewException(
      [NotNull] string message, [CanBeNull] Exception innerException)
      : this(message, innerException, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColumnAliasRequiredToCreateViewException"/> class.
    /// </summary>
    /// <param name="message">Message describing the exception</param>
    /// <param name="innerException">Inner exception</param>
    /// <param name="commandText">SQL command text used for the database operation (optional).</param>
    public ColumnAliasRequiredToCreateViewException(
      [NotNull] string message, [CanBeNull] Exception innerException, [CanBeNull] string commandText)
      : base(message, innerException, commandText)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColumnAliasRequiredToCreateViewException"/> class.
    /// </summary>
    /// <param name="info">Serialization info</param>
    /// <param name="context">Serialization context</param>
    private ColumnAliasRequiredToCreateViewException(
      [NotNull] SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
