/*
 * Implements the SQL Server flavour of DbSpecific and converts between SqlClient connection
 * strings and the provider's SqlServer connection identifier in both directions. The session id is
 * read from @@SPID, and KillSession accepts that id back. Object and view text come from
 * OBJECT_DEFINITION, and geometry values are rendered as AGF text with XYZ dimensionality.
 */
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;

namespace Autodesk.Map.IM.SqlSheet.DbDependent.SqlServer
{
    internal class DbSpecificSqlServer : DbSpecific
    {
        public DbSpecificSqlServer(SqlEngine sqlEngine)
            : base(sqlEngine)
        {
            // Within this constructor only synonyms and views are added as supported features.
            Supported.Add(SupportedType.Synonyms);
            Supported.Add(SupportedType.Views);
        }

        public override string GetConnectionDisplayName()
        {
            // The catalog name serves as both the connection and the title display name.
            ConnectionIdentifier.SqlServer identifier = (ConnectionIdentifier.SqlServer)Connection.Identifier;
            return identifier.InitialCatalog;
        }

        public override string GetTitleDisplayName()
        {
            ConnectionIdentifier.SqlServer identifier = (ConnectionIdentifier.SqlServer)Connection.Identifier;
            return identifier.InitialCatalog;
        }

        public override string GetSessionId()
        {
            // Reads the single-row @@SPID result, which is the server process id of the current
            // connection.
            using (Command cmd = new Command(("select @@SPID"), Connection))
            {
                using (DataReader reader = cmd.ExecuteReader())
                {
                    reader.Read();
                    return reader.GetString(0);
                }
            }
        }

        public override void KillSession(string sessionId)
        {
            int spid;
            // A non-numeric id is ignored without a message; parsing to int first means only an
            // integer reaches the command text, so "53" gives kill 53.
            if (!int.TryParse(sessionId, NumberStyles.Integer, CultureInfo.InvariantCulture, out spid))
            {
                return;
            }

            using (Command cmd = new Command(String.Format(CultureInfo.InvariantCulture, "kill {0}", spid), Connection))
            {
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Map.IM.Exception.DbException.DatabaseException e) 
                {
                    // A database error is shown in a message box rather than propagated to the
                    // caller.
                    MessageBox.Show(e.Message);
                };
            }
        }

        public override string CreateConnectText(string databaseIdentifier)
        {
            // Builds a CONNECT command for another database on the current server, reusing the
            // current server and credentials. For example, database Sales with Windows
            // authentication gives CONNECT Data Source=srv;Initial Catalog=Sales;Integrated
            // Security=True.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            ConnectionIdentifier.SqlServer identifier = (ConnectionIdentifier.SqlServer)Connection.Identifier;
            builder.DataSource = identifier.ServerName;
            builder.InitialCatalog = databaseIdentifier;
            // Any mode other than WindowsAuthentication is treated as a SQL login that uses the
            // stored user name and password.
            if (identifier.AuthenticationMode == "WindowsAuthentication")
            {
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = identifier.UserName;
                builder.Password = identifier.Password;
            }
            return "CONNECT " + builder.ConnectionString;
        }

        public override ConnectionIdentifier CreateConnectionIdentifier(string connectText)
        {
            if (String.IsNullOrEmpty(connectText))
            {
                // Both null and empty text raise ArgumentNullException.
                throw new ArgumentNullException("connectText");
            }
            
            // The builder parses the text and throws ArgumentException on an unknown keyword or
            // malformed pair.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectText);
            ConnectionIdentifier.SqlServer identifier = ConnectionIdentifier.Create<ConnectionIdentifier.SqlServer>();
            
            identifier.ServerName = builder.DataSource;
            identifier.InitialCatalog = builder.InitialCatalog;
            if (builder.IntegratedSecurity)
            {
                // This is the same mode string that CreateConnectText tests for, so an identifier
                // built here maps back to integrated security.
                identifier.AuthenticationMode = "WindowsAuthentication";
            }
            else
            {
                identifier.AuthenticationMode = "SQLServerAuthentication";
                identifier.UserName = builder.UserID;
                identifier.Password = builder.Password;
            }
            return identifier;
        }

        public override List<String> GetFunctionNames()
        {
            List<String> list = new List<string>();

            list.Clear();
            list.Add("UPPER");
            list.Add("LOWER");
            list.Add("SUBSTRING");
            list.Add("CHARINDEX");
            list.Add("LTRIM");
            list.Add("RTRIM");
            list.Add("RIGHT");
            list.Add("LEFT");
            list.Add("LEN");
            list.Add("REPLACE");
            list.Add("ROUND");
            list.Add("COUNT");
            list.Add("MAX");
            list.Add("MIN");
            list.Add("SUM");
            list.Add("DISTINCT");
            return list;
        }

        public override bool AutoCommit
        {
            get { return SqlEngine.Options.AutoCommitSqlServer; }
        }

        public override string GetObjectDefinition(string objectName)
        {
            // OBJECT_DEFINITION covers views, procedures, functions and triggers; tables have none.
            return ConnectionTools.StrValue("select OBJECT_DEFINITION(OBJECT_ID(:p1))", string.Empty, objectName.Trim());
        }

        public override string GetViewText(string viewName)
        {
            return GetObjectDefinition(viewName);
        }

        public override void TruncateTable(string tableName)
        {
            ConnectionTools.Execute("TRUNCATE TABLE " + tableName);
        }

        public override string GetGeometryString(RecordReader reader, int columnIndex)
        {
            object geometry = ((Map.IM.Data.Tools.RecordReader)reader).GeometryValue(columnIndex);

            // Both null and DBNull produce the literal text null.
            if ((geometry == null) || (DBNull.Value == geometry))
            {
                return "null";
            }
            if (! (geometry is Map.IM.Graphic.Geometry))
            {
                // A value that is not yet a Geometry is treated as DatabaseValues and built into
                // one before conversion.
                Map.IM.Graphic.DatabaseValues temp = (Map.IM.Graphic.DatabaseValues) geometry;
                geometry = temp.BuildGeometry();
            }

            string result = Map.IM.Graphic.AGFGeometryConverter.ConvertToAgf((Map.IM.Graphic.Geometry)geometry, Map.IM.Graphic.AGFGeometryConverter.Dimensionality.XYZ);
            return result;
        }

        public override void InitMenus(SqlSheetControl sqlSheetControl)
        {
            base.InitMenus(sqlSheetControl);
            // Applied after the base setup so this disabled state is the one that holds.
            sqlSheetControl.MenuItemExecuteExecuteSqlPlus.Enabled = false;
        }
    }
}
