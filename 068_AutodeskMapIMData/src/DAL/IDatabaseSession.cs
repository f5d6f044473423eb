namespace Autodesk.Map.IM.Data.DAL
{
    /// <summary>
    /// Abstracts a session on the database.
    /// </summary>
    public interface IDatabaseSession
    {
        /// <summary>
        /// Gets the session identifier for a current connection, the database session identifier for the current connection. It is used in <see cref="IDatabaseInfo.ReadOpenConnections"/> method.
        /// </summary>
        int SessionId { get; }

        /// <summary>
        /// The SerialNumber attribute together with current Session as its primary key. It is used in IDatabaseInfo.ReadOpenConnections method.
        /// </summary>
        int SerialNumber { get; }

        /// <summary>
        /// Gets the OsUser for a current connection, which refers to the user name logon credential used to start a session.
        /// </summary>
        string OsUser { get; }
    }
}
