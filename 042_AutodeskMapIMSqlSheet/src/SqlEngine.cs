/*
 * Runs SQL-sheet scripts against the current database connection and reports everything back
 * through events instead of writing to controls itself. Execute stores the script and starts a
 * worker thread that runs ExecuteThread. ExecuteThread splits the script with SplitSqls and
 * inserts DEFINE variables and {parameters}. It then sends each statement to ExecuteSelect,
 * ExecuteCommand, the connect logic or one of the built-in commands in _Commands, which read their
 * arguments from _CurrentSql. Connection, transaction, spool file and the cancel and running flags
 * are shared between the UI thread and the worker. A connection must be set up with Connect before
 * any statement runs.
 */
namespace Autodesk.Map.IM.SqlSheet
{
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.DAL;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Data.Tools;
    using Autodesk.Map.IM.Data.Tools.Excel;
    using Autodesk.Map.IM.Data.Util;
    using Autodesk.Map.IM.SqlSheet.DbDependent;
    using JetBrains.Annotations;
    using Microsoft.VisualBasic;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Exception = System.Exception;
    using DbSpecific = Autodesk.Map.IM.SqlSheet.DbDependent.DbSpecific;

    /// <summary>
    /// Sql SqlEngine. Can execute Sql based commands natively for the core database engines
    /// and Idm5 based commands.
    /// </summary>
    public class SqlEngine
    {
        /// <summary>
        /// Read by ExecuteSelect for SupressLineFeed. The setter replaces the whole object, and
        /// OnOptionsChanged only notifies listeners.
        /// </summary>
        private Options _options = new Options();
        /// <summary>
        /// Main connection for every statement. It is null until Connect succeeds, and Cancel sets
        /// it to null for a moment while it reconnects.
        /// </summary>
        private Connection _Connection;
        /// <summary>
        /// Second connection used for SYSSQL statements and for killing a hung session in Cancel.
        /// It may be null, and then those paths are skipped or report an error.
        /// </summary>
        private Connection _SysConnection;
        /// <summary>
        /// Built lazily from _Connection by the ConnectionTools getter and reset to null by
        /// Connect, so the next access wraps the new connection.
        /// </summary>
        private ConnectionTools _ConnectionTools;
        /// <summary>
        /// Built lazily like _ConnectionTools, but only while a sys connection exists. It is reset
        /// by Connect as well.
        /// </summary>
        private ConnectionTools _SysConnectionTools;
        private LoginUsers _loginUsers;

        // The OS standard to add a line break to a text
        private const string CrLf = "\r\n";

        /// <summary>
        /// Worker thread that runs ExecuteThread. Execute replaces it only when it is not in the
        /// Running state.
        /// </summary>
        private Thread _ExecuteThread;
        /// <summary>
        /// Set by Cancel, often from the UI thread, and polled by ExecuteThread and by the row
        /// loops of selects, exports, REPEAT, FIND, LIST and PACKDATA. It is reset only when
        /// Execute starts a new worker.
        /// </summary>
        private bool _Cancel;
        /// <summary>
        /// True while a statement has been sent and no row or result has come back. Cancel waits on
        /// this flag before it offers to kill the session.
        /// </summary>
        private bool _QueryRunning;
        /// <summary>
        /// Set by Execute and cleared as the last step of ExecuteThread. Execute(sql, true) spins
        /// on it while it pumps UI messages.
        /// </summary>
        private bool _ExecuteRunning;

        /// <summary>
        /// Open transaction when AutoCommit is off. COMMIT and ROLLBACK start a new one straight
        /// away, and Connect drops it after CloseTransaction has committed it.
        /// </summary>
        private Transaction _CurrentTransaction;
        private Tools _Tools;
        /// <summary>
        /// Kept in a field so ExportUpdateStatus can read the exported line count and pass a cancel
        /// request to the running export.
        /// </summary>
        private SqlExport _SqlExport;

        /// <summary>
        /// Folder prefix for SqlSheet.log, Spool.log and the Excel temp folder. The setter
        /// guarantees a trailing backslash.
        /// </summary>
        private string _DataDirectory = "";

        /// <summary>
        /// Whole script text handed from Execute to the worker thread.
        /// </summary>
        private string _sql = "";
        /// <summary>
        /// Session id of the main connection. It is read lazily by ReadSessionId before each select
        /// and used by Cancel to kill the session. An empty value means it has not been read since
        /// the last Connect.
        /// </summary>
        private string _AudSid = "";

        /// <summary>
        /// Provides reference
        /// </summary>
        /// <param name="sqlSheetControl">The sql sheet control instance</param>
        public SqlEngine(SqlSheetControl sqlSheetControl)
        {
            _SqlSheetControl = sqlSheetControl;
            // Tools and LoginUsers receive this engine, so they are created before the command
            // table that they do not depend on.
            _Tools = new Tools(this);

            // Provides the predefined login users.
            _loginUsers = new LoginUsers(this);

            // Provides database specific tools.
            _DbTools = new DbTools(this);

            // Command table scanned by ExecuteThread for every statement that is not plain SQL.
            // Names are matched against the trimmed, upper-cased statement. With the flag true the
            // statement only has to start with the name, and the trailing space keeps "EXCEL "
            // from catching "EXCELFILE ..." or "PACKDATA " from catching "PACKDATA2 ...". With the
            // flag false the whole statement must equal the name.
            _Commands.Add(new SqlSheetCommand("COMMIT", false, new FunctionDelegate(ExecuteCommit)));
            _Commands.Add(new SqlSheetCommand("ROLLBACK", false, new FunctionDelegate(ExecuteRollback)));
            // ABORT inside a script only sets _Cancel, because no query is running at that moment,
            // so ExecuteThread stops after this statement.
            _Commands.Add(new SqlSheetCommand("ABORT", false, new FunctionDelegate(Cancel)));
            _Commands.Add(new SqlSheetCommand("CONNECT", false, new FunctionDelegate(ExecuteConnect)));

            // The only generic-delegate entry. ExecuteThread calls it with the SqlSheetControl as
            // its argument.
            _Commands.Add(new SqlSheetCommand("IMPORTDUMP", false, new GenericDelegate<ObjectContainer>(ExecuteImportDump)));
            _Commands.Add(new SqlSheetCommand("EXPORTDUMP ", true, new FunctionDelegate(ExecuteExportDump)));
            _Commands.Add(new SqlSheetCommand("REPEAT ", true, new FunctionDelegate(ExecuteRepeat)));
            _Commands.Add(new SqlSheetCommand("EXCEL ", true, new FunctionDelegate(ExecuteExcel)));
            _Commands.Add(new SqlSheetCommand("EXCELFILE ", true, new FunctionDelegate(ExecuteExcelFile)));
            _Commands.Add(new SqlSheetCommand("ASCIIFILE ", true, new FunctionDelegate(ExecuteAsciiFile)));
            _Commands.Add(new SqlSheetCommand("SQLLOADERFILE ", true, new FunctionDelegate(ExecuteSqlLoaderFile)));
            _Commands.Add(new SqlSheetCommand("SQLFILE ", true, new FunctionDelegate(ExecuteSqlFile)));
            _Commands.Add(new SqlSheetCommand("GRID ", true, new FunctionDelegate(ExecuteGrid)));
            // Catches REM statements that SplitSqls keeps, such as "REM text;" ended by a
            // semicolon on the same line, and does nothing with them.
            _Commands.Add(new SqlSheetCommand("REM ", true, new FunctionDelegate(ExecuteRem)));
            _Commands.Add(new SqlSheetCommand("SHUTDOWN", false, new FunctionDelegate(ExecuteNotImplemented)));
            _Commands.Add(new SqlSheetCommand("DEFINE ", true, new FunctionDelegate(ExecuteDefine)));
            _Commands.Add(new SqlSheetCommand("FIND ", true, new FunctionDelegate(ExecuteFind)));
            _Commands.Add(new SqlSheetCommand("EXECUTE ", true, new FunctionDelegate(ExecuteExecute)));
            _Commands.Add(new SqlSheetCommand("SET ", true, new FunctionDelegate(ExecuteSet)));
            _Commands.Add(new SqlSheetCommand("DESC ", true, new FunctionDelegate(ExecuteDesc)));
            _Commands.Add(new SqlSheetCommand("DEF ", true, new FunctionDelegate(ExecuteDef)));
            _Commands.Add(new SqlSheetCommand("CLS", false, new FunctionDelegate(ExecuteClear)));
            _Commands.Add(new SqlSheetCommand("CLEAR", false, new FunctionDelegate(ExecuteClear)));
            _Commands.Add(new SqlSheetCommand("TIME", false, new FunctionDelegate(ExecuteTime)));
            _Commands.Add(new SqlSheetCommand("EXECUTIONTIME", false, new FunctionDelegate(ExecuteExecutionTime)));
            // ExecuteThread keeps SELECTDOUBLES out of its SELECT branch, so it reaches this
            // entry.
            _Commands.Add(new SqlSheetCommand("SELECTDOUBLES ", true, new FunctionDelegate(ExecuteSelectDoubles)));
            _Commands.Add(new SqlSheetCommand("DELETEDOUBLES ", true, new FunctionDelegate(ExecuteDeleteDoubles)));
            _Commands.Add(new SqlSheetCommand("SETDELETEDDOUBLES ", true, new FunctionDelegate(ExecuteSetDeletedDoubles)));
            _Commands.Add(new SqlSheetCommand("PACKDATA ", true, new FunctionDelegate(ExecutePackData)));
            _Commands.Add(new SqlSheetCommand("PACKDATA2 ", true, new FunctionDelegate(ExecutePackData2)));
            _Commands.Add(new SqlSheetCommand("SPOOL ", true, new FunctionDelegate(ExecuteSpool)));
            _Commands.Add(new SqlSheetCommand("SHELL ", true, new FunctionDelegate(ExecuteShell)));

            _Commands.Add(new SqlSheetCommand("COMPDBWITH ", true, new FunctionDelegate(ExecuteCompDbWith)));
            _Commands.Add(new SqlSheetCommand("TBREM ", true, new FunctionDelegate(ExecuteTBRem)));

            // BEGIN and DECLARE rebuild the block with its keyword in front and run it as one
            // command. SplitSqls first merges the block into a single item when it ends with a
            // separate END.
            _Commands.Add(new SqlSheetCommand("BEGIN ", true, new FunctionDelegate(ExecuteBegin)));
            _Commands.Add(new SqlSheetCommand("DECLARE", true, new FunctionDelegate(ExecuteDeclare)));

            _Commands.Add(new SqlSheetCommand("GATHERTABLESTATS", false, new FunctionDelegate(ExecuteGatherTableStats)));
            _Commands.Add(new SqlSheetCommand("MAP ", true, new FunctionDelegate(ExecuteMap)));
            _Commands.Add(new SqlSheetCommand("LIST ", true, new FunctionDelegate(ExecuteList)));

            _Commands.Add(new SqlSheetCommand("EXPLAINPLAN ", true, new FunctionDelegate(ExecuteExplainPlan)));
            _Commands.Add(new SqlSheetCommand("FAKE ", true, new FunctionDelegate(ExecuteFake)));

            _Commands.Add(new SqlSheetCommand("CREATESEQUENCE ", true, new FunctionDelegate(ExecuteCreateSequence)));
            _Commands.Add(new SqlSheetCommand("DROPSEQUENCE ", true, new FunctionDelegate(ExecuteDropSequence)));
        }

        #region Parameters

        /// <summary>
        /// Named values for {name} placeholders. InsertParameters looks them up with the braces
        /// included, and replaces names without braces as plain text.
        /// </summary>
        private Parameters _Parameters = new Parameters();

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        public Parameters Parameters
        {
            get => _Parameters;
        }

        #endregion Parameters

        #region DbTools

        private DbTools _DbTools;

        /// <summary>
        /// Gets a value of the DbTools property.
        /// </summary>
        /// <value>The value of the DbTools property.</value>
        /// <remarks>Provides extended database features.</remarks>
        internal DbTools DbTools
        {
            get => _DbTools;
        }

        /// <summary>
        /// Implementation for the current database type, taken from DbTools. Optional commands
        /// check IsSupported on it before they use a feature.
        /// </summary>
        internal DbSpecific DbSpecific
        {
            get => _DbTools.Specific;
        }

        #endregion DbTools

        #region Tools

        /// <summary>
        /// Gets a value of the Tools property.
        /// </summary>
        /// <value>The value of the Tools property.</value>
        /// <remarks>Provides various povwerfull tools.</remarks>
        public Tools Tools
        {
            get => _Tools;
        }

        #endregion Tools

        #region Options

        /// <summary>
        /// Gets or sets the value of the Options property.
        /// </summary>
        /// <value>The value of the Options property.</value>
        /// <remarks>Provides various options to modify the behavior of SqlSheet.</remarks>
        public Options Options
        {
            get => _options;
            set => _options = value;
        }

        #endregion Options

        #region LoginUsers

        /// <summary>
        /// Gets a value of the LoginUsers property.
        /// </summary>
        /// <value>The value of the LoginUsers property.</value>
        /// <remarks>Provides the predefined login user information and data.</remarks>
        public LoginUsers LoginUsers
        {
            get => _loginUsers;
        }

        #endregion LoginUsers

        /// <summary>
        /// When true, InsertParameters shows an input box for unknown {#name} and {$name}
        /// placeholders.
        /// </summary>
        public bool AllowInputBoxParameters
        {
            get => _AllowInputBoxParameters;
            set => _AllowInputBoxParameters = value;
        }

        /// <summary>
        /// When true, InsertParameters replaces unknown placeholders with NULL and reports them
        /// through AddParameter.
        /// </summary>
        public bool AllowUndefinedParameters
        {
            get => _AllowUndefinedParameters;
            set => _AllowUndefinedParameters = value;
        }

        /// <summary>
        /// Checked by IsReadOnly, which guards commands, CONNECT, the DELETEDOUBLES and
        /// SETDELETEDDOUBLES commands and PACKDATA.
        /// </summary>
        public bool ReadOnly
        {
            get => _ReadOnly;
            set => _ReadOnly = value;
        }

        /// <summary>
        /// The events below are raised without a null check, so each event that a code path raises
        /// needs a handler attached before that path runs.
        /// </summary>
        public event ReceivedOutputEventHandler ReceivedOutput;

        public event MarkErrorEventHandler MarkError;

        public event SimpleStringEventHandler AppendInput;

        public event SimpleStringEventHandler ShowGrid;

        public event SimpleStringEventHandler AddListItem;

        public event KeyValueEventHandler AddParameter;

        public event UpdateStatusBarEventHandler UpdateStatusBar;

        public event EventHandler ExecuteFinished;

        public event EventHandler ConnectionChanged;

        public event EventHandler OptionsChanged;

        public event EventHandler ClearOutput;

        public event SimpleStringEventHandler ReceivedHistoryItem;

        /// <summary>
        /// Raises OptionsChanged directly, so a handler must be attached before this is called.
        /// </summary>
        public void OnOptionsChanged()
        {
            OptionsChanged(this, null);
        }

