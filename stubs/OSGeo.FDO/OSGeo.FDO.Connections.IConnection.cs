// Stands in for the feature data access library (OSGeo.FDO): connections, transactions, their
// capabilities and the connection manager that creates a connection for a provider name.
using System;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Connections.Capabilities;

namespace OSGeo.FDO.Connections
{
    /// <summary>
    /// Declares the connection, transaction and capability contracts; GetConnectionManager returns
    /// one shared manager, whose CreateConnection builds a new SQLite connection for the SQLite
    /// provider name or that name plus a dotted suffix, and throws the library's exception for any
    /// other name, null included.
    /// </summary>
    public enum ConnectionState
    {
        ConnectionState_Busy,
        ConnectionState_Closed,
        ConnectionState_Open,
        ConnectionState_Pending
    }

    public partial interface IConnection : IDisposable
    {
        string ConnectionString { get; set; }
        ConnectionState ConnectionState { get; }
        IConnectionCapabilities ConnectionCapabilities { get; }
        ICommandCapabilities CommandCapabilities { get; }
        ConnectionState Open();
        void Close();
        ICommand CreateCommand(CommandType commandType);
        ITransaction BeginTransaction();
    }

    public partial interface ITransaction : IDisposable
    {
        IConnection Connection { get; }
        void Commit();
        void Rollback();
    }
}

namespace OSGeo.FDO.Connections.Capabilities
{
    public enum ThreadCapability
    {
        ThreadCapability_SingleThreaded,
        ThreadCapability_PerConnectionThreaded,
        ThreadCapability_PerCommandThreaded,
        ThreadCapability_MultiThreaded
    }

    public partial interface IConnectionCapabilities : IDisposable
    {
        ThreadCapability ThreadCapability { get; }
        bool SupportsTransactions();
        bool SupportsSavePoint();
    }

    public partial interface ICommandCapabilities : IDisposable
    {
        bool SupportsParameters();
    }
}

namespace OSGeo.FDO.ClientServices
{
    using OSGeo.FDO.Connections;

    public partial interface IConnectionManager
    {
        IConnection CreateConnection(string providerName);
    }

    public static partial class FeatureAccessManager
    {
        private static readonly ConnectionManager manager = new ConnectionManager();

        public static IConnectionManager GetConnectionManager()
        {
            return manager;
        }

        /// <summary>
        /// Creates connections for the providers this stand-in serves: "OSGeo.SQLite" (any
        /// version suffix) over the SQLite package; every other provider is not installed.
        /// </summary>
        private partial class ConnectionManager : IConnectionManager
        {
            public IConnection CreateConnection(string providerName)
            {
                if (providerName != null &&
                    (providerName == Providers.SQLite.SqliteFdoConnection.ProviderName ||
                     providerName.StartsWith(Providers.SQLite.SqliteFdoConnection.ProviderName + ".", StringComparison.Ordinal)))
                {
                    return new Providers.SQLite.SqliteFdoConnection();
                }
                throw new Common.Exception("The FDO provider '" + providerName + "' is not installed.");
            }
        }
    }
}
