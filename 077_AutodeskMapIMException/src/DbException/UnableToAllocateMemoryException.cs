/*
 * Obsolete DatabaseException subtype marked so that any code referencing it fails to compile; its
 * constructors only choose a message, either a fixed resource or a resource format filled with a
 * connection string, and pass it with an empty command text.
 */
using System;
using System.Globalization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
  #pragma warning disable 618 // suppress warning: obsolete
  [Serializable]
  [Obsolete("This exception has been replaced by the more general DatabaseOutOfMemoryException.",true)]
  public class UnableToAllocateMemoryException : DatabaseException
  {
    public UnableToAllocateMemoryException(System.Exception innerException) :
      base(Resources.UnableToAllocateMemory, innerException, string.Empty)
    {
    }

    /// <summary>
    /// The message is NotConnectedToDatabaseFormat formatted in the current culture with the
    /// connection string as its only argument; the command text is always empty.
    /// </summary>
    public UnableToAllocateMemoryException(string safeConnectionString, System.Exception innerException):
      base(
        string.Format(
          CultureInfo.CurrentCulture,
          Resources.NotConnectedToDatabaseFormat,
          safeConnectionString
        ),
        innerException,
        string.Empty
      )
    {
    }

    /// <summary>
    /// Protected so a subclass can pass its own message and command text instead of the resource
    /// texts the public constructors use.
    /// </summary>
    protected UnableToAllocateMemoryException(
      string message,
      System.Exception innerException,
      string commandText) :
        base(message, innerException, commandText)
    {
    }

    protected UnableToAllocateMemoryException(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context) :
    base(info, context)
    {
    }
  }
  #pragma warning restore 618 // restore "Obsolete"
}
