/*
 * Supplies the SQL Server flavour of the connection layer. It hands out feature IDs from the
 * "tb_ufid_s" sequence and can realign that sequence with TB_UFID. It passes FDO connection
 * parameters through without the provider entry. After the base open logic it writes session
 * values to the server. Each sequence and settings member builds its helper object anew on every
 * call, so none of them keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Common;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema.Sequence;
using Autodesk.Map.IM.Data.DAL.SqlServer.Sys;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;

namespace Autodesk.Map.IM.Data.DAL.SqlServer
{
    public class SqlServerTBConnection : CommonTBConnection
    {
        /// <summary>
        /// Key stripped from the FDO parameter map before it is returned.
        /// </summary>
        private const string PropertyNameProvider = "Provider";

        #region constructors
        public SqlServerTBConnection(TBConnection tbConnection) : base(tbConnection)
        {
        }
        #endregion

        #region fid
        /// <summary>
        /// When the sequence is missing it is created at 1 and the method ends without reading
        /// TB_UFID. Otherwise it restarts at the next FID after the table's highest, so a table
        /// whose largest FID is 41 restarts the sequence at 42.
        /// </summary>
        public override void ResetFIDSequence()
        {
            var sqlSequence = ((SqlServerFactory)Factory.GetInstance(TbConnection)).CreateSqlServerSequence(TbConnection);

            if (!sqlSequence.ExistsSequence("tb_ufid_s"))
            {
                sqlSequence.CreateSequence("tb_ufid_s", 1);
                return;
            }

            long startValue;
            // isnull turns the NULL that max gives on an empty TB_UFID into 1, so an empty table
            // also restarts at 1.
            using (var command = new Command("select isnull(max(FID)+1, 1) from TB_UFID", TbConnection))
            {
                startValue = Convert.ToInt64(command.ExecuteScalar());
            }

            sqlSequence.ResetSequence("tb_ufid_s", startValue);
        }

        /// <summary>
        /// Every read obtains a new sequence helper from the factory and issues a sequence call
        /// against "tb_ufid_s", so treat this as a database call and not as a cached value.
        /// </summary>
        public override long NextFID
        {
            get
            {
                var sqlSequence = ((SqlServerFactory)Factory.GetInstance(TbConnection)).CreateSqlServerSequence(TbConnection);

                return sqlSequence.GetSequenceValueAndIncrement("tb_ufid_s");
            }
        }
        #endregion

        /// <summary>
        /// Builds a new map on each read from the identifier's FDO properties, then removes the
        /// "Provider" entry.
        /// </summary>
        public override IDictionary<string, string> FdoConnectionParameters
        {
            get
            {
                IDictionary<string, string> ret = new HashMap<string, string>();
                foreach (var p in TbConnection.Identifier.BuildFdoConnectionProperties())
                {
                    ret.Add(p.Key, p.Value);
                }

                ret.Remove(PropertyNameProvider);

                return ret;
            }
        }

        #region document settings
        /// <summary>
        /// Returns a new settings object bound to this connection on every access.
        /// </summary>
        public override IDocumentSettings DocumentSettings
        {
            get { return new SqlServerDocumentSettings(TbConnection); }
        }
        #endregion

        /// <summary>
        /// The base open logic runs first, and then each available value is pushed into the session
        /// context. TBSYS_NAME is set only when the schema info is the SQL Server kind, OS_NAME
        /// only when a Windows identity is returned, and the login values only when a user is
        /// selected.
        /// </summary>
        public override void InitOpenConnection()
        {
            base.InitOpenConnection();

            SysConnection sysConnection = TbConnection.TBSysConnection;
            SqlServerSchemaInfo schemaInfo = sysConnection.GetSchemaInfo() as SqlServerSchemaInfo;
            if (schemaInfo != null)
            {
                SetSessionContext("TBSYS_NAME", schemaInfo.DatabaseName);
            }

            //Windowsユーザ名の設定
            WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
            if (windowsIdentity != null)
            {
                SetSessionContext("OS_NAME", windowsIdentity.Name);
            }
            
            if (sysConnection.SelectedUser == null) return;
            
            SetSessionContext("LOGIN_NAME", sysConnection.SelectedUser.Name);
            // The numeric user ID is sent as text because the procedure's value parameter is a
            // string.
            SetSessionContext("LOGIN_ID", sysConnection.SelectedUser.ID.ToString());
        }

        /// <summary>
        /// One stored-procedure round trip per key, passing key and value as string inputs.
        /// </summary>
        public override void SetSessionContext(string key, string value)
        {
            using (Command command = new Command("SetSessionContext", TbConnection))
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.Parameters.Add(new DataParameter("key", DbDataType.String, key, System.Data.ParameterDirection.Input));
                command.Parameters.Add(new DataParameter("value", DbDataType.String, value, System.Data.ParameterDirection.Input));
                command.ExecuteNonQuery();
            }
        }
        public override bool ServerSideStatementFeatureRulesSupported
        {
            get
            {
                return true;
            }
        }
    }
}
