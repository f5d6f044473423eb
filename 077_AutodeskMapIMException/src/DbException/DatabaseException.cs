namespace Autodesk.Map.IM.Exception.DbException
{
  using System;
  using System.Collections.Generic;
  using System.Runtime.Serialization;
  using Autodesk.Map.IM.Exception.FormatProviders;
  using JetBrains.Annotations;

  /// <summary>
  /// Exception as a result of failed database operation.
  /// </summary>
  [Serializable()]
  public abstract class DatabaseException : IMException
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DatabaseException"/> class.
    /// </summary>
    /// <param name="message">Message describing the exception</param>
    /// <param name="innerException">Inner exception</param>
    /// <param name="commandText">SQL command text used for the database operation (optional).</param>
    protected DatabaseException([NotNull] string message, [CanBeNull] Exception innerException, [CanBeNull] string commandText)
     : base(message, innerException, commandText)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DatabaseException"/> class.
    /// </summary>
    /// <param name="message">Message describing the exception</param>
    protected DatabaseException([NotNull] string message)
     : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DatabaseException"/> class.
    /// </summary>
    /// <param name="info">Serialization info</param>
    /// <param name="context">Serialization context</param>
    protected DatabaseException(
      [NotNull] SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    /// <summary>
    /// Identifies the offset in the exception message composed by medium database plugin
    /// that is used to parse custom response.
    /// The search index should follow immediately after the response tag.
    /// </summary>
    private static readonly int FLAGS_SEARCH_INDEX = RESPONSE_TAG.Length;

    /// <summary>
    /// Marks parsed responses in the exception message composed by medium database plugin.
    /// </summary>
    private const string RESPONSE_TAG = "!RESPONSE!";

    /// <summary>
    /// Net database type that raises this exception.
    /// </summary>
    private string databaseType;

    /// <summary>
    /// Collection of connection string properties
    /// Safe to include into information about the database exception because possible security-related properties
    /// (such as password) must remain hidden.
    /// </summary>
    private KeyValuePair<string, string>[] connectionProperties;

    /// <summary>
    /// Net database client version.
    /// </summary>
    private string clientVersion;

    /// <summary>
    /// Net database server version.
    /// </summary>
    private string serverVersion;

    /// <summary>
    /// Identifiers of the application usage model elements to which the exceptional operation is attributed.
    /// </summary>
    private string[] dataModelCodes;

    /// <summary>
    /// Message format is "!RESPONSE!flag[|flag]!text". For example, "!RESPONSE!AbortAction!Bad row"
    /// returns "Bad row".
    /// </summary>
    [NotNull]
    private static string RemoveFlags([CanBeNull] string message)
    {
      // !RESPONSE!<RESPONSE[|RESPONSE]>"Real message"
      if (!string.IsNullOrEmpty(message) && message.StartsWith(RESPONSE_TAG, StringComparison.OrdinalIgnoreCase))
      {
        // Looks for the closing '!' after the tag. If there is none, everything after the tag is
        // kept as the message.
        int tag = message.IndexOf(RESPONSE_TAG[0], FLAGS_SEARCH_INDEX);
        return tag == -1
          ? message.Substring(FLAGS_SEARCH_INDEX)
          : message.Substring(tag + 1);
      }

      // Null becomes an empty string, so Message never returns null.
      return message ?? string.Empty;
    }

    /// <summary>
    /// Extracts flags.
    /// </summary>
    private static Response? ExtractFlags([CanBeNull] string message)
    {
      // !RESPONSE!<RESPONSE[|RESPONSE]>"Real message"
      Response? flags = null;

      // The tag match ignores case, just as RemoveFlags does, so both parse the same messages.
      if (!string.IsNullOrEmpty(message) && message.StartsWith(RESPONSE_TAG, StringComparison.OrdinalIgnoreCase))
      {
        // Without a closing '!', no flags are read at all, and the method returns null.
        int tag = message.IndexOf(RESPONSE_TAG[0], FLAGS_SEARCH_INDEX);
        if (tag != -1)
        {
          // For example, "AbortAction|LogoutUser" splits into two names, which are parsed
          // case-insensitively.
          string[] strFlags = message.Substring(FLAGS_SEARCH_INDEX, tag - FLAGS_SEARCH_INDEX).Split('|');
          foreach (string strFlag in strFlags)
          {
            try
            {
              Response flag = (Response)Enum.Parse(typeof(Response), strFlag, true);

              // Known flags are combined with bitwise OR. Unknown names are skipped instead of
              // failing the parse.
              flags = flags.HasValue ? flags.Value | flag : flag;
            }
            catch (ArgumentException)
            {
              // Ignore unknown flags
            }
          }
        }
      }

      return flags;
    }

    /// <summary>
    /// Gets net database type that raises this exception.
    /// </summary>
    [CanBeNull]
    [IndustryModelExceptionExtraInfo]
    public string DatabaseType
    {
      get { return this.databaseType; }
      set { this.databaseType = value; }
    }

    /// <summary>
    /// Gets or sets the net database current connection properties.
    /// </summary>
    [CanBeNull]
    [IndustryModelExceptionExtraInfo]
    public ICollection<KeyValuePair<string, string>> ConnectionProperties
    {
      get
      {
        // Returns a copy, so callers cannot change the stored array.
        return null == this.connectionProperties
          ? null
          : (ICollection<KeyValuePair<string, string>>)this.connectionProperties.Clone();
      }

      set
      {
        if (null == value)
        {
          this.connectionProperties = null;
        }
        else
        {
          // The incoming collection is copied, so later changes by the caller do not reach this
          // exception.
          this.connectionProperties = new KeyValuePair<string, string>[value.Count];
          value.CopyTo(this.connectionProperties, 0);
        }
      }
    }

    /// <summary>
    /// Gets net database client version.
    /// </summary>
    [CanBeNull]
    [IndustryModelExceptionExtraInfo]
    [Obsolete("This property is not supported any more.", true)]
    public string ClientVersion
    {
      get { return this.clientVersion; }
      set { this.clientVersion = value; }
    }

    /// <summary>
    /// Gets net database server version.
    /// </summary>
    [CanBeNull]
    [IndustryModelExceptionExtraInfo]
    public string ServerVersion
    {
      get { return this.serverVersion; }
      set { this.serverVersion = value; }
    }

    /// <summary>
    /// Gets or sets a set of identifiers of the application usage model elements to which the exceptional operation
    /// is attributed.
    /// </summary>
    [CanBeNull]
    [IndustryModelExceptionExtraInfo(typeof(EnumerableFormatProvider<DefaultFormatProvider>))]
    public ICollection<string> DataModelCodes
    {
      get
      {
        // The field is read into a local once, so a concurrent set cannot null it between the
        // check and the Clone.
        string[] codes = this.dataModelCodes;
        return codes == null
          ? null
          : (ICollection<string>)codes.Clone();
      }

      set
      {
        if (null == value)
        {
          this.dataModelCodes = null;
        }
        else
        {
          // Stores a snapshot of the caller's collection.
          this.dataModelCodes = new string[value.Count];
          value.CopyTo(this.dataModelCodes, 0);
        }
      }
    }

    /// <summary>
    /// Returns explicit response flags returned by underlying medium database accessor 
    /// </summary>
    protected internal override Response? FixedResponse => this.ResponseFlags;

    /// <summary>
    /// Gets a the response flags for resolving this exception using by third-party routines.
    /// </summary>
    public Response? ResponseFlags => ExtractFlags(base.Message);

    /// <summary>
    /// The raw message keeps the response prefix for flag parsing, while the public Message hides
    /// it.
    /// </summary>
    public override string Message => RemoveFlags(base.Message);
  }
}