        /// <summary>
        /// Comes from the database-specific layer. When it is false, ExecuteThread opens a
        /// transaction before the first statement, and COMMIT and ROLLBACK act on it.
        /// </summary>
        public bool AutoCommit
        {
            get => DbSpecific.AutoCommit;
        }

        /// <summary>
        /// The trailing separator lets callers append file names directly. For example, "Data" is
        /// stored as "Data\", and an empty value becomes "\".
        /// </summary>
        public string DataDirectory
        {
            get => _DataDirectory;
            set
            {
                _DataDirectory = value;
                if (!_DataDirectory.EndsWith("\\", StringComparison.Ordinal))
                {
                    _DataDirectory += "\\";
                }
            }
        }

        /// <summary>
        /// Gets a valie of the connection object.
        /// </summary>
        /// <value>The value of the Connection object.</value>
        /// <remarks>The connection object provides a linke to the database connection.</remarks>
        [CanBeNull]
        public Connection Connection
        {
            get => _Connection;
        }

        /// <summary>
        /// Gets a valie of the connection object. Derrived From the IDMAdmin User..
        /// </summary>
        /// <value>The value of the Connection object.</value>
        /// <remarks>The connection object provides a linke to the database connection.</remarks>
        public Connection SysConnection
        {
            get => _SysConnection;
        }

        /// <summary>
        /// Gets the ConnectionTools object.
        /// </summary>
        /// <value>The value of the ConnectionTools property.</value>
        /// <remarks>Provides the initial (and recentrly used) connection information.</remarks>
        public ConnectionTools ConnectionTools
        {
            // Wraps whatever Connection holds the first time it is read after a Connect. If that
            // is null, the wrapper is built around null.
            get
            {
                if (_ConnectionTools == null)
                {
                    _ConnectionTools = new ConnectionTools(Connection);
                }
                return _ConnectionTools;
            }
        }

        /// <summary>
        /// Gets the SysConnectionTools object.
        /// </summary>
        /// <value>The value of the SysConnectionTools property.</value>
        /// <remarks>Provides the initial (and recentrly used) Sys connection information.</remarks>
        public ConnectionTools SysConnectionTools
        {
            get
            {
                // Returns null while there is no sys connection, so callers such as
                // ExecuteSysCommand end up in their error handling.
                if (_SysConnectionTools == null && SysConnection != null)
                {
                    _SysConnectionTools = new ConnectionTools(SysConnection);
                }
                return _SysConnectionTools;
            }
        }

        /// <summary>
        /// Cleared each time a new connection replaces the old one through the login or CONNECT
        /// paths. When it is set, Done closes through DbSpecific.Close(true).
        /// </summary>
        internal OpenFileInfo OpenFileInfo { get; set; } = null;

        // ---

        /// <summary>
        /// Logs into the database by a login mask.
        /// </summary>
        /// <returns></returns>
        public bool Connect()
        {
            return Connect("");
        }

        /// <summary>
        /// Logs into the database by a login mask.
        /// </summary>
        /// <param name="username">A user name to be suggested within the login form</param>
        /// <returns></returns>
        public bool Connect(
            string username)
        {
            // An existing connection is closed through the database-specific layer first. A false
            // result from Close vetoes the login, and the current connection stays.
            if (_Connection != null)
            {
                if (!DbSpecific.Close(false))
                {
                    return false;
                }
                OpenFileInfo = null;
            }

            Connection connection = null, sysConnection = null;
            // Login fills both references. A null main connection means no login took place, and
            // the method returns false without touching the engine state.
            Tools.Login(ref connection, ref sysConnection, username);
            if (connection != null)
            {
                Connect(connection, sysConnection);
                return true;
            }

            return false;
        }

        ///   Connect
        public void ExecuteConnect()
        {
            if (IsReadOnly()) return;
            Connect();
        }

        /// <summary>
        /// Connects to an alternative database by the given login information.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="sysConnection"></param>
        public void Connect(
            Connection connection,
            Connection sysConnection)
        {
            // Pending work is committed, not rolled back, before the old connection is closed.
            if (_Connection != null)
            {
                CloseTransaction();
                _Connection.Close();
            }

            // Every cache tied to the old connection is dropped, so ConnectionTools, the session
            // id and the transaction are rebuilt against the new one on next use.
            _ConnectionTools = null;
            _AudSid = "";
            _CurrentTransaction = null;
            _Connection = connection;
            _SysConnectionTools = null;
            _SysConnection = sysConnection;

            // Handlers of ConnectionChanged run before _Tools and _DbTools are reset.
            ConnectionChanged(this, null);

            _Tools.Reset();
            _DbTools.Reset();
        }

        #region Cancel

        public bool CancelState
        {
            get => _Cancel;
        }

        public void Cancel()
        {
            // The flag is set first so that running loops stop at their next check, even when the
            // dialog below is never shown.
            _Cancel = true;
            if (_QueryRunning)
            {
                // Busy-polls until the running query returns a row or result, or until the seconds
                // part of the elapsed time goes above 3.
                DateTime timeOut = DateTime.Now;
                while (_QueryRunning)
                {
                    if ((DateTime.Now - timeOut).Seconds > 3)
                    {
                        break;
                    }
                }

                if (_QueryRunning)
                {
                    // _QueryRunning is checked again after the dialog because the query may have
                    // finished while the user was answering.
                    if (System.Windows.Forms.MessageBox.Show(
                            Properties.Resources.AbortQuerySessionAndReconnect,
                            Properties.Resources.DialogTitleAbortSqlQuery,
                            MessageBoxButtons.YesNo) == DialogResult.Yes
                        && _QueryRunning)
                    {
                        // The identifier is kept so that a new connection to the same database can
                        // be opened after the old one is disposed.
                        ConnectionIdentifier identifier = _Connection.Identifier;
                        // The hung session is killed only when the database supports sessions and
                        // a sys connection exists. Its id comes from _AudSid, which ExecuteSelect
                        // recorded before it opened the query.
                        if (DbSpecific.IsSupported(SupportedType.Sessions) && SysConnection != null)
                        {
                            string sessionId = DbSpecific.GetSessionId(_AudSid);
                            DbSpecific.KillSession(sessionId);
                        }

                        // The flag is cleared before disposal, so later Cancel calls do not try to
                        // kill the session a second time.
                        _QueryRunning = false;

                        try
                        {
                            // Failures are ignored here, as the killed session can leave the
                            // connection unusable.
                            _Connection.Dispose();
                        }
                        catch
                        {
                            // ignored
                        }

                        // With _Connection null, Connect skips committing and closing the old
                        // connection. It installs the reopened connection and keeps the current
                        // sys connection.
                        _Connection = null;
                        Connection newConnection = new Connection(identifier, false);
                        newConnection.Open();
                        Connect(newConnection, SysConnection);
                    }
                }
            }
        }

        #endregion Cancel

        #region Execute

        public void Execute(
            string sql)
        {
            // Runs without waiting, so the script executes on the worker thread while the caller
            // goes on.
            Execute(sql, false);
        }

        /// <summary>
        /// Executes a single sql statement directly, without splitting or parameter replacement.
        /// </summary>
        /// <param name="sql"></param>
        public void ExecuteDirect(
            string sql)
        {
            // Runs exactly one statement on the calling thread. There is no splitting, no variable
            // or parameter insertion, no history, no log and no thread. SELECT and EXPLAIN text is
            // read as a result set, and anything else goes to ExecuteCommand, which is subject to
            // the read-only check.
            PrintSql(sql);
            if (sql.Trim().ToUpper().StartsWith("SELECT ", StringComparison.Ordinal))
            {
                ExecuteSelect(sql);
            }
            else if (sql.Trim().ToUpper().StartsWith("EXPLAIN ", StringComparison.Ordinal))
            {
                ExecuteSelect(sql);
            }
            else
            {
                ExecuteCommand(sql);
            }
        }

        /// <summary>
        /// Executes a sql script. If not called with the same thread as the execute method, it
        /// supports multi thread usage.
        /// </summary>
        /// <param name="sql"></param>
        public void Execute(
            string sql,
            bool wait)
        {
            // Set before the worker starts, so a waiting caller cannot see a stale false and
            // return early.
            _ExecuteRunning = true;
            _sql = sql;
            // A new worker is created only when no worker is in the Running state. _Cancel is
            // cleared only at this point, so an earlier abort does not carry over to the next run.
            if (_ExecuteThread == null || _ExecuteThread.ThreadState != ThreadState.Running)
            {
                _Cancel = false;
                _ExecuteThread = null;
                _ExecuteThread = new Thread(new ThreadStart(ExecuteThread));
                _ExecuteThread.Start();
            }

            // Keeps the UI responsive with DoEvents while the worker runs. The loop ends when
            // ExecuteThread clears _ExecuteRunning as its last step.
            if (wait)
            {
                // only for forms
                do
                {
                    Application.DoEvents();
                } while (_ExecuteRunning);
            }
        }

        private void ReadSessionId()
        {
            // Reads the id only once per connection, because Connect clears _AudSid when the
            // connection changes.
            if (_AudSid == "")
            {
                _AudSid = _DbTools.Specific.GetSessionId();
            }
        }

        private void TransactionBegin()
        {
            TransactionBeginThreadSafe();
        }

        private void TransactionBeginThreadSafe()
        {
            // Needs a non-null Connection. The transaction is stored for ExecuteCommit,
            // ExecuteRollback and CloseTransaction.
            _CurrentTransaction = Connection.BeginTransaction();
        }

        private void TransactionCommit()
        {
            TransactionCommitThreadSafe();
        }

        private void TransactionCommitThreadSafe()
        {
            _CurrentTransaction.Commit();
        }

        private void TransactionRollback()
        {
            TransactionRollbackThreadSafe();
        }

        private void TransactionRollbackThreadSafe()
        {
            _CurrentTransaction.Rollback();
        }

        #endregion Execute

        /// <summary>
        /// Executes the _sql body
        /// </summary>
        public void ExecuteThread()
        {
            // When AutoCommit is off and no transaction is open, one is started first. A failure
            // is printed but does not stop the script.
            if (_CurrentTransaction == null && !AutoCommit)
            {
                try
                {
                    TransactionBegin();
                }
                catch (Exception excep)
                {
                    PrintSql(excep.Message);
                }
            }
            // The start time feeds _LastExecutionTime, which the EXECUTIONTIME command prints
            // later.
            DateTime _startTime = DateTime.Now;
            ArrayList sqls = SplitSqls(_sql);
            int sqlCount = sqls.Count;
            int sqlNo = 0, updateCounter = 0;
            // Scripts with 1000 or more statements run INSERTs quietly, without echo or row
            // counts, so that output does not flood the view.
            bool informGui = (sqlCount > 999);
            foreach (string sqlOrg in sqls)
            {
                sqlNo += 1;
                updateCounter += 1;
                // The status bar is updated every 100 statements. For example, with 1000
                // statements the first update comes at statement 100 and shows 100 / 1000 * 100 =
                // 10 percent.
                if (updateCounter > 99)
                {
                    updateCounter = 0;
                    int perc = (int)(((double)sqlNo / (double)sqlCount) * 100);
                    SetStatus(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExecutePercent, perc), 0, sqlCount, sqlNo);
                }

                // DEFINE variables (&&name) are inserted before {parameters}. _CurrentSql then
                // gets the result with its line feeds still in place, and the command handlers
                // parse their arguments from it.
                string sql = InsertVariables(sqlOrg);
                sql = InsertParameters(sql);
                _CurrentSql = sql;

                if (!sql.Trim().ToUpper().StartsWith("CONNECT", StringComparison.Ordinal))
                {
                    // Each statement except CONNECT ones is appended to SqlSheet.log in
                    // DataDirectory. The file is opened and closed for every statement.
                    LogWriteLine(sql);
                }
                _Tools.HistoryAdd(sql);

                string cu = sql.Trim().ToUpper();
                // for REPLACE, create or replace syntax
                // linefeed required for C++ style comments
                if (!cu.StartsWith("CREATE", StringComparison.Ordinal) && !cu.StartsWith("REPLACE", StringComparison.Ordinal) && !cu.StartsWith("BEGIN", StringComparison.Ordinal))
                {
                    // Every other statement is folded onto one line, and the upper-case copy used
                    // for routing is rebuilt from the folded text.
                    sql = sql.Replace("\n", " ");
                    cu = sql.Trim().ToUpper();
                }

                // The order of these tests matters. SELECTDOUBLES must not be read as a query, and
                // "EXPLAIN PLAN" is run as a command before the broader "EXPLAIN " test reads the
                // other forms as result sets.
                if (cu.StartsWith("SELECT", StringComparison.Ordinal) && !cu.StartsWith("SELECTDOUBLES", StringComparison.Ordinal))
                {
                    PrintSql(sql);
                    ExecuteSelect(sql);
                }
                else if (cu.StartsWith("PRAGMA", StringComparison.Ordinal))
                {
                    PrintSql(sql);
                    ExecuteSelect(sql);
                }
                else if (cu.StartsWith("EXPLAIN PLAN", StringComparison.Ordinal))
                {
                    PrintSql(sql);
                    ExecuteCommand(sql);
                }
                else if (cu.StartsWith("EXPLAIN ", StringComparison.Ordinal))
                {
                    PrintSql(sql);
                    ExecuteSelect(sql);
                }
                else if (cu.StartsWith("INSERT", StringComparison.Ordinal))
                {
                    // In large scripts the INSERT is neither echoed nor given a row-count line.
                    // Errors are still printed by ExecuteCommand.
                    if (!informGui)
                    {
                        PrintSql(sql);
                    }
                    ExecuteCommand(sql, informGui);
                }
                else if (cu.StartsWith("CONNECT ", StringComparison.Ordinal))
                {
                    PrintSql(sql);
                    // CONNECT followed by text hands the rest of the statement to ExecuteConnect
                    // as the connection specification. A bare CONNECT hands over an empty
                    // specification.
                    ExecuteConnect(sql.Substring("CONNECT ".Length));
                }
                else if (cu.StartsWith("CONNECT", StringComparison.Ordinal))
                {
                    PrintSql(sql);
                    ExecuteConnect("");
                }
                else
                {
                    PrintSql(sql);

                    // The loop does not stop at the first hit, so each table entry whose name
                    // matches the statement runs.
                    bool cmdExecuted = false;
                    foreach (SqlSheetCommand scmd in _Commands)
                    {
                        // Entries flagged StartsWith match on the prefix, including their trailing
                        // space. The other entries must equal the whole statement.
                        if (scmd.StartsWith)
                        {
                            if (cu.StartsWith(scmd.Name, StringComparison.Ordinal))
                            {
                                cmdExecuted = true;
                                try
                                {
                                    if (scmd.Fun != null)
                                    {
                                        // An exception from a command is printed and the script
                                        // goes on with the next statement.
                                        scmd.Execute();
                                    }
                                    else if (scmd.GenericDelegate != null)
                                    {
                                        scmd.Execute(_SqlSheetControl);
                                    }
                                }
                                catch (Exception cex)
                                {
                                    PrintLine(Properties.Resources.ErrorMessage + cex.Message);
                                }
                            }
                        }
                        else
                        {
                            if (cu == scmd.Name)
                            {
                                cmdExecuted = true;
                                try
                                {
                                    if (scmd.Fun != null)
                                    {
                                        scmd.Execute();
                                    }
                                    else if (scmd.GenericDelegate != null)
                                    {
                                        scmd.Execute(_SqlSheetControl);
                                    }
                                }
                                catch (Exception cex)
                                {
                                    PrintLine(Properties.Resources.ErrorMessage + cex.Message);
                                }
                            }
                        }
                    }

                    if (!cmdExecuted)
                    {
                        // strip '/' operator which is oft used afetr "execute immediate ..."
                        if (sql != "/")
                        {
                            // Statements that match no command go to the database as a plain
                            // command, which is also subject to the read-only check.
                            ExecuteCommand(sql);
                        }
                    }
                }
                // Cancel is honoured between statements. The statement that was running finishes
                // or is interrupted by its own loop first.
                if (_Cancel)
                {
                    PrintLine(Properties.Resources.Aborted);
                    break;
                }
            }

