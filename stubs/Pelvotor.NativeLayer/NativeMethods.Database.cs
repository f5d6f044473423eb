// Stands in for the 3D-model host's native plug-in database (LcOpDB) and option registry (LcOpRegistry): the
// native layer registers no plug-ins or exchange packages of its own (the managed plug-ins are found through
// Application.Plugins), runs in the first control mode, and loads, saves and applies no global options.
public static unsafe partial class NativeFunctions
{
  public static int LcOpDB_Static_GetNumExchangePackages() { return 0; }
  public static LcOpExchangePackage* LcOpDB_Static_GetExchangePackage(int index) { return null; }
  public static int LcOpDB_Static_GetNumPlugins() { return 0; }
  public static LcOpPlugin* LcOpDB_Static_GetPlugin(int index) { return null; }
  public static int LcOpDB_Static_GetControlMode() { return 0; }
  public static void LcOpDB_Static_ActivateStateWatcherPlugins() { }
  public static void LcOpDB_Static_AppInitialising() { }
  public static void LcOpDB_Static_AppTerminating() { }
  public static void LcOpDB_Static_DeactivateStateWatcherPlugins() { }
  public static void LcOpDB_InternalRelease(LcOpDB* db) { }

  public static void LcOpRegistry_Static_LoadGlobalOptions() { }
  public static void LcOpRegistry_Static_SaveGlobalOptions() { }
  public static void LcOpRegistry_Static_InitApplyGlobalOptions() { }
  public static void LcOpRegistry_InternalRelease(LcOpRegistry* registry) { }
}

// The file-database element of each document state, made on first use: it keeps the change its
// listeners must make, as the last transaction begun on it set it, and its connection to the
// document database, made on first use (below).
internal sealed unsafe class FileDatabaseElementRecord
{
  internal LcOpFileDatabaseElement.RequiredChangedAction RequiredAction;
  internal void* Connection;
}

internal sealed unsafe class FileDatabaseStateRecord
{
  internal void* Element;
}

public static unsafe partial class NativeMethods
{
  public static LcOpFileDatabaseElement* FileDatabaseElementOfState(LcOpState* state)
  {
    FileDatabaseStateRecord record = NativeRecordStore<FileDatabaseStateRecord>.Of(state);
    if (record.Element == null) record.Element = NativeRecordStore<FileDatabaseElementRecord>.New(new FileDatabaseElementRecord());
    return (LcOpFileDatabaseElement*)record.Element;
  }
}

// The document database of each file-database element: the host keeps it in SQLite, and so does the
// stand-in, through Microsoft.Data.Sqlite, in memory (no database file is opened). A statement runs
// its SQL on its first step and reads one row a step; the connection keeps the last error.
internal sealed class SQLiteConnectionRecord
{
  internal Microsoft.Data.Sqlite.SqliteConnection Connection;
  internal int Changes;
  internal int Error;
  internal string ErrorMessage = string.Empty;
}

internal sealed class SQLiteStatementRecord
{
  internal SQLiteConnectionRecord Connection;
  internal Microsoft.Data.Sqlite.SqliteCommand Command;
  internal Microsoft.Data.Sqlite.SqliteDataReader Reader;
}

public static unsafe partial class NativeMethods
{
  private const int SQLiteRow = 100;
  private const int SQLiteDone = 101;

  public static LcUSQLiteConnection* FileDatabaseConnection(LcOpFileDatabaseElement* element)
  {
    FileDatabaseElementRecord record = NativeRecordStore<FileDatabaseElementRecord>.Of(element);
    if (record.Connection == null)
    {
      var connection = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=:memory:");
      connection.Open();
      record.Connection = NativeRecordStore<SQLiteConnectionRecord>.New(new SQLiteConnectionRecord { Connection = connection });
    }
    return (LcUSQLiteConnection*)record.Connection;
  }

