using System;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Modules.Survey.API.Util.Layers
{
    /// <summary>
    /// Class wrapping connection.
    /// </summary>
    public abstract class ExposeConnectionBase : StateObject, Data.IExposeConnection
    {
        /// <summary>
        /// The connection.
        /// </summary>
        private Data.TBConnection connection;

        /// <summary>
        /// Constructor of this class
        /// </summary>
        /// <param name="connection">The connection.</param>
        protected ExposeConnectionBase([NotNull] Data.TBConnection connection)
        {
            // Checked at run time as well, since the NotNull annotation does not enforce anything.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            this.connection = connection;
        }

        /// <summary>
        /// Gets Connection.
        /// </summary>
        /// <value>
        /// A connection.
        /// </value>
        [NotNull]
        public Data.TBConnection Connection
        {
            get
            {
                return this.connection;
            }
        }

        /// <summary>
        /// Gets Connection.
        /// </summary>
        /// <value>
        /// A connection.
        /// </value>
        [NotNull]
        Connection Data.IExposeConnection.Connection
        {
            get
            {
                // The explicit interface member returns the same connection as the public
                // property.
                return this.connection;
            }
        }
    }
}
