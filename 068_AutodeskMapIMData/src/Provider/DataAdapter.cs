using System;
using System.Data;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data.Provider
{
  /// <summary>
  /// Represents a set of data commands and a connection to a data source that are used to fill a <see cref="DataSet"/> and update a data source.
  /// </summary>
  public class DataAdapter : IDbDataAdapter, IDisposable
  {
    /// <summary>
    /// Set once in the constructor; the wrapped command getters below pair each provider command
    /// with this connection.
    /// </summary>
    private readonly Connection connection;
    /// <summary>
    /// Not readonly because Dispose swaps it atomically for a DisposedDataAdapter placeholder.
    /// </summary>
    private CommonDataAdapter commonDataAdapter;

    /// <summary>
    /// Initializes a new instance of the <see cref="DataAdapter"/> class. This constructor initializes for using with different providers.
    /// </summary>
    /// <param name="selectCommand">The select CommandText.</param>
    /// <param name="connection">The <see cref="Connection"/> to initialize <see cref="DataAdapter"/>.</param>
    /// <exception cref="System.ArgumentNullException">If the connection parameter is null.</exception>
    public DataAdapter ( string selectCommand, Connection connection )
    {
      if (connection == null)
      {
        throw new ArgumentNullException ( "connection" );
      }
      
      this.connection = connection;
      // The provider factory belongs to the connection's identifier, so the concrete adapter type
      // follows whichever provider the connection was built with.
      this.commonDataAdapter = this.connection.Identifier.Factory.CreateDataAdapter ( selectCommand, connection.CommonConnection );
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DataAdapter"/> class. This constructor initializes for using with different providers.
    /// </summary>
    /// <param name="selectCommand">The select <see cref="Command"/> to set SelectCommand property.</param>
    public DataAdapter ( Command selectCommand )
    {
      if (selectCommand == null)
      {
        throw new ArgumentNullException("selectCommand");
      }

      // The adapter takes its connection from the command; a command with no connection fails when
      // its identifier is reached on the next line.
      this.connection = selectCommand.Connection;
      CommonCommand commonCommand = selectCommand.CommonCommand;
      this.commonDataAdapter = selectCommand.Connection.Identifier.Factory.CreateDataAdapter(commonCommand);
    }

    /// <summary>
    /// Gets the wrapped provider-specific data adapter.
    /// </summary>
    internal CommonDataAdapter CommonDataAdapter
    {
      get { return this.commonDataAdapter; }
    }

    /// <summary>
    /// Gets the associated <see cref="Connection"/>.
    /// </summary>
    public Connection Connection
    {
      get
      {
        return this.connection;
      }
    }

    /// <summary>
    /// Sets or gets the command used to update adapter's parameters.
    /// </summary>    
    public Command UpdateCommand
    {
      get
      {
        CommonCommand commonCommand = this.commonDataAdapter.UpdateCommand;
        // Each read wraps the provider command in a new Command object, so two reads never return
        // the same instance.
        Command result = new Command ( commonCommand, this.Connection );
        return result;
      }
      set 
      { 
        // A null value fails here because CommonCommand is read from it; there is no way to clear
        // the command through this setter.
        this.commonDataAdapter.UpdateCommand = value.CommonCommand; 
      }
    }

    /// <summary>
    /// Sets or gets the command used to update adapter's parameters.
    /// </summary>
    IDbCommand IDbDataAdapter.UpdateCommand
    {
      get
      {
        Command result = this.UpdateCommand;
        return result;
      }
      set
      {
        // Only the product's own Command type is accepted, since the provider adapter needs its
        // CommonCommand; any other IDbCommand, or null, gives an ArgumentException.
        Command command = value as Command;
        if (command == null)
        {
          throw new ArgumentException(Resources.ExceptionTextInvalidCommandType, "value");
        }

        UpdateCommand = command;
      }
    }

    /// <summary>
    /// Sets or gets the command used to select adapter's data.
    /// </summary>    
    public Command SelectCommand
    {
      get
      {
        CommonCommand commonCommand = this.commonDataAdapter.SelectCommand;
        // Like UpdateCommand, each read builds a fresh wrapper around the provider command.
        Command result = new Command ( commonCommand, connection );
        return result;
      }
      set 
      {
        // A null value throws when CommonCommand is read.
        this.commonDataAdapter.SelectCommand = value.CommonCommand;
      }
    }

    /// <summary>
    /// Sets or gets the command used to select adapter's data.
    /// </summary>
    IDbCommand IDbDataAdapter.SelectCommand
    {
      get
      {
        Command result = this.SelectCommand;
        return result;
      }
      set
      {
        Command command = value as Command;
        if (command == null)
        {
          throw new ArgumentException(Resources.ExceptionTextInvalidCommandType, "value");
        }

        this.SelectCommand = command;
      }
    }

    /// <summary>
    /// Sets or gets the command used to delete adapter's data.
    /// </summary>    
    public Command DeleteCommand
    {
      get
      {
        CommonCommand commonCommand = this.commonDataAdapter.DeleteCommand;
        Command result = new Command(commonCommand, connection);
        return result;
      }
      set
      {
        // A null value throws when CommonCommand is read.
        this.commonDataAdapter.DeleteCommand = value.CommonCommand;
      }
    }

    /// <summary>
    /// Sets or gets the command used to delete adapter's data.
    /// </summary>
    IDbCommand IDbDataAdapter.DeleteCommand
    {
      get
      {
        Command result = this.DeleteCommand;
        return result;
      }
      set
      {
        Command command = value as Command;
        if (command == null)
        {
          throw new ArgumentException(Resources.ExceptionTextInvalidCommandType, "value");
        }

        this.DeleteCommand = command;
      }
    }

    /// <summary>
    /// Sets or gets the command used to insert adapter's data.
    /// </summary>    
    public Command InsertCommand
    {
      get
      {
        CommonCommand commonCommand = this.commonDataAdapter.InsertCommand;
        Command result = new Command(commonCommand, connection);
        return result;
      }
      set
      {
        // A null value throws when CommonCommand is read.
        this.commonDataAdapter.InsertCommand = value.CommonCommand;
      }
    }

    /// <summary>
    /// Sets or gets the command used to insert adapter's data.
    /// </summary>
    IDbCommand IDbDataAdapter.InsertCommand
    {
      get
      {
        Command result = this.InsertCommand;
        return result;
      }
      set
      {
        Command command = value as Command;
        if (command == null)
        {
          throw new ArgumentException(Resources.ExceptionTextInvalidCommandType, "value");
        }

        this.InsertCommand = command;
      }
    }

    /// <summary>
    /// Adds or refreshes rows in a <see cref="DataSet"/> using the same <see cref="DataSet"/> name and <see cref="DataTable"/> name.
    /// </summary>
    /// <param name="dataSet">A <see cref="DataSet"/> to fill with records. </param>
    /// <returns>The number of rows added or refreshed.</returns>
    public int Fill(DataSet dataSet)
    {
      // All filling, schema and update work goes to the provider adapter; the methods below only
      // forward to it.
      return this.commonDataAdapter.Fill(dataSet);
    }

    /// <summary>
    /// Adds or refreshes rows in a <see cref="DataSet"/> using the same <see cref="DataSet"/> name and <see cref="DataTable"/> name.
    /// </summary>
    /// <param name="dataSet">A <see cref="DataSet"/> to fill with records. </param>
    /// <returns>The number of rows added or refreshed.</returns>
    int IDataAdapter.Fill(DataSet dataSet)
    {
      return Fill(dataSet);
    }

    /// <summary>
    /// Adds or refreshes rows in a <see cref="DataSet"/> to match those in the data source using <see cref="DataTable"/> name.
    /// </summary>
    /// <param name="dataTable">The <see cref="DataTable"/> to fill with records.</param>
    /// <returns>The number of rows added or refreshed.</returns>
    public int Fill(DataTable dataTable)
    {
      return this.commonDataAdapter.Fill(dataTable);
    }

    /// <summary>
    /// Gets the parameters set by the user when executing an SQL SELECT statement.
    /// </summary>
    /// <returns>An array containing all the Parameter objects used during a fill operation in the SelectCommand property of the adapter.</returns>
    public IDataParameter[] GetFillParameters()
    {
      var parameters = this.commonDataAdapter.GetFillParameters();
      return parameters;
    }

    /// <summary>
    /// Gets the parameters set by the user when executing an SQL SELECT statement.
    /// </summary>
    /// <returns>An array containing all the Parameter objects used during a fill operation in the SelectCommand property of the adapter.</returns>
    IDataParameter[] IDataAdapter.GetFillParameters()
    {
      return GetFillParameters();
    }

    /// <summary>
    /// Adds a <see cref="DataTable"/> named "Table" to the specified <see cref="DataSet"/> and configures the schema to match that in the data source based on the specified <see cref="SchemaType"/>.
    /// </summary>
    /// <param name="dataSet">The <see cref="DataSet"/> to insert the schema into. </param>
    /// <param name="schemaType">One of the <see cref="SchemaType"/> values that specify how to insert the schema.</param>
    /// <returns>A reference to a collection of <see cref="DataTable"/> objects that were added to the <see cref="DataSet"/></returns>
    public DataTable[] FillSchema(DataSet dataSet, SchemaType schemaType)
    {
      return this.commonDataAdapter.FillSchema(dataSet, schemaType);
    }

    /// <summary>
    /// Adds a <see cref="DataTable"/> named "Table" to the specified <see cref="DataSet"/> and configures the schema to match that in the data source based on the specified <see cref="SchemaType"/>.
    /// </summary>
    /// <param name="dataSet">The <see cref="DataSet"/> to insert the schema into. </param>
    /// <param name="schemaType">One of the <see cref="SchemaType"/> values that specify how to insert the schema.</param>
    /// <returns>A reference to a collection of <see cref="DataTable"/> objects that were added to the <see cref="DataSet"/></returns>
    DataTable[] IDataAdapter.FillSchema(DataSet dataSet, SchemaType schemaType)
    {
      return FillSchema(dataSet, schemaType);
    }

    /// <summary>
    /// Calls the respective INSERT, UPDATE, or DELETE statements for each inserted, updated, or deleted row in the specified DataSet from a DataTable named "Table".
    /// </summary>
    /// <param name="dataSet">The <see cref="DataSet"/> to use to update the data source.</param>
    /// <returns>The number of rows successfully updated from the <see cref="DataSet"/>.</returns>
    public int Update(DataSet dataSet)
    {
      return this.commonDataAdapter.Update(dataSet);
    }

    /// <summary>
    /// Calls the respective INSERT, UPDATE, or DELETE statements for each inserted, updated, or deleted row in the specified DataSet from a DataTable named "Table".
    /// </summary>
    /// <param name="dataSet">The <see cref="DataSet"/> to use to update the data source.</param>
    /// <returns>The number of rows successfully updated from the <see cref="DataSet"/>.</returns>
    int IDataAdapter.Update(DataSet dataSet)
    {
      return Update(dataSet);
    }

    /// <summary>
    /// Gets a collection that provides the master mapping between a source table and a <see cref="DataTable"/>.
    /// </summary>
    public ITableMappingCollection TableMappings
    {
      get { return this.commonDataAdapter.TableMappings; }
    }

    /// <summary>
    /// Gets a collection that provides the master mapping between a source table and a <see cref="DataTable"/>.
    /// </summary>
    ITableMappingCollection IDataAdapter.TableMappings
    {
      get { return this.TableMappings; }
    }

    /// <summary>
    /// Gets or sets a value that specifies how to proceed when schema information is missing from the <see cref="DataSet"/> schema.
    /// </summary>
    public MissingSchemaAction MissingSchemaAction
    {
      get
      {
        return this.commonDataAdapter.MissingSchemaAction;
      }
      set
      {
        commonDataAdapter.MissingSchemaAction = value;
      }
    }

    /// <summary>
    /// Gets or sets a value that specifies how to proceed when schema information is missing from the <see cref="DataSet"/> schema.
    /// </summary>
    MissingSchemaAction IDataAdapter.MissingSchemaAction
    {
      get
      {
        return this.MissingSchemaAction;
      }
      set
      {
        MissingSchemaAction = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether source columns are used for the table mappings when no mapping is specified.
    /// </summary>
    public MissingMappingAction MissingMappingAction
    {
      get
      {
        return this.commonDataAdapter.MissingMappingAction;
      }
      set
      {
        this.commonDataAdapter.MissingMappingAction = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether source columns are used for the table mappings when no mapping is specified.
    /// </summary>
    MissingMappingAction IDataAdapter.MissingMappingAction
    {
      get
      {
        return this.MissingMappingAction;
      }
      set
      {
        this.MissingMappingAction = value;
      }
    }

    /// <summary>
    /// Dispose the actual object.
    /// </summary>
    public void Dispose()
    {
      // Calls the virtual overload with true so subclasses can release their own resources before
      // the finalizer is suppressed.
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Dispose the actual object.
    /// </summary>
    /// <param name="disposing">Disposing value.</param>
    protected virtual void Dispose(bool disposing)
    {
      // Reads the field once so the check and the exchange below work on the same instance, even
      // if another thread disposes at the same time.
      var localCommonDataAdapter = this.commonDataAdapter;
      // A second call sees the DisposedDataAdapter placeholder and returns at once, so repeated
      // Dispose is harmless.
      if (localCommonDataAdapter.IsDisposed)
      {
        return;
      }

      if (disposing )
      {
        // Only the thread that swaps the field from the original adapter to the placeholder
        // disposes it, so the provider adapter is disposed once even under concurrent calls.
        if (System.Threading.Interlocked.CompareExchange(ref this.commonDataAdapter, new DisposedDataAdapter(localCommonDataAdapter), localCommonDataAdapter) == localCommonDataAdapter)
        {
          localCommonDataAdapter.Dispose();
        }
      }
    }
  }
}
