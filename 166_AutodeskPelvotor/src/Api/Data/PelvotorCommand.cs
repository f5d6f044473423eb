/*
 * Runs SQL text on a document's SQLite connection as an ADO.NET DbCommand. Each run prepares a new
 * native statement, steps it to the end, checks the final status and disposes the statement. A
 * query first copies every row into a DataTable, so the reader it returns no longer needs the
 * statement. Parameters and ExecuteScalar are not supported.
 */
using System;
using System.Data;
using System.Data.Common;

namespace Autodesk.Pelvotor.Api.Data
{
  using Autodesk.Pelvotor.Api.Interop;

  /// <summary>
  /// An SQL statement run on a document's database through its PelvotorConnection. A query's rows
  /// are read whole, one step a row, and handed out through a reader over them.
  /// </summary>
  public class PelvotorCommand : DbCommand
  {
    public PelvotorCommand(string commandText, PelvotorConnection connection)
    {
      CommandText = commandText;
      m_connection = connection;
    }

    public override string CommandText { get; set; }

    public override CommandType CommandType
    {
      get { return CommandType.Text; }
      set
      {
        // Only CommandType.Text is accepted. Setting it to Text is allowed and changes nothing.
        if (value != CommandType.Text)
          throw new NotSupportedException();
      }
    }

    protected override DbConnection DbConnection
    {
      get { return m_connection; }
      // The setter casts, so a connection of any other type throws InvalidCastException.
      set { m_connection = (PelvotorConnection)value; }
    }

    protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
    {
      // Every column is typed object. Each cell keeps the .NET type that ColumnValue chose for it,
      // so one column can hold different types in different rows.
      DataTable rows = new DataTable();
      using (LcUSQLiteStatement statement = PrepareStatement())
      {
        int columnCount = statement.ColumnCount();
        for (int i = 0; i < columnCount; ++i)
        {
          string name;
          statement.ColumnName(i, out name);
          rows.Columns.Add(name, typeof(object));
        }
        LcUSQLiteStatus status;
        while ((status = statement.Step()) == LcUSQLiteStatus.eROW)
        {
          object[] values = new object[columnCount];
          for (int i = 0; i < columnCount; ++i)
            values[i] = ColumnValue(statement, i);
          rows.Rows.Add(values);
        }
        // Stepping stops at the first status other than eROW. Any status but eDONE counts as an
        // error and is reported with the connection's error message.
        Validate(status, LcUSQLiteStatus.eDONE);
      }
      // The reader is built after the using block has disposed the statement. This works because
      // the reader reads only the copied table.
      return rows.CreateDataReader();
    }

    public override int ExecuteNonQuery()
    {
      using (LcUSQLiteStatement statement = PrepareStatement())
      {
        LcUSQLiteStatus status;
        while ((status = statement.Step()) == LcUSQLiteStatus.eROW)
        {
        }
        Validate(status, LcUSQLiteStatus.eDONE);
      }
      // The count comes from the connection, not the statement, and is read after the statement
      // has been stepped to the end and disposed.
      return m_connection.InternalConnection.GetChanges();
    }

    public override object ExecuteScalar()
    {
      throw new NotSupportedException();
    }

    public override void Prepare()
    {
    }

    public override void Cancel()
    {
    }

    public override int CommandTimeout { get; set; }

    public override bool DesignTimeVisible { get; set; }

    public override UpdateRowSource UpdatedRowSource { get; set; }

    protected override DbParameterCollection DbParameterCollection
    {
      get { throw new NotSupportedException(); }
    }

    protected override DbTransaction DbTransaction { get; set; }

    protected override DbParameter CreateDbParameter()
    {
      throw new NotSupportedException();
    }

    private LcUSQLiteStatement PrepareStatement()
    {
      LcUSQLiteStatement statement = LcUSQLiteStatement.New();
      try
      {
        // If Prepare fails, the statement is disposed here, because no caller's using block ever
        // receives it.
        Validate(statement.Prepare(m_connection.InternalConnection, CommandText), LcUSQLiteStatus.eOK);
      }
      catch
      {
        statement.Dispose();
        throw;
      }
      return statement;
    }

    private void Validate(LcUSQLiteStatus status, LcUSQLiteStatus expected)
    {
      if (status != expected)
        throw new DataException(m_connection.InternalConnection.GetErrorMsg());
    }

    private static object ColumnValue(LcUSQLiteStatement statement, int index)
    {
      switch (statement.ColumnType(index))
      {
        // SQLite integers come back as long, floats as double, blobs as the blob value and NULL as
        // DBNull.Value. Text and any other type fall through to a string.
        case LcUSQLiteDataType.eINTEGER: return statement.ColumnInt64(index);
        case LcUSQLiteDataType.eFLOAT: return statement.ColumnDouble(index);
        case LcUSQLiteDataType.eBLOB: return statement.ColumnBlob(index);
        case LcUSQLiteDataType.eNULL: return DBNull.Value;
        default:
          string text;
          statement.ColumnString(index, out text);
          return text;
      }
    }

    private PelvotorConnection m_connection;
  }
}
