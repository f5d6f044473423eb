namespace Autodesk.Map.IM.Exception.DbException
{
  using System;
  using System.Runtime.Serialization;
  using Autodesk.Map.IM.Exception.Properties;
  using JetBrains.Annotations;

  /// <summary>
  /// This exception is thrown by the medium database plugin in cases when provider does not support column size
  /// decrement.
  /// </summary>
  [Serializable()]
  public sealed class CannotDecreaseColumnLengthException : DatabaseException
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CannotDecreaseColumnLengthException"/> class.
    /// </summary>
    /// <param name="innerException">Inner exception.</param>
    public CannotDecreaseColumnLengthException([NotNull] Exception innerException)
      : this(innerException, string.Empty)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CannotDecreaseColumnLengthException"/> class.
    /// </summary>
    /// <param name="innerException">Inner exception</param>
    /// <param name="commandText">SQL command text used for the database operation (optional).</param>
    public CannotDecreaseColumnLengthException([CanBeNull] Exception innerException, [CanBeNull] string commandText)
      : base(Resources.CannotDecreaseColumnLength, innerException, commandText)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CannotDecreaseColumnLengthException"/> class.
    /// </summary>
    /// <param name="info">Serialization info</param>
    /// <param name="context">Serialization context</param>
    private CannotDecreaseColumnLengthException(
      [NotNull] SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
