/*
 * Oracle-specific connection behaviour for the data layer. It pushes per-session values into the
 * database through a stored procedure and runs schema maintenance procedures. It also keeps the
 * index tablespace setting in step between the TB_INFO table, the caller's settings and the
 * tablespaces that actually exist. Most server calls go to procedures qualified with the user name
 * of the TBSYS connection identifier, while session values go to the package in the current
 * connection user's schema. InitOpenConnection expects an open connection and relies on
 * SetSessionContext, which does nothing on a closed one. SetEnvironment can be called on a closed
 * connection and closes it again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Principal;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Common;
using Autodesk.Map.IM.Data.DAL.Oracle.Sys;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Jobs3.JobLocking;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.PlaneGeometry;
using OracleIdentifier = Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle;


namespace Autodesk.Map.IM.Data.DAL.Oracle
{
    public class OracleTBConnection : CommonTBConnection
    {
        /// <summary>
        /// Index tablespace name; after InitOpenConnection or SetEnvironment it is never null, and
        /// an empty string means none is configured.
        /// </summary>
        private string _indexTableSpace;
        /// <summary>
        /// Cache for IsGuestUser; null until the first read, after which the database is not
        /// queried again for the life of this object.
        /// </summary>
        private bool? isGuestUser;

        public OracleTBConnection(TBConnection tbConnection) : base(tbConnection)
        {
        }

        public const string PasswordParameterName = "Password";
        public const string DataStoreParameterName = "DataStore";
        public const string UsernameParameterName = "Username";
        public const string ServiceParameterName = "Service";

        /// <summary>
        /// Runs after the connection opens and the base initialisation has run. It publishes the
        /// TBSYS schema name, the Windows account, the selected login user and ID, the index
        /// tablespace and the guest flag as session values. The tablespace comes from TB_INFO row
        /// 1003, which is inserted with an empty value if it is missing.
        /// </summary>
        public override void InitOpenConnection()
        {
            base.InitOpenConnection();
            Autodesk.Map.IM.Data.Sys.SysConnection sysConnection = TbConnection.TBSysConnection;

            // The as-cast yields null for schema info of another type, in which case TBSYS_NAME is
            // simply not set.
            OracleSchemaInfo schemaInfo = sysConnection.GetSchemaInfo() as OracleSchemaInfo;
            if (schemaInfo != null)
            {
                this.SetSessionContext("TBSYS_NAME", schemaInfo.SchemaName);
            }

            WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
            if (windowsIdentity != null )
            {
                this.SetSessionContext("OS_NAME", windowsIdentity.Name);
            }

            if (sysConnection.SelectedUser != null)
            {
                this.SetSessionContext("LOGIN_NAME", sysConnection.SelectedUser.Name);
                this.SetSessionContext("LOGIN_ID", sysConnection.SelectedUser.ID.ToString());
            }

            bool defaultSchemaIdExists = false;

            // A row that exists with a NULL VALUE_CHAR still counts as present, so it is read as
            // an empty string and no insert happens.
            using (Command cmd = new Command("SELECT VALUE_CHAR FROM TB_INFO WHERE ID = 1003", TbConnection))
            using (DataReader reader = cmd.ExecuteReader())
            {
                if (reader.Read())
                {
                    defaultSchemaIdExists = true;
                    _indexTableSpace = reader.IsDBNull(0) ? string.Empty : reader.GetString(0);
                }
            }

            if (!defaultSchemaIdExists)//No record exists in TB_INFO. Create new one.
            {
                // The field may still hold a value left by an earlier SetEnvironment call, which
                // is then written into the new row; only a null is replaced by an empty string.
                _indexTableSpace = _indexTableSpace ?? string.Empty;
                DBTable table = new DBTable(TbConnection, "TB_INFO");
                Row row = table.CreateRow(1003);
                row.Attributes.Get("PARAM").Value = "INDEX_TABLESPACE";
                row.Attributes.Get("COMMENTARY").Value = "Index tablespace";
                row.Attributes.Get("VALUE_CHAR").Value = _indexTableSpace;
                table.InsertRow(ref row);
            }

            // Sent after the TB_INFO check so the session always receives a non-null value, empty
            // when no tablespace is set.
            this.SetSessionContext("INDEX_TABLESPACE", _indexTableSpace);
            this.SetSessionContext("IS_GUEST", TbConnection.IsGuestUser ? "1" : "0");
        }
        
        /// <summary>
        /// Stores one key/value pair through the USER_MGMT.SETVALUE procedure, and nothing happens
        /// when the connection is closed. Failures reported as StoredProcedureException or
        /// TableViewNotExistsException are swallowed, so session values are best effort; other
        /// exceptions propagate.
        /// </summary>
        public override void SetSessionContext(string key, string value)
        {
            if (TbConnection.IsOpen)
            {
                Command cmd = null;
                try
                {
                    // Unlike the other procedures in this class, this package is qualified with
                    // the current connection's user name, not the TBSYS user.
                    var oracleConnectionIdentifier = (OracleIdentifier) this.TbConnection.Identifier;
                    cmd = new Command(oracleConnectionIdentifier.UserName + ".USER_MGMT.SETVALUE", TbConnection);
                    cmd.CommandType = CommandType.StoredProcedure;
                    DataParameter param = new DataParameter("KeyValue", DbDataType.String, key, ParameterDirection.Input);
                    cmd.Parameters.Add(param);
                    param = new DataParameter("Value", DbDataType.String, value, ParameterDirection.Input);
                    cmd.Parameters.Add(param);
                    cmd.ExecuteNonQuery();
                }
                catch (StoredProcedureException)
                {
                }
                catch (TableViewNotExistsException)
                {
                }
                finally
                {
                    if (cmd != null)
                    {
                        cmd.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the TBSYS name and synonyms, stores the index tablespace and TB_INFO row 1002, then
        /// recreates packages, triggers and policies. A non-null IndexTablespace in the settings
        /// wins over the value stored in TB_INFO. For example, settings giving "idx" for an
        /// existing tablespace update row 1003 to "idx", while a name that does not exist clears
        /// the row to NULL and the field to empty.
        /// </summary>
        public override void SetEnvironment(IDatabaseSettings databaseSettings)
        {
            bool databaseConnectionOpen = false;

            // Records whether this method opened the connection, so that only in that case is it
            // closed again at the end.
            if (!TbConnection.IsOpen)
            {
                TbConnection.OpenSimple();
                databaseConnectionOpen = true;
            }

            OracleDatabaseSettings oradDatabaseSettings = OracleDatabaseSettings.GetOracleDatabaseSettings(databaseSettings);
            // All procedures below are qualified with the TBSYS user name, and that same name is
            // passed as the TBSYS name parameter.
            OracleIdentifier oracleIdentifier = (OracleIdentifier) this.TbConnection.TBSysConnection.Identifier;
            using (Command cmd = new Command(oracleIdentifier.UserName + ".Structure.SetTBSYSName", TbConnection))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new DataParameter("TBSYSName", DbDataType.String, oracleIdentifier.UserName, ParameterDirection.Input));
                cmd.ExecuteNonQuery();
            }

            using (Command cmd = new Command(oracleIdentifier.UserName + ".Structure.CreateSynonymeOnSchema", TbConnection))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.ExecuteNonQuery();
            }

            if (oradDatabaseSettings != null && oradDatabaseSettings.IndexTablespace != null)
            {
                _indexTableSpace = oradDatabaseSettings.IndexTablespace;
            }
            else
            {
                using (Command cmd = new Command("SELECT VALUE_CHAR FROM TB_INFO WHERE ID=1003", TbConnection))
                {
                    object obj = cmd.ExecuteScalar();
                    // ExecuteScalar gives null when row 1003 is absent and DBNull when its value
                    // is NULL; both leave the field as it was.
                    if (obj != null && obj != DBNull.Value)
                    {
                        _indexTableSpace = obj.ToString();
                    }
                }
            }

            // ExistsTablespace throws on empty input, so the emptiness check has to come first.
            if (!string.IsNullOrEmpty(_indexTableSpace) && ExistsTablespace(_indexTableSpace))
            {
                using (Command cmd = new Command("UPDATE TB_INFO SET VALUE_CHAR=:indexTableSpace WHERE ID=1003", TbConnection))
                {
                    cmd.Parameters.Add(new DataParameter("indexTableSpace", DbDataType.String, _indexTableSpace, ParameterDirection.Input));
                    cmd.ExecuteNonQuery();
                }
            }
            else
            {
                _indexTableSpace = "";
                using (Command cmd = new Command("UPDATE TB_INFO SET VALUE_CHAR=NULL WHERE ID=1003", TbConnection))
                {
                    cmd.ExecuteNonQuery();
                }
            }

            // Row 1002 gets the TBSYS user name if that user exists in the database, otherwise the
            // fixed value 'MAPSYS'.
            IDatabaseInfo databaseInfo = Factory.GetInstance(TbConnection).CreateDatabaseInfo(TbConnection);
            if (databaseInfo.UserExists(oracleIdentifier))
            {
                using (Command cmd = new Command("UPDATE TB_INFO SET VALUE_CHAR=:userName WHERE ID=1002", TbConnection))
                {
                    cmd.Parameters.Add(new DataParameter("userName", DbDataType.String, oracleIdentifier.UserName, ParameterDirection.Input));
                    cmd.ExecuteNonQuery();
                }
            }
            else
            {
                using (Command cmd = new Command("UPDATE TB_INFO SET VALUE_CHAR='MAPSYS' WHERE ID=1002", TbConnection))
                {
                    cmd.ExecuteNonQuery();
                }
            }

            // Package and trigger recreation runs only after both TB_INFO rows have been written,
            // and the policies follow it.
            using (Command cmd = new Command(oracleIdentifier.UserName + ".Structure.recreatePackagesAndTrigger", TbConnection))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.ExecuteNonQuery();
            }

            TbConnection.RecreatePolicies();

            // restore the closed state if the connection was opened here
            if (databaseConnectionOpen && TbConnection.IsOpen)
            {
                TbConnection.Close();
            }
        }

        /// <summary>
        /// Looks the name up in USER_TABLESPACES, the tablespaces visible to the current user; null
        /// or empty input throws ArgumentNullException instead of returning false.
        /// </summary>
        public bool ExistsTablespace(string tableSpaceName)
        {
            if (string.IsNullOrEmpty(tableSpaceName))
            {
                throw new ArgumentNullException("tableSpaceName");
            }

            string sql = "select tablespace_name from user_tablespaces where tablespace_name=:tableSpaceName";

            using (Command cmd = new Command(sql, this.TbConnection))
            {
                // Upper-casing matches how Oracle stores unquoted identifiers, so "idx_data" is
                // looked up as "IDX_DATA".
                cmd.Parameters.Add(new DataParameter("tableSpaceName", DbDataType.String, tableSpaceName.ToUpper(), ParameterDirection.Input));
                object obj = cmd.ExecuteScalar();
                // ExecuteScalar returns null when no row matches, so any returned name means the
                // tablespace exists.
                return obj != null;
            }
        }

        public override void ResetFIDSequence()
        {
            var oracleConnectionIdentifier = (OracleIdentifier) this.TbConnection.TBSysConnection.Identifier;
            using (Command cmd = new Command(oracleConnectionIdentifier.UserName + ".ResetFIDSequence", TbConnection))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Each read is a server round trip to the NextFID procedure in the TBSYS schema and
        /// returns what it writes into the FID parameter; two reads are two calls.
        /// </summary>
        public override Int64 NextFID
        {
            get
            {
                Int64 result;
                var oracleConnectionIdentifier = (OracleIdentifier) this.TbConnection.TBSysConnection.Identifier;
                using (Command cmd = new Command(oracleConnectionIdentifier.UserName + ".NextFID", TbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Declared InputOutput without an initial value; the procedure's output is
                    // read back from prm.Value after execution.
                    DataParameter prm = new DataParameter("FID", DbDataType.Int64, ParameterDirection.InputOutput);
                    cmd.Parameters.Add(prm);
                    cmd.ExecuteNonQuery();
                    result = Convert.ToInt64(prm.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Service name and data store come from the current connection, user name and password
        /// from the TBSYS connection. The data store is therefore the current user's schema, while
        /// the login is the TBSYS account.
        /// </summary>
        public override IDictionary<string, string> FdoConnectionParameters
        {
            get
            {
                HashMap<string, string> result = new HashMap<string, string>(2);
                var oracleConnectionIdentifier = (OracleIdentifier) this.TbConnection.Identifier;
                OracleIdentifier tbSysId = (OracleIdentifier) this.TbConnection.TBSysConnection.Identifier;
                result.Add(ServiceParameterName, oracleConnectionIdentifier.ServiceName);
                result.Add(UsernameParameterName, tbSysId.UserName);
                result.Add(PasswordParameterName, tbSysId.Password);
                result.Add(DataStoreParameterName, oracleConnectionIdentifier.UserName);
                return result;
            }
        }

        public override void SpatialDataForSystemTables()
        {
            var oracleConnectionIdentifier = (OracleIdentifier) this.TbConnection.TBSysConnection.Identifier;
            using (Command cmd = new Command(oracleConnectionIdentifier.UserName + ".Structure.spatialDataForSystemTables", TbConnection))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Any DatabaseException from the procedure is rethrown as RecreatePoliciesFailedException
        /// with the same message and the original as inner exception.
        /// </summary>
        public override void RecreatePolicies()
        {
            try
            {
                var oracleConnectionIdentifier = (OracleIdentifier) this.TbConnection.TBSysConnection.Identifier;
                using (Command cmd = new Command(oracleConnectionIdentifier.UserName + ".Structure.recreatePolicies", TbConnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (DatabaseException idbe)
            {
                throw new RecreatePoliciesFailedException(idbe.Message, idbe);
            }
        }

        public override IDocumentSettings DocumentSettings
        {
            get { return Extensions.ReadDocumentSettings(this.TbConnection); }
        }

        public override bool ServerSideRowFeatureRulesSupported
        {
            get { return true; }
        }

        public override bool ServerSideStatementFeatureRulesSupported
        {
            get { return true; }
        }

        /// <summary>
        /// An anonymous PL/SQL block whose body is only null, so running it unchanged has no
        /// effect.
        /// </summary>
        public override string ServerSideFeatureRuleTemplate
        {
            get
            {
                return "declare\nbegin\n  null;\nend;";
            }
        }

        /// <summary>
        /// Evaluated once and then cached. The first query yields 1 when the user owns no tables,
        /// which makes the result true outright. When the user owns tables, the result is true only
        /// if the TOPOBASE_SECURITY_GUEST role is granted to the current user.
        /// </summary>
        public override bool IsGuestUser
        {
            get
            {
                if(isGuestUser == null){
                    bool userObjectsExists;

                    // The sense is inverted: the variable becomes true when USER_TABLES is empty.
                    using(var tableCountCommand = new Command("select case when exists (select 1 from USER_TABLES) then 0 else 1 end from DUAL", TbConnection))
                        userObjectsExists = Convert.ToInt32(tableCountCommand.ExecuteScalar()) != 0;

                    if (!userObjectsExists) {
                        using(var tableCountCommand = new Command("select case when exists (select 1 from USER_ROLE_PRIVS where GRANTED_ROLE='TOPOBASE_SECURITY_GUEST' AND USERNAME = USER) then 1 else 0 end from DUAL", TbConnection))
                            userObjectsExists = Convert.ToInt32(tableCountCommand.ExecuteScalar()) != 0;
                    }
                    isGuestUser = userObjectsExists;
                }

                return isGuestUser.Value;
            }
        }

        /// <summary>
        /// Getter and setter pass straight through to the jobLockStrategy field with no checks.
        /// </summary>
        public override ILock JobLockingStrategy
        {
            get { return jobLockStrategy; }
            set { jobLockStrategy = value; }
        }
    }
}
