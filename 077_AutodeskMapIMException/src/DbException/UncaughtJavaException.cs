using System;
using System.Text.RegularExpressions;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Exception.DbException
{
  /// <summary>
  /// This class represents a .NET wrapper for the situation if ANY java exception occurs
  /// WITHIN the stack trace of the inner exception
  /// </summary>
  [Serializable]
  public sealed class UncaughtJavaException : DatabaseException
  {
    /// <summary>
    /// Stays 0 when no matching code is found in the message.
    /// </summary>
    private readonly long databaseErrorNumber;
    /// <summary>
    /// Falls back to the full base message when no matching code is found.
    /// </summary>
    private readonly string databaseErrorMessage;

    public UncaughtJavaException([NotNull] string message, [NotNull] System.Exception innerException)
      : this(message, innerException, string.Empty)
    { }
    public UncaughtJavaException([NotNull] string message, [NotNull] System.Exception innerException, [CanBeNull] string commandText) : base(message, innerException, commandText)
    {
      // Checked after the base constructor has already run, so a null inner exception still
      // reaches the base before this throws.
      if (innerException == null)
        throw new ArgumentNullException("innerException");

      // parse the database error number and message
      databaseErrorMessage = base.Message; // initial setup is "overall"-message
      // scan the complete message for db-errors
      Regex oraCodeRegexToSplitStringWith = new Regex(OraCodeRegExString);
      // Assuming the pattern captures the code, Split alternates text and code: for "x ORA-06512:
      // a ORA-01400: b" it yields [x, 06512, a, 01400, b]. Odd indices then hold the text that
      // follows the code just before them.
      string[] messages = oraCodeRegexToSplitStringWith.Split(message);
      // Walks from the last code back to the first and keeps the last one that is neither in the
      // 20000–20999 range nor 6512. For the example above that gives 1400 and the text " b".
      for (int i = messages.Length - 1; i > 0; i = i - 2)
      {
        // try to get database error number
        if (! long.TryParse(messages[i - 1], out long err))
          continue;

        // if it is a java exception we continue
        if (err >= 20000 && err < 21000)
          continue;
        // if it is an error stack entry we continue
        if (err == 6512)
          continue;


        // The first accepted code from the end wins, and the loop stops there.
        databaseErrorNumber = err;
        databaseErrorMessage = messages[i];
        break;
      }
    }
    /// <summary>
    /// Restores both parsed values under the same keys GetObjectData writes.
    /// </summary>
    private UncaughtJavaException([NotNull] System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
      databaseErrorNumber = info.GetInt32 ("UncaughtJavaException._innerErrorNumber");
      databaseErrorMessage = info.GetString("UncaughtJavaException._innerErrorMessage");
    }

    public override void GetObjectData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      if (info == null)
        throw new ArgumentNullException("info");

      // These keys must match the ones read in the serialization constructor.
      info.AddValue("UncaughtJavaException._innerErrorNumber",  databaseErrorNumber);
      info.AddValue("UncaughtJavaException._innerErrorMessage", databaseErrorMessage);
      base.GetObjectData(info, context);
    }

    /// <inheritdoc />
    public override string Message
    {
      // Returns the parsed text, not the message passed in, unless no code was found.
      get {
        return databaseErrorMessage;
      }
    }

    /// <inheritdoc />
    public override long Number
    {
      get {
        return databaseErrorNumber;
      }
    }
  }
}
