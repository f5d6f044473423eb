/*
 * Signals that database session information could not be read, always using the
 * ErrorReadingDBSessionInfo resource message and passing either the failing command text or the
 * underlying exception to the base.
 */
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Exception.DbException;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL
{
  public class SessionInformationNotReadableException : DatabaseException
  {
    /// <summary>
    /// Inner exception is null.
    /// </summary>
    public SessionInformationNotReadableException([NotNull] string commandText) 
      : base(Resources.ErrorReadingDBSessionInfo, null, commandText)
    {}

    /// <summary>
    /// Command text is null.
    /// </summary>
    public SessionInformationNotReadableException([NotNull] System.Exception innerException)
      : base(Resources.ErrorReadingDBSessionInfo, innerException, null)
    {}

    /// <summary>
    /// Used for deserialization.
    /// </summary>
    public SessionInformationNotReadableException([NotNull] SerializationInfo info,
                                                  StreamingContext context) 
      : base(info, context)
    { }
  }
}
