/*
 * Opens a SQLite project file with Microsoft.Data.Sqlite, runs the schema script on it, and
 * records the wrapper in a process-wide map keyed by the native handle so that FromNative can find
 * it again from that handle. Both public open methods go through Open, which first calls Close, so
 * reopening releases the previous file and its map entry. Close discards any pending transaction,
 * removes the map entry and disposes the connection. CreateCommand reads mConnection directly, so
 * a database must be opened before any command is built.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;
using Microsoft.Data.Sqlite;

namespace Autodesk.Takeoff.DbService
{
    /// <summary>
    /// The project database: one SQLite file per project. Creating a database lays down the
    /// settings and entity tables; a transaction, once begun, holds every command until it is ended.
    /// </summary>
    public class DbConnection : IDbConnection
    {
        /// <summary>
        /// Every statement uses IF NOT EXISTS, so running the whole script on each open leaves
        /// existing tables and rows alone and only adds tables the file lacks; Open runs it as a
        /// single command text holding many statements.
        /// </summary>
        private const string Schema =
            "CREATE TABLE IF NOT EXISTS ProjectSetting (Key TEXT PRIMARY KEY, Value TEXT);" +
            "CREATE TABLE IF NOT EXISTS WbTabOrder (DatabaseID INTEGER PRIMARY KEY, TabIndex INTEGER);" +
            "CREATE TABLE IF NOT EXISTS CustomFilter (Id INTEGER PRIMARY KEY AUTOINCREMENT, Words TEXT, Search INTEGER, ObjectType INTEGER, Mapping TEXT, DateModified INTEGER, Filter INTEGER, Position INTEGER, SelectedIndex INTEGER);" +
            "CREATE TABLE IF NOT EXISTS TreeListColumns (Id INTEGER PRIMARY KEY AUTOINCREMENT, Type INTEGER, ColumnIndex INTEGER, Name TEXT, EntityID INTEGER, VisibleIndex INTEGER, Width INTEGER);" +
            "CREATE TABLE IF NOT EXISTS TakeoffEntity (Id INTEGER PRIMARY KEY AUTOINCREMENT, ParentId INTEGER, EntityType INTEGER, Record BLOB);" +
            "CREATE TABLE IF NOT EXISTS InstanceMarkup (Id INTEGER PRIMARY KEY AUTOINCREMENT, EntityId INTEGER, SectionHref TEXT, NodeId INTEGER, DwfObjectId INTEGER, InstanceView TEXT, LineWeight TEXT, TextColor TEXT, FontSize TEXT, LabelPosition TEXT, LabelStyle TEXT);" +
            "CREATE TABLE IF NOT EXISTS UserDefinedField (Id INTEGER PRIMARY KEY AUTOINCREMENT, EntityId INTEGER, Key TEXT, Value TEXT);" +
            "CREATE TABLE IF NOT EXISTS CatalogParameter (Id INTEGER PRIMARY KEY AUTOINCREMENT, EntityId INTEGER, Key TEXT, Value TEXT, Units TEXT, Type INTEGER);" +
            "CREATE TABLE IF NOT EXISTS CrystalReportTemplate (Id INTEGER PRIMARY KEY AUTOINCREMENT, ReportName TEXT, HeaderImageFile TEXT, FooterImageFile TEXT, ReportStyle INTEGER, HeaderStyle INTEGER, FooterStyle INTEGER, Level INTEGER, LabelStyle INTEGER, ShowGrid INTEGER, PageBreak INTEGER, NumberPages INTEGER, Landscape INTEGER, SelectColumns TEXT, SelectEntities TEXT);" +
            "CREATE TABLE IF NOT EXISTS SheetComparison (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, SourceSectionHref TEXT, TargetPath TEXT, TargetSectionName TEXT, CompareTime INTEGER, ProjectInternal INTEGER);" +
            "CREATE TABLE IF NOT EXISTS SheetDifference (Id INTEGER PRIMARY KEY AUTOINCREMENT, ComparisonId INTEGER, Type INTEGER, MarkupInstanceId INTEGER, DifferenceNumber INTEGER, Visible INTEGER);" +
            "CREATE TABLE IF NOT EXISTS SectionObjectProperty (Id INTEGER PRIMARY KEY AUTOINCREMENT, SectionHref TEXT, NodeId INTEGER, Name TEXT, Value TEXT, Deleted INTEGER NOT NULL DEFAULT 0);" +
            "CREATE TABLE IF NOT EXISTS LegendVisibility (SectionHref TEXT PRIMARY KEY, Visible INTEGER);" +
            "CREATE TABLE IF NOT EXISTS SheetLegendItem (Id INTEGER PRIMARY KEY AUTOINCREMENT, SectionHref TEXT, ItemId INTEGER, CommandType TEXT);" +
            "CREATE TABLE IF NOT EXISTS MarkupGeometry (SectionHref TEXT, MarkupId INTEGER, Type INTEGER, Points TEXT, PRIMARY KEY (SectionHref, MarkupId));" +
            "CREATE TABLE IF NOT EXISTS LazyAction (MarkupId INTEGER, MarkupType INTEGER, Action INTEGER);" +
            "CREATE TABLE IF NOT EXISTS SectionProvider (SectionHref TEXT PRIMARY KEY, Provider TEXT);";

        /// <summary>
        /// Shared by every instance and possibly several threads, so each read or write takes a
        /// lock on it; an entry is added only after the schema has run without error.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<IntPtr, DbConnection> sOpened = new System.Collections.Generic.Dictionary<IntPtr, DbConnection>();

        /// <summary>
        /// Null means closed; NativeConnection then reports IntPtr.Zero.
        /// </summary>
        private SqliteConnection mConnection;
        /// <summary>
        /// Non-null while a transaction is open; at most one exists at a time, because
        /// BeginTransaction refuses a second.
        /// </summary>
        private SqliteTransaction mTransaction;

        public bool OpenExistingDatabase(string dbFilePath)
        {
            // ReadWrite does not create the file, so a missing path raises SqliteException inside
            // Open and this returns false.
            return Open(dbFilePath, SqliteOpenMode.ReadWrite);
        }

        public bool CreateDatabase(string dbFilePath)
        {
            // ReadWriteCreate makes the file when it is absent; the schema script then lays down
            // all the tables.
            return Open(dbFilePath, SqliteOpenMode.ReadWriteCreate);
        }

        public void Close()
        {
            // Work not ended with EndTransaction is rolled back, not committed, when the database
            // closes.
            if (mTransaction != null)
            {
                mTransaction.Rollback();
                mTransaction = null;
            }
            if (mConnection != null)
            {
                lock (sOpened)
                {
                    // Runs before Dispose, while the handle is still live, so the key read here
                    // matches the one that was registered.
                    sOpened.Remove(NativeConnection);
                }
                mConnection.Dispose();
                mConnection = null;
            }
        }

        public bool BeginTransaction()
        {
            // No nesting: false when closed or when a transaction is already open.
            if (mConnection == null || mTransaction != null)
            {
                return false;
            }
            mTransaction = mConnection.BeginTransaction();
            return true;
        }

        public bool EndTransaction()
        {
            if (mTransaction == null)
            {
                return false;
            }
            mTransaction.Commit();
            mTransaction = null;
            return true;
        }

        public bool TransActionIsOpened
        {
            get { return mTransaction != null; }
        }

        public IntPtr NativeConnection
        {
            // The settings and geometry interfaces test for IntPtr.Zero to tell a closed
            // connection from an open one.
            get { return mConnection == null ? IntPtr.Zero : mConnection.Handle.DangerousGetHandle(); }
        }

        /// <summary>
        /// The open project database whose native handle is given; null when none is open on it.
        /// </summary>
        internal static DbConnection FromNative(IntPtr nativeConnection)
        {
            DbConnection connection;
            lock (sOpened)
            {
                return sOpened.TryGetValue(nativeConnection, out connection) ? connection : null;
            }
        }

        internal SqliteCommand CreateCommand(string sql, params object[] parameters)
        {
            SqliteCommand command = mConnection.CreateCommand();
            command.CommandText = sql;
            // The command binds to whatever transaction is open when it is created;
            // Microsoft.Data.Sqlite refuses to run a command whose Transaction differs from the
            // connection's current one, so commands should be created after BeginTransaction and
            // not kept across it.
            command.Transaction = mTransaction;
            for (int i = 0; i < parameters.Length; i++)
            {
                // Arguments bind by position as @p0, @p1 and so on; a null argument goes in as SQL
                // NULL. Example: CreateCommand("... VALUES (@p0, @p1)", "k", null) binds @p0 = "k"
                // and @p1 = NULL.
                command.Parameters.AddWithValue("@p" + i, parameters[i] ?? DBNull.Value);
            }
            return command;
        }

        private bool Open(string dbFilePath, SqliteOpenMode mode)
        {
            Close();
            try
            {
                // Pooling off, so disposing the connection really closes the file rather than
                // returning it to a pool.
                mConnection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = dbFilePath, Mode = mode, Pooling = false }.ToString());
                mConnection.Open();
                using (SqliteCommand command = CreateCommand(Schema))
                {
                    command.ExecuteNonQuery();
                }
                lock (sOpened)
                {
                    // The indexer overwrites any stale entry left for the same handle value.
                    sOpened[NativeConnection] = this;
                }
                return true;
            }
            catch (SqliteException)
            {
                // Undoes a partly finished open; only SqliteException is caught here, so any other
                // exception reaches the caller.
                Close();
                return false;
            }
        }
    }
}
