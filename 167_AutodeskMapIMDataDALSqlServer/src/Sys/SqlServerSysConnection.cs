namespace Autodesk.Map.IM.Data.DAL.SqlServer.Sys
{
    using Autodesk.Map.IM.Data.DAL.Sys;
    using Autodesk.Map.IM.Data.Provider;
    using global::System;
    using SqlServerCommand = Provider.Command;
    using SqlServerDataReader = Provider.DataReader;

    /// <summary>
    /// Sys connects specific for MSSQL
    /// </summary>
    public class SqlServerSysConnection : ISysConnection
    {
        #region NonPublic Fields

        /// <summary>
        /// The connection
        /// </summary>
        private readonly Connection connection;

        #endregion NonPublic Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlServerSysConnection"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <see langword="null" />.</exception>
        public SqlServerSysConnection(Connection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            this.connection = connection;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether this connect is guest connect.
        /// </summary>
        /// <value><c>true</c> if this instance is the guest user; otherwise, <c>false</c>.</value>
        public bool IsGuestUser
        {
            get
            {
                // No connection on this platform is ever reported as the guest user.
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is the topobasesystem user.
        /// </summary>
        /// <value><c>true</c> if this instance is the topobasesystem user; otherwise, <c>false</c>.</value>
        public bool IsTopobaseSystemUser
        {
            get
            {
                // A connection is treated as the system user when a VERSION table with a
                // VERSION_NUMBER column exists. OBJECT_ID resolves the name against the current
                // database and default schema.
                const string Statement = "select 1 from sys.columns c where c.object_id = OBJECT_ID('VERSION') and c.name = 'VERSION_NUMBER'";

                using (var cmd = new SqlServerCommand(Statement, this.connection))
                using (var reader = cmd.ExecuteReader())
                {
                    // Only whether a row exists matters; the value read is ignored. The property
                    // runs a query against the server each time it is read.
                    var hasData = reader.Read();
                    return hasData;
                }
            }
        }
        #endregion

    }
}
