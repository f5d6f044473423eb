/*
 * Implements the Oracle version of the SQL sheet's database-specific layer. It lists schema
 * objects for the UI through data dictionary and V$ queries, and it rebuilds DDL-like text for
 * tables, indexes, triggers, views, sequences and synonyms. It also runs administrative tasks such
 * as creating and dropping users and tablespaces, gathering statistics, explain plans and dump
 * import and export. Browsing goes through Connection, while the administrative paths use
 * SysConnection; several of them check for it first and skip or report when it is null. Dump
 * import and export fill a configurable command template, write it as a batch file into a DmpTmp
 * folder and run it through the shell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.SqlSheet.Properties;
using Autodesk.Map.IM.Tools;
using DbDataType = Autodesk.Map.IM.Data.Provider.DbDataType;
using DALFactory = Autodesk.Map.IM.Data.DAL.Factory;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Util;

namespace Autodesk.Map.IM.SqlSheet.DbDependent.Oracle
{
    /// <summary>
    /// Keeps no state of its own beyond the lazily built SQL builder; connections, options, status
    /// and output all come from the SqlEngine handed to the base constructor.
    /// </summary>
    internal class DbSpecificOracle : DbSpecific
    {
		//----------------------------------------------------------------
		// Constructor
		//----------------------------------------------------------------
		public DbSpecificOracle(SqlEngine sqlEngine)
			: base(sqlEngine)
		{
			// Registers each feature this Oracle variant offers in the Supported collection
			// inherited from DbSpecific; a feature not added here is not added by this class.
			Supported.Add(SupportedType.Users);
			Supported.Add(SupportedType.Tablespaces);
			Supported.Add(SupportedType.Triggers);
			Supported.Add(SupportedType.Sequences);
			Supported.Add(SupportedType.Synonyms);
			Supported.Add(SupportedType.Views);
			Supported.Add(SupportedType.Indexes);
			Supported.Add(SupportedType.Sessions);
			Supported.Add(SupportedType.Userspaces);
			Supported.Add(SupportedType.ExplainPlan);
			Supported.Add(SupportedType.GatherTableStats);
			Supported.Add(SupportedType.CompareDatabases);
			Supported.Add(SupportedType.ImportDump);
			Supported.Add(SupportedType.ExportDump);
			Supported.Add(SupportedType.CreateUser);
			Supported.Add(SupportedType.SqlSpy);
			Supported.Add(SupportedType.SqlErrorSpy);
			Supported.Add(SupportedType.RecordAmountPerTable);
			Supported.Add(SupportedType.DropUser);
			Supported.Add(SupportedType.DropColumn);
			Supported.Add(SupportedType.RenameColumn);
			Supported.Add(SupportedType.CreateTablespace);

            Supported.Add(SupportedType.Def);
		}

		//----------------------------------------------------------------
		//Public Methods
		//----------------------------------------------------------------

		public override bool IsSystemConnectionLegal(Data.Provider.Connection systemConnection)
		{
			// USER_ROLE_PRIVS lists the roles granted to the connected user, so the login counts
			// as a system connection only when it holds the DBA role; a count of zero returns
			// false.
			ConnectionTools connectionTools = new ConnectionTools(systemConnection);
			return connectionTools.LngValue(@"select count(*) from USER_ROLE_PRIVS where GRANTED_ROLE='DBA'") > 0;
		}

		public override string GetConnectionDisplayName()
		{
			// The cast throws InvalidCastException if the connection was not opened with an Oracle
			// identifier; the same holds for every cast of Identifier in this class.
			ConnectionIdentifier.Oracle connResolver = (ConnectionIdentifier.Oracle)Connection.Identifier;
			return connResolver.UserName;
		}
        
		public override string GetTitleDisplayName()
        {
			ConnectionIdentifier.Oracle ci = (ConnectionIdentifier.Oracle)Connection.Identifier;
			// Gives text such as SCOTT@ORCL, user name and service joined by an at sign.
			return ci.UserName + "@" + ci.ServiceName;
		}

        public override void TruncateTable(string tableName)
        {
            // TRUNCATE is DDL in Oracle: it commits any open transaction and cannot be rolled
            // back. The table name is inserted as given.
            ConnectionTools.Execute("TRUNCATE TABLE " + tableName);
        }

		public override string GetSessionId()
		{
			// USERENV('SESSIONID') returns the audit session id, the value V$SESSION holds in
			// AUDSID, so this result can be passed to GetSessionId(string) to get the sid,serial#
			// pair that KillSession expects.
			return SqlEngine.ConnectionTools.StrValue("select userenv('SESSIONID') from dual");
		}

		public override void ShowSqlSpy(SqlEngine sqlEngine)
		{
			SqlSpyForm form = new SqlSpyForm(sqlEngine);
			// Show opens the form modelessly, so the call returns at once.
			form.Show();
		}

		public override string CreateConnectText(string databaseIdentifier)
		{
			ConnectionIdentifier.Oracle ci = (ConnectionIdentifier.Oracle)Connection.Identifier;
			
			// databaseIdentifier is taken as the user name, and the password is looked up for that
			// user on the current connection's service, so the CONNECT user/password@service line
			// always targets the current service.
			string username = databaseIdentifier;
			string source = ci.ServiceName;
			string password = SqlEngine.LoginUsers.GetPassword(username,source);

			return "CONNECT " + username + "/" + password + "@" + source;
		}

		public override ConnectionIdentifier CreateConnectionIdentifier(string connectText)
		{
			// The splits are chained: username and password each start out holding the text to be
			// split, and what is left in connectText after the split on the slash is the text the
			// split on the at sign works on. Parts that are never filled keep the empty strings
			// set here.
			connectText = connectText.Trim();
			string username = "";
			string password = "";
			string servicename = "";

			username = connectText;
			SqlEngine.StringSplit(ref username, ref connectText, "/");
			password = connectText;
			SqlEngine.StringSplit(ref password, ref servicename, "@");

			ConnectionIdentifier.Oracle identifier = ConnectionIdentifier.Create<ConnectionIdentifier.Oracle>();

			identifier.UserName = username;
			identifier.Password = password;
			identifier.ServiceName = servicename;

			return identifier;
		}

        public override void InitMenus(SqlSheetControl sqlSheetControl)
		{
			base.InitMenus(sqlSheetControl);
			// SQL*Plus execution is enabled for every Oracle connection, while the tools below are
			// enabled only when a system connection exists.
			sqlSheetControl.MenuItemExecuteExecuteSqlPlus.Enabled = true;
			bool sys = (SysConnection != null);
			sqlSheetControl.MenuItemToolsCreateUser.Enabled = sys;
			sqlSheetControl.MenuItemToolsCreateTablespace.Enabled = sys;
			sqlSheetControl.MenuItemToolsDumpExport.Enabled = sys;
			sqlSheetControl.MenuItemToolsDumpImport.Enabled = sys;
			sqlSheetControl.MenuItemToolsSqlErrorSpy.Enabled = sys;
			sqlSheetControl.MenuItemToolsSqlSpy.Enabled = sys;
		}

        public override string GetCommandRenameColumn(string tableName, string columnName)
        {
            // The result keeps the literal placeholder <NewColumnName>, so it is not valid SQL
            // until that text is replaced.
            return "alter table " + tableName + " rename column " + columnName + " to <NewColumnName>";
        }

        public override List<TextNameItem> GetTriggers()
        {
			// Each list query selects a display text aliased cap followed by the object name; for
			// triggers the name serves as both.
			return GetTextNameItems(Connection, "select trigger_name as cap, trigger_name from user_triggers order by trigger_name");
		}

        public override List<TextNameItem> GetUsers()
        {
			// Runs on SysConnection; the caption is the user name followed by its CREATED value in
			// parentheses.
			return GetTextNameItems(SysConnection, "select username ||' ('||CREATED||')' as cap, username from all_users order by username");
		}

        public override List<TextNameItem> GetUserspaces()
        {
			// Sums segment bytes per owner and truncates to whole megabytes, largest first: an
			// owner with 3,670,016 bytes is 3.5 MB and shows as OWNER - 3 MB.
			return GetTextNameItems(SysConnection, "select owner||' - '||trunc(sum(bytes)/1024/1024)||' MB' as CAP, owner from dba_segments group by owner order by trunc(sum(bytes)/1024/1024) desc");
		}

        public override List<TextNameItem> GetSessions()
        {
            // The second column, sid and serial# joined by a comma, is the form KillSession places
            // inside ALTER SYSTEM KILL SESSION.
            return GetTextNameItems(SysConnection, "select 'Username:'||username||' Program:'||PROGRAM||' Machine:'||machine||' Status:'||status||' Sid:'||sid||' Serial#:'||serial# as cap,sid||','||serial# from V$SESSION order by username");
		}

        public override List<TextNameItem> GetTablesAll(bool showRecordAmount)
        {
			string addstr = "";
			// NUM_ROWS comes from the last statistics gathering (see ExecuteGatherTableStats),
			// hence the tilde; Oracle concatenates a null NUM_ROWS as empty text, so a table
			// without statistics shows as NAME (~).
			if (showRecordAmount)
				addstr = "||' (~'||+NUM_ROWS||')'";

			// Names containing a dollar sign are left out; LIKE treats $ as an ordinary character.
			string sql = "select table_name" + addstr + " as cap, table_name from user_tables where (table_name not like '%$%') order by table_name";

			return GetTextNameItems(Connection, sql);
        }

        public override List<TextNameItem> GetTablesFiltered(string filter)
        {
			// The filter is used as a LIKE pattern against the upper-cased name, so it must carry
			// its own % or _ wildcards and be upper case to match anything; quotes in it are
			// doubled by EscapeLiteral.
			string sql = "select table_name||' (~'||+NUM_ROWS||')'  as cap, table_name from user_tables where upper(table_name) like '" + EscapeLiteral(filter) + "' order by table_name";
			return GetTextNameItems(Connection, sql);
        }

        public override List<TextNameItem> GetTablesWithData()
        {
			// NUM_ROWS>0 relies on statistics, so a table with rows but no statistics is not
			// listed, and one emptied since the last gathering still is. Names starting with TB or
			// containing a dollar sign are excluded.
			return GetTextNameItems(Connection, "select table_name||' (~'||+NUM_ROWS||')' as cap, table_name from user_tables where NUM_ROWS>0 and (table_name not like 'TB%') and (table_name not like '%$%') order by table_name");
        }

        public override List<TextNameItem> GetTablesWithoutTBTables(bool showRecordAmount)
        {
			string addstr = "";
			if (showRecordAmount)
				addstr = "||' (~'||+NUM_ROWS||')'";

			// Same listing as GetTablesAll minus names starting with TB; GetTablesTBOnly returns
			// that excluded group.
			string sql = "select table_name" + addstr + " as cap, table_name from user_tables where (table_name not like 'TB%') and (table_name not like '%$%') order by table_name";
			return GetTextNameItems(Connection, sql);
		}

        public override List<TextNameItem> GetTablesTBOnly(bool showRecordAmount)
        {
			string addstr = "";
			if (showRecordAmount)
				addstr = "||' (~'||+NUM_ROWS||')'";

			// Unlike the other filters, this one keeps TB names that also contain a dollar sign.
			string sql = "select table_name" + addstr + " as cap, table_name from user_tables where table_name like 'TB%'  order by table_name";

			return GetTextNameItems(Connection, sql);
		}

        public override List<TextNameItem> GetTablesDollarOnly(bool showRecordAmount)
        {
			string addstr = "";
			if(showRecordAmount)
				addstr = "||' (~'||+NUM_ROWS||')'";
			
			// Returns exactly the dollar-named tables that GetTablesAll and
			// GetTablesWithoutTBTables hide.
			string sql = "select table_name" + addstr + " as cap, table_name from user_tables where table_name like '%$%' order by table_name";

			return GetTextNameItems(Connection, sql);
		}

        public override List<string> GetDictionaryTables()
        {
			// DICT is the dictionary's list of its own views, so this yields names such as
			// USER_TABLES rather than the user's tables.
			string sql = "select table_name from dict order by table_name";
			return GetStringItems(Connection, sql);
		}

        public override List<string> GetIndexes()
        {
			string sql = "select index_name from user_indexes order by index_name";

			return GetStringItems(Connection, sql);
		}

        public override List<string> GetTableIndexes(string tablename)
        {
            // Quotes in the table name are doubled; the name is compared as stored, which for
            // unquoted Oracle identifiers is upper case.
            string sql = string.Format("select index_name as cap, index_name from user_indexes where table_name='{0}' order by index_name", EscapeLiteral(tablename));
			return GetStringItems(Connection, sql);
		}

        public override List<string> GetTableTriggers(string tablename)
        {
            string sql = string.Format("select trigger_name as cap,trigger_name from user_triggers where table_name='{0}' order by trigger_name", EscapeLiteral(tablename));
			return GetStringItems(Connection, sql);
		}

        public override List<KeyValuePair<string, string>> GetTableColumns(string filter)
        {
			List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
			// filter must be a complete SQL condition and is appended after WHERE as it is; an
			// empty string returns every column of every table the user owns, and a null filter
			// throws at the Length check.
			string sql = "select table_name, column_name from user_tab_columns";
			if (filter.Length > 0)
			{
				sql += " where " + filter;
			}

			// Pairs arrive in whatever order the database returns them, since the query has no
			// ORDER BY.
			RecordReader reader = new RecordReader(Connection);
			reader.Open(sql);

			while (reader.Read())
			{
				list.Add(new KeyValuePair<string, string>(reader.StrValue("table_name"), reader.StrValue("column_name")));
			}
			reader.Close();

			return list;
		}

        public override void ExecuteExplainPlan(string value)
        {
			string sql = "";
			// PLAN_TABLE is created in the current schema only when it is missing; the dictionary
			// stores unquoted names in upper case, hence the comparison with 'PLAN_TABLE'.
			if (SqlEngine.ConnectionTools.IntValue("select count(*) from user_tables where table_name='PLAN_TABLE'") == 0)
			{
				sql = "create table PLAN_TABLE " +
				"(statement_id varchar2(30)," +
				"timestamp date, " +
				"remarks varchar2(80)," +
				"operation varchar2(30), " +
				"options varchar2(30), " +
				"object_node varchar2(128), " +
				"object_owner varchar2(30)," +
				"object_name varchar2(30), " +
				"object_instance numeric, " +
				"object_type varchar2(30), " +
				"optimizer varchar2(255), " +
				"search_columns number, " +
				"id numeric, " +
				"parent_id numeric, " +
				"position numeric," +
				"cost numeric, " +
				"cardinality numeric, " +
				"bytes numeric," +
				"other_tag varchar2(255), " +
				"partition_start varchar2(255), " +
				"partition_stop  varchar2(255), " +
				"partition_id  numeric," +
				"other long, " +
				"distribution varchar2(30))";
				SqlEngine.ExecuteDirect(sql);
			}

			// Truncating first leaves only this statement's plan rows, so the select below needs
			// no statement_id filter.
			sql = "truncate table plan_table";
			SqlEngine.ExecuteDirect(sql);

			// EXPLAIN PLAN writes the plan into PLAN_TABLE without running the statement itself.
			sql = "explain plan for " + value;
			SqlEngine.ExecuteDirect(sql);

			// This select goes through ExecuteDirect like the statements before it, so the plan
			// rows appear wherever that method sends query results.
			sql = "select operation,options,object_name, object_type,optimizer from plan_table";
			SqlEngine.ExecuteDirect(sql);
		}

        public override void ExecuteCreateSequence(string parameter)
        {
			// parameter is the rest of the statement, the name and any options, inserted
			// unchanged.
			string sql = "CREATE SEQUENCE " + parameter;
			SqlEngine.ExecuteDirect(sql);
        }

        public override void ExecuteDropSequence(string parameter)
        {
			string sql = "DROP SEQUENCE " + parameter;
			SqlEngine.ExecuteDirect(sql);
		}
        
		public override void ExecuteCreateTablespace()
        {
			// Without a system connection nothing happens and no dialog is shown.
			if (SqlEngine.SysConnection != null)
			{
				CreateTablespaceForm createTablespaceForm = new CreateTablespaceForm();
				ConnectionTools connectionTools = new ConnectionTools(SqlEngine.SysConnection);
				// StrValue yields a single file name from the data files, and its folder becomes
				// the suggested location. For C:\ORADATA\ORCL\USERS01.DBF the cut at the last
				// backslash gives C:\ORADATA\ORCL; a path without a backslash leaves
				// DefaultDataFolder unset.
				string datadirectory = connectionTools.StrValue("select file_name from DBA_DATA_FILES");
				if (datadirectory.Length > 0)
				{
					
					int i = datadirectory.LastIndexOf("\\", StringComparison.Ordinal);
					if (i >= 0)
					{
						datadirectory = datadirectory.Substring(0, i);
						createTablespaceForm.DefaultDataFolder = datadirectory;
					}
				}
				
				createTablespaceForm.textBoxTablespaceName.Text = "";
				if (createTablespaceForm.ShowDialog() == DialogResult.OK)
				{
					string sql;
					// Temporary tablespaces need TEMPFILE and permanent ones DATAFILE; the size
					// box is read as megabytes by appending M, so 500 becomes SIZE 500M.
					if (createTablespaceForm.checkTemporary.Checked)
					{
						sql = "CREATE TEMPORARY TABLESPACE " + createTablespaceForm.textBoxTablespaceName.Text +
							  " TEMPFILE '" + createTablespaceForm.textBoxDatafileName.Text + "'" +
							  " SIZE " + createTablespaceForm.textBoxSize.Text + "M";
					}
					else
					{
						sql = "CREATE TABLESPACE " + createTablespaceForm.textBoxTablespaceName.Text +
							  " DATAFILE '" + createTablespaceForm.textBoxDatafileName.Text + "'" +
							  " SIZE " + createTablespaceForm.textBoxSize.Text + "M";
					}
					SqlEngine.ExecuteSysCommand(sql);
				}
			}
		}


        public override void ExecuteCreateUser()
        {
            // Requires a system connection; otherwise the method returns without showing anything.
            if (SqlEngine.SysConnection != null)
            {
				CreateUserForm createUserForm = new CreateUserForm();
				ConnectionIdentifier.Oracle ci = (ConnectionIdentifier.Oracle)SysConnection.Identifier;
				createUserForm.textBoxService.Text = ci.ServiceName;
				createUserForm.textBoxPassword.Text = "";
				ConnectionTools tools = new ConnectionTools(SqlEngine.SysConnection);
				// The default and index lists both offer permanent tablespaces, and the temporary
				// list offers only temporary ones.
				tools.FillList(createUserForm.listDefaultTablespace, "select * from user_tablespaces where contents='PERMANENT'");
				tools.FillList(createUserForm.listIndexTablespace, "select * from user_tablespaces where contents='PERMANENT'");
				tools.FillList(createUserForm.listTemporaryTablespace, "select * from user_tablespaces where contents='TEMPORARY'");
				// Preselects the tablespaces chosen last time, falling back to USER_DATA or
				// TEMPORARY_DATA and then to the first entry, as SetEntry does.
				SetEntry(createUserForm.listDefaultTablespace, SqlEngine.Options.DefaultTablespace, "USER_DATA");
				SetEntry(createUserForm.listIndexTablespace, SqlEngine.Options.IndexTablespace, "USER_DATA");
				SetEntry(createUserForm.listTemporaryTablespace, SqlEngine.Options.TemporaryTablespace, "TEMPORARY_DATA");
                
				// The form receives the existing user names in upper case.
				createUserForm.Users.Clear();
				RecordReader reader = new RecordReader(SqlEngine.SysConnection);
				reader.Open("select upper(username) from all_users");
				while (reader.Read())
				{
					createUserForm.Users.Add(reader.StrValue(0));
				}
				reader.Close();
				
				if (createUserForm.ShowDialog() == DialogResult.OK)
				{
					// The choices are stored and saved before any user statement runs, so the next
					// dialog preselects them whatever happens afterwards.
					SqlEngine.Options.DefaultTablespace = createUserForm.listDefaultTablespace.Text;
					SqlEngine.Options.TemporaryTablespace = createUserForm.listTemporaryTablespace.Text;
					SqlEngine.Options.IndexTablespace = createUserForm.listIndexTablespace.Text;
					SqlEngine.Tools.SaveOptions();

					// The password is wrapped in double quotes, which in Oracle keeps its case and
					// allows characters an unquoted password would not.
					SqlEngine.ExecuteSysCommand("create user " + createUserForm.textBoxUsername.Text + " identified by \"" + createUserForm.textBoxPassword.Text + "\" DEFAULT TABLESPACE " + createUserForm.listDefaultTablespace.Text + " TEMPORARY TABLESPACE " + createUserForm.listTemporaryTablespace.Text);
					SqlEngine.ExecuteSysCommand("grant connect to " + createUserForm.textBoxUsername.Text);
					SqlEngine.ExecuteSysCommand("grant resource to " + createUserForm.textBoxUsername.Text);
					if (createUserForm.checkBoxSetQuotas.Checked)
					{
						// With quotas chosen, the system-wide UNLIMITED TABLESPACE privilege is
						// revoked and unlimited quota is granted only on the chosen tablespaces.
						SqlEngine.ExecuteSysCommand("revoke unlimited tablespace from " + createUserForm.textBoxUsername.Text);
						SqlEngine.ExecuteSysCommand("alter user " + createUserForm.textBoxUsername.Text + " quota unlimited on " + createUserForm.listDefaultTablespace.Text);
						// The index tablespace gets its own quota statement only when it differs
						// from the default one, so the same statement is not issued twice.
						if (createUserForm.listDefaultTablespace.Text != createUserForm.listIndexTablespace.Text)
						{
							SqlEngine.ExecuteSysCommand("alter user " + createUserForm.textBoxUsername.Text + " quota unlimited on " + createUserForm.listIndexTablespace.Text);
						}
					}
				}
			}
        }

        public override void ExecuteGatherTableStats()
        {
			// The table count is read first only to scale the progress status, while n counts
			// tables as they are processed.
			string sql = "select count(*) from user_tables";
			int count = SqlEngine.ConnectionTools.IntValue(sql);
			int n = 0;
			string table_name = "";
			sql = "select table_name from user_tables order by table_name";
			RecordReader reader = new RecordReader(Connection);
			reader.Open(sql);
			while (reader.Read())
			{
				// Cancelling stops before the next table; tables already processed keep their new
				// statistics.
				if (SqlEngine.CancelState) break;
				table_name = reader.StrValue("table_name");
				n++;
				SqlEngine.SetStatus(string.Format(CultureInfo.CurrentCulture, Resources.Optimize, table_name), 1, count, n);
				ConnectionIdentifier.Oracle ci = (ConnectionIdentifier.Oracle)Connection.Identifier;
				// cascade=>TRUE makes DBMS_STATS also gather statistics on the table's indexes.
				// The owner is the connected user name, matching the user_tables query that
				// supplies the table names.
				sql = "BEGIN DBMS_STATS.GATHER_TABLE_STATS('" + ci.UserName + "', '" + table_name + "', cascade=>TRUE); END;";
				SqlEngine.ConnectionTools.Execute(sql);
			}
			reader.Close();
			SqlEngine.SetStatus(string.Empty);
			SqlEngine.SendToOutput(Resources.OptimizeDone, true);
		}

		public override void ExecuteExportDump(string username, string filename, bool wait)
		{
			// An empty file name makes the method ask the user, proposing <username>.dmp;
			// cancelling returns before any folder or batch file is created.
			if (filename.Length == 0)
			{
				filename = username + ".dmp";
				SaveFileDialog dlgSaveFile = new SaveFileDialog();
				dlgSaveFile.FileName = filename;
				dlgSaveFile.Filter = "dmp (*.dmp)|*.*";
				dlgSaveFile.DefaultExt = "dmp";
				if ( dlgSaveFile.ShowDialog() == DialogResult.OK)
				{
					filename = dlgSaveFile.FileName;
				}
				else
				{
					return;
				}
			}
			// DataDirectory is joined without a separator, so DmpTmp lies inside it only when
			// DataDirectory ends with one. The batch file and the log go there, named after the
			// exported user.
			string datafolder = SqlEngine.DataDirectory + "DmpTmp";
			if (!Directory.Exists(datafolder))
				Directory.CreateDirectory(datafolder);
			string commandBatch = datafolder + "\\" + username + "_export.bat";

			// The command template comes from the options; {SysLogin}, {Owner}, {LogFile} and
			// {DataFile} are replaced case-sensitively, and a placeholder the template lacks is
			// simply skipped. The log and data file paths are wrapped in single quotes.
			string commandLine = SqlEngine.Options.CommandLineDumpExport;
			commandLine = commandLine.Replace("{SysLogin}",SqlEngine.SysConnection.Identifier.FullConnectionString);
			commandLine = commandLine.Replace("{Owner}" , username );
			commandLine = commandLine.Replace("{LogFile}", "'" + datafolder + "\\" + username + ".ExpLog'");
            commandLine = commandLine.Replace("{DataFile}", "'" + filename + "'");
			// When the caller waits for the shell, every PAUSE is stripped from the command so the
			// batch does not stop for a key press.
			if (wait)
			{
				commandLine = commandLine.Replace("PAUSE", "");
			}

			// Encoding.Default writes the batch in the system's default code page, and false
			// overwrites an earlier batch of the same name.
			StreamWriter writer = new StreamWriter(commandBatch, false, Encoding.Default);
			writer.WriteLine(commandLine);
			// The batch holds the system login, so it deletes itself when it is done.
			writer.WriteLine("del \"%~f0\"");
			writer.Close();
			SqlEngine.Tools.Shell(commandBatch, wait);

		}

		public override void ExecuteImportDump(object parameter)
		{
			// parameter must be an ObjectContainer whose O is a SqlSheetControl; anything else
			// raises ArgumentException before any work is done.
			ObjectContainer c = parameter as ObjectContainer;
			if (c == null)
			{
				throw new ArgumentException("parameter has to be an ObjectContainer");
			}

			SqlSheetControl sqlSheetControl = c.O as SqlSheetControl;
			if (sqlSheetControl == null)
			{
				throw new ArgumentException("parameter.O has to be a SqlSheetControl");
			}

			// With no system connection the call does nothing. Otherwise the dialog and the import
			// are queued with BeginInvoke, so they run later on the control's UI thread and this
			// method returns at once.
			if (SysConnection != null)
			{
				GenericDelegate del = () =>
				{
					DumpImportForm dumpImportForm = new DumpImportForm();
					ConnectionIdentifier.Oracle ci = (ConnectionIdentifier.Oracle) SqlEngine.SysConnection.Identifier;
					dumpImportForm.textBoxService.Text = ci.ServiceName;
					// The password box is prefilled from the configured default password.
					dumpImportForm.textBoxPassword.Text = SqlEngine.Options.DefaultPassword;
					ConnectionTools tools = new ConnectionTools(SqlEngine.SysConnection);
					tools.FillList(dumpImportForm.listDefaultTablespace,
						"select * from user_tablespaces where contents='PERMANENT'");
					tools.FillList(dumpImportForm.listIndexTablespace,
						"select * from user_tablespaces where contents='PERMANENT'");
					tools.FillList(dumpImportForm.listTemporaryTablespace,
						"select * from user_tablespaces where contents='TEMPORARY'");
					SetEntry(dumpImportForm.listDefaultTablespace, SqlEngine.Options.DefaultTablespace,
						"USER_DATA");
					SetEntry(dumpImportForm.listIndexTablespace, SqlEngine.Options.IndexTablespace,
						"USER_DATA");
					SetEntry(dumpImportForm.listTemporaryTablespace, SqlEngine.Options.TemporaryTablespace,
						"TEMPORARY_DATA");
					dumpImportForm.Users.Clear();
					RecordReader reader = new RecordReader(SysConnection);
					reader.Open("select upper(username) from all_users");
					while (reader.Read())
					{
						dumpImportForm.Users.Add(reader.StrValue(0));
					}
					reader.Close();

					if (dumpImportForm.ShowDialog() == DialogResult.OK)
					{
						SqlEngine.Options.DefaultTablespace = dumpImportForm.listDefaultTablespace.Text;
						SqlEngine.Options.TemporaryTablespace = dumpImportForm.listTemporaryTablespace.Text;
						SqlEngine.Options.IndexTablespace = dumpImportForm.listIndexTablespace.Text;
						SqlEngine.Tools.SaveOptions();

						// Users holds upper-case names, so a match needs the typed name in upper
						// case too. For an existing user, Yes imports into it without creating
						// anything, and No stops before any batch is written.
						if (dumpImportForm.Users.Contains(dumpImportForm.textBoxUsername.Text))
						{
							if (
								MessageBox.Show(
									string.Format(Resources.UserWithThatNameExists,
										dumpImportForm.textBoxUsername.Text), Resources.Information,
									MessageBoxButtons.YesNo) == DialogResult.No)
							{
								return;
							}
						}
						else
						{
							// A new user is created the same way as in ExecuteCreateUser: the user
							// itself, the CONNECT and RESOURCE grants and the optional quotas.
							SqlEngine.ExecuteSysCommand("create user " + dumpImportForm.textBoxUsername.Text +
														" identified by \"" + dumpImportForm.textBoxPassword.Text +
														"\" DEFAULT TABLESPACE " +
														dumpImportForm.listDefaultTablespace.Text +
														" TEMPORARY TABLESPACE " +
														dumpImportForm.listTemporaryTablespace.Text);
							SqlEngine.ExecuteSysCommand("grant connect to " +
														dumpImportForm.textBoxUsername.Text);
							SqlEngine.ExecuteSysCommand("grant resource to " +
														dumpImportForm.textBoxUsername.Text);
							if (dumpImportForm.checkBoxSetQuotas.Checked)
							{
								SqlEngine.ExecuteSysCommand("revoke unlimited tablespace from " +
															dumpImportForm.textBoxUsername.Text);
								SqlEngine.ExecuteSysCommand("alter user " +
															dumpImportForm.textBoxUsername.Text + " quota unlimited on " +
															dumpImportForm.listDefaultTablespace.Text);
								if (dumpImportForm.listDefaultTablespace.Text !=
									dumpImportForm.listIndexTablespace.Text)
								{
									SqlEngine.ExecuteSysCommand("alter user " +
																dumpImportForm.textBoxUsername.Text +
																" quota unlimited on " +
																dumpImportForm.listIndexTablespace.Text);
								}
							}
						}

						string datafolder = SqlEngine.DataDirectory + "DmpTmp";
						if (!Directory.Exists(datafolder))
							Directory.CreateDirectory(datafolder);
						string commandBatch = datafolder + "\\" + dumpImportForm.textBoxUsername.Text 
							+ "_import.bat";

						// Without an explicit source user, the name is derived from the dump file:
						// C:\Dumps\scott.dmp is upper-cased to C:\DUMPS\SCOTT.DMP, every .DMP is
						// removed, and the text after the last backslash gives SCOTT.
						string fromUser = dumpImportForm.textBoxFormUser.Text;
						if (fromUser == "")
						{
							fromUser = dumpImportForm.textBoxDumpFilename.Text.ToUpper().Replace(".DMP", "");
							int pos = fromUser.LastIndexOf("\\", StringComparison.Ordinal);
							if (pos > 0)
							{
								fromUser = fromUser.Substring(pos + 1);
							}
						}
						string commandLine = SqlEngine.Options.CommandLineDumpImport;
						// Unlike export, the system login is assembled from the identifier's user,
						// password and service rather than taken from its full connection string.
						commandLine = commandLine.Replace("{SysLogin}", 
							ci.UserName + "/" + ci.Password + "@" + ci.ServiceName);
						commandLine = commandLine.Replace("{FromUser}",  fromUser );
						commandLine = commandLine.Replace("{ToUser}", dumpImportForm.textBoxUsername.Text);
						commandLine = commandLine.Replace("{LogFile}", "'" + datafolder + "\\" + dumpImportForm.textBoxUsername.Text + ".ImpLog'");
						commandLine = commandLine.Replace("{DataFile}", "'" + dumpImportForm.textBoxDumpFilename.Text + "'");

						StreamWriter writer = new StreamWriter(commandBatch, false, Encoding.Default);
						writer.WriteLine(commandLine);
						// The batch holds the system login, so it deletes itself when it is done.
						writer.WriteLine("del \"%~f0\"");
						writer.Close();
						// Shell is called without waiting, and PAUSE is left in the command,
						// unlike an export run with wait set.
						SqlEngine.Tools.Shell(commandBatch, false);
					}
				};


				sqlSheetControl.BeginInvoke(del);
			}
		}

        public override void KillSession(string sessionId)
        {
			// sessionId must be the sid,serial# pair produced by GetSessions or
			// GetSessionId(string); it is placed inside the quoted literal unchanged.
			SqlEngine.SysConnectionTools.Execute("ALTER SYSTEM KILL SESSION '" + sessionId + "'");
		}

		public override string GetSessionId(string audsid)
        {
			// audsid is inserted as a numeric literal; given the value from GetSessionId(), this
			// maps the current session to its sid,serial# pair.
			return SqlEngine.SysConnectionTools.StrValue("SELECT sid||','||serial# from v$session where audsid=" + audsid);
		}

        private void SetEntry(ComboBox combobox, string selectedValue, string defaultValue)
        {
			// Tries the saved value, then the fallback, then the first entry. With items USERS and
			// TOOLS, a saved TOOLS selects index 1, while an unknown saved value with no USER_DATA
			// item selects index 0. On an empty combo box, setting SelectedIndex to 0 throws
			// ArgumentOutOfRangeException.
			int n = combobox.Items.IndexOf(selectedValue);
			if (n == -1)
			{
				n = combobox.Items.IndexOf(defaultValue);
			}
			if (n == -1)
			{
				n = 0;
			}
			combobox.SelectedIndex = n;
		}

		private static string EscapeLiteral(string value)
		{
			// Doubles single quotes so the value can sit inside a SQL string literal, turning
			// O'HARA into O''HARA; null is returned as null.
			return value == null ? value : value.Replace("'", "''");
		}

		/// <summary>
		/// Windows line break used between the pieces of generated output.
		/// </summary>
		private const string CrLf = "\r\n";

        public override void ExecuteCompDbWith(string userName)
		{
			// The system connection is needed because the other user's columns are read from
			// ALL_TAB_COLUMNS through it.
			if (SqlEngine.SysConnection == null)
			{
				SqlEngine.SendToOutput(Resources.NeedSystemLogin, true);
				return;
			}
			ConnectionIdentifier.Oracle ci = (ConnectionIdentifier.Oracle)Connection.Identifier;
			// Both names are trimmed and upper-cased so they match the owner names the dictionary
			// stores.
			string new_user = userName.Trim().ToUpper();
			string old_user = ci.UserName.Trim().ToUpper();

			if (new_user == "")
			{
				SqlEngine.SendToOutput(Resources.UsernameMissing, true);
				SqlEngine.SendToOutput(Resources.CompDbWithUserName, true);
				return;
			}

			if (SqlEngine.SysConnectionTools.LngValue("select count(*) from all_users where upper(username)='" + EscapeLiteral(new_user) + "'") == 0)
			{
				SqlEngine.SendToOutput(string.Format(Resources.UserDoesNotExist,new_user), true);
				return;
			}

			//Fields in current database
			string oldUser="", oldTable="", newUser="", newTable="", oldTableCol="", newTableCol = "";
			string urOldTable = "";
			// Sorting by table, column and then owner puts the two owners' rows for the same
			// column next to each other, which DBCompWithCheck relies on when it compares each row
			// with the previous one. Only columns without a same-named partner in the other schema
			// are printed.
			string sql = "select * from all_tab_columns where upper(owner)='"+ EscapeLiteral(old_user) +"' or owner='"+ EscapeLiteral(new_user) +"' order by table_name,column_name,owner";
			RecordReader reader = new RecordReader(SysConnection);
			reader.Open(sql);
			while (reader.Read())
			{
				if( SqlEngine.CancelState) break;
				newUser = reader.StrValue("owner");
				newTable = reader.StrValue("table_name");
				// Table and column names are joined directly, so EMP and SAL give EMPSAL, and this
				// string is the key that is compared.
				newTableCol = reader.StrValue("table_name") + reader.StrValue("column_name");
				SqlEngine.SendToOutput(DBCompWithCheck(oldUser, ref newUser, 
					oldTable , newTable, oldTableCol, newTableCol,ref  urOldTable));
				// After the check, the current row becomes the previous one; if it matched,
				// DBCompWithCheck has cleared newUser, so oldUser becomes empty and the partner
				// row is not reported on the next pass.
				oldUser = newUser;
				oldTableCol = newTableCol;
				oldTable = newTable;
				
			}
			reader.Close();

			//Send Last Entry
			SqlEngine.SendToOutput(DBCompWithCheck(oldUser, ref newUser, 
				oldTable ,  newTable, oldTableCol, newTableCol, ref urOldTable));

			SqlEngine.SendToOutput("", true);
			SqlEngine.SendToOutput(Resources.Done, true);
		}

        /// <summary>
        /// Decides whether the previous row (oldUser, oldTabCol) had no partner and returns its
        /// output text. The same owner twice in a row means the previous column is missing in the
        /// other schema, and so do different owners with different keys; equal keys are a match,
        /// signalled by clearing newUser. For rows EMP.ENAME SCOTT, EMP.ENAME TEST, EMP.SAL SCOTT
        /// and EMP.ZIP TEST, the ENAME pair matches, SCOTT.EMPSAL is printed when ZIP arrives, and
        /// the final call prints TEST.EMPZIP.
        /// </summary>
        private string DBCompWithCheck(string oldUser, ref string newUser, string oldTab,  string newTab, 
			string oldTabCol, string newTabCol, ref string urOldTab)
        {
			string returnString = "";
			//Fields in Database in current User (owner) exists not in compareto User
			if (oldUser != "" )
			{
				//Only the compareto db
				if (oldUser == newUser )
				{
					// urOldTab remembers the table of the last printed line; each new table starts
					// with a --- separator line, so the first printed line always gets one.
					if (oldTab != urOldTab)
					{
						returnString += "\r\n---";
					}
					returnString += CrLf + oldUser + "." + oldTabCol;
					urOldTab = oldTab;
				}
				else
				{
					//Other table or no exiting table Column
					if (oldTabCol != newTabCol )
					{
						if (oldTab != urOldTab)
						{
							returnString += "\r\n---";
						}
						returnString += CrLf + oldUser + "." + oldTabCol;
						urOldTab = oldTab;
					}
					else
					{
						// Clearing newUser marks the pair as matched; the caller copies it into
						// oldUser, so the next call returns nothing for the partner row.
						newUser = "";
					}
				}
			}
			return returnString;
        }

        public override void GetTablespaces(TreeView treeView, ContextMenuStrip contextMenuTablespaceFile)
		{
			
			// Rebuilds the tree from scratch, with one node per tablespace and its data files as
			// children. Tablespaces with no files in DBA_DATA_FILES, such as temporary ones built
			// on temp files, do not appear.
			treeView.Nodes.Clear();
			RecordReader readTablespace = new RecordReader(SysConnection);
			// readFree and readDatafile are reopened for each tablespace while readTablespace
			// stays open across the loop.
			RecordReader readFree = new RecordReader(SysConnection);
			RecordReader readDatafile = new RecordReader(SysConnection);
			string sql = "select tablespace_name, round(sum(bytes)/1024/1024) as gesamt from DBA_DATA_FILES group by tablespace_name order by gesamt desc";
			readTablespace.Open(sql);
			while (readTablespace.Read())
			{
				sql = "select round(sum(bytes)/1024/1024) from DBA_FREE_SPACE where tablespace_name='" + readTablespace.StrValue("TABLESPACE_NAME") + "'";
				readFree.Open(sql);
				if (readFree.Read())
				{
					// Column 1 is the total MB from the outer query, and the used percentage is
					// (total - free) / total * 100. A 1000 MB tablespace with 150 MB free gives 85
					// and is shown in red; above 50 is blue, above 80 red, otherwise black. The
					// label reads NAME 85%  (850/1000MB).
					double gesamt = readTablespace.DblValue(1);
					double free = readFree.LngValue(0);
					double used = ((gesamt - free) / gesamt) * 100;
					Color color = Color.Black;
					if (used > 50)
					{
						color = Color.Blue;
					}
					if (used > 80)
					{
						color = Color.Red;
					}

					StructureViewNode node = new StructureViewNode();
					node.Text = readTablespace.StrValue("TABLESPACE_NAME") + " " + ((long)used).ToString() + "%  (" + (gesamt - free).ToString() + "/" + gesamt.ToString() + "MB)";
					node.ItemName = readTablespace.StrValue("TABLESPACE_NAME");
					node.ItemInitialized = true;
					node.ForeColor = color;
					treeView.Nodes.Add(node);
					
					sql = "select FILE_NAME,bytes/1024/1024 from DBA_DATA_FILES where upper(TABLESPACE_NAME)='" + readTablespace.StrValue("TABLESPACE_NAME").ToUpper() + "'";
					readDatafile.Open(sql);
					while (readDatafile.Read())
					{
						StructureViewNode fnode = new StructureViewNode();
                        // Only the data file nodes get the context menu; ItemName holds the file
                        // path, the kind of name ChangeTablespaceFileSize takes.
                        fnode.ContextMenuStrip = contextMenuTablespaceFile;
						fnode.Text = readDatafile.StrValue(1) + "MB - " + readDatafile.StrValue("File_name");
						fnode.ItemName = readDatafile.StrValue("File_name");
						fnode.ItemInitialized = true;
						node.Nodes.Add(fnode);
					}
					readDatafile.Close();
				}
				readFree.Close();
			}
			readTablespace.Close();
		}

        public string GetTableDesc(string tablename)
		{
			StringBuilder outtext = new StringBuilder();
			// The header lays out a 30-wide name column, a column for the NOT NULL marker and the
			// type, matching the padding used in GetTableDescData.
			outtext.AppendLine("Fieldname                      Null?    Typ");
			outtext.AppendLine("------------------------------ -------- ----");

			// The user's own tables are tried first, and ALL_TAB_COLUMNS is used only when that
			// finds no column, which can list same-named tables of several owners together.
			// tablename is compared with upper(table_name) unchanged, so it must be upper case.
			string sql = "select column_name,nullable,data_type,data_length,data_precision,data_scale from user_tab_columns where upper(table_name)='" + EscapeLiteral(tablename) + "'";
			if (GetTableDescData(outtext, sql) == 0)
			{
				sql = "select column_name,nullable,data_type,data_length,data_precision,data_scale from all_tab_columns where upper(table_name)='" + EscapeLiteral(tablename) + "'";
				GetTableDescData(outtext, sql);
			}

			return outtext.ToString();
		}

        /// <summary>
        /// Appends one line per column and returns the number of rows, which lets GetTableDesc tell
        /// whether anything was found.
        /// </summary>
        private int GetTableDescData(StringBuilder outtext, string sql)
        {
			int count = 0;
			RecordReader reader = new RecordReader(Connection);
			reader.Open(sql);
			while (reader.Read())
			{
				count++;
				outtext.Append(StringFillNoCut(reader.StrValue("column_name"), 30) + " ");
				// Nine blanks keep the type column aligned with the NOT NULL text.
				if (reader.StrValue("nullable") == "Y")
				{
					outtext.Append("         ");
				}
				else
				{
					outtext.Append("NOT NULL ");
				}
				switch (reader.StrValue("data_type"))
				{
					case "DATE":
						outtext.Append("DATE");
						break;

					case "SDO_GEOMETRY":
						outtext.Append("MDSYS.SDO_GEOMETRY");
						break;

					default:
						outtext.Append(reader.StrValue("data_type"));
						// Precision wins over length: NUMBER with precision 10 and scale 2 prints
						// NUMBER(10,2), precision 10 with scale 0 prints NUMBER(10), and VARCHAR2
						// with no precision and length 50 prints VARCHAR2(50).
						if (reader.IntValue("data_precision") > 0)
						{
							outtext.Append("(" + reader.IntValue("data_precision").ToString());
							if (reader.IntValue("data_scale") > 0)
							{
								outtext.Append("," + reader.IntValue("data_scale").ToString());
							}
							outtext.Append(")");
						}
						else
						{
							if (reader.IntValue("data_length") > 0)
							{
								outtext.Append("(" + reader.IntValue("data_length").ToString() + ")");
							}
						}
						break;
				}
				outtext.AppendLine();
			}
			reader.Close();

			return count;
		}

        public string GetTableIndexDef(string tablename)
		{
			// The name is upper-cased here, and each index found is described again by its own
			// lookup in GetIndexDef.
			tablename = tablename.Trim().ToUpper();
			StringBuilder outtext = new StringBuilder();
			string sql = "select * from user_indexes where upper(table_name)='" + EscapeLiteral(tablename) + "'";

			RecordReader reader = new RecordReader(Connection);
			reader.Open(sql);
			while (reader.Read())
			{
					outtext.Append(GetIndexDef(reader.StrValue("index_name")));
			}
			reader.Close();

			return outtext.ToString();
		}

		private string GetIndexDef(string indexname)
		{
			indexname = indexname.Trim().ToUpper();
			StringBuilder outtext = new StringBuilder();
			string sql = "select * from user_indexes where upper(index_name)='" + EscapeLiteral(indexname) + "'";
			RecordReader reader = new RecordReader(Connection);
			RecordReader reader2 = new RecordReader(Connection);

			reader.Open(sql);
			while (reader.Read())
			{
				outtext.Append("CREATE ");
				// USER_INDEXES holds UNIQUE or NONUNIQUE in UNIQUENESS; any value other than
				// NONUNIQUE adds UNIQUE.
				if (reader.StrValue("UNIQUENESS") != "NONUNIQUE")
				{
					outtext.Append("UNIQUE ");
				}

				outtext.Append("INDEX " + reader.StrValue("index_name") + " ON " + reader.StrValue("table_name") + " (");
				string s = "";

				// Columns are read in column_position order and joined with a leading comma that
				// is cut off afterwards: ENAME and SAL give ,ENAME,SAL and then ENAME,SAL,
				// producing CREATE INDEX name ON table (ENAME,SAL);. An index with no listed
				// columns gets empty parentheses.
				sql = "select column_name from user_ind_columns where index_name='" + reader.StrValue("index_name") + "' order by column_position";
				reader2.Open(sql);
				while (reader2.Read())
				{
					s += "," + reader2.StrValue("column_name");
				}
				reader2.Close();

				if (s.Length > 0)
				{
					s = s.Substring(1);
				}

				outtext.AppendLine(s + ");");
			}
			reader.Close();

			return outtext.ToString();
		}

		public string GetTableTriggerDef(string tablename)
		{
			tablename = tablename.Trim().ToUpper();
			StringBuilder outtext = new StringBuilder();
			string sql = "select * from user_triggers where upper(table_name)='" + EscapeLiteral(tablename) + "' order by trigger_name";

			RecordReader reader = new RecordReader(Connection);
			reader.Open(sql);
			while (reader.Read())
			{
				// Only a -- line with the trigger name and the stored body are written; tabs in
				// the body become single spaces.
				outtext.AppendLine("--TRIGGER " + reader.StrValue("trigger_name"));
				string triggerbody = reader.StrValue("trigger_Body");
				triggerbody = triggerbody.Replace("\t", " ");
				outtext.AppendLine(triggerbody);
			}
			reader.Close();

			return outtext.ToString();
		}

		public string  GetTriggerDef(string name)
		{
			name = name.Trim().ToUpper();
			StringBuilder outtext = new StringBuilder();
			// Works like GetTableTriggerDef but selects by trigger name and frames the name with
			// 80-dash lines.
			string sql = "select * from user_triggers where upper(trigger_name)='" + EscapeLiteral(name) + "'";

			RecordReader reader = new RecordReader(Connection);
			reader.Open(sql);
			while (reader.Read())
			{
				outtext.AppendLine(new string('-', 80));
				outtext.AppendLine("TRIGGER " + reader.StrValue("trigger_name"));
				outtext.AppendLine(new string('-', 80));
				string triggerbody = reader.StrValue("trigger_Body");
				triggerbody = triggerbody.Replace("\t", " ");
				outtext.AppendLine(triggerbody);
			}
			reader.Close();

			return outtext.ToString();
		}

        public override string GetObjectDefinition(string objectName)
		{
			objectName = objectName.Trim().ToUpper();
			// StrValue returns one OBJECT_TYPE; names with no object, and types not handled below,
			// keep the No definition found text.
			string sql = "select OBJECT_TYPE from user_objects where upper(object_name)='" + EscapeLiteral(objectName) + "'";
			string objectType = SqlEngine.ConnectionTools.StrValue(sql);
			string returnString = "No definition found.";
			switch (objectType)
			{
				case "TABLE":
					// A table gets its column DDL followed by its index and trigger definitions,
					// separated by line breaks.
					returnString = GetTableDef(objectName);
					returnString += CrLf + GetTableIndexDef(objectName);
					returnString += CrLf + GetTableTriggerDef(objectName);
					break;
				case "VIEW":
					returnString = GetViewDef(objectName);
					break;
				case "TRIGGER":
					returnString = GetTriggerDef(objectName);
					break;
				case "SYNONYM":
					returnString = GetSynonymDef(objectName);
					break;
				case "SEQUENCE":
					returnString = GetSequenceDef(objectName);
					break;
				case "INDEX":
					returnString = GetIndexDef(objectName);
					break;
			}
			return returnString;
		}
    
        public override string GetViewText(string viewname)
        {
			StringBuilder outtext = new StringBuilder();
			// The header is written even when no view matches, leaving only that line. viewname is
			// compared with upper(view_name) unchanged, so it must be upper case.
			outtext.AppendLine("CREATE OR REPLACE VIEW " + viewname + " AS");

			string sql = "select * from user_views where upper(view_name)='" + EscapeLiteral(viewname) + "'";

			RecordReader reader = new RecordReader(Connection);
			reader.Open(sql);
			while (reader.Read())
			{
				string viewtext = reader.StrValue("TEXT");
				outtext.AppendLine(viewtext);
			}
			reader.Close();

			return outtext.ToString();
        }

        private string GetSequenceDef(string sequenceName)
        {
			StringBuilder outtext = new StringBuilder();

			// Lists the current LAST_NUMBER and INCREMENT_BY as labelled lines rather than a
			// CREATE statement.
			string sql = "select * from user_sequences where upper(sequence_name)='" + EscapeLiteral(sequenceName.ToUpper()) + "'";

			RecordReader reader = new RecordReader(Connection);
			reader.Open(sql);
			while (reader.Read())
			{
				outtext.AppendLine("SEQUENCE_NAME: " + reader.StrValue("SEQUENCE_NAME"));
				outtext.AppendLine("LAST_NUMBER  : " + reader.StrValue("LAST_NUMBER"));
				outtext.AppendLine("INCREMENT_BY : " + reader.StrValue("INCREMENT_BY"));
			}
			reader.Close();

			return outtext.ToString();
		}
        private string GetSynonymDef(string synonymName)
        {
			StringBuilder outtext = new StringBuilder();

			// Reports the synonym name, target owner, target table and database link as labelled
			// lines.
			string sql = "select * from user_synonyms where upper(synonym_name)='" + EscapeLiteral(synonymName.ToUpper()) + "'";

			RecordReader reader = new RecordReader(Connection);
			reader.Open(sql);
			while (reader.Read())
			{
				outtext.AppendLine("SYNONYM_NAME: " + reader.StrValue("SYNONYM_NAME"));
				outtext.AppendLine("TABLE_OWNER : " + reader.StrValue("TABLE_OWNER"));
				outtext.AppendLine("TABLE_NAME  : " + reader.StrValue("TABLE_NAME"));
				outtext.AppendLine("DB_LINK     : " + reader.StrValue("DB_LINK"));
			}
			reader.Close();

			return outtext.ToString();
		}

        public string GetViewDef(string viewname)
        {
			StringBuilder outtext = new StringBuilder();
			outtext.AppendLine(new string('-', 80));
			outtext.AppendLine("CREATE OR REPLACE VIEW " + viewname + " AS");
			outtext.AppendLine(new string('-', 80));

			string sql = "select * from user_views where upper(view_name)='" + EscapeLiteral(viewname) + "'";
			RecordReader reader = new RecordReader(Connection);
			RecordReader reader2 = new RecordReader(Connection);

			reader.Open(sql);
			while (reader.Read())
			{
				string viewtext = reader.StrValue("TEXT");
				// Line breaks are inserted before FROM, WHERE, AND, OR and ORDER BY when these are
				// written all upper or all lower case with a space on each side, and the
				// lower-case forms are turned upper case. Mixed forms such as From stay as they
				// are, and matches inside string literals are split as well.
				viewtext = viewtext.Replace(" FROM ", "\r\nFROM ");
				viewtext = viewtext.Replace(" from ", "\r\nFROM ");
				viewtext = viewtext.Replace(" WHERE ", "\r\nWHERE ");
				viewtext = viewtext.Replace(" where ", "\r\nWHERE ");
				viewtext = viewtext.Replace(" AND ", "\r\nAND ");
				viewtext = viewtext.Replace(" and ", "\r\nAND ");
				viewtext = viewtext.Replace(" or ", "\r\nOR ");
				viewtext = viewtext.Replace(" OR ", "\r\nOR ");
				viewtext = viewtext.Replace(" ORDER BY ", "\r\nORDER BY ");
				viewtext = viewtext.Replace(" order by ", "\r\nORDER BY ");
				outtext.AppendLine(viewtext);
				outtext.AppendLine("");
				outtext.AppendLine("-- FIELDS of View " + viewname + " --");
				outtext.AppendLine("----------------------------------------");

				// SELECT * on the view is opened only for its field names; no row is read, but the
				// query still executes.
				sql = "select * from " + viewname;
				reader2.Open(sql);
				{	
					for (int i = 0; i < reader2.FieldCount; i++)
					{
						outtext.AppendLine("-- " + reader2.DataReader.GetName(i));
					}
				}
				reader2.Close();
			}
			reader.Close();

			return outtext.ToString();
		}

        private string GetTableDef(string tablename)
        {
			tablename = tablename.Trim().ToUpper();
			StringBuilder outtext = new StringBuilder();			
            outtext.AppendLine(new string('-', 80));
			// Each column line ends with a comma, and the last one is removed after the loop.
			outtext.AppendLine("CREATE TABLE " + tablename + "(");
			outtext.AppendLine(new string('-', 80));

			// Columns come in column_id order, which is the order of the table definition.
			string sql = "select column_name, data_type, data_precision, data_scale, data_length, data_default, NULLABLE from user_tab_columns where upper(table_name)='" + EscapeLiteral(tablename) + "' order by column_id";

			RecordReader reader = new RecordReader(Connection);
			reader.Open(sql);
			while (reader.Read())
			{
				outtext.Append(new string(' ', 5));
				outtext.Append(StringFillNoCut(reader.StrValue("column_name"), 30) + " ");
				switch ( reader.StrValue("data_type") )
				    {
					case "DATE":
						outtext.Append("DATE");
							break;

					case "SDO_GEOMETRY":
						outtext.Append("MDSYS.SDO_GEOMETRY");
						break;

					default:
						// The type name is padded to 8 characters so the size parentheses line up,
						// as in VARCHAR2 (50) and NUMBER   (10,2).
						outtext.Append(StringFillNoCut(reader.StrValue("data_type"), 8));
						if (reader.IntValue("data_precision") > 0)
						{
							outtext.Append( " (" + reader.IntValue("data_precision").ToString());
							if (reader.IntValue("data_scale") > 0)
							{
								outtext.Append("," + reader.IntValue("data_scale").ToString());
							}
							outtext.Append(")");
						}
						else
						{
							if (reader.IntValue("data_length") > 0)
							
                                outtext.Append(" (" + reader.IntValue("data_length").ToString()+ ")");
						}
						break;
				}
				// Every type takes data_default as the dictionary stores it, since text defaults
				// already carry their own quotes there.
				if (reader.StrValue("data_default") != "")
				{
					outtext.Append(" default " + reader.StrValue("data_default"));
				}
				if (reader.StrValue("NULLABLE") == "N")
				{
					outtext.Append(" NOT NULL");
				}
				outtext.AppendLine(",");
			}
			reader.Close();
			
			string tabledef = outtext.ToString().Trim();
			// Trim removes the trailing line break, so the last character is the comma after the
			// final column, which Substring drops before ); is added.
			tabledef = tabledef.Substring(0, tabledef.Length - 1);
			return tabledef + "\r\n);";
		}

        private string StringFillNoCut(string value, int size)
        {
			// Pads on the right up to size but never shortens: ID with size 5 gives ID plus three
			// blanks, while a 40-character name stays 40 long and shifts whatever follows it.
			if (value.Length >= size)
			{
				return value;
			}
			else
			{
				return value + new string(' ', size - value.Length);
			}

		}

        public override void DropUser(string username, SqlSheetControl sqlControl)
        {
			ConnectionIdentifier.Oracle ci = (ConnectionIdentifier.Oracle)Connection.Identifier;
			// When the user to drop is the connected one, the sheet first reconnects with the
			// system connection, so its session is no longer among that user's sessions when
			// KillSessions runs. The comparison is exact and case-sensitive.
			if (username == ci.UserName)
			{
				sqlControl.WriteLineOutput("You are currently connected with the User you want to drop.");
				sqlControl.WriteLineOutput("So I change the connect to " + sqlControl.SysConnection.Identifier.ShortConnectionString + " now.");
				sqlControl.Connect(sqlControl.SysConnection, sqlControl.SysConnection); //change connect
			}
			Cursor.Current = Cursors.WaitCursor;
			KillSessions(username);
			ConnectionTools tools = new ConnectionTools(sqlControl.SysConnection);
			// Table names are collected and the reader is closed before any DROP runs.
			ArrayList tableList = new ArrayList();
			RecordReader reader = new RecordReader(sqlControl.SysConnection);
			reader.Open("select table_name from all_tables where upper(OWNER)='" + EscapeLiteral(username) + "'");
			while (reader.Read())
			{
				tableList.Add( reader.StrValue(0));
			}
			reader.Close();

			sqlControl.ProgressBar.Minimum = 0;
			// One extra progress step is reserved for the final DROP USER.
			sqlControl.ProgressBar.Maximum = tableList.Count + 1;
			sqlControl.ProgressBar.Value = 0;
			sqlControl.StatusText = "Drop User " + username;
			sqlControl.Refresh();
			int i = 0, n = tableList.Count;

			foreach (string table in tableList)
			{
				try 
				{
					i++;
					sqlControl.ProgressBar.Value = i;
					sqlControl.StatusText = "(" + i.ToString() + "/" + n.ToString() + ") Drop Table " + username + "." + table;
					// PURGE bypasses the recycle bin. A failing drop is ignored, and DROP USER
					// CASCADE below removes whatever remains.
					tools.Execute("drop table " + username + "." + table + " purge");
				} catch{}
			}
			try 
			{
				sqlControl.StatusText = "Drop User " + username;
				// CASCADE drops all remaining objects of the user; a failure is written to the
				// output instead of being thrown.
				tools.Execute("drop user " + username + " cascade");
				sqlControl.WriteLineOutput("User " + username + " dropped.");
			}
			catch (System.Exception ex)
			{
				sqlControl.WriteLineOutput("Error:" + ex.Message);
			}
			sqlControl.ProgressBar.Value = 0;
			sqlControl.StatusText = "";
			Cursor.Current = Cursors.Default;
		}

		private void KillSessions(string username)
		{
			// Kills every session of the user; a kill that throws is ignored and the loop moves on
			// to the next session.
			username = username.Trim().ToUpper();
			RecordReader reader = new RecordReader(SysConnection);
			reader.Open("select sid,serial#,status, PROGRAM,machine from V$SESSION WHERE upper(username)='" + EscapeLiteral(username) + "'");
			while (reader.Read())
			{
				try 
				{
					SqlEngine.SysConnectionTools.Execute("ALTER SYSTEM KILL SESSION '" + reader.StrValue("sid")+ "," + reader.StrValue("serial#") + "'");
				} catch{}
			}
			reader.Close();
        }

        public override List<string> GetTableCols(string tableName)
        {
			List<string> list = new List<string>();
			RecordReader reader = new RecordReader(Connection);
			// The table name is upper-cased and its quotes doubled before the comparison.
			reader.Open("select column_name from user_tab_columns where upper(table_name)='" + EscapeLiteral(tableName.ToUpper()) + "' order by table_name");
			while (reader.Read())
			{
				list.Add(reader.StrValue("column_name"));
			}
			reader.Close();
			return list;
        }

        public override void ChangeTablespaceFileSize(string fileName, string size)
        {
			// Quotes in the path are doubled, and size is appended as megabytes, so 500 gives
			// RESIZE 500M. The statement runs on the system connection.
			string commandText = "alter database datafile '" + EscapeLiteral(fileName) + "' resize " + size + "M";
            SqlEngine.SysConnectionTools.Execute(commandText);
        }

        public override List<string> GetFunctionNames()
        {
			// A new fixed list of 18 names is built on every call, so a caller can change it
			// without affecting later calls.
			List<string> funcs = new List<string>();
			funcs.Clear();
			funcs.Add("UPPER");
			funcs.Add("LOWER");
			funcs.Add("SUBSTR");
			funcs.Add("INSTR");
			funcs.Add("LTRIM");
			funcs.Add("RTRIM");
			funcs.Add("RPAD");
			funcs.Add("LPAD");
			funcs.Add("LENGTH");
			funcs.Add("REPLACE");
			funcs.Add("ROUND");
			funcs.Add("COUNT");
			funcs.Add("MAX");
			funcs.Add("MIN");
			funcs.Add("SUM");
			funcs.Add("DISTINCT");
			funcs.Add("DECODE");
			funcs.Add("TRANSLATE");

			return funcs;
		}

        public override bool AutoCommit
        {
			get
			{
				// Oracle connections follow their own auto-commit option rather than a shared one.
				return SqlEngine.Options.AutoCommitOracle;
			}
		}

        /// <summary>
        /// Created on first use for the connection current at that moment, then kept for the
        /// lifetime of this object.
        /// </summary>
        private ISqlBuilder _SqlBuilder;
        private ISqlBuilder SqlBuilder()
        {
            if (_SqlBuilder == null)
            {
                _SqlBuilder = DALFactory.GetInstance(Connection).CreateSqlBuilder(Connection);
            }
            return _SqlBuilder;
        }
        public override string GetGeometryString(RecordReader reader, int columnIndex)
        {
            // The geometry is converted into the builder's string binding value, and only a
            // DatabaseValues result is rendered as a SQL literal. A null geometry or any other
            // binding value yields an empty string. The attribute lazy passed in always yields
            // null.
            var geometry = reader.GeometryValue(columnIndex);
            if (geometry != null)
            {
                var paramValue = SqlBuilder().GetParameterBindingValue(geometry, DbDataType.String, new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => null));
                var dbValues = paramValue as Graphic.DatabaseValues;
                if (dbValues != null)
                {
                    return SqlBuilder().GetSqlLiteral(dbValues);
                }
            }
            return "";
        }
    }
}
