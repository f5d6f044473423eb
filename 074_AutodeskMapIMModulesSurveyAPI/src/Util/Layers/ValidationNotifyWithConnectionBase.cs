using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Tools.DataValidation;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Survey.API.Util.Layers
{
    /// <summary>
    /// Class based on Autodesk.Map.IM.Tools.DataValidation.ValidationBaseNotify that expose a connection.
    /// </summary>
    public abstract class ValidationNotifyWithConnectionBase : ValidationBaseNotify, Data.IExposeConnection
    {
        /// <summary>
        /// The connection.
        /// </summary>
        private Data.TBConnection connection;

        /// <summary>
        /// Initializes a new instance of the ValidationNotifyWithConnectionBase class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        protected ValidationNotifyWithConnectionBase([NotNull] Data.TBConnection connection)
        {
            // Checked at run time as well, since the NotNull annotation does not enforce anything.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            this.connection = connection;
        }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <value>
        /// The connection.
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
        /// Gets the connection.
        /// </summary>
        /// <value>
        /// The connection.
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
