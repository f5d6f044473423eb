/*
 * Event data carrying the connection an event concerns.
 */
using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections
{
    public class ConnectionEventArgs : EventArgs
    {
        public ConnectionEventArgs(Connection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// Assigned only in the constructor.
        /// </summary>
        public Connection Connection { get; private set; }
    }
}