  public static LcUSQLiteStatement* StatementNew()
  {
    return (LcUSQLiteStatement*)NativeRecordStore<SQLiteStatementRecord>.New(new SQLiteStatementRecord());
  }

  public static global::LcUSQLite.Status StatementPrepare(LcUSQLiteStatement* statement, LcUSQLiteConnection* connection, string sql)
  {
    SQLiteStatementRecord record = NativeRecordStore<SQLiteStatementRecord>.Of(statement);
    StatementRelease(statement);
    record.Connection = NativeRecordStore<SQLiteConnectionRecord>.Of(connection);
    record.Command = record.Connection.Connection.CreateCommand();
    record.Command.CommandText = sql;
    return Run(record, () => record.Command.Prepare());
  }

  public static global::LcUSQLite.Status StatementStep(LcUSQLiteStatement* statement)
  {
    SQLiteStatementRecord record = NativeRecordStore<SQLiteStatementRecord>.Of(statement);
    bool row = false;
    global::LcUSQLite.Status status = Run(record, () => row = ReaderOf(record).Read());
    if (status != 0) return status;
    if (row) return (global::LcUSQLite.Status)SQLiteRow;
    record.Connection.Changes = record.Reader.RecordsAffected;
    return (global::LcUSQLite.Status)SQLiteDone;
  }

  public static Microsoft.Data.Sqlite.SqliteDataReader StatementReader(LcUSQLiteStatement* statement)
  {
    return ReaderOf(NativeRecordStore<SQLiteStatementRecord>.Of(statement));
  }

  /// <summary>SQLite's fundamental types: 1 integer, 2 float, 3 text, 4 blob, 5 null.</summary>
  public static global::LcUSQLite.DataType ColumnType(LcUSQLiteStatement* statement, int index)
  {
    Microsoft.Data.Sqlite.SqliteDataReader reader = StatementReader(statement);
    if (reader.IsDBNull(index)) return (global::LcUSQLite.DataType)5;
    System.Type type = reader.GetFieldType(index);
    if (type == typeof(long)) return (global::LcUSQLite.DataType)1;
    if (type == typeof(double)) return (global::LcUSQLite.DataType)2;
    if (type == typeof(byte[])) return (global::LcUSQLite.DataType)4;
    return (global::LcUSQLite.DataType)3;
  }

  public static global::LcUSQLite.Status StatementReset(LcUSQLiteStatement* statement)
  {
    SQLiteStatementRecord record = NativeRecordStore<SQLiteStatementRecord>.Of(statement);
    if (record.Reader != null) record.Reader.Dispose();
    record.Reader = null;
    return 0;
  }

  public static global::LcUSQLite.Status StatementRelease(LcUSQLiteStatement* statement)
  {
    SQLiteStatementRecord record = NativeRecordStore<SQLiteStatementRecord>.Of(statement);
    StatementReset(statement);
    if (record.Command != null) record.Command.Dispose();
    record.Command = null;
    return 0;
  }

  public static void StatementDelete(LcUSQLiteStatement* statement)
  {
    StatementRelease(statement);
    NativeRecordStore<SQLiteStatementRecord>.Free(statement);
  }

  private static Microsoft.Data.Sqlite.SqliteDataReader ReaderOf(SQLiteStatementRecord record)
  {
    if (record.Reader == null) record.Reader = record.Command.ExecuteReader();
    return record.Reader;
  }

  // Runs a call on the statement's database and keeps its error on the connection, as SQLite does.
  private static global::LcUSQLite.Status Run(SQLiteStatementRecord record, System.Action call)
  {
    try
    {
      call();
      record.Connection.Error = 0;
      record.Connection.ErrorMessage = string.Empty;
      return 0;
    }
    catch (Microsoft.Data.Sqlite.SqliteException e)
    {
      record.Connection.Error = e.SqliteErrorCode;
      record.Connection.ErrorMessage = e.Message;
      return (global::LcUSQLite.Status)e.SqliteErrorCode;
    }
  }
}
