using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Common;
using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
    /// <summary>
    /// Implements Autodesk.Map.IM.Data.CommandBuilder interface.
    /// Is used to automatically generate commands when they are necessary
    /// for example with data adapter.
    /// </summary>
    internal class FdoCommandBuilder : CommonCommandBuilder
    {
        /// <summary>
        /// Dispose flag kept as an int so Interlocked can flip it from 0 to 1 atomically; any
        /// non-zero value means disposed.
        /// </summary>
        private int isDisposed;
        private readonly DbCommandBuilder commandBuilder; // ADO.NET: has Connection.

        internal FdoCommandBuilder(FdoDataAdapter dataAdapter)
            : base(dataAdapter)
        {
            var factory = new CommonDbProviderFactory();
            commandBuilder = factory.CreateCommandBuilder();
            // Binding the adapter lets the ADO.NET builder derive insert, update and delete SQL
            // from the adapter's select command, so that command must be set first.
            commandBuilder.DataAdapter = dataAdapter.AdoNetDataAdapter;
        }

        #region Overridden CommonDataAdapter Methods

        /// <summary>
        /// Releases the resources used by the command builder.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Must give has a ISC dispose chain with CommonTypeMap.")]
        protected override void Dispose(bool disposing)
        {
            // Only the first caller swaps 0 to 1 and proceeds; repeated or concurrent Dispose
            // calls return here without disposing the inner builder twice.
            if ( Interlocked.CompareExchange(ref isDisposed, 1, 0) != 0 )
            {
                return;
            }
            if (disposing)
            {
                commandBuilder.Dispose();
            }
        }

        /// <summary>
        /// Indicates if the command builder has been disposed.
        /// </summary>
        public override bool IsDisposed
        {
            get { return isDisposed != 0; }
        }

        /// <summary>
        /// gets a CommonCommand object
        /// which implements the compile-time object for insert.
        /// </summary>
        public override CommonCommand GetInsertCommand()
        {
            DbCommand command = commandBuilder.GetInsertCommand();

            // The generated command is a wrapper; the cast assumes the factory's wrappers
            // implement IUnderlyingCommandGetter and throws InvalidCastException otherwise.
            var getter = (IUnderlyingCommandGetter)command;
            // The unwrapped provider command is rewrapped as an FdoCommand tied to the adapter's
            // connection, which must be an FdoConnection.
            return new FdoCommand((IDbCommand)getter.UnderlyingCommand, (FdoConnection)DataAdapter.Connection);
        }

        /// <summary>
        /// gets a CommonCommand object
        /// which implements the compile-time object for update.
        /// </summary>
        public override CommonCommand GetUpdateCommand()
        {
            DbCommand command = commandBuilder.GetUpdateCommand();

            var getter = (IUnderlyingCommandGetter)command;
            return new FdoCommand((IDbCommand)getter.UnderlyingCommand, (FdoConnection)DataAdapter.Connection);
        }

        /// <summary>
        /// gets a CommonCommand object
        /// which implements the compile-time object for delete.
        /// </summary>
        public override CommonCommand GetDeleteCommand()
        {
            DbCommand command = commandBuilder.GetDeleteCommand();

            var getter = (IUnderlyingCommandGetter)command;
            return new FdoCommand((IDbCommand)getter.UnderlyingCommand, (FdoConnection)DataAdapter.Connection);
        }

        #endregion
    }
}
