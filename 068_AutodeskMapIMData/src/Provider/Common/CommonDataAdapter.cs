using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data.Provider.Common
{
    using Exception = System.Exception;
    /// <summary>
    /// Represents a set of data commands and a database connection that are used to fill the DataSet and update the data source.
    /// </summary>
    /// <remarks>
    /// <see cref="CommonDataAdapter"/> object inherits <see cref="IDbDataAdapter"/> and <see cref="IDataAdapter"/> interfaces,
    /// the actual difference between these objects is the type of column and parameter object they use.
    /// </remarks>
    public abstract class CommonDataAdapter : IDbDataAdapter, IDataAdapter, IDisposable
    {
        /// <summary>
        /// Kept so that every provider error can be translated through the connection's factory,
        /// even after the adapter has been replaced by a DisposedDataAdapter.
        /// </summary>
        private readonly CommonConnection connection;

        /// <summary>
        /// Releases the unmanaged resources and optionally release the managed resources used by the <see cref="CommonDataAdapter"/>.
        /// </summary>
        /// <param name="disposing">
        /// <b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.
        /// </param>
        protected abstract void Dispose(bool disposing);

        /// <summary>
        /// Gets a value indicating whether this instance has been disposed.
        /// </summary>
        /// <value>
        /// <b>true</b> if this instance is disposed; otherwise, <b>false</b>.
        /// </value>
        public abstract bool IsDisposed { get; }

        /// <summary>
        /// Gets the underlying object of this instance.
        /// </summary>
        /// <value>
        /// The underlying object of this instance.
        /// </value>
        protected abstract IDbDataAdapter IDbDataAdapter { get; }

        /// <summary>
        /// Gets or sets a data command that deletes rows in the data source corresponding to the deleted rows in the <see cref="DataSet"/>.
        /// </summary>
        /// <value>
        /// The <see cref="CommonCommand"/> object that deletes rows in the data source corresponding to the deleted rows in the <see cref="DataSet"/>.
        /// </value>
        public abstract CommonCommand DeleteCommand { get; set; }

        /// <summary>
        /// Gets or sets a data command that inserts rows into the data source corresponding to the inserted rows in the <see cref="DataSet"/>.
        /// </summary>
        /// <value>
        /// An <see cref="CommonCommand"/> object that inserts rows into the data source corresponding to the inserted rows in the <see cref="DataSet"/>.
        /// </value>
        public abstract CommonCommand InsertCommand { get; set; }

        /// <summary>
        /// Gets or sets a data command that selects but does not modify the rows in the results.
        /// </summary>
        /// <value>
        /// An <see cref="CommonCommand"/> object that selects but does not modify the rows in the results.
        /// </value>
        public abstract CommonCommand SelectCommand { get; set; }

        /// <summary>
        /// Gets or sets a data command that updates rows in the data source corresponding to the updated rows in the <see cref="DataSet"/>.
        /// </summary>
        /// <value>
        /// An <see cref="CommonCommand"/> object that updates rows in the data source corresponding to the updated rows in the <see cref="DataSet"/>.
        /// </value>
        public abstract CommonCommand UpdateCommand { get; set; }

        /// <summary>
        /// Returns the data parameters that are set by the user when executing a data command.
        /// </summary>
        /// <returns>An array of data parameters that are set by the user.</returns>
        /// <remarks>The order of these parameters contained in the array is not defined.</remarks>
        public abstract CommonDataParameter[] GetFillParameters();

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonDataAdapter" /> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <exception cref="System.ArgumentNullException">connection</exception>
        protected CommonDataAdapter(CommonConnection connection)
        {
            // The connection cannot be null because every catch block below reaches the factory
            // through this.connection.Identifier.Factory.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // The connection is fixed for the adapter's whole lifetime, and nothing in this class
            // ever reassigns it.
            this.connection = connection;
        }

        /// <summary>
        /// Gets the definition of the connection.
        /// </summary>
        /// <value>
        /// The <see cref="CommonConnection" /> object that represents the connection for this instance.
        /// </value>
        public CommonConnection Connection
        {
            get
            {
                return this.connection;
            }
        }

        /// <summary>
        /// Releases all resources allocated for this instance.
        /// </summary>
        public void Dispose()
        {
            // Derived classes put their cleanup in Dispose(bool). This public method only forwards
            // to it with disposing set to true.
            this.Dispose(true);
            // Finalization is suppressed after cleanup, so a derived finalizer does not run the
            // same cleanup a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Adds or refreshes rows in a specified table in the <see cref="DataSet"/>.
        /// </summary>
        /// <param name="dataTable">The <see cref="DataTable"/> to be filled.</param>
        /// <returns>The number of rows added to or refreshed in the table.</returns>
        /// <exception cref="NotSupportedException">The underlying adapter is not a <see cref="DbDataAdapter"/>.</exception>
        protected internal virtual int Fill(DataTable dataTable)
        {
            try
            {
                // Only a DbDataAdapter has Fill(DataTable); a plain IDbDataAdapter offers
                // Fill(DataSet) only.
                if (this.IDbDataAdapter is DbDataAdapter dbDataAdapter)
                {
                    return dbDataAdapter.Fill(dataTable);
                }

                // This is thrown inside the try, so it also goes through the factory's translation
                // below and may reach the caller as a product exception.
                throw new NotSupportedException();
            }
            catch (Exception exception)
            {
                // The factory either returns a replacement exception for the provider error or
                // null when it has no mapping. A replacement is thrown as a new exception.
                Exception handledException = this.connection.Identifier.Factory.GetSpecificException(exception, this);
                if (handledException != null)
                {
                    throw handledException;
                }

                // Rethrowing with a bare throw keeps the original stack trace when the factory
                // gave no replacement.
                throw;
            }
        }

        /// <summary>
        /// Adds or refreshes rows in the <see cref="DataSet"/> to match those in the data source.
        /// </summary>
        /// <param name="dataSet">The <see cref="DataSet" /> to fill with records and, if necessary, schema.</param>
        /// <returns>
        /// The number of rows successfully added to or refreshed in the <see cref="DataSet"/>. The return value does not include rows affected by statements that do not return rows.
        /// </returns>
        /// <exception cref="InvalidOperationException">The source table is invalid.</exception>
        /// <remarks>
        /// Use <see cref="Fill(DataSet)"/> method to add or refresh rows in the <see cref="DataSet"/> to match those in the data source.
        /// </remarks>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Connection", Justification = "The exception message should not be localized.")]
        public virtual int Fill(DataSet dataSet)
        {
            try
            {
                // Every call goes through the abstract IDbDataAdapter property. On a
                // DisposedDataAdapter that getter throws ObjectDisposedException, and the catch
                // below handles it.
                return this.IDbDataAdapter.Fill(dataSet);
            }
            catch (Exception exception)
            {
                // This is the same translation rule used by every member: a non-null result
                // replaces the error, and a null result rethrows the original.
                Exception handledException = this.connection.Identifier.Factory.GetSpecificException(exception, this);
                if (handledException != null)
                {
                    throw handledException;
                }

                throw;
            }
        }

        /// <summary>
        /// Adds a <see cref="DataTable" /> named "Table" to the specified <see cref="DataSet"/> and configures the schema to match that in the data source based upon the specified <see cref="SchemaType"/>.
        /// </summary>
        /// <param name="dataSet">The <see cref="DataSet" /> to be filled with the schema from the data source.</param>
        /// <param name="schemaType">One of the <see cref="SchemaType"/> values that specify how to insert the schema information to the specified <see cref="DataSet"/>.</param>
        /// <returns>A reference to a collection of <see cref="DataTable"/> objects that were added to the <see cref="DataSet"/>.</returns>
        /// <exception cref="InvalidOperationException">The source table is invalid.</exception>
        /// <remarks>
        /// Use <see cref="FillSchema(DataSet,SchemaType)"/> method to configure a <see cref="DataSet"/> object to match a data source schema.
        /// </remarks>
        public virtual DataTable[] FillSchema(DataSet dataSet, SchemaType schemaType)
        {
            try
            {
                // Schema errors from the provider get the same translation as Fill errors.
                return this.IDbDataAdapter.FillSchema(dataSet, schemaType);
            }
            catch (Exception exception)
            {
                Exception handledException = this.connection.Identifier.Factory.GetSpecificException(exception, this);
                if (handledException != null)
                {
                    throw handledException;
                }

                throw;
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether unmatched source tables or columns are passed with their source names in a Fill operation.
        /// </summary>
        /// <value>
        /// One of the <see cref="MissingMappingAction"/> values. The default is <see cref="MissingMappingAction.Passthrough"/>.
        /// </value>
        /// <exception cref="ArgumentException">When set the value is not a valid MissingMappingAction value.</exception>
        /// <remarks>
        /// Use this property to specifies whether unmatched source tables or columns are passed with their source names in a Fill operation.
        /// </remarks>
        public virtual MissingMappingAction MissingMappingAction
        {
            get
            {
                try
                {
                    // Even reading a property can fail once the underlying adapter is unusable, so
                    // getters are wrapped as well.
                    return this.IDbDataAdapter.MissingMappingAction;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.connection.Identifier.Factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }

            set
            {
                try
                {
                    // The value goes to the provider adapter unchanged, and the provider checks
                    // whether the enum value is valid.
                    this.IDbDataAdapter.MissingMappingAction = value;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.connection.Identifier.Factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether missing source tables, columns, and their relationships are added to the <see cref="DataSet" /> schema, or ignored.
        /// </summary>
        /// <value>
        /// One of the <see cref="MissingSchemaAction" /> values. The default is <see cref="MissingSchemaAction.Add" />.
        /// </value>
        /// <exception cref="ArgumentException">When set the value is not a valid <see cref="MissingSchemaAction"/> value.</exception>
        /// <remarks>
        /// Use this property to specify whether missing source tables, columns, and their relationships are added to the <see cref="DataSet"/> schema, or ignored.
        /// </remarks>
        public virtual MissingSchemaAction MissingSchemaAction
        {
            get
            {
                try
                {
                    return this.IDbDataAdapter.MissingSchemaAction;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.connection.Identifier.Factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }

            set
            {
                try
                {
                    // The value goes to the provider adapter unchanged. An invalid
                    // MissingSchemaAction is rejected by the provider and then translated.
                    this.IDbDataAdapter.MissingSchemaAction = value;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.connection.Identifier.Factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="ITableMappingCollection"/> object used to map the names between the records returned from the data source to the <see cref="DataSet" />.
        /// </summary>
        /// <value>
        /// A collection object to be used for mapping source data to a <see cref="DataSet" />.
        /// </value>
        public virtual ITableMappingCollection TableMappings
        {
            get
            {
                try
                {
                    // This returns the provider's own mapping collection. Changes made to it act
                    // directly on the underlying adapter.
                    return this.IDbDataAdapter.TableMappings;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.connection.Identifier.Factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Calls the respective INSERT, UPDATE, or DELETE statements for each inserted, updated, or deleted row in the specified <see cref="DataSet"/> from a <see cref="DataTable" /> named "Table".
        /// </summary>
        /// <param name="dataSet">The <see cref="DataSet"/> to be updated.</param>
        /// <returns>The number of rows successfully updated from the <see cref="DataSet"/>.</returns>
        /// <remarks>
        /// Use this method to call the respective INSERT, UPDATE, or DELETE statements for each inserted, updated, or deleted row in the specified <see cref="DataSet" />.
        /// </remarks>
        public virtual int Update(DataSet dataSet)
        {
            try
            {
                // Update runs the commands held by the provider adapter, so errors raised by any
                // single row's command come out here translated.
                return this.IDbDataAdapter.Update(dataSet);
            }
            catch (Exception exception)
            {
                Exception handledException = this.connection.Identifier.Factory.GetSpecificException(exception, this);
                if (handledException != null)
                {
                    throw handledException;
                }

                throw;
            }
        }

        /// <summary>
        /// Gets or sets a data command that deletes rows in the data source corresponding to the deleted rows in the <see cref="DataSet"/>.
        /// </summary>
        /// <value>
        /// The <see cref="CommonCommand"/> object that deletes rows in the data source corresponding to the deleted rows in the <see cref="DataSet"/>.
        /// </value>
        /// <exception cref="ArgumentException">The value is not a <see cref="CommonCommand"/>.</exception>
        IDbCommand IDbDataAdapter.DeleteCommand
        {
            get
            {
                return this.DeleteCommand;
            }

            set
            {
                // A null value also fails this pattern test, so null can never be assigned to
                // DeleteCommand through the interface.
                if (value is not CommonCommand command)
                {
                    throw new ArgumentException(Resources.ExceptionTextInvalidCommandType, nameof(value));
                }

                // Assignment goes through the abstract typed property, where the derived class
                // decides how the provider command is stored.
                this.DeleteCommand = command;
            }
        }

        /// <summary>
        /// Gets or sets a data command that inserts rows into the data source corresponding to the inserted rows in the <see cref="DataSet"/>.
        /// </summary>
        /// <value>
        /// An <see cref="CommonCommand"/> object that inserts rows into the data source corresponding to the inserted rows in the <see cref="DataSet"/>.
        /// </value>
        /// <exception cref="ArgumentException">The value is not a <see cref="CommonCommand"/>.</exception>
        IDbCommand IDbDataAdapter.InsertCommand
        {
            get
            {
                return this.InsertCommand;
            }

            set
            {
                // Null is rejected here too, because the type pattern never matches null.
                if (value is not CommonCommand command)
                {
                    throw new ArgumentException(Resources.ExceptionTextInvalidCommandType, nameof(value));
                }

                this.InsertCommand = command;
            }
        }

        /// <summary>
        /// Gets or sets a data command that selects but does not modify the rows in the results.
        /// </summary>
        /// <value>
        /// An <see cref="CommonCommand"/> object that selects but does not modify the rows in the results.
        /// </value>
        /// <exception cref="ArgumentException">The value is not a <see cref="CommonCommand"/>.</exception>
        IDbCommand IDbDataAdapter.SelectCommand
        {
            get
            {
                return this.SelectCommand;
            }

            set
            {
                // Only CommonCommand instances are accepted, so the typed SelectCommand never sees
                // a raw provider command.
                if (value is not CommonCommand command)
                {
                    throw new ArgumentException(Resources.ExceptionTextInvalidCommandType, nameof(value));
                }

                this.SelectCommand = command;
            }
        }

        /// <summary>
        /// Gets or sets a data command that updates rows in the data source corresponding to the updated rows in the <see cref="DataSet"/>.
        /// </summary>
        /// <value>
        /// An <see cref="CommonCommand"/> object that updates rows in the data source corresponding to the updated rows in the <see cref="DataSet"/>.
        /// </value>
        /// <exception cref="ArgumentException">The value is not a <see cref="CommonCommand"/>.</exception>
        IDbCommand IDbDataAdapter.UpdateCommand
        {
            get
            {
                return this.UpdateCommand;
            }

            set
            {
                // The same rule applies as for the other commands: the value must be a non-null
                // CommonCommand.
                if (value is not CommonCommand command)
                {
                    throw new ArgumentException(Resources.ExceptionTextInvalidCommandType, nameof(value));
                }

                this.UpdateCommand = command;
            }
        }

        /// <summary>
        /// Adds or refreshes rows in the <see cref="DataSet" />to match those in the data source.
        /// </summary>
        /// <param name="dataSet">The <see cref="DataSet" /> to fill with records and, if necessary, schema.</param>
        /// <returns>
        /// The number of rows successfully added to or refreshed in the <see cref="DataSet" />. The return value does not include rows affected by statements that do not return rows.
        /// </returns>
        /// <exception cref="InvalidOperationException">The source table is invalid.</exception>
        /// <remarks>
        /// Use <see cref="Fill(DataSet)"/> method to add or refresh rows in the <see cref="DataSet"/> to match those in the data source.
        /// </remarks>
        int IDataAdapter.Fill(DataSet dataSet)
        {
            // The explicit interface member calls the virtual Fill, so overrides and exception
            // translation also apply to callers using IDataAdapter.
            return this.Fill(dataSet);
        }

        /// <summary>
        /// Adds a <see cref="DataTable"/> named "Table" to the specified <see cref="DataSet"/> and configures the schema to match that in the data source based upon the specified <see cref="SchemaType"/>.
        /// </summary>
        /// <param name="dataSet">The <see cref="DataSet"/> to be filled with the schema from the data source.</param>
        /// <param name="schemaType">One of the <see cref="SchemaType"/> values that specify how to insert the schema information to the specified <see cref="DataSet"/>.</param>
        /// <returns>A reference to a collection of <see cref="DataTable"/> objects that were added to the <see cref="DataSet"/>.</returns>
        /// <exception cref="InvalidOperationException">The source table is invalid.</exception>
        /// <remarks>
        /// Use <see cref="FillSchema(DataSet,SchemaType)"/> method to configure a <see cref="DataSet"/> object to match a data source schema.
        /// </remarks>
        DataTable[] IDataAdapter.FillSchema(DataSet dataSet, SchemaType schemaType)
        {
            // Forwarding to the virtual method keeps one implementation for both the typed and the
            // interface entry points.
            return this.FillSchema(dataSet, schemaType);
        }

        /// <summary>
        /// Returns the data parameters that are set by the user when executing a data command.
        /// </summary>
        /// <returns>An array of data parameters that are set by the user.</returns>
        /// <remarks>
        /// The order of these parameters contained in the array is not defined.
        /// </remarks>
        IDataParameter[] IDataAdapter.GetFillParameters()
        {
            // The array conversion is implicit: a CommonDataParameter[] is also an
            // IDataParameter[] through array covariance.
            IDataParameter[] parameters = this.GetFillParameters();
            return parameters;
        }

        /// <summary>
        /// Gets or sets a value that specifies whether unmatched source tables or columns are passed with their source names in a Fill operation.
        /// </summary>
        /// <value>
        /// One of the <see cref="MissingMappingAction"/> values. The default is <see cref="MissingMappingAction.Passthrough"/>.
        /// </value>
        /// <exception cref="ArgumentException">When set the value is not a valid <see cref="MissingMappingAction"/> value.</exception>
        /// <remarks>
        /// Use this property to specifies whether unmatched source tables or columns are passed with their source names in a Fill operation.
        /// </remarks>
        MissingMappingAction IDataAdapter.MissingMappingAction
        {
            get
            {
                return this.MissingMappingAction;
            }

            set
            {
                // Setting through the interface reaches the virtual property, so the provider call
                // is still wrapped.
                this.MissingMappingAction = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether missing source tables, columns, and their relationships are added to the <see cref="DataSet" /> schema, or ignored.
        /// </summary>
        /// <value>
        /// One of the <see cref="MissingSchemaAction"/> values. The default is <see cref="MissingSchemaAction.Add"/>.
        /// </value>
        /// <exception cref="ArgumentException">When set the value is not a valid MissingSchemaAction value.</exception>
        /// <remarks>
        /// Use this property to specify whether missing source tables, columns, and their relationships are added to the <see cref="DataSet"/> schema, or ignored.
        /// </remarks>
        MissingSchemaAction IDataAdapter.MissingSchemaAction
        {
            get
            {
                return this.MissingSchemaAction;
            }

            set
            {
                // This forwards to the virtual property so that translation and overrides apply.
                this.MissingSchemaAction = value;
            }
        }

        /// <summary>
        /// Gets a <see cref="ITableMappingCollection"/> object used to map the names between the records returned from the data source to the <see cref="DataSet" />.
        /// </summary>
        /// <value>
        /// A collection object to be used for mapping source data to a <see cref="DataSet" />.
        /// </value>
        ITableMappingCollection IDataAdapter.TableMappings
        {
            get
            {
                // The interface caller gets the same provider collection as the typed property.
                return this.TableMappings;
            }
        }

        /// <summary>
        /// Calls the respective INSERT, UPDATE, or DELETE statements for each inserted, updated, or deleted row in the specified <see cref="DataSet"/> from a <see cref="DataTable" /> named "Table".
        /// </summary>
        /// <param name="dataSet">The <see cref="DataSet"/> to be updated.</param>
        /// <returns>The number of rows successfully updated from the <see cref="DataSet"/>.</returns>
        /// <remarks>
        /// Use this method to call the respective INSERT, UPDATE, or DELETE statements for each inserted, updated, or deleted row in the specified <see cref="DataSet"/>.
        /// </remarks>
        int IDataAdapter.Update(DataSet dataSet)
        {
            // Interface callers get the virtual Update with the same error translation.
            return this.Update(dataSet);
        }
    }

    /// <summary>
    /// This adapter stands in for one that has been disposed. Every member that would reach the
    /// provider throws ObjectDisposedException.
    /// </summary>
    internal class DisposedDataAdapter : CommonDataAdapter
    {
        /// <summary>
        /// The replaced adapter's connection is reused, because the base constructor rejects null
        /// and later translation reaches the factory through it.
        /// </summary>
        internal DisposedDataAdapter(CommonDataAdapter dataAdapterToReplace)
            : base(dataAdapterToReplace.Connection)
        {
        }

        /// <summary>
        /// Nothing to release: this instance owns no provider adapter, so repeated Dispose calls
        /// have no effect.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
        }

        public override bool IsDisposed
        {
            get
            {
                // This is always true, because the instance exists only to represent an adapter
                // that has already been disposed.
                return true;
            }
        }

        protected override IDbDataAdapter IDbDataAdapter
        {
            get
            {
                // Every base passthrough (Fill(DataSet), FillSchema, Update, MissingMappingAction,
                // MissingSchemaAction, TableMappings) fails here. The base catch then offers the
                // exception to the factory before rethrowing it.
                throw new ObjectDisposedException("DataAdapter");
            }
        }

        protected internal override int Fill(DataTable dataTable)
        {
            // This override throws directly, without going through the base class's try/catch, so
            // this exception is never translated by the factory.
            throw new ObjectDisposedException("Command");
        }

        /// <summary>
        /// The command properties are abstract in the base class, so each one has to fail here on
        /// its own.
        /// </summary>
        public override CommonCommand DeleteCommand
        {
            get
            {
                // Reading a command of a disposed adapter is rejected just like writing one.
                throw new ObjectDisposedException("Command");
            }

            set
            {
                // This also blocks setters arriving through IDbDataAdapter, because those forward
                // to this property.
                throw new ObjectDisposedException("Command");
            }
        }

        /// <summary>
        /// The insert command is blocked in the same way as the other command properties.
        /// </summary>
        public override CommonCommand InsertCommand
        {
            get
            {
                throw new ObjectDisposedException("Command");
            }

            set
            {
                throw new ObjectDisposedException("Command");
            }
        }

        /// <summary>
        /// The select command is also unavailable after disposal.
        /// </summary>
        public override CommonCommand SelectCommand
        {
            get
            {
                throw new ObjectDisposedException("Command");
            }

            set
            {
                throw new ObjectDisposedException("Command");
            }
        }

        /// <summary>
        /// The update command is blocked like the rest.
        /// </summary>
        public override CommonCommand UpdateCommand
        {
            get
            {
                throw new ObjectDisposedException("Command");
            }

            set
            {
                throw new ObjectDisposedException("Command");
            }
        }

        /// <summary>
        /// This also makes IDataAdapter.GetFillParameters throw, because it forwards here.
        /// </summary>
        public override CommonDataParameter[] GetFillParameters()
        {
            throw new ObjectDisposedException("Command");
        }
    }
}
