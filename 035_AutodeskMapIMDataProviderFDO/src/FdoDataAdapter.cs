using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Common;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
    /// <summary>
    /// Represents a set of data commands and a database connection that are used to fill the DataSet and update the data source.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Must give has a ISC dispose chain with CommonTypeMap.")]
    internal class FdoDataAdapter : CommonDataAdapter
    {
        /// <summary>
        /// Int flag for atomic one-time disposal through Interlocked.CompareExchange.
        /// </summary>
        private int isDisposed;

        private FdoCommand command;
        private readonly DbDataAdapter dataAdapter;
        private CommonCommand updateCommand;
        private CommonCommand insertCommand;
        private CommonCommand deleteCommand;
        /// <summary>
        /// Shared factory used to wrap every FdoCommand before handing it to the ADO.NET adapter.
        /// </summary>
        private CommonDbProviderFactory factory = new CommonDbProviderFactory();

        internal FdoDataAdapter(FdoCommand selectCommand)
            : base(selectCommand.Connection)
        {
            if ( selectCommand == null )
            {
                throw new ArgumentNullException("selectCommand");
            }
            command = selectCommand;
            dataAdapter = factory.CreateDataAdapter();
            dataAdapter.SelectCommand = factory.CreateCommandWrapper(command.FdoAdoCommand);
        }

        internal FdoDataAdapter(String selectCommand , FdoConnection connection)
            : base(connection)
        {
            if ( selectCommand == null )
            {
                throw new ArgumentNullException("selectCommand");
            }

            // The command is created from the given connection, so both share the same connection.
            command = (FdoCommand)connection.CreateCommand();
            command.CommandText = selectCommand;

            dataAdapter = factory.CreateDataAdapter();
            dataAdapter.SelectCommand = factory.CreateCommandWrapper(command.FdoAdoCommand);
        }

        #region Overridden CommonDataAdapter Methods

        /// <summary>
        /// Releases the resources used by the data adapter.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ( Interlocked.CompareExchange(ref isDisposed, 1, 0) != 0 )
            {
                return;
            }
            if ( disposing )
            {
                // Only the select command is released; insert, update and delete commands assigned
                // through the setters are not disposed here.
                command.Dispose();
            }
        }

        /// <summary>
        /// Indicates if the data adapter has been disposed.
        /// </summary>
        public override bool IsDisposed
        {
            get { return isDisposed != 0; }
        }

        protected override IDbDataAdapter IDbDataAdapter
        {
            get { return dataAdapter; }
        }

        /// <summary>
        /// Gets or sets an object to use for deleting rows in the data source source.
        /// </summary>
        public override CommonCommand DeleteCommand
        {
            get { return deleteCommand; }
            set
            {
                deleteCommand = value;
                // Keeps the caller's wrapper for the getter and gives the ADO.NET adapter a fresh
                // wrapper of the same underlying command; a null or non-FdoCommand value throws
                // here.
                dataAdapter.DeleteCommand = factory.CreateCommandWrapper((IDbCommand)((FdoCommand)value).FdoAdoCommand);
            }
        }

        /// <summary>
        /// Gets or sets an object to use for inserting rows in the data source.
        /// </summary>
        public override CommonCommand InsertCommand
        {
            get { return insertCommand; }
            set
            {
                insertCommand = value;
                // Same pairing as DeleteCommand: the stored CommonCommand and the ADO.NET
                // adapter's command must refer to the same underlying command.
                dataAdapter.InsertCommand = factory.CreateCommandWrapper((IDbCommand)((FdoCommand)value).FdoAdoCommand);
            }
        }

        /// <summary>
        /// Gets a object to use for selecting rows in the data source.
        /// </summary>
        public override CommonCommand SelectCommand
        {
            get { return command; }
            set
            {
                command = (FdoCommand)value;
                dataAdapter.SelectCommand = factory.CreateCommandWrapper(command.FdoAdoCommand);
            }
        }

        /// <summary>
        /// Gets the parameters of the select command.
        /// </summary>
        public override CommonDataParameter[] GetFillParameters()
        {
            var parameters = new List<CommonDataParameter>();
            if (command != null)
            {
                foreach (CommonDataParameter parameter in command.Parameters)
                {
                    parameters.Add(parameter);
                }
            }
            return parameters.ToArray();
        }

        /// <summary>
        /// Gets or sets an object to use for updating rows in the data source.
        /// </summary>
        public override CommonCommand UpdateCommand
        {
            get { return updateCommand; }
            set
            {
                updateCommand = value;
                // Same pairing as DeleteCommand; setting this keeps both the stored CommonCommand
                // and the ADO.NET adapter's command in step.
                dataAdapter.UpdateCommand = factory.CreateCommandWrapper((IDbCommand)((FdoCommand)value).FdoAdoCommand);
            }
        }

        /// <summary>
        /// Updates the data source using the given DataSet.
        /// </summary>
        public override int Update(DataSet dataSet)
        {
            // ReSharper disable once ConvertIfStatementToNullCoalescingExpression
            if ( InsertCommand == null )
            {
                // Commands are built lazily on first Update and then kept, so later updates reuse
                // them; an explicitly assigned command is never replaced.
                var builder = new FdoCommandBuilder(this);
                InsertCommand = builder.GetInsertCommand();
            }

            // ReSharper disable once ConvertIfStatementToNullCoalescingExpression
            if ( DeleteCommand == null )
            {
                var builder = new FdoCommandBuilder(this);
                // No update command is generated here, so modified rows rely on UpdateCommand
                // having been assigned beforehand.
                DeleteCommand = builder.GetDeleteCommand();
            }
            // Rows are sent through the ADO.NET adapter, which returns the number of rows
            // successfully updated.
            return IDbDataAdapter.Update(dataSet);
        }

        #endregion

        /// <summary>
        /// Exposed so FdoCommandBuilder can attach the ADO.NET command builder to this adapter.
        /// </summary>
        internal DbDataAdapter AdoNetDataAdapter
        {
            get { return dataAdapter; }
        }
    }
}
