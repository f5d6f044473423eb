using System;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Provider
{
    /// <summary>
    /// CommandBuilder class.
    /// </summary>
    public class CommandBuilder : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandBuilder"/> class. 
        /// </summary>
        /// <param name="dataAdapter">The data adapter.</param>
        [DelegationMethod]
        public CommandBuilder(DataAdapter dataAdapter)
        {
            if (dataAdapter == null)
                throw new ArgumentNullException("dataAdapter");

            this.dataAdapter = dataAdapter;
            // The builder is created by the factory of the adapter's connection provider, from the
            // adapter's provider-level object, so its commands match that provider.
            this.commonCommandBuilder = dataAdapter.Connection.Identifier.Factory.CreateCommandBuilder(dataAdapter.CommonDataAdapter);
        }

        /// <summary>
        /// Gets the data adapter.
        /// </summary>
        public DataAdapter DataAdapter
        {
            get { return dataAdapter; }
        }

        /// <summary>
        /// Gets the delete command.
        /// </summary>
        [DelegationMethod]
        public Command GetDeleteCommand()
        {
            CommonCommand commonCommand = commonCommandBuilder.GetDeleteCommand();
            // Each call wraps the provider command in a new Command bound to the adapter's
            // connection; the caller owns and disposes the result.
            return new Command(commonCommand, dataAdapter.Connection);
        }

        /// <summary>
        /// Gets the insert command.
        /// </summary>
        [DelegationMethod]
        public Command GetInsertCommand()
        {
            CommonCommand commonCommand = commonCommandBuilder.GetInsertCommand();
            return new Command(commonCommand, dataAdapter.Connection);
        }

        /// <summary>
        /// Gets the update command.
        /// </summary>
        [DelegationMethod]
        public Command GetUpdateCommand()
        {
            CommonCommand commonCommand = commonCommandBuilder.GetUpdateCommand();
            return new Command(commonCommand, dataAdapter.Connection);
        }

        #region Implementation of IDisposable

        /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        [DelegationMethod]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing,
        /// or resetting unmanaged resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            CommonCommandBuilder orig = commonCommandBuilder;
            // A builder that is already disposed makes repeated Dispose calls return at once.
            if (orig.IsDisposed) return;

            // Atomic swap to a DisposedCommandBuilder, so only one concurrent caller disposes the
            // original builder.
            if (disposing && ReferenceEquals(System.Threading.Interlocked.CompareExchange(
                    ref commonCommandBuilder, new DisposedCommandBuilder(orig), orig), orig))
                orig.Dispose();
        }

        #endregion

        #region Private serialized fields

        private DataAdapter dataAdapter;
        private CommonCommandBuilder commonCommandBuilder;

        #endregion
    }
}
