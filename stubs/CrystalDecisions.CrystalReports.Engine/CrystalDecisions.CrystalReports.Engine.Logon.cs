// Stand-in for the report engine's database side (CrystalDecisions.CrystalReports.Engine): a report
// document's tables, data source connections, subreports and record selection formula. Nothing is
// queried or rendered; logons and connections given to a document are kept.
using System;
using System.Collections.Generic;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public partial class LogOnException : Exception
    {
        public LogOnException(string message) : base(message)
        {
        }
    }

    public partial class Table
    {
        public string Name { get; set; }

        public TableLogOnInfo LogOnInfo { get; private set; } = new TableLogOnInfo();

        public void ApplyLogOnInfo(TableLogOnInfo logOnInfo) => LogOnInfo = logOnInfo;
    }

    public partial class Tables : List<Table>
    {
    }

    public partial class Database
    {
        public Tables Tables { get; } = new Tables();
    }

    public partial class ReportObject
    {
        public string Name { get; set; }
    }

    public partial class ReportObjects : List<ReportObject>
    {
    }

    public partial class SubreportObject : ReportObject
    {
        public string SubreportName { get; set; }

        public ReportDocument Subreport { get; set; } = new ReportDocument();

        /// <summary>
        /// The name is ignored and the Subreport property comes back; Crystal opens the subreport
        /// of that name.
        /// </summary>
        public ReportDocument OpenSubreport(string subreportName) => Subreport;
    }

    public partial class ReportDefinition
    {
        public ReportObjects ReportObjects { get; } = new ReportObjects();
    }

    public partial class DataSourceConnection : IConnectionInfo
    {
        public string ServerName { get; private set; }

        public string DatabaseName { get; private set; }

        public string UserID { get; private set; }

        public string Password { get; private set; }

        public bool IntegratedSecurity { get; set; }

        public void SetConnection(string server, string database, string user, string password)
        {
            ServerName = server;
            DatabaseName = database;
            UserID = user;
            Password = password;
        }

        public void SetConnection(string server, string database, bool useIntegratedSecurity)
        {
            ServerName = server;
            DatabaseName = database;
            IntegratedSecurity = useIntegratedSecurity;
        }
    }

    public partial class ReportDocument
    {
        public Database Database { get; } = new Database();

        public List<IConnectionInfo> DataSourceConnections { get; } = new List<IConnectionInfo>();

        public string RecordSelectionFormula { get; set; } = "";

        public void SetDatabaseLogon(string user, string password, string server, string database)
        {
            foreach (IConnectionInfo connection in DataSourceConnections)
                connection.SetConnection(server, database, user, password);
        }

        /// <summary>
        /// Empty here, so no data is read; Crystal's Refresh reloads the report's data.
        /// </summary>
        public void Refresh()
        {
        }

        /// <summary>
        /// Empty here; Crystal checks the report's tables against the data source.
        /// </summary>
        public void VerifyDatabase()
        {
        }
    }
}