            // ExecuteFinished is raised before _ExecuteRunning is cleared, so a waiting Execute
            // call returns only after the handlers have run.
            _LastExecutionTime = DateTime.Now - _startTime;
            SetStatus(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExecutionTime, _LastExecutionTime.ToString()));
            ExecuteFinished(this, null);
            _ExecuteRunning = false;
        }

        #region Output

        //Add a data to output with CrLf
        private void PrintLine()
        {
            PrintLine(string.Empty);
        }

        //Add a data to output with CrLf
        private void PrintLine(string value)
        {
            Print(value + CrLf);
        }

        //Print a data
        private void Print(string value)
        {
            // With ECHO OFF, text printed this way is dropped. Select results bypass this check
            // because ExecuteSelect calls SendData directly.
            if (_EchoOn)
            {
                StringBuilder data = new StringBuilder();
                data.Append(value);
                SendData(data);
            }
        }

        //Print a sql for the output
        private void PrintSql(string command)
        {
            // The "SQL> " prefix also matters for error lines, which use a five-character prefix
            // so that the caret lines up.
            PrintLine("SQL> " + command);
        }

        #endregion Output

        #region Repeat command (undocumented)

        private void ExecuteRepeat()
        {
            // The syntax is REPEAT <template> FOR <driving select>. Every row of the driving
            // select produces one run of the template, and all results go into XSQLSHEET_RESULT.
            string sql = GetCurrentParameter();
            CreateAndClearResultTable();

            // Line breaks become spaces in an upper-case copy of the same length, so the position
            // of " FOR " found there is valid in the original text.
            string compSql = sql.Replace("\n", " ").Replace("\r", " ").ToUpper();
            int p = compSql.IndexOf(" FOR ", StringComparison.Ordinal);
            if (p == -1)
            {
                PrintLine(Properties.Resources.ForStatementMissingInRepeat);
                PrintLine(Properties.Resources.SampleRepeatStatement);
                PrintLine(Environment.NewLine);
                return;
            }
            // For example, in "select count(*) from $TNAME for select tname from tabs" the
            // template is "select count(*) from $TNAME". Skipping the four characters " FOR"
            // leaves "select tname from tabs" as the driving query.
            string sqlStructure = sql.Substring(0, p).Trim();
            string sqlRun = sql.Substring(p + 4).Trim();

            int colCountMax = 0;
            int colCountSub = 0;
            int errorCount = 0;

            RecordWriter writer = new RecordWriter(Connection, "XSQLSHEET_RESULT");
            RecordReader reader = new RecordReader(Connection);
            RecordReader reader2 = new RecordReader(Connection);
            try
            {
                reader.Open(sqlRun);
                // The driving row's column count is kept, because its values are copied into the
                // PARAMETER_ columns of each result row.
                colCountSub = reader.FieldCount; //Hack wg Spalten von с erstem Select
                while (reader.Read())
                {
                    if (_Cancel)
                    {
                        break;
                    }

                    string repeatSql = sqlStructure;
                    for (int i = 0; i < reader.DataReader.FieldCount; i++)
                    {
                        // Each driving column NAME replaces every "$NAME" in the template, with
                        // the search ignoring case. For example, a row with TNAME=ROADS turns the
                        // template above into "select count(*) from ROADS".
                        string findName = "$" + reader.DataReader.GetName(i).ToUpper();
                        int findPos = repeatSql.ToUpper().IndexOf(findName, StringComparison.Ordinal);

                        while (findPos != -1)
                        {
                            repeatSql = repeatSql.Substring(0, findPos) + reader.StrValue(i) + repeatSql.Substring(findPos + findName.Length);
                            findPos = repeatSql.ToUpper().IndexOf(findName, StringComparison.Ordinal);
                        }
                    }

                    String errorString = "";
                    PrintLine("--" + repeatSql);

                    // execute sql
                    if (repeatSql.ToUpper().StartsWith("SELECT ", StringComparison.Ordinal) || repeatSql.ToUpper().StartsWith("PRAGMA ", StringComparison.Ordinal))
                    {
                        try
                        {
                            reader2.Open(repeatSql);
                            while (reader2.Read())
                            {
                                writer.Clear();
                                // ID is filled through WriteNext, and the final select orders by
                                // this ID. The statement is cut to 999 characters to fit its
                                // column.
                                writer.WriteNext("ID");
                                writer.Write("SQL_STATMENT", TrimTo(repeatSql, 999));

                                // The widest template result decides how many VALUE_ columns the
                                // final select shows.
                                if (colCountMax < reader2.DataReader.FieldCount)
                                {
                                    colCountMax = reader2.DataReader.FieldCount;
                                }
                                for (int i = 0; i < reader2.DataReader.FieldCount; i++)
                                {
                                    int pos = i + 1;
                                    try
                                    {
                                        writer.Write("VALUE_" + pos.ToString(), reader2.StrValue(i));
                                    }
                                    catch (Exception e)
                                    {
                                        errorCount += 1;
                                        errorString += ";" + e.Message;
                                        // ignore
                                    }
                                }
                                // Only character, long, number and raw driving values are copied
                                // into PARAMETER_ columns. Other types, and values that fail to
                                // convert, are skipped silently.
                                for (int i = 0; i < colCountSub; i++) //Hack wg Spalten von с erstem Select
                                {
                                    int pos = i + 1;
                                    try
                                    {
                                        switch (reader.DataType(i))
                                        {
                                            case DataType.Char:
                                            case DataType.Long:
                                            case DataType.Number:
                                            case DataType.Raw:
                                            case DataType.Varchar2:
                                                writer.Write("PARAMETER_" + pos.ToString(), reader.StrValue(i));
                                                break;
                                        }
                                    }
                                    catch
                                    {
                                        //ignore
                                    }
                                }
                                // The status starts at 0 and is overwritten with 1 when a column
                                // value failed.
                                writer.Write("SQL_STATUS", 0);
                                if (errorString != "")
                                {
                                    writer.Write("SQL_ERROR", TrimTo(errorString, 999));
                                    writer.Write("SQL_STATUS", 1);
                                }
                                writer.Insert();
                            }
                            reader2.Close();
                        }
                        catch (Exception e)
                        {
                            // When a template query fails as a whole, it is recorded as a single
                            // error row and the loop moves on to the next driving row.
                            errorCount += 1;
                            errorString = e.Message;
                            writer.Clear();
                            writer.WriteNext("ID");
                            writer.Write("SQL_STATMENT", TrimTo(repeatSql, 999));
                            writer.Write("SQL_ERROR", TrimTo(errorString, 999));
                            writer.Write("SQL_STATUS", 1);
                            writer.Insert();
                        }
                    }
                    else
                    {
                        try
                        {
                            // Commands run through ConnectionTools.Execute directly, so the
                            // read-only guard of ExecuteCommand is not applied here.
                            ConnectionTools.Execute(repeatSql);
                        }
                        catch (Exception e)
                        {
                            errorCount += 1;
                            errorString = e.Message;
                        }

                        writer.Clear();
                        // id
                        writer.WriteNext("ID");
                        writer.Write("SQL_STATMENT", TrimTo(repeatSql, 999));
                        writer.Write("SQL_STATUS", 0);
                        if (errorString != "")
                        {
                            writer.Write("SQL_ERROR", TrimTo(errorString, 999));
                            writer.Write("SQL_STATUS", 1);
                        }
                        writer.Insert();
                    }
                }
                reader.Close();
            }
            catch (Exception e)
            {
                // An error in the driving query ends the loop. The rows collected so far are still
                // shown below.
                PrintLine(string.Format(CultureInfo.CurrentCulture, Properties.Resources.MessageError, e.Message));
            }

            // create select ordered by id
            string select = "select ";
            // The select lists only the columns that were used. For example, with 2 value columns,
            // 1 parameter column and no errors it reads "select
            // VALUE_1,VALUE_2,PARAMETER_1,sql_statment from XSQLSHEET_RESULT order by id".
            for (int i = 1; i <= colCountMax; i++)
            {
                select += "VALUE_" + i.ToString() + ",";
            }
            for (int i = 1; i <= colCountSub; i++) //Hack wg Spalten von с erstem Select
            {
                select += "PARAMETER_" + i.ToString() + ",";
            }
            select += "sql_statment";
            // The error and status columns are shown only when at least one error was counted.
            if (errorCount > 0)
            {
                select += ",SQL_ERROR,SQL_STATUS";
            }
            select += " from XSQLSHEET_RESULT order by id";
            PrintLine();
            PrintSql(select);
            ExecuteSelect(select);
            if (errorCount > 0)
            {
                PrintLine(Properties.Resources.ErrorsFound);
            }
        }

        private string TrimTo(string value, int length)
        {
            // Cuts the value to the given length. For example, a 1200-character statement is
            // stored as its first 999 characters, and shorter values are returned unchanged.
            if (value.Length > length)
            {
                value = value.Substring(0, length);
            }
            return value;
        }

        #endregion Repeat command (undocumented)

        #region Execute CONNECT

        private void ExecuteConnect(string value)
        {
            // Every path of CONNECT honours read-only mode before the current connection is
            // touched.
            if (IsReadOnly()) return;

            // A leading "CONNECT " is removed, so callers may pass either the whole statement or
            // only its argument.
            if (value.ToUpper().StartsWith("CONNECT ", StringComparison.Ordinal))
            {
                value = value.Substring("CONNECT ".Length);
            }
            if (Connection != null)
            {
                // The database-specific Close may veto, and then the current connection stays in
                // place.
                if (!DbSpecific.Close(false))
                {
                    return;
                }
            }

            Connection temp = null;
            OpenFileInfo = null;
            ConnectionIdentifier identifier;

            try
            {
                // The identifier is built from the user's text. A parse error shows a warning and
                // falls back to the login dialog.
                identifier = DbSpecific.CreateConnectionIdentifier(value);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Properties.Resources.MsgTitleCantOpenFile, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Connect("");
                return;
            }
            if (identifier != null)
            {
                // Open a new connection
                temp = new Connection(identifier, false);
                try
                {
                    // On success the new connection replaces the old one through Connect, which
                    // keeps the existing sys connection, and the connected user is printed.
                    temp.Open();
                    if (temp != null)
                    {
                        Connect(temp, SysConnection);
                        PrintLine(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ConnectedToUser, DbSpecific.GetConnectionDisplayName()));
                        PrintLine(Environment.NewLine);
                    }
                }
                catch (Exception e)
                {
                    temp = null;
                    // The message shows SafeConnectionString, not the raw text, before the login
                    // dialog opens as a fallback.
                    MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Properties.Resources.UnableToConnectToUser, identifier.SafeConnectionString, e.Message));
                    Connect("");
                    return;
                }
                if (temp == null)
                {
                    Cancel();
                }
            }
            else
            {
                temp = null;

                // A null identifier is reported as an unknown user, and the login dialog opens
                // instead.
                MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Properties.Resources.UserDoesNotExist, value));
                Connect("");
                return;
            }
        }

        #endregion Execute CONNECT

        #region Execute COMMIT

        private void ExecuteCommit()
        {
            if (AutoCommit)
            {
                // With AutoCommit on there is no transaction, so COMMIT only prints a notice.
                PrintLine(Properties.Resources.AutoCommitIsOn);
            }
            else if (_CurrentTransaction != null)
            {
                // A new transaction starts straight after the commit, so later statements keep
                // running inside one.
                TransactionCommit();
                TransactionBegin();
                PrintLine(Properties.Resources.CommitDone);
            }

            PrintLine(Environment.NewLine);
        }

        /// <summary>
        /// Commits any open transaction and prints errors instead of throwing. Connect relies on
        /// this before it switches connections. _CurrentTransaction itself is left for Connect to
        /// clear.
        /// </summary>
        public void CloseTransaction()
        {
            if (_CurrentTransaction != null)
            {
                try
                {
                    TransactionCommit();
                }
                catch (Exception e)
                {
                    PrintLine(Properties.Resources.ErrorMessage + e.Message);
                }
            }
        }

        #endregion Execute COMMIT

        #region Execute ROLLBACK

        private void ExecuteRollback()
        {
            if (AutoCommit)
            {
                PrintLine(Properties.Resources.AutoCommitIsOn);
            }
            else
            {
                // ROLLBACK starts a new transaction just like COMMIT. The done message is printed
                // even when no transaction was open.
                if (_CurrentTransaction != null)
                {
                    TransactionRollback();
                    TransactionBegin();
                }

                PrintLine(Properties.Resources.RollbackDone);
            }

            PrintLine(Environment.NewLine);
        }

        #endregion Execute ROLLBACK

        /// <summary>
        /// Runs a statement on the sys connection. The SYSSQL and SYSTEM ERR prefixes tell its
        /// output apart from the main connection's.
        /// </summary>
        internal void ExecuteSysCommand(string singleSql)
        {
            try
            {
                long recordCount = 0;
                PrintLine("SYSSQL> " + singleSql);

                // Without a sys connection, SysConnectionTools is null, and the resulting
                // exception is reported by the catch below like any other failure.
                recordCount = SysConnectionTools.ExecuteNonQuery(singleSql);
                // this is similar to mysql but differs from oracle
                if (recordCount == -1)
                {
                    recordCount = 1;
                }
                PrintLine(string.Format(CultureInfo.CurrentCulture, Properties.Resources.SystemCommandExecuted, recordCount));
                PrintLine(Environment.NewLine);
            }
            catch (Exception e)
            {
                PrintLine("SYSTEM ERR> " + singleSql);
                PrintLine("    ^" + Properties.Resources.ErrorOutput + " " + e.Message);
            }
        }

        private void ExecuteBegin()
        {
            // GetCurrentParameter removes the BEGIN keyword, so it is put back with a line break
            // and a closing semicolon if one is missing. For example, "BEGIN NULL;\nEND;" becomes
            // "BEGIN \r\nNULL;\nEND;", which already ends with ";".
            string sql = "BEGIN \r\n" + GetCurrentParameter().Trim();
            if (!sql.EndsWith(";", StringComparison.Ordinal))
            {
                sql += ";";
            }
            ExecuteCommand(sql);
        }

        private void ExecuteDeclare()
        {
            // DECLARE is not among the keywords that keep their line feeds, so its block arrives
            // folded onto one line before the prefix and semicolon are added.
            string sql = "DECLARE \r\n" + GetCurrentParameter().Trim();
            if (!sql.EndsWith(";", StringComparison.Ordinal))
            {
                sql += ";";
            }
            ExecuteCommand(sql);
        }

        #region Sql execution: ExecuteCommand

        internal bool IsReadOnly()
        {
            // Prints the denial message as a side effect, so callers can simply return when this
            // is true.
            if (_ReadOnly)
            {
                PrintLine(Properties.Resources.DataManipulationIsDenied);
            }
            return _ReadOnly;
        }

        private void ExecuteCommand(string singleSql)
        {
            ExecuteCommand(singleSql, false);
        }

        /// <summary>
        /// The quiet flag hides only the success message. Error lines are printed either way.
        /// </summary>
        private void ExecuteCommand(string singleSql, bool quiet)
        {
            if (IsReadOnly()) return;

            try
            {
                _QueryRunning = true;

                long recordCount = 0;
                // A result of -1 is shown as 1 affected record.
                recordCount = ConnectionTools.ExecuteNonQuery(singleSql);
                // this is similar to mysql but differs from oracle
                if (recordCount == -1) recordCount = 1;
                _QueryRunning = false;
                if (!quiet)
                {
                    PrintLine(string.Format(CultureInfo.CurrentCulture, Properties.Resources.CommandExecuted, recordCount));
                    PrintLine(Environment.NewLine);
                }
            }
            catch (Autodesk.Map.IM.Exception.DbException.DbSessionKilledException)
            {
                // Raised when Cancel killed the session. By then Cancel has reconnected, so the
                // message names the new connection.
                _QueryRunning = false;
                PrintLine(string.Format(CultureInfo.CurrentCulture, Properties.Resources.SessionKilledAndReconnectedTo, Connection.Identifier.ShortConnectionString));
                PrintLine(Environment.NewLine);
            }
            catch (Autodesk.Map.IM.Exception.DbException.DatabaseException dbEx)
            {
                _QueryRunning = false;
                // The offset is shifted by the five characters of "ERR> ", so the caret sits under
                // the failing character. For example, offset 7 gives 12 spaces and then "^".
                int pos = dbEx.Offset + 5;
                PrintLine("ERR> " + singleSql);
                PrintLine(new string(' ', pos) + "^" + Properties.Resources.ErrorOutput);
                PrintLine(Properties.Resources.SqlExecutionError + " " + Properties.Resources.ErrorNumber + " " + dbEx.Number.ToString() + ", " + dbEx.Message);
            }
            catch (Exception e)
            {
                _QueryRunning = false;
                PrintLine("ERR> " + singleSql);
                PrintLine("    ^" + Properties.Resources.ErrorOutput + CrLf + e.Message);
            }
        }

        #endregion Sql execution: ExecuteCommand

        #region Sql execution: ExecuteSelect

        /// <summary>
        /// Reads a query and formats it as a text table. Rows are buffered in blocks of up to 500,
        /// so column widths can adapt, and each full block is sent to the output. The session id is
        /// recorded first, so Cancel can kill this query.
        /// </summary>
        private void ExecuteSelect(string singleSql)
        {
            StringBuilder data = new StringBuilder();
            bool supressLineFeed = Options.SupressLineFeed;
            RecordReader reader = new RecordReader(Connection);
            try
            {
                const int BUFSIZE = 500;
                ReadSessionId();
                _QueryRunning = true;
                reader.Open(singleSql);
                DataType[] columnType = new DataType[reader.FieldCount];
                bool[] columnIsFilled = new bool[reader.FieldCount];
                int fieldCount = reader.FieldCount;
                string[,] buffer = new string[BUFSIZE, reader.FieldCount];
                int[] columnSize = new int[reader.FieldCount];
                int[] columnOrder = new int[reader.FieldCount];
                string[] colCaptions = new string[reader.FieldCount];
                // Headings are printed whenever the width of any column grew since the last block.
                // The flag therefore starts true, so that the first block gets headings.
                bool columnSizeChanged = true, isFirstOutput = true, allowSortEmptyAtLast;

                // Each column starts as wide as its upper-case caption and grows with the longest
                // value seen.
                for (int j = 0; j < fieldCount; j++)
                {
                    columnType[j] = reader.DataType(j);
                    columnIsFilled[j] = false;
                    colCaptions[j] = reader.GetName(j).ToUpper();
                    columnSize[j] = colCaptions[j].Length;
                    columnOrder[j] = j;
                }

                // Only "select *" queries, whose first character after removing "SELECT " is "*",
                // allow the empty columns to be moved to the end. For example, "select * from
                // roads" gives "*", while "select id, name from roads" gives "i".
                string cu = singleSql.ToUpper().Replace("SELECT ", "").Trim().Substring(0, 1);
                allowSortEmptyAtLast = (cu == "*");

                int bufferRowCount = 0, writtenRecordsCount = 0;
                while (reader.Read())
                {
                    // The flag is cleared as soon as the first row arrives, because Cancel only
                    // needs to kill sessions that are still waiting on the server.
                    _QueryRunning = false;
                    for (int col = 0; col < fieldCount; col++)
                    {
                        string strValue;
                        try
                        {
                            // Values are turned into display text by type. Geometry uses the
                            // database-specific format. Object columns show "#Error#". Any
                            // conversion error becomes the cell text, so the row is still printed.
                            switch (columnType[col])
                            {
                                case DataType.Geometry:
                                    strValue = DbSpecific.GetGeometryString(reader, col);
                                    break;
                                case DataType.Long:
                                case DataType.Varchar2:
                                    strValue = reader.StrValue(col);
                                    // With SupressLineFeed on, control characters in text columns
                                    // become spaces, so a value cannot break the table layout.
                                    if (supressLineFeed)
                                    {
                                        strValue = strValue.Replace("\r", " ");
                                        strValue = strValue.Replace("\n", " ");
                                        strValue = strValue.Replace("\t", " ");
                                        strValue = strValue.Replace("\v", " ");
                                        strValue = strValue.Replace("\f", " ");
                                        strValue = strValue.Replace("\b", " ");
                                    }
                                    break;
                                case DataType.Number:
                                    strValue = reader.StrValue(col);
                                    // Decimal commas are shown as dots, whatever the number format
                                    // of the current culture.
                                    strValue = strValue.Replace(",", ".");
                                    break;
                                case DataType.Raw:
                                    strValue = reader.StrValue(col);
                                    break;
                                case DataType.Object:
                                    strValue = "#Error#";
                                    break;

                                default:
                                    strValue = reader.StrValue(col);
                                    break;
                            }
                        }
                        catch (Exception e)
                        {
                            strValue = Properties.Resources.ErrorMessage + e.Message;
                        }

                        // cache results to find field size
                        buffer[bufferRowCount, col] = strValue;
                        // A column counts as filled once any row in the current data has a
                        // non-empty value, which decides where "select *" puts it.
                        if (strValue != "")
                        {
                            columnIsFilled[col] = true;
                        }

                        int len = strValue.Length;
                        if (len > columnSize[col])
                        {
                            columnSize[col] = len;
                            columnSizeChanged = true;
                        }
                    }

                    bufferRowCount += 1;
                    writtenRecordsCount += 1;
                    // Full blocks are written and sent at once. The widths are kept, so later
                    // blocks can only grow wider, and new headings appear only when they do.
                    if (bufferRowCount == BUFSIZE)
                    {
                        CreateOutput(data, buffer, colCaptions, columnOrder, columnSize, columnIsFilled, columnSizeChanged, fieldCount, bufferRowCount, isFirstOutput && allowSortEmptyAtLast);
                        // Column reordering is allowed only for the first block. The order it
                        // stores in columnOrder is reused for every later block.
                        isFirstOutput = false;

                        bufferRowCount = 0;
                        columnSizeChanged = false;

                        SendData(data);
                        data = null;
                        data = new StringBuilder();
                    }

                    if (_Cancel)
                    {
                        break;
                    }
                }
                reader.Close();

                // Writes the last, partial block. With zero rows this still prints the headings,
                // followed by a row count of 0.
                CreateOutput(data, buffer, colCaptions, columnOrder, columnSize, columnIsFilled, columnSizeChanged, fieldCount, bufferRowCount, isFirstOutput && allowSortEmptyAtLast);

                if (_Cancel)
                {
                    // These lines go through AppendLineData, so with ECHO OFF the row count and
                    // abort notice are left out, while the table itself is still sent.
                    AppendLineData(data, Properties.Resources.ErrorSelectAborted + CrLf);
                }
                else
                {
                    AppendLineData(data, string.Format(Properties.Resources.OutputRowsSelected, writtenRecordsCount) + CrLf);
                }
            }
            catch (Autodesk.Map.IM.Exception.DbException.DbSessionKilledException)
            {
                _QueryRunning = false;
                AppendLineData(data, string.Format(Properties.Resources.SessionKilledAndReconnectedTo, Connection.Identifier.ShortConnectionString) + CrLf);
            }
            catch (Autodesk.Map.IM.Exception.DbException.DatabaseException dbEx)
            {
                _QueryRunning = false;
                int pos = dbEx.Offset + 5;
                data.Append("ERR> " + singleSql + CrLf);
                data.Append(new string(' ', pos) + "^" + Properties.Resources.ErrorOutput + CrLf);
                data.Append(Properties.Resources.SqlExecutionError + ", " + dbEx.Message + CrLf);
                // The editor is told where the error is, so it can mark the failing position in
                // singleSql.
                MarkError(null, new MarkErrorEventArgs(singleSql, dbEx.Offset));
            }
            catch (Exception e)
            {
                _QueryRunning = false;
                data.Append("ERR> " + singleSql + CrLf);
                data.Append("    ^" + Properties.Resources.ErrorOutput + CrLf + e.Message + CrLf);
            }
            // Sends whatever is left in the buffer, error text included.
            SendData(data);
        }

        private void AppendLineData(StringBuilder data, string value)
        {
            if (_EchoOn)
            {
                // The value gets one more CrLf, so callers that already end their text with CrLf
                // produce a blank line after it.
                data.Append(value + CrLf);
            }
        }

        private void CreateOutput(StringBuilder data, string[,] buffer, string[] colCaptions, int[] columnOrder, int[] columnSize, bool[] isFilled, bool columnSizeChanged, int columnCount, int rowCount, bool sortEmptyAtLast)
        {
            int i = 0;
            // For "select *" on the first block, filled columns come first, then the first column
            // named GEOM, then columns with no value. For example, ID (filled), GEOM, NOTE
            // (empty), NAME (filled) come out as ID, NAME, GEOM, NOTE.
            if (sortEmptyAtLast)
            {
                ArrayList contentList = new ArrayList();
                ArrayList emptyList = new ArrayList();
                int? geom = null;
                for (int col = 0; col < columnCount; col++)
                {
                    // put the null values at the end column list
                    if (colCaptions[col] == "GEOM" && geom == null)
                    {
                        geom = col;
                    }
                    else if (isFilled[col])
                    {
                        contentList.Add(col);
                    }
                    else
                    {
                        emptyList.Add(col);
                    }
                }
                i = 0;
                foreach (int col in contentList)
                {
                    columnOrder[i] = col;
                    i += 1;
                }
                if (geom != null)
                {
                    columnOrder[i] = geom.Value;
                    i += 1;
                }
                foreach (int col in emptyList)
                {
                    columnOrder[i] = col;
                    i += 1;
                }
            }

            // Headings appear only when widths changed and SET HEADING is on. Each caption is
            // padded to its width plus one space and underlined with dashes of the same width.
            if (columnSizeChanged && _HeadingsOn)
            {
                data.AppendLine();
                for (int col = 0; col < columnCount; col++)
                {
                    i = columnOrder[col];
                    data.Append(colCaptions[i].PadRight(columnSize[i] + 1));
                }
                data.AppendLine();

                for (int col = 0; col < columnCount; col++)
                {
                    i = columnOrder[col];
                    data.Append(new string('-', columnSize[i]) + " ");
                }
                data.AppendLine();
            }
            for (int row = 0; row < rowCount; row++)
            {
                for (int col = 0; col < columnCount; col++)
                {
                    i = columnOrder[col];
                    // Cells are padded to the column width plus one space. For example, a column
                    // with caption ID and longest value "1234" has width 4, so each cell takes 5
                    // characters.
                    data.Append(buffer[row, i].PadRight(columnSize[i] + 1));
                }
                data.AppendLine();
            }
        }

        private void SendData(StringBuilder data)
        {
            // While spooling, the same text is written to the spool file before the ReceivedOutput
            // event carries it to the view.
            if (_SpoolFileActive)
            {
                _SpoolFile.Write(data);
            }
            ReceivedOutput(this, new ReceivedOutputEventArgs(data));
        }

        #endregion Sql execution: ExecuteSelect

        #region private routines

        #region split sql (semicolon)

        /// <summary>
        /// Splits a script into statements at semicolons that are outside quotes and "--" comments.
        /// It drops REM lines and lone "/" lines. It then merges CREATE, DECLARE or BEGIN blocks
        /// whose END was split off as its own item.
        /// </summary>
        private ArrayList SplitSqls(string sql)
        {
            ArrayList list = new ArrayList();
            bool inQuote = false, inComment = false;
            string data;
            int counter = 0;

            // The appended semicolon flushes the last statement in the normal way when the script
            // has no final semicolon.
            sql += ";";

            StringBuilder sb = new StringBuilder();

            int size = sql.Length;
            for (int pos = 0; pos < size; pos++)
            {
                char c = sql[pos];
                if (c == '\n')
                {
                    // At each line break the text collected so far is checked. A REM line or a
                    // line holding only "/" is thrown away, and any "--" comment ends at this line
                    // feed.
                    sb.Append('\n');
                    string sqls = sb.ToString().Trim().ToUpper();

                    // #SQLSHEET
                    if (sqls.StartsWith("REM ", StringComparison.Ordinal))
                    {
                        sb = new StringBuilder();
                    }

                    // #UC-REQIN5
                    if (sqls == "/")
                    {
                        sb = new StringBuilder();
                    }

                    // end comment
                    inComment = false;
                }
                else if (!inComment)
                {
                    if (inQuote)
                    {
                        // Inside a quote only a closing quote matters, so semicolons and "--" in
                        // string literals stay part of the statement. A doubled quote closes and
                        // reopens the literal, which gives the same result.
                        if (c == '\'')
                        {
                            inQuote = false;
                        }

                        // data goes through to output untouched
                        sb.Append(c);
                    }
                    else
                    {
                        switch (c)
                        {
                            case '-':
                                // maybe begin of a comment
                                if (pos + 1 < size && sql[pos + 1] == '-')
                                {
                                    // begin comment
                                    inComment = true;
                                    continue;
                                }
                                // a simple '-' goes through to output
                                sb.Append(c);
                                break;

                            case '\'':
                                // begin quote
                                sb.Append(c);
                                inQuote = true;
                                break;

                            case ';':
                                // data goes to output to flush it
                                data = sb.ToString().Trim();
                                if (data.Length > 0)
                                {
                                    list.Add(data);
                                    counter += 1;
                                    // The parse status is shown every 500 statements, using
                                    // character positions as progress.
                                    if (counter > 499)
                                    {
                                        counter = 0;
                                        SetStatus("Parse " + list.Count.ToString(), 0, size, pos);
                                    }
                                }
                                sb = new StringBuilder();
                                break;

                            default:
                                // data goes through to output untouched
                                sb.Append(c);
                                break;
                        }
                    }
                }
            }
            SetStatus(string.Empty);
            // Picks up text left over when the script ended inside a comment or an unclosed quote.
            data = sb.ToString().Trim();
            if (data.Length > 0)
            {
                list.Add(data);
            }

            // combine blocks with begin and end (split wrong in StrTokenize).
            while (true)
            {
                // Each pass finds the first item that is exactly END and searches upward for a
                // CREATE, then a DECLARE, then a BEGIN item. For example, "BEGIN x := 1", "y :=
                // 2", "END" become one item, "BEGIN x := 1;\ny := 2;\nEND;". The merged item no
                // longer equals END, so the next pass finds the next END.
                int pos = FindItem(list, "END");
                if (pos == -1)
                {
                    break;
                }

                int pos2 = FindStartWithItem(list, pos, "CREATE ");
                if (pos2 == -1)
                {
                    pos2 = FindStartWithItem(list, pos, "DECLARE ");
                    if (pos2 == -1)
                    {
                        pos2 = FindStartWithItem(list, pos, "BEGIN ");
                    }
                }
                if (pos2 == -1)
                {
                    // An END with no opener above it stops all further merging. Later blocks then
                    // stay split.
                    break;
                }

                list = CombineList(list, pos2, pos);
            }
            return list;
        }

        //concatenate list items from StartIndex to EndIndex
        private ArrayList CombineList(ArrayList list, int startIndex, int endIndex)
        {
            //local variables
            ArrayList result = new ArrayList();
            string newLine = "";
            int itemIndex = -1;

            //process
            foreach (object value in list)
            {
                itemIndex += 1;
                // Items before startIndex and after endIndex are copied as they are. Items from
                // startIndex up to endIndex get back the semicolon the split removed, plus a line
                // feed, and the END item closes the merged text with ";".
                if (itemIndex >= startIndex && itemIndex < endIndex)
                {
                    newLine = newLine + value.ToString() + ";\n";
                }
                else if (itemIndex == endIndex)
                {
                    newLine = newLine + value.ToString() + ";";
                    result.Add(newLine);
                }
                else
                {
                    result.Add(value.ToString());
                }
            }

            return result;
        }

        //returns item index found case insensitive
        private int FindItem(ArrayList list, string find)
        {
            find = find.Trim().ToUpper();
            int itemIndex = -1;
            foreach (object value in list)
            {
                itemIndex += 1;
                // The whole item must match after trimming and upper-casing. An item such as "END
                // LOOP" does not count as END.
                if (value.ToString().Trim().ToUpper() == find)
                {
                    return itemIndex;
                }
            }

            return -1;
        }

        //returns the index of the item upwards the string starts with 'find'
        private int FindStartWithItem(ArrayList list, int startIndex, string find)
        {
            find = find.Trim().ToUpper();
            const int step = -1;
            // Searches from startIndex itself back toward index 0, so it finds the opener closest
            // above the END item.
            for (int itemIndex = startIndex; itemIndex >= 0; itemIndex += step)
            {
                string value = (string)list[itemIndex];
                if (value.Trim().ToUpper().StartsWith(find, StringComparison.Ordinal))
                {
                    return itemIndex;
                }
            }
            return -1;
        }

        //returns item index found case insensitive
        private int FindItem(ArrayList list, string startsWithWord, string containsWord)
        {
            startsWithWord = startsWithWord.Trim().ToUpper();
            containsWord = containsWord.Trim().ToUpper();
            int itemIndex = -1;
            foreach (object value in list)
            {
                itemIndex += 1;
                string upperItem = value.ToString().Trim().ToUpper();
                // An item counts only when it starts with the first word and also contains the
                // second one anywhere, both compared in upper case.
                if (upperItem.StartsWith(startsWithWord, StringComparison.Ordinal))
                {
                    if (upperItem.Contains(containsWord))
                    {
                        return itemIndex;
                    }
                }
            }

            return -1;
        }

        #endregion split sql (semicolon)

        #region StringSplit

        internal void StringSplit(
            ref string value1,
            ref string value2,
            string splitCharacter)
        {
            // Splits at the first occurrence. For example, "a=b=c" split at "=" leaves "a" in
            // value1 and "b=c" in value2. When the separator is missing, value1 stays whole and
            // value2 is empty.
            value2 = "";
            int p = value1.IndexOf(splitCharacter, StringComparison.Ordinal);
            if (p != -1)
            {
                value2 = value1.Substring(p + splitCharacter.Length);
                value1 = value1.Substring(0, p);
            }
        }

        internal void StringSplitUpper(
            ref string value1,
            ref string value2,
            string splitCharacter)
        {
            value2 = "";
            // The separator is searched in upper case, but both parts keep the caller's original
            // casing.
            int p = value1.ToUpper().IndexOf(splitCharacter.ToUpper(), StringComparison.Ordinal);
            if (p != -1)
            {
                value2 = value1.Substring(p + splitCharacter.Length);
                value1 = value1.Substring(0, p);
            }
        }

        #endregion StringSplit

        #region Log

        public void LogWriteLine(string value)
        {
            // Appends in the system default encoding and closes the file after every line, so the
            // log never stays locked.
            StreamWriter sw = new StreamWriter(DataDirectory + "SqlSheet.log", true, System.Text.Encoding.Default);
            sw.WriteLine(value);
            sw.Close();
        }

        #endregion Log

        #endregion private routines

        #region from QuickRun

        public void SendToInput(string data)
        {
            // AppendInput is raised with a null sender, unlike most of the other events.
            AppendInput(null, new SimpleStringEventArgs(data));
        }

        public void SendToHistoryList(string data)
        {
            ReceivedHistoryItem(this, new SimpleStringEventArgs(data));
        }

        public void SendToOutput(string data)
        {
            Print(data);
        }

        public void SendToOutput(string data, bool crLf)
        {
            Print(data + CrLf);
        }

        /// <summary>
        /// Executes the SHUTDOWN statement.
        /// </summary>
        public void ExecuteNotImplemented()
        {
            PrintLine(Properties.Resources.NotImplemented);
        }

        /// <summary>
        /// Executes the DEFINE statement. Defines a variable which can be used within a statement with &&name.
        /// This works only with values defined by DEFINE command. This variables are replaced prior to sql execution
        /// on sql level.
        /// </summary>
        public void ExecuteDefine()
        {
            // "DEFINE name = value" stores value under the upper-case name. A value in single
            // quotes loses the quotes, so "DEFINE tab = 'ROADS'" stores ROADS under TAB.
            string nameValue = _CurrentSql.Substring("DEFINE ".Length).Trim();
            string value = "";
            StringSplit(ref nameValue, ref value, "=");
            string name = nameValue.Trim().ToUpper();
            value = value.Trim();
            if (value.StartsWith("'", StringComparison.Ordinal) & value.EndsWith("'", StringComparison.Ordinal))
            {
                value = value.Substring(1, value.Length - 2);
            }
            // A repeated DEFINE replaces the earlier value.
            if (_Variables.ContainsKey(name))
            {
                _Variables.Remove(name);
            }
            _Variables.Add(name, value);
        }

        /// <summary>
        /// Brings the values of the parameters into a statement.
        /// A parameter is stored in a hashtable to work with.
        /// </summary>
        /// <param name="value">Sql statement</param>
        /// <returns></returns>
        private string InsertParameters(string value)
        {
            // Handles {name} placeholders from left to right. The stored parameter names include
            // their braces, so "{city}" is looked up as "{city}".
            int pos = 0;

            while (true)
            {
                int startPos = value.IndexOf("{", pos, StringComparison.Ordinal);
                if (startPos == -1) break;

                // The closing brace is the first one after the opening brace, so nested braces are
                // not supported as a unit.
                int endPos = value.IndexOf("}", startPos, StringComparison.Ordinal);
                if (endPos == -1) break;

                int length = endPos - startPos + 1;
                string parameterName = value.Substring(startPos, length);
                pos = endPos + 1;

                Parameter parameter = Parameters[parameterName];
                if (parameter != null)
                {
                    value = value.Substring(0, startPos) + parameter.Value + value.Substring(endPos + 1);
                    // Scanning resumes after the inserted value, so braces inside a parameter
                    // value are not expanded again.
                    pos = startPos + parameter.Value.Length;
                }
                else if (_AllowInputBoxParameters & (parameterName.StartsWith("{#", StringComparison.Ordinal) | parameterName.StartsWith("{$", StringComparison.Ordinal)))
                {
                    // A modal input box asks for the value. The name shown drops the braces and
                    // the # and $ markers.
                    InputBoxForm inputBoxForm = new InputBoxForm();
                    inputBoxForm.ParameterName = parameterName.Replace("{", "").Replace("}", "").Replace("#", "").Replace("$", "") + ":";
                    inputBoxForm.ShowDialog();
                    string parameterValue = inputBoxForm.ParameterValue;

                    if (parameterName.StartsWith("{$", StringComparison.Ordinal))
                    {
                        // "$" placeholders are inserted as SQL string literals with quotes
                        // doubled. For example, O'Hare becomes 'O''Hare', while "#" placeholders
                        // are inserted as typed.
                        parameterValue = "'" + parameterValue.Replace("'", "''") + "'";
                    }

                    value = value.Substring(0, startPos) + parameterValue + value.Substring(endPos + 1);
                    pos = startPos + parameterValue.Length;
                }
                else if (_AllowUndefinedParameters)
                {
                    string parameterValue = "NULL";

                    // The NULL value is also reported through AddParameter, so the UI can list the
                    // placeholder as a parameter.
                    AddParameter(null, new KeyValueEventArgs(parameterName, parameterValue));

                    value = value.Substring(0, startPos) + parameterValue + value.Substring(endPos + 1);
                    pos = startPos + parameterValue.Length;
                }
            }

            // After the scan, parameters whose names do not start with a brace replace every
            // plain-text occurrence of their name.
            foreach (Parameter parameter in Parameters)
            {
                if (!parameter.Name.StartsWith("{", StringComparison.Ordinal))
                {
                    value = value.Replace(parameter.Name, parameter.Value);
                }
            }
            return value;
        }

        /// <summary>
        /// Each "&amp;&amp;" is replaced with the value of the variable name that follows it. An
        /// unknown name is replaced with nothing, so the marker and name always disappear from the
        /// text.
        /// </summary>
        private string InsertVariables(string value)
        {
            while (true)
            {
                int startPos = value.IndexOf("&&", StringComparison.Ordinal);
                if (startPos == -1)
                {
                    break;
                }
                int pos = startPos + 2;
                // A name is made of these characters, compared in upper case. For example, "&&TAB
                // x" with TAB = ROADS gives "ROADS x".
                const string varChars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZÖÜÄ";
                string name = "";
                string replacedWith = "";
                for (; pos < value.Length; pos++)
                {
                    string temp = value.Substring(pos, 1).ToUpper();
                    if (!varChars.Contains(temp))
                    {
                        // A dot ends the name and is removed as well. For example, "&&TAB.X" with
                        // TAB = ROADS gives "ROADSX", so a name can be joined to following text.
                        if (temp != ".")
                        {
                            // add nothing on variable end
                            break;
                        }
                        else
                        {
                            // add the "." on variable end
                            pos++;
                            break;
                        }
                    }

                    name += temp;
                }

                if (_Variables.ContainsKey(name))
                {
                    replacedWith = (string)_Variables[name];
                }

                value = value.Substring(0, startPos) + replacedWith + value.Substring(pos);
            }

            return value;
        }

        /// <summary>
        /// Execute the select doubles command
        /// </summary>
        /// <remarks>#SQLSHEET</remarks>
        private void ExecuteSelectDoubles()
        {
            ExecuteCalculateDoubles(SelectDoubleMode.Select);
        }

        /// <summary>
        /// Execute the delete doubles command
        /// </summary>
        /// <remarks>#SQLSHEET</remarks>
        private void ExecuteDeleteDoubles()
        {
            // Only the variants that change data are blocked in read-only mode. SELECTDOUBLES
            // still runs, although it rewrites the helper table.
            if (IsReadOnly()) return;
            ExecuteCalculateDoubles(SelectDoubleMode.Delete);
        }

        /// <summary>
        /// Execute the set deleted doubles command
        /// </summary>
        /// <remarks>#SQLSHEET</remarks>
        private void ExecuteSetDeletedDoubles()
        {
            if (IsReadOnly()) return;
            ExecuteCalculateDoubles(SelectDoubleMode.SetDeleted);
        }

        /// <summary>
        /// Executes the SELECTDOUBLES, DELETEDOUBLES or SETDELETEDDOUBLES statement.
        /// </summary>
        /// <param name="mode"></param>
        private void ExecuteCalculateDoubles(SelectDoubleMode mode)
        {
            string condition = "";
            string key = "";
            string from1 = "";
            string newCondition = "";
            string temp1 = "";
            string temp2 = "";
            string orgSql = "";
            bool inMemory = false;

            // The syntax is "<keyword> <columns> FROM <table> [WHERE ...] CONDITION <columns> [KEY
            // <column>] [INMEMORY]". The [INMEMORY] marker is matched case-sensitively and removed
            // before parsing.
            temp1 = _CurrentSql.Trim();
            if (temp1.Contains("[INMEMORY]"))
            {
                temp1 = temp1.Replace("[INMEMORY]", "").Trim();
                inMemory = true;
            }

            StringSplitUpper(ref temp1, ref temp2, " ");
            temp2 = temp2.Trim();
            // For "SELECTDOUBLES fid,name FROM roads WHERE x=1 CONDITION name", the splits give
            // orgSql "fid,name", from1 "roads", newCondition "roads WHERE x=1" and condition
            // "name". key stays empty.
            StringSplitUpper(ref temp2, ref condition, " CONDITION ");
            StringSplitUpper(ref condition, ref key, " KEY ");
            temp1 = temp2;
            StringSplitUpper(ref temp1, ref from1, " FROM ");
            StringSplitUpper(ref from1, ref temp1, " WHERE ");
            StringSplitUpper(ref from1, ref temp1, " ORDER BY ");
            StringSplitUpper(ref from1, ref temp1, " GROUP BY ");

            temp1 = temp2;
            StringSplitUpper(ref temp1, ref newCondition, " FROM ");
            StringSplitUpper(ref newCondition, ref temp1, " ORDER BY ");
            StringSplitUpper(ref newCondition, ref temp1, " GROUP BY ");

            orgSql = temp2;
            StringSplitUpper(ref orgSql, ref temp1, " FROM ");

            temp2 = temp2.Trim();
            condition = condition.Trim();
            key = key.Trim();
            from1 = from1.Trim();

            // Without CONDITION there is nothing to compare, so a usage sample is printed instead.
            if (condition == "")
            {
                PrintLine(Properties.Resources.ErrorMissingConditionStatement);
                PrintLine(Properties.Resources.SampleCalculeteDoubles);
                return;
            }
            // When no KEY is given, FID is used if the table has that column, then ID. Without
            // either, a usage sample is printed.
            if (key == "")
            {
                if (ConnectionTools.ObjectExists(from1, "FID"))
                {
                    key = "FID";
                }
                else if (ConnectionTools.ObjectExists(from1, "ID"))
                {
                    key = "ID";
                }
                else
                {
                    PrintLine(Properties.Resources.ErrorMissingKeyStatement);
                    PrintLine(Properties.Resources.SampleCalculeteDoubles);
                    return;
                }
            }

            CreateAndClearResultTable();

            PrintLine();
            PrintLine(Properties.Resources.ResultExplainCalculateDoubles);
            string statement = "select count(*) from " + newCondition;
            // The row count is used only as the maximum of the progress bar.
            int max = (int)ConnectionTools.LngValue(statement);

            if (condition.ToUpper().Contains("GEOM"))
            {
                // never order by a geometry!
                inMemory = true;
            }

            // The in-memory path reads the rows unordered and groups them in a dictionary. The SQL
            // path orders by the condition, so duplicates arrive next to each other.
            if (inMemory)
            {
                statement = "select " + key + "," + condition + " from " + newCondition;
                CalculateDuplicatesInMemory(statement, max);
            }
            else
            {
                statement = "select " + key + "," + condition + " from " + newCondition + " order by " + condition;
                CalculateDuplicatesViaSql(statement, max);
            }

            switch (mode)
            {
                case SelectDoubleMode.Select:
                    if (inMemory)
                    {
                        // In-memory results carry the duplicate number and the condition values in
                        // VALUE_2 and VALUE_3. The join orders by VALUE_3, so each group of
                        // duplicates is listed together.
                        statement = "select value_2 as dublication, " + orgSql + " from " + from1 + ",XSQLSHEET_RESULT where " + key + "=value_1 order by value_3";
                    }
                    else
                    {
                        statement = "select " + orgSql + " from " + from1 + " where " + key + " in (select value_1 from XSQLSHEET_RESULT) order by " + condition;
                    }
                    PrintLine();
                    PrintSql(statement);
                    ExecuteSelect(statement);
                    break;

                case SelectDoubleMode.Delete:
                    // VALUE_2 greater than 1 leaves out the first occurrence of each group, so one
                    // row of every duplicate set survives the DELETE and the UPDATE below.
                    statement = "delete from " + from1 + " where " + key + " in (select value_1 from XSQLSHEET_RESULT  where value_2 > 1 )";
                    PrintLine();
                    PrintSql(statement);
                    ExecuteCommand(statement);
                    break;

                case SelectDoubleMode.SetDeleted:
                    statement = "update " + from1 + " set deleted=1 where " + key + " in (select value_1 from XSQLSHEET_RESULT where value_2 > 1 )";
                    PrintLine();
                    PrintSql(statement);
                    ExecuteCommand(statement);
                    break;
            }
        }

        /// <summary>
        /// Records duplicate rows in XSQLSHEET_RESULT with VALUE_1 = key, VALUE_2 = position in its
        /// group, starting at 1, and VALUE_3 = the condition values.
        /// </summary>
        private void CalculateDuplicatesInMemory(string sql, int max)
        {
            RecordWriter writer = new RecordWriter(Connection, "XSQLSHEET_RESULT");
            Dictionary<string, KeyValuePair<string, int>> searchDictionary = new Dictionary<string, KeyValuePair<string, int>>();

            PrintLine("\r\n-- use 'In Memory' option ");
            PrintLine("\r\n-- " + sql);

            int id = 0;
            int count = 0;
            int dublicationCount = 0;
            RecordReader reader = new RecordReader(Connection);
            try
            {
                reader.Open(sql);
            }
            catch (Exception err)
            {
                SetStatus(err.Message);
            }

            while (reader.Read())
            {
                count++;
                SetStatus(string.Format(CultureInfo.CurrentCulture, Properties.Resources.StatFindDoubles, count, max), 1, max, count);
                if (_Cancel)
                {
                    break;
                }
                //Get values
                string rowKey = reader.StrValue(0);
                // Each condition value is prefixed with "§" and joined into one dictionary key, so
                // a row with values A and B gives "§A§B". Geometries use their text form.
                string conditionValues = "";
                for (int x = 1; x < reader.FieldCount; x++)
                {
                    if (reader.DataType(x) == DataType.Geometry)
                    {
                        conditionValues = conditionValues + "§" + DbSpecific.GetGeometryString(reader, x);
                    }
                    else
                    {
                        conditionValues = conditionValues + "§" + reader.StrValue(x);
                    }
                }

                // anzahl dubletten
                if (searchDictionary.ContainsKey(conditionValues))
                {
                    // For rows A(k1), A(k2), A(k3), the second row writes (k1, 1) and (k2, 2), and
                    // the third writes (k3, 3). The dictionary keeps the latest key and count of
                    // the group.
                    KeyValuePair<string, int> kvp = searchDictionary[conditionValues];
                    dublicationCount = kvp.Value;
                    dublicationCount++;
                    // kein eintrag einmalige?
                    if (dublicationCount == 1)
                    {
                        id++;
                        writer.Clear();
                        writer.Write("ID", id);
                        writer.Write("VALUE_1", kvp.Key);
                        writer.Write("VALUE_2", dublicationCount);
                        writer.Write("VALUE_3", conditionValues);
                        writer.Insert();
                        dublicationCount++;
                    }

                    id++;
                    writer.Clear();
                    writer.Write("ID", id);
                    writer.Write("VALUE_1", rowKey);
                    writer.Write("VALUE_2", dublicationCount);
                    writer.Write("VALUE_3", conditionValues);
                    writer.Insert();

                    KeyValuePair<string, int> newKvp = new KeyValuePair<string, int>(rowKey, dublicationCount);
                    searchDictionary[conditionValues] = newKvp;
                }
                else
                {
                    // The first row of a value is only remembered, with count 0. It is written
                    // later, as number 1, when a second row with the same values turns up.
                    KeyValuePair<string, int> kvp = new KeyValuePair<string, int>(rowKey, 0);
                    searchDictionary.Add(conditionValues, kvp);
                }
            }
            reader.Close();
            SetStatus(string.Empty);
        }

        /// <summary>
        /// Works like CalculateDuplicatesInMemory, but with rows sorted by the condition it only
        /// compares each row with the previous one. No VALUE_3 is written.
        /// </summary>
        private void CalculateDuplicatesViaSql(string sql, int max)
        {
            RecordWriter writer = new RecordWriter(Connection, "XSQLSHEET_RESULT");
            PrintLine("\r\n-- " + sql);

            //Get values
            //Temp-Tabbelle:
            string lastConditionValues = "";
            string lastRowKey = "";
            int id = 0;
            int count = 0;
            int dublicationCount = 0;

            RecordReader reader = new RecordReader(Connection);
            try
            {
                reader.Open(sql);
            }
            catch (Exception err)
            {
                SetStatus(err.Message);
            }
            while (reader.Read())
            {
                count++;
                SetStatus(string.Format(CultureInfo.CurrentCulture, Properties.Resources.StatFindDoubles, count, max), 1, max, count);
                if (_Cancel)
                {
                    break;
                }
                //Werte ermitteln
                string rowKey = reader.StrValue(0);
                string conditionValues = "";
                for (int x = 1; x < reader.FieldCount; x++)
                {
                    conditionValues = conditionValues + "§" + reader.StrValue(x);
                }

                //Prьfen:
                if (conditionValues == lastConditionValues)
                {
                    // For sorted rows A(k1), A(k2), A(k3), B(k4), the second row writes (k1, 1)
                    // and (k2, 2), and the third writes (k3, 3). B resets the count, and the first
                    // row never matches because the initial value "" lacks the "§" prefix.
                    dublicationCount++;
                    //Eintrag fьr einmaliges Vorkommen
                    if (dublicationCount == 1)
                    {
                        id++;
                        writer.Clear();
                        writer.Write("ID", id);
                        writer.Write("VALUE_1", lastRowKey);
                        writer.Write("VALUE_2", dublicationCount);
                        writer.Insert();
                        dublicationCount++;
                    }

                    //neuer Eintrag
                    id++;
                    writer.Clear();
                    writer.Write("ID", id);
                    writer.Write("VALUE_1", rowKey);
                    writer.Write("VALUE_2", dublicationCount);
                    writer.Insert();
                }
                else
                {
                    dublicationCount = 0;
                }

                lastConditionValues = conditionValues;
                lastRowKey = rowKey;
            }
            reader.Close();
            SetStatus(string.Empty);
        }

        /// <summary>
        /// Creates and initializes the XSQLSHEET_RESULT table.
        /// </summary>
        private void CreateXSqlSheetResultTable()
        {
            // Builds the helper table. It has ID, statement, status and error columns, plus 200
            // VALUE_ and 200 PARAMETER_ columns, 404 in all, so REPEAT results can hold up to 200
            // columns each.
            PrintLine(Properties.Resources.CreatingHelperTableXSQLSHEETRES);
            DBTable tbl = new DBTable(Connection, "XSQLSHEET_RESULT");
            Data.Attribute attribute = new Data.Attribute(tbl, "ID", DataType.Number, 10);
            tbl.Attributes.AddSimple(attribute, true);
            tbl.Attributes.AddSimple(new Data.Attribute(tbl, "SQL_STATMENT", DataType.Long, 4000));
            tbl.Attributes.AddSimple(new Data.Attribute(tbl, "SQL_STATUS", DataType.Number, 1, 0));
            tbl.Attributes.AddSimple(new Data.Attribute(tbl, "SQL_ERROR", DataType.Long, 4000));
            for (int p = 1; p < (200 + 1); p++)
            {
                tbl.Attributes.AddSimple(new Data.Attribute(tbl, "VALUE_" + p.ToString(), DataType.Long, 4000));
            }
            for (int p = 1; p < (200 + 1); p++)
            {
                tbl.Attributes.AddSimple(new Data.Attribute(tbl, "PARAMETER_" + p.ToString(), DataType.Long, 4000));
            }
            tbl.Create();
        }

        private void CreateAndClearResultTable()
        {
            // The PARAMETER_1 column marks the current layout. A table without it is dropped, and
            // the cached schema cleared, before the table is created again.
            if (!ConnectionTools.ObjectExists("XSQLSHEET_RESULT", "PARAMETER_1"))
            {
                //wg Altlasten:
                if (ConnectionTools.ObjectExists("XSQLSHEET_RESULT"))
                {
                    ConnectionTools.Execute(DbSpecific.GetCommandDropTable("XSQLSHEET_RESULT"));
                    Connection.ClearCachedSchemaInfo();
                }

                CreateXSqlSheetResultTable();
            }
            SetStatus(Properties.Resources.ClearTableXSQLSHEETRES);
            // The table is emptied on every call, so each REPEAT or doubles run starts from an
            // empty result.
            DbSpecific.TruncateTable("XSQLSHEET_RESULT");
            SetStatus(string.Empty);
        }

        public void SetStatus(string statusText, int min, int max, int currentValue)
        {
            // The min, max and current values drive the status bar's progress. The overload below
            // sends zeros, which callers use to reset it.
            UpdateStatusBar(this, new UpdateStatusBarEventArgs(statusText, min, max, currentValue));
        }

        public void SetStatus(string statusText)
        {
            UpdateStatusBar(this, new UpdateStatusBarEventArgs(statusText, 0, 0, 0));
        }

        /// <summary>
        /// Executes the CLS, CLEAR statement.
        /// </summary>
        private void ExecuteClear()
        {
            // ClearOutput is raised with null sender and arguments.
            ClearOutput(null, null);
        }

        /// <summary>
        /// Executes the TIME command.
        /// </summary>
        private void ExecuteTime()
        {
            PrintLine(string.Format(CultureInfo.CurrentCulture, Properties.Resources.StatExecutionTime, DateTime.Now.ToString()));
        }

        private void ExecuteExecutionTime()
        {
            PrintLine(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExecutionTime, _LastExecutionTime.ToString()));
        }

        private TimeSpan _LastExecutionTime = new TimeSpan(0);

        /// <summary>
        /// Executes the EXECUTE statement.
        /// </summary>
        private void ExecuteExecute()
        {
            // The procedure name is wrapped in a block with an empty argument list. For example,
            // "EXECUTE refresh_all" runs "BEGIN refresh_all(); END;".
            string sql = _CurrentSql.Substring("EXECUTE".Length).Trim();
            sql = "BEGIN " + sql + "(); END;";
            PrintSql(sql);
            ExecuteCommand(sql);
            PrintLine(Properties.Resources.ExecuteDone);
        }

        // execute the grid command
        private void ExecuteGrid()
        {
            // Everything after the keyword goes to the ShowGrid handler unchanged.
            string value = _CurrentSql.Substring("GRID".Length).Trim();
            ShowGrid(null, new SimpleStringEventArgs(value));
        }

        /// <summary>
        /// Executes the SQLLOADER statement. Sql*Loader file control file and datafile.
        /// NUMBER vs INTEGER EXTERNAL TO DATE
        /// </summary>
        /// <remarks>#SQLSHEET</remarks>
        private void ExecuteSqlLoaderFile()
        {
            string filename = _CurrentSql.Substring("SQLLOADERFILE".Length).Trim();
            string sql = "";
            string tablename = "";
            string temp = "";

            // determine filenname
            StringSplitUpper(ref filename, ref sql, " SELECT ");
            filename = filename.Trim();
            if (filename == "" | sql == "")
            {
                PrintLine(Properties.Resources.FilenameAndOrSqlMissing);
                PrintLine(Properties.Resources.SampleSqlLoaderFile);
                return;
            }

            sql = "SELECT " + sql.Trim();
            temp = sql;
            // determine table name
            StringSplitUpper(ref temp, ref tablename, " FROM ");
            // The table name is the text after FROM, cut at WHERE, ORDER BY or GROUP BY. For
            // example, "SELECT * FROM roads WHERE x=1" gives " roads", which is passed to the
            // export for both of its name arguments.
            StringSplitUpper(ref tablename, ref temp, " WHERE ");
            StringSplitUpper(ref tablename, ref temp, " ORDER BY ");
            StringSplitUpper(ref tablename, ref temp, " GROUP BY ");

            _SqlExport = new SqlExport(Connection, tablename, tablename, sql);
            // The status handler is attached only for this Save call. It shows progress and passes
            // _Cancel on to the export.
            _SqlExport.UpdateStatus += new EventHandler(ExportUpdateStatus);
            _SqlExport.SqlFlavour = SqlExportFlavour.OracleSqlLoader;
            _SqlExport.Save(filename);
            _SqlExport.UpdateStatus -= new EventHandler(ExportUpdateStatus);
            // The cancel message is decided by _Cancel after Save returns, so a cancelled export
            // still leaves whatever it had written.
            if (_Cancel)
            {
                PrintLine(Properties.Resources.ExportCanceled);
            }
            else
            {
                PrintLine(string.Format(CultureInfo.CurrentCulture, Properties.Resources.FileCreated, filename));
            }

            SetStatus(string.Empty);
        }

        /// <summary>
        /// Executes the SQLFILE statement. SqlLikeFile file control file and datafile
        /// </summary>
        /// <remarks>#SQLSHEET</remarks>
        private void ExecuteSqlFile()
        {
            // Same parsing as SQLLOADERFILE, written in the OracleSql flavour instead.
            string filename = _CurrentSql.Substring("SQLFILE".Length).Trim();
            string sql = "";
            string tablename = "";
            string temp = "";

            // determine filenname
            StringSplitUpper(ref filename, ref sql, " SELECT ");
            filename = filename.Trim();
            if (filename == "" | sql == "")
            {
                PrintLine(Properties.Resources.FilenameAndOrSqlMissing);
                PrintLine(Properties.Resources.SampleSqlFile);

                return;
            }

            sql = "SELECT " + sql.Trim();
            temp = sql;

            // determine table name
            StringSplitUpper(ref temp, ref tablename, " FROM ");
            StringSplitUpper(ref tablename, ref temp, " WHERE ");
            StringSplitUpper(ref tablename, ref temp, " ORDER BY ");
            StringSplitUpper(ref tablename, ref temp, " GROUP BY ");

            _SqlExport = new SqlExport(Connection, tablename, tablename, sql);
            _SqlExport.UpdateStatus += new EventHandler(ExportUpdateStatus);
            _SqlExport.SqlFlavour = SqlExportFlavour.OracleSql;
            _SqlExport.Save(filename);
            _SqlExport.UpdateStatus -= new EventHandler(ExportUpdateStatus);
            if (_Cancel)
            {
                PrintLine(Properties.Resources.ExportCanceled);
            }
            else
            {
                PrintLine(string.Format(CultureInfo.CurrentCulture, Properties.Resources.FileCreated, filename));
            }
            SetStatus(string.Empty);
        }

        private void ExportUpdateStatus(object sender, System.EventArgs e)
        {
            // Called by the export as it makes progress. Passing _Cancel on here is how ABORT
            // reaches an export that is still running.
            SetStatus(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExportRecord, _SqlExport.ExportedLines));
            if (_Cancel)
            {
                _SqlExport.Cancel = true;
            }
        }

        /// <summary>
        /// Executes the ASCIIFILE statement,
        /// </summary>
        /// <remarks>#SQLSHEET</remarks>
        private void ExecuteAsciiFile()
        {
            string filename = _CurrentSql.Substring("ASCIIFILE".Length).Trim();
            string sql = "";
            string tablename = "";
            string temp = "";

            // determine filenname
            StringSplitUpper(ref filename, ref sql, " SELECT ");
            filename = filename.Trim();
            if (filename == "" | sql == "")
            {
                PrintLine(Properties.Resources.FilenameAndOrSqlMissing);
                PrintLine(Properties.Resources.SampleAsciiFile);
                return;
            }

            sql = "SELECT " + sql.Trim();
            temp = sql;

            //Determine table name
            StringSplitUpper(ref temp, ref tablename, " FROM ");
            StringSplitUpper(ref tablename, ref temp, " WHERE ");
            StringSplitUpper(ref tablename, ref temp, " ORDER BY ");
            StringSplitUpper(ref tablename, ref temp, " GROUP BY ");

            _SqlExport = new SqlExport(Connection, tablename, tablename, sql);
            _SqlExport.UpdateStatus += new EventHandler(ExportUpdateStatus);
            _SqlExport.SqlFlavour = SqlExportFlavour.AsciiFile;
            // A file name starting with "+" appends to an existing file instead of overwriting it.
            // The "+" is removed before use.
            if (filename.Substring(0, 1) == "+")
            {
                filename = filename.Substring(1);
                _SqlExport.Append(filename);
            }
            else
            {
                _SqlExport.Save(filename);
            }

            _SqlExport.UpdateStatus -= new EventHandler(ExportUpdateStatus);
            if (_Cancel)
            {
                PrintLine(Properties.Resources.ExportCanceled);
            }
            else
            {
                PrintLine(string.Format(CultureInfo.CurrentCulture, Properties.Resources.FileCreated, filename));
            }
            SetStatus(string.Empty);
        }

        private void ClearExcelTemp(string path)
        {
            // The file names are collected first and deleted afterwards. Files that cannot be
            // deleted, such as ones still open, are skipped silently.
            ArrayList list = new ArrayList();
            foreach (string file in Directory.GetFiles(path, "*.XLS"))
            {
                list.Add(file);
            }
            foreach (object value in list)
            {
                string file = value.ToString();
                try
                {
                    File.Delete(file);
                }
                catch
                {
                    // do nothing
                }
            }
        }

        private void ExecuteExcel()
        {
            // EXCEL writes into an Excel subfolder of DataDirectory, creating it if needed. Older
            // temp workbooks there are deleted before each new export.
            string path = DataDirectory + "Excel\\";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            ClearExcelTemp(path);

            // A GUID without dashes makes each temp file name unique.
            string filename = path + Guid.NewGuid().ToString().Replace("-", "") + ".xls";

            string sql = "";
            string temp = "";

            temp = _CurrentSql;
            // Everything after the first space is the query, so EXCEL needs no file name.
            StringSplitUpper(ref temp, ref sql, " ");
            sql = sql.Trim();

            if (sql == "")
            {
                PrintLine(Properties.Resources.SqlMissing);
                PrintLine(Properties.Resources.SampleExecuteExcel);
                return;
            }
            ExportExcel(filename, sql);

            if (File.Exists(filename))
            {
                // The workbook is opened only if it was written and the Excel API is available.
                if (ExcelApiInfo.IsApiAvailable())
                {
                    ExcelApiInfo.Show(filename);
                }
            }
        }

        private void ExecuteExcelFile()
        {
            string filename = "";
            string sql = "";

            // determine filenname
            string temp = _CurrentSql;
            // The keyword is removed first. The file name is then the text before " SELECT ", and
            // the query follows it.
            StringSplitUpper(ref temp, ref filename, " ");
            StringSplitUpper(ref filename, ref sql, " SELECT ");
            filename = filename.Trim();
            if (filename == "" | sql == "")
            {
                PrintLine(Properties.Resources.FilenameAndOrSqlMissing);
                PrintLine(Properties.Resources.SampleExecuteExcelFile);
                return;
            }

            sql = "SELECT " + sql.Trim();
            ExportExcel(filename, sql);
        }

        private void ExportExcel(string filename, string sql)
        {
            // An existing file is deleted first, so the export always writes a new workbook.
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }

            _SqlExport = new SqlExport(Connection, "", "", sql);
            _SqlExport.UpdateStatus += new EventHandler(ExportUpdateStatus);
            _SqlExport.SqlFlavour = SqlExportFlavour.Excel;
            _SqlExport.Save(filename);
            _SqlExport.UpdateStatus -= new EventHandler(ExportUpdateStatus);
            if (_Cancel)
            {
                PrintLine(Properties.Resources.ExportCanceled);
            }
            else
            {
                PrintLine(string.Format(CultureInfo.CurrentCulture, Properties.Resources.FileCreated, filename));
            }

            SetStatus(string.Empty);
        }

        /// <summary>
        /// Executes the DEF statement
        /// definition of storage clause is lost by the retrieval of the object defin8ition
        /// </summary>
        private void ExecuteDef()
        {
            // DEF keeps the object name's casing and adds an extra line break. DESC upper-cases
            // the name.
            if (DbSpecific.IsSupported(SupportedType.Def))
            {
                string objectName = GetCurrentParameter();
                string objDefinition = DbSpecific.GetObjectDefinition(objectName);
                PrintLine(objDefinition + CrLf);
            }
            else
            {
                PrintLine(Properties.Resources.ObjectDefinitionNotSupported);
            }
        }

        /// <summary>
        /// Gets the current statement without the first keyword to execute.
        /// </summary>
        /// <returns>The current statement without the first keyword to execute.</returns>
        /// <remarks>#SQLSHEET</remarks>
        private string GetCurrentParameter()
        {
            // Returns the statement without its first word. When a line break comes before the
            // first space, as in "BEGIN\nNULL;", the text after the line break is returned,
            // "NULL;". A statement with no space returns an empty string.
            string sql = _CurrentSql;
            string temp = "";

            // #UC-1-63M
            int p1 = sql.IndexOf(" ", StringComparison.Ordinal);
            int p2 = sql.IndexOf("\n", StringComparison.Ordinal);
            if (p2 > 0 && p2 < p1)
            {
                temp = sql.Substring(p2 + 1);
            }
            else
            {
                StringSplitUpper(ref sql, ref temp, " ");
            }

            return temp;
        }

        /// <summary>
        /// Executes the FIND statement
        /// Searchs a string or number within the db. Pattern language can be used.
        /// e.g. asterix '*' at end makes prefix search fast on indexed column.
        /// </summary>
        private void ExecuteFind()
        {
            // The syntax is "FIND <value>[,<table filter>]". Each table and column pair from the
            // database-specific layer is checked with a count query, and matching pairs are
            // printed as table.column;.
            string value = GetCurrentParameter();

            //FIND 56,MAP_BSESTANDIMAGE
            string tableFilter = "";

            // split search value and column names
            StringSplit(ref value, ref tableFilter, ",");

            value = value.Trim();

            if (value == "")
            {
                PrintLine(Properties.Resources.FindHint);
                return;
            }

            SetStatus(Properties.Resources.SearchFor + value);
            PrintLine(string.Format(Properties.Resources.SearchForValueWith, value, tableFilter));

            // get column names
            List<KeyValuePair<string, string>> searchList = DbSpecific.GetTableColumns(tableFilter);
            int columnCounter = 0;
            int maxColumnCounter2 = searchList.Count;

            int foundCount = 0;
            // Quotes are doubled before the value goes into a string literal.
            string quotedValue = value.Replace("'", "''");
            foreach (KeyValuePair<string, string> kvp in searchList)
            {
                string tableName = kvp.Key;
                string columnName = kvp.Value;
                columnCounter++;
                SetStatus(Properties.Resources.SearchFor + value + " (" + columnCounter.ToString() + "/" + maxColumnCounter2.ToString() + ")", 1, maxColumnCounter2, columnCounter);
                if (_Cancel)
                {
                    break;
                }

                // execute search
                string sql = "";
                // A "%" in the value switches to LIKE.
                if (value.Contains("%"))
                {
                    sql = "select count(*) as anzahl from " + tableName + " where " + columnName + " like '" + quotedValue + "'";
                }
                else if (IsNumeric(value))
                {
                    sql = "select count(*) as anzahl from " + tableName + " where " + columnName + "= " + value;
                }
                else
                {
                    sql = "select count(*) as anzahl from " + tableName + " where " + columnName + "='" + quotedValue + "'";
                }

                try
                {
                    // A count query that fails, for example on a column whose type does not fit
                    // the value, is ignored, and the search moves on.
                    if (ConnectionTools.IntValue(sql) > 0)
                    {
                        PrintLine(tableName + "." + columnName + ";");
                        foundCount += 1;
                    }
                }
                catch
                {
                    // do nothing
                }
            }

            if (_Cancel)
            {
                PrintLine(Properties.Resources.CommandAborted);
            }

            PrintLine(foundCount.ToString() + " " + Properties.Resources.OccurencesFound);
            SetStatus(string.Empty, 0, 0, 0);
        }

        private bool IsNumeric(string value)
        {
            value = value.Trim();
            string digits = "+-0123456789,.";
            foreach (char one in digits)
            {
                if (!value.Contains(one.ToString()))
                {
                    return false;
                }
            }
            return true;
        }

        private void ExecuteShell()
        {
            string value = GetCurrentParameter();
            string temp = "";
            bool wait = false;
            StringSplit(ref value, ref temp, ",");
            // "SHELL <command>,TRUE" waits for the started program to end. Any other text after
            // the comma, or none, starts it without waiting.
            wait = (temp.Trim().ToUpper() == "TRUE");
            try
            {
                Interaction.Shell(value, AppWinStyle.NormalFocus, wait, -1);
            }
            catch (Exception e)
            {
                PrintLine(Properties.Resources.ErrorMessage + e.Message);
            }
        }

        /// <summary>
        /// A REM statement that reaches the dispatcher is accepted and does nothing.
        /// </summary>
        private void ExecuteRem()
        {
        }

        private void ExecuteExplainPlan()
        {
            if (DbSpecific.IsSupported(SupportedType.ExplainPlan))
            {
                // The part after the keyword is handed to the database-specific implementation,
                // which produces its own output.
                DbSpecific.ExecuteExplainPlan(GetCurrentParameter());
            }
            else
            {
                PrintLine(Properties.Resources.CommandNotAvailableForThisDatabaseType);
            }
        }

        private void ExecuteFake()
        {
            if (DbSpecific.IsSupported(SupportedType.Fake))
            {
                DbSpecific.ExecuteFake(GetCurrentParameter());
            }
            else
            {
                PrintLine(Properties.Resources.CommandNotAvailableForThisDatabaseType);
            }
        }

        private void ExecuteCreateSequence()
        {
            // Unlike the commands around it, CREATESEQUENCE and DROPSEQUENCE do not check
            // IsSupported first.
            DbSpecific.ExecuteCreateSequence(GetCurrentParameter());
        }

        private void ExecuteDropSequence()
        {
            DbSpecific.ExecuteDropSequence(GetCurrentParameter());
        }

        private void ExecutePackData2()
        {
            ExecutePackDataAll(true);
        }

        /// <summary>
        /// Executes the PACKDATA statement
        /// The packdata command offers a possibility to pack heterogen data
        /// into a table attribute to speed up the load of large objects.
        /// </summary>
        /// <remarks>#SQLSHEET</remarks>
        private void ExecutePackData()
        {
            ExecutePackDataAll(false);
        }

        /// <summary>
        /// Reads "PACKDATA &lt;select&gt; FROM &lt;table&gt; ...", ordered by a numeric key in the
        /// first column. The remaining columns of all rows sharing a key are joined and stored in a
        /// pack column of that key's row: PackData1 VARCHAR2(4000), or the PackData2 CLOB when
        /// useClob is set.
        /// </summary>
        private void ExecutePackDataAll(bool useClob)
        {
            if (IsReadOnly()) return;

            string value = GetCurrentParameter();
            string temp = value;
            string tablename = "";
            // The table name is the first word after FROM.
            StringSplitUpper(ref temp, ref tablename, " FROM ");
            tablename = tablename.Trim();
            StringSplitUpper(ref tablename, ref temp, " ");

            if (!useClob)
            {
                //long data type has a limitiation in oracle -->  clob is used
                if (!ConnectionTools.ObjectExists(tablename, "PackData1"))
                {
                    // The pack column is added on demand with Oracle-style ALTER TABLE syntax.
                    ConnectionTools.Execute("ALTER TABLE " + tablename + " ADD(PackData1 VARCHAR2(4000))");
                }
            }
            else
            {
                if (!ConnectionTools.ObjectExists(tablename, "PackData2"))
                {
                    ConnectionTools.Execute("ALTER TABLE " + tablename + " ADD(PackData2 clob)");
                }
                if (!ConnectionTools.ObjectExists(tablename, "PackData3"))
                {
                    ConnectionTools.Execute("ALTER TABLE " + tablename + " ADD(PackData3 clob)");
                }
                // PackData2 is reset to a single space on every row, so the appends below start
                // from a non-empty value.
                ConnectionTools.Execute("UPDATE " + tablename + " set PackData2=' '");
            }
            long counter = 0;
            long key1 = 0;

            StringBuilder data = new StringBuilder();
            RecordReader reader = new RecordReader(Connection);
            // The first column must be the numeric key, and rows of one key must be next to each
            // other, because a change of key writes the buffered text.
            reader.Open(value);
            string indexColumn = reader.DataReader.GetName(0);
            while (reader.Read())
            {
                if (_Cancel)
                {
                    break;
                }

                counter++;
                SetStatus(string.Format(CultureInfo.CurrentCulture, Properties.Resources.PackingRecord, counter));
                long key2 = reader.LngValue(0);
                // start case
                if (key1 == 0)
                {
                    // The first key is taken over, because key1 starts at 0.
                    key1 = key2;
                }

                // new key is gone
                if (key1 != key2)
                {
                    // A change of key saves the finished row and starts a new buffer. For example,
                    // rows (1,a,b), (1,c,d), (2,e,f) store "a|b|c|d|" for key 1 and "e|f|" for key
                    // 2.
                    SavePackData(data, tablename, indexColumn, key1, useClob);
                    data = new StringBuilder();
                    key1 = key2;
                }
                // store data in buffer
                for (int i = 1; i < reader.FieldCount; i++)
                {
                    // Apostrophes become spaces, so the packed text can be embedded in the SQL
                    // literals below. Every value is followed by "|".
                    data.Append(reader.StrValue(i).Replace("'", " ") + "|");
                }
            }

            reader.Close();
            // store last data
            if (key1 > 0)
            {
                // The last key is saved only if any row was read.
                SavePackData(data, tablename, indexColumn, key1, useClob);
            }

            SetStatus(string.Empty);
        }

        private void SavePackData(
            StringBuilder buffer,
            string tablename,
            string indexColumn,
            long oldIndexValue,
            bool useClob)
        {
            // Without the CLOB variant, text longer than 4000 characters does not fit PackData1,
            // so the row is reported and skipped.
            if (buffer.Length > 4000 & !useClob)
            {
                PrintLine(string.Format(CultureInfo.CurrentCulture, Properties.Resources.SavePackDataValueTooLarge, indexColumn, oldIndexValue));
                return;
            }

            try
            {
                if (!useClob)
                {
                    string sql = "UPDATE " + tablename + " set PackData1='" + buffer.ToString() + "' WHERE " + indexColumn + "=" + oldIndexValue.ToString();
                    ConnectionTools.Execute(sql);
                }
                else
                {
                    // CLOB text is sent in chunks of at most 3000 characters. For example, 7000
                    // characters go as 3000, 3000 and 1000.
                    string temp = buffer.ToString();
                    string temp2 = "";
                    while (true)
                    {
                        if (temp.Length == 0)
                        {
                            break;
                        }

                        if (temp.Length > 3000)
                        {
                            temp2 = temp.Substring(0, 3000);
                            temp = temp.Substring(3000);
                        }
                        else
                        {
                            temp2 = temp;
                            temp = "";
                        }
                        // Each chunk is first written to packdata3 as a literal.
                        string sql = "update " + tablename + " set packdata3='" + temp2 + "'";
                        ConnectionTools.Execute(sql);
                        // A PL/SQL block locks the keyed row, appends packdata3 to packdata2 with
                        // dbms_lob.append, and commits.
                        sql = "declare dest_var CLOB; source_var CLOB; begin select packdata2 into dest_var from " + tablename + " where " + indexColumn + "=" + oldIndexValue.ToString() + " for update; select packdata3 into source_var from " + tablename + " where " + indexColumn + "=" + oldIndexValue.ToString() + " for update; dbms_lob.append(dest_var,source_var); commit; end;";
                        ConnectionTools.Execute(sql);
                    }
                }
            }
            catch (Exception e)
            {
                PrintLine(string.Format(CultureInfo.CurrentCulture, Properties.Resources.SavePackDataCannotSaveValue, indexColumn, oldIndexValue));
                PrintLine(e.Message);
            }
        }

        /// <summary>
        /// Sets a text to the order to save this in a simple table for later usage, even it is not a public idm
        /// feature.
        /// </summary>
        /// <remarks>#SQLSHEET</remarks>
        private void ExecuteTBRem()
        {
            string value = GetCurrentParameter();
            // A value starting with a quote loses its first and last characters.
            if (value.StartsWith("'", StringComparison.Ordinal))
            {
                value = value.Substring(1);
                value = value.Substring(0, value.Length - 1);
            }
            // The TB_INFO table must already exist, as it is not created here.
            if (!ConnectionTools.ObjectExists("TB_INFO"))
            {
                PrintLine(Properties.Resources.TBInfoDoesNotExist);
                return;
            }

            RecordWriter writer = new RecordWriter(Connection, "TB_INFO");
            // The key is set through WriteKey, so UpdateOrInsert targets the row with ID 1013.
            writer.WriteKey("ID", 1013L);
            writer.Write("value_char", value);
            writer.UpdateOrInsert();
        }

        /// <summary>
        /// Starts the specialized sql map form
        /// </summary>
        private void ExecuteMap()
        {
            string value = GetCurrentParameter();
            value = value.Trim();
            // Only SELECT statements are accepted. The map form runs as a modal dialog on the
            // current connection.
            if (!value.ToUpper().StartsWith("SELECT ", StringComparison.Ordinal))
            {
                MessageBox.Show(Properties.Resources.MapShouldStartWithSelect);
                return;
            }

            MapForm mapForm = new MapForm(Connection, value);
            mapForm.ShowDialog();
        }

        private void ExecuteImportDump(object parameter)
        {
            if (DbSpecific.IsSupported(SupportedType.ImportDump))
            {
                // The parameter is the SqlSheetControl that ExecuteThread passes to generic
                // commands.
                DbSpecific.ExecuteImportDump(parameter);
            }
            else
            {
                PrintLine(Properties.Resources.CommandNotAvailableForThisDatabaseType);
            }
        }

        /// <summary>
        /// Executes the EXPORTDUMP statement
        /// </summary>
        private void ExecuteExportDump()
        {
            if (DbSpecific.IsSupported(SupportedType.ExportDump))
            {
                string dirname = GetCurrentParameter();
                string dumpFile = "";
                StringSplit(ref dirname, ref dumpFile, " ");
                dirname = dirname.Trim();
                dumpFile = dumpFile.Trim();
                if (dirname == "" | dumpFile == "")
                {
                    PrintLine(Properties.Resources.HintDumpExport);
                    return;
                }
                DbSpecific.ExecuteExportDump(dirname, dumpFile, true);
            }
            else
            {
                PrintLine(Properties.Resources.CommandNotAvailableForThisDatabaseType);
            }
        }

        /// <summary>
        /// Executes the SPOOL statement.
        /// Spool command is like sql*plus with options:
        /// -SPOOL filename
        /// -SPOOL
        /// -SPOOL ON
        /// -SPOOL SHOW
        /// -SPOOL OFF
        /// </summary>
        private void ExecuteSpool()
        {
            // The argument is upper-cased, so OFF, ON, CLEAR and SHOW match in any case, and a
            // file name given here is used in upper case.
            string value = GetCurrentParameter();
            value = value.Trim().ToUpper();

            // when first spool command is called, available filename is returned
            if (_SpoolFileName == "")
            {
                // The first SPOOL uses Spool.log in DataDirectory until a file name is given.
                _SpoolFileName = DataDirectory + "Spool.log";
            }

            // Any open spool file is closed before each option is applied, so even SHOW and CLEAR
            // stop spooling.
            CloseSpoolFile();

            switch (value)
            {
                case "OFF":
                    PrintLine(Properties.Resources.SpoolFileOff);
                    return;

                case "CLEAR":
                    if (File.Exists(_SpoolFileName))
                    {
                        File.Delete(_SpoolFileName);
                    }
                    PrintLine(Properties.Resources.SpoolFileClearedOff);
                    return;

                case "ON":
                    OpenSpoolFile();
                    return;

                case "":
                    OpenSpoolFile();
                    return;

                case "SHOW":
                    // SHOW stops spooling, so the file is closed, and then opens it for viewing.
                    PrintLine(Properties.Resources.SpoolFileOff);
                    Tools.ShowFile(_SpoolFileName);
                    return;

                default:
                    // Any other argument becomes the new spool file name and is opened in append
                    // mode.
                    _SpoolFileName = value;
                    OpenSpoolFile();
                    return;
            }
        }

        private void CloseSpoolFile()
        {
            if (_SpoolFileActive)
            {
                _SpoolFile.Close();
            }

            // The flag is cleared even when no file was open, so SendData stops writing at once.
            _SpoolFileActive = false;
        }

        public void Done()
        {
            // Done is meant for shutdown. It closes the spool file, and closes through the
            // database-specific layer when a file-based database was opened.
            CloseSpoolFile();

            if (OpenFileInfo != null)
            {
                DbSpecific.Close(true);
            }
        }

        private void OpenSpoolFile()
        {
            try
            {
                // The file is opened in append mode with the system default encoding. SendData
                // writes to it for as long as it is active.
                _SpoolFile = new StreamWriter(_SpoolFileName, true, System.Text.Encoding.Default);
                _SpoolFileActive = true;
                PrintLine(string.Format(CultureInfo.CurrentCulture, Properties.Resources.SpoolFileOn, _SpoolFileName));
            }
            catch (Exception e)
            {
                PrintLine(e.Message);
                // After a failure the name is cleared, so the next SPOOL falls back to Spool.log.
                _SpoolFileName = "";
                _SpoolFileActive = false;
            }
        }

        /// <summary>
        /// Executes the SET command. Satus is ON or OFF.
        /// </summary>
        private void ExecuteSet()
        {
            string name = GetCurrentParameter();

            // split parameter names and values
            string value = "";
            bool status = false;
            StringSplit(ref name, ref value, " ");
            name = name.Trim().ToUpper();
            value = value.Trim().ToUpper();
            // Only ON switches a setting on. OFF, or any other value, switches it off.
            status = (value == "ON");
            switch (name)
            {
                case "HEADING":
                    PrintLine(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Heading, value));
                    _HeadingsOn = status;
                    break;

                case "ECHO":
                    // The confirmation is printed before the flag changes. "SET ECHO OFF"
                    // therefore still shows its message, while "SET ECHO ON" given while echo is
                    // off shows none.
                    PrintLine(string.Format(CultureInfo.CurrentCulture, Properties.Resources.Echo, value));
                    _EchoOn = status;
                    break;

                default:
                    PrintLine(Properties.Resources.UnknownSetCommand);
                    break;
            }
        }

        private void ExecuteCompDbWith()
        {
            if (DbSpecific.IsSupported(SupportedType.CompareDatabases))
            {
                DbSpecific.ExecuteCompDbWith(GetCurrentParameter());
            }
            else
            {
                PrintLine(Properties.Resources.CommandNotAvailableForThisDatabaseType);
            }
        }

        private void ExecuteDesc()
        {
            if (DbSpecific.IsSupported(SupportedType.Def))
            {
                // DESC upper-cases the object name before the lookup.
                string objectName = GetCurrentParameter().Trim().ToUpper();
                string objDefinition = DbSpecific.GetObjectDefinition(objectName);
                PrintLine(objDefinition);
            }
            else
            {
                PrintLine(Properties.Resources.ObjectDefinitionNotSupported);
            }
        }

        private void ExecuteGatherTableStats()
        {
            if (DbSpecific.IsSupported(SupportedType.GatherTableStats))
            {
                // Checks IsSupported first, as the other optional database commands do.
                DbSpecific.ExecuteGatherTableStats();
            }
            else
            {
                PrintLine(Properties.Resources.CommandNotAvailableForThisDatabaseType);
            }
        }

        private void ExecuteList()
        {
            // Runs the query and passes the first column of each row to AddListItem. The output
            // area is cleared when the loop ends.
            string sql = GetCurrentParameter().Trim();
            int counter = 0;
            SetStatus(Properties.Resources.Query);
            RecordReader reader = new RecordReader(Connection);
            reader.Open(sql);
            while (reader.Read())
            {
                if (_Cancel)
                {
                    break;
                }

                counter++;
                SetStatus(string.Format(CultureInfo.CurrentCulture, Properties.Resources.QueryWithCount, counter));
                AddListItem(null, new SimpleStringEventArgs(reader.StrValue(0)));
            }
            reader.Close();
            ExecuteClear();
            SetStatus(string.Empty);
        }

        #endregion from QuickRun

        #region Fields

        /// <summary>
        /// The statement being handled, after variable and parameter insertion and before line
        /// feeds are folded. Command handlers parse their arguments from it.
        /// </summary>
        private string _CurrentSql = "";

        /// <summary>
        /// Ordered list of SqlSheetCommand entries filled by the constructor. ExecuteThread scans
        /// it for statements that are not plain SQL.
        /// </summary>
        private ArrayList _Commands = new ArrayList();

        /// <summary>
        /// DEFINE variables, keyed by upper-case name and read by InsertVariables.
        /// </summary>
        private Hashtable _Variables = new Hashtable();

        /// <summary>
        /// Empty until the first SPOOL, and reset to empty when opening the spool file fails.
        /// </summary>
        private string _SpoolFileName = "";
        private bool _SpoolFileActive = false;

        /// <summary>
        /// Open only while _SpoolFileActive is true.
        /// </summary>
        private StreamWriter _SpoolFile;

        /// <summary>
        /// ECHO and HEADING settings changed by SET. Echo controls Print and AppendLineData, and
        /// headings control the table captions.
        /// </summary>
        private bool _EchoOn = true;
        private bool _HeadingsOn = true;

        private bool _ReadOnly = false;

        /// <summary>
        /// Both start off, so by default unknown placeholders stay in the statement as they are.
        /// </summary>
        private bool _AllowInputBoxParameters = false;
        private bool _AllowUndefinedParameters = false;

        #endregion Fields

        #region local & inner classes

        /// <summary>
        /// Chooses what ExecuteCalculateDoubles does with the found duplicates: show them, delete
        /// them, or mark them with deleted=1.
        /// </summary>
        private enum SelectDoubleMode
        {
            Select,
            Delete,
            SetDeleted,
        }

        #endregion local & inner classes

        #region Additional Properties

        /// <summary>
        /// Passed to generic-delegate commands such as IMPORTDUMP.
        /// </summary>
        private SqlSheetControl _SqlSheetControl;

        #endregion Additional Properties
    }
}
