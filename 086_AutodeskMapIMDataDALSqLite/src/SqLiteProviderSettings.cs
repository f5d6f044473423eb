namespace Autodesk.Map.IM.Data.DAL.SqLite
{
  using System;
  using System.Globalization;

  using Autodesk.Map.IM.Data.Provider;
  using Autodesk.Map.IM.Data.Provider.Common;

  /// <summary>
  /// This class provides access to some SqLite Specific settings. These connection 
  /// configurable settings are explained in more detail at http://www.sqlite.org/pragma.html.
  /// </summary>
  /// <remarks>
  /// <p>
  /// Note that all calls to this class will trigger commands depending on what the user wants to do.
  /// </p>
  /// <p>
  /// Note that this class is not thread safe.
  /// </p>
  /// </remarks>
  public class SqLiteProviderSettings
  {
    #region Fields

    /// <summary>
    /// Exactly one of these two is set, depending on the constructor; the helpers below choose by
    /// whether commonConnection is null.
    /// </summary>
    private readonly Connection connection;
    private readonly CommonConnection commonConnection;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SqLiteProviderSettings" /> class.
    /// </summary>
    /// <param name="connection">The <see cref="Connection"/> to the database.</param>
    /// <exception cref="ArgumentNullException">When the connection is null.</exception>
    /// <exception cref="ArgumentOutOfRangeException">When the connection not is a <b>SQLite</b> connection.</exception>
    public SqLiteProviderSettings(Connection connection)
    {
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }

      // Comparison is ordinal and case-sensitive against the identifier's database type.
      if (!"SQLite".Equals(connection.Identifier.DatabaseType))
      {
        throw new ArgumentOutOfRangeException("connection", string.Format("Connection must be a SQLite connection but is a {0} connection.", connection.Identifier.DatabaseType));
      }

      this.connection = connection;
    }
    
    public SqLiteProviderSettings(CommonConnection connection)
    {
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }

      if (!"SQLite".Equals(connection.Identifier.DatabaseType))
      {
        throw new ArgumentOutOfRangeException("connection", string.Format("Connection must be a SQLite connection but is a {0} connection.", connection.Identifier.DatabaseType));
      }

      this.commonConnection = connection;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the cache size. The size is specified in pages, where a page is an atomic
    /// unit of database I/O. By default the <see cref="PageSize" /> is 1024 bytes so 2000 pages
    /// will amount to roughly 2 MBytes (or Mebibytes).
    /// </summary>
    public int CacheSize
    {
      get
      {
        return ExecuteScalarInt("pragma cache_size");
      }

      set
      {
        Execute("pragma cache_size = {0}", value);
      }
    }     

    /// <summary>
    /// Gets or sets the size, in bytes, of an atomic unit of database I/O, though every
    ///            database file may contain pages of several different sizes. The pageSize must
    ///            be a power of two between 1024 (2**10) and 8192 (2**13), inclusive.
    /// </summary>
    public int PageSize
    {
      get
      {
        return ExecuteScalarInt("pragma page_size");
      }

      set
      {
        Execute("pragma page_size = {0}", value);
      }
    }

    /// <summary>
    /// Gets or sets the SQLite internal cache size from <see cref="CacheSize"/> and <see cref="PageSize"/>.
    /// </summary>
    public int CacheSizeInBytes
    {
      get
      {
        return CacheSize * PageSize;
      }

      set
      {
        // Integer division by the current page size rounds down; 5000 bytes with 1024-byte pages
        // sets 4 pages. A value smaller than one page sets 0.
        CacheSize = value / PageSize;
      }
    }

    /// <summary>
    /// Gets or sets whether string comparissons with the like operator
    /// is Case sensitive.
    /// </summary>
    /// <remarks>
    /// See: http://www.sqlite.org/pragma.html#pragma_case_sensitive_like 
    /// </remarks>
    public bool CaseSensitiveLike
    {
      get
      {
        string command = "select case when not 'F' like 'f' then 1 else 0 end as ret";
        return ExecuteScalarInt(command) == 1;
      }

      set
      {
        Execute("pragma case_sensitive_like = {0}", value ? 1 : 0);
      }
    }

    /// <summary>
    /// Gets or sets the different locking modes of a connection to an sqlite database file. 
    /// </summary>
    /// <remarks>
    /// <p>
    /// See: http://www.sqlite.org/pragma.html#pragma_locking_mode 
    /// </p>
    /// </remarks>
    public FileLockingMode LockingMode
    {
      get
      {
        string lockingMode = ExecuteScalarString("pragma locking_mode");
        // Only "normal" and "exclusive" are mapped; any other reply throws.
        switch (lockingMode)
        {
          case "normal":
            return FileLockingMode.Normal;
          case "exclusive":
            return FileLockingMode.Exclusive;
          default:
            throw new NotImplementedException();
        }
      }

      set
      {
        switch (value)
        {
          case FileLockingMode.Normal:
            Execute("pragma locking_mode = normal");
            break;
          case FileLockingMode.Exclusive:
            Execute("pragma locking_mode = exclusive");
            break;

          default:
            throw new ArgumentOutOfRangeException("value", value, "Value must be a valid LockingMode value.");
        }
      }
    }

    #endregion
    
    #region Methods

    private int ExecuteScalarInt(string commandText)
    {
      object value;
      if (commonConnection == null)
      {
        using (var command = new Command(commandText, this.connection))
        {
          value = command.ExecuteScalar();
        }
      }
      else
      {
        using (var comm = this.commonConnection.CreateCommand())
        {
          comm.CommandText = commandText;
          value = comm.ExecuteScalar();
        }
      }

      // A null result converts to 0.
      return Convert.ToInt32(value);
    }

    private string ExecuteScalarString(string commandText)
    {
      object value;
      if (commonConnection == null)
      {
        using (var command = new Command(commandText, this.connection))
        {
          value = command.ExecuteScalar();
        }
      }
      else
      {
        using (var comm = this.commonConnection.CreateCommand())
        {
          comm.CommandText = commandText;
          value = comm.ExecuteScalar();
        }
      }

      // A null result converts to an empty string.
      return Convert.ToString(value);
    }

    private void Execute(string commandText)
    {
      if (commonConnection == null)
      {
        using (var command = new Command(commandText, this.connection))
        {
          command.ExecuteNonQuery();
        }
      }
      else
      {
        using (var comm = this.commonConnection.CreateCommand())
        {
          comm.CommandText = commandText;
          comm.ExecuteNonQuery();
        }
      }
    }

    /// <summary>
    /// Values are formatted with the invariant culture so numbers keep a form SQLite can read; the
    /// text is inserted into the SQL directly, not bound as a parameter.
    /// </summary>
    private void Execute(string commandTemplate, params object[] values)
    {
      string commandText = string.Format(CultureInfo.InvariantCulture, commandTemplate, values);
      Execute(commandText);
    }
    #endregion

    #region SqLite enums 

    /// <summary>
    /// This setting causes SQLite to use one of two connection locking modes: "normal" or "exclusive".
    /// </summary>
    /// <remarks>
    /// <p>
    /// See: http://www.sqlite.org/pragma.html#pragma_locking_mode 
    /// </p>
    /// </remarks>
    public enum FileLockingMode
    {
      /// <summary>
      /// When in <b>normal</b> locking mode the library releases the reader and writer locks on a successful <b>COMMIT</b> like in any other locking mode.
      /// </summary>
      Normal,

      /// <summary>
      /// When in <b>exclusive</b> locking mode the library uses the same locking rules but does not release
      ///            the locks on COMMIT, and in fact does not release any locks at all until the connection is closed.
      ///            As such only a single connection to the database is permitted while in exclusive locking mode.
      /// </summary>
      Exclusive
    }

    #endregion
  }
}
