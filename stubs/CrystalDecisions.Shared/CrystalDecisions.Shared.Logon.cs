// Stand-in for the report engine's logon types (CrystalDecisions.Shared): connection settings that
// a report's tables and data sources are pointed at. Nothing connects; the values are kept.
using System;
using System.Collections.Generic;

namespace CrystalDecisions.Shared
{
    public partial class NameValuePairs2 : Dictionary<string, object>
    {
        public void Set(string name, object value) => this[name] = value;
    }

    public partial class DbConnectionAttributes
    {
        public NameValuePairs2 Collection { get; } = new NameValuePairs2();
    }

    public partial class ConnectionInfo : ICloneable
    {
        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        public string UserID { get; set; }

        public string Password { get; set; }

        public bool IntegratedSecurity { get; set; }

        public NameValuePairs2 LogonProperties { get; set; } = new NameValuePairs2();

        public DbConnectionAttributes Attributes { get; } = new DbConnectionAttributes();

        public object Clone() => MemberwiseClone();
    }

    public partial class TableLogOnInfo : ICloneable
    {
        public ConnectionInfo ConnectionInfo { get; set; } = new ConnectionInfo();

        public string TableName { get; set; }

        public object Clone() => MemberwiseClone();
    }

    public partial interface IConnectionInfo
    {
        bool IntegratedSecurity { get; set; }

        void SetConnection(string server, string database, string user, string password);

        void SetConnection(string server, string database, bool useIntegratedSecurity);
    }
}
