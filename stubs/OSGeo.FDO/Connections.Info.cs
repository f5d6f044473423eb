// Stands in for the feature data access library (OSGeo.FDO): a connection's information and its
// named connection properties, which the studio's editors set one by one in place of writing the
// connection string. The SQLite provider keeps them in its connection string ("Name=value;...").
using System;
using System.Collections.Generic;

namespace OSGeo.FDO.Connections
{
    public partial interface IConnection
    {
        IConnectionInfo ConnectionInfo { get; }
    }

    public partial interface IConnectionInfo : IDisposable
    {
        IConnectionPropertyDictionary ConnectionProperties { get; }
    }

    public partial interface IConnectionPropertyDictionary : IDisposable
    {
        string GetProperty(string name);
        void SetProperty(string name, string value);
    }
}

namespace OSGeo.FDO.Common
{
    public partial class Exception
    {
        public Exception() : base("The feature data access library reported an error.")
        {
        }
    }

    public partial class StringCollection
    {
        public string get_String(int index) => items[index].String;
    }
}

namespace OSGeo.FDO.Providers.SQLite
{
    using OSGeo.FDO.Connections;

    internal partial class SqliteFdoConnection
    {
        public IConnectionInfo ConnectionInfo => new Info(this);

        private sealed class Info : IConnectionInfo, IConnectionPropertyDictionary
        {
            private readonly SqliteFdoConnection owner;

            internal Info(SqliteFdoConnection owner) { this.owner = owner; }

            public IConnectionPropertyDictionary ConnectionProperties => this;

            public string GetProperty(string name) => SqliteFdoConnection.GetProperty(owner.ConnectionString, name);

            /// <summary>Sets or replaces the property in the connection string, keeping the others in order.</summary>
            public void SetProperty(string name, string value)
            {
                List<string> parts = new List<string>();
                bool set = false;
                foreach (string part in (owner.ConnectionString ?? string.Empty).Split(';'))
                {
                    if (part.Trim().Length == 0)
                        continue;
                    int equals = part.IndexOf('=');
                    if (equals > 0 && string.Equals(part.Substring(0, equals).Trim(), name, StringComparison.OrdinalIgnoreCase))
                    {
                        parts.Add(name + "=" + value);
                        set = true;
                    }
                    else
                    {
                        parts.Add(part);
                    }
                }
                if (!set)
                    parts.Add(name + "=" + value);
                owner.ConnectionString = string.Join(";", parts) + ";";
            }

            public void Dispose() { }
        }
    }
}
