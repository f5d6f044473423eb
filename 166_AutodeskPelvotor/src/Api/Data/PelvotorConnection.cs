using System;
using System.Data;
using System.Data.Common;

namespace Autodesk.Pelvotor.Api.Data
{
  using Autodesk.Pelvotor.Api.Interop;

  /// <summary>
  /// An open connection to a document's database (the file-database element's SQLite connection),
  /// for the commands that PelvotorDataAdapter runs. The document owns the database: opening and
  /// closing this connection only marks it in or out of use.
  /// </summary>
  public class PelvotorConnection : DbConnection
  {
    /// <summary>
    /// A connection to the database that the file-database element's connection opens.
    /// </summary>
    public PelvotorConnection(LcUSQLiteConnection connection)
    {
      m_connection = connection;
    }

    internal LcUSQLiteConnection InternalConnection
    {
      get { return m_connection; }
    }

    public override ConnectionState State
    {
      get { return m_state; }
    }

    public override void Open()
    {
      m_state = ConnectionState.Open;
    }

    public override void Close()
    {
      m_state = ConnectionState.Closed;
    }

    protected override DbCommand CreateDbCommand()
    {
      return new PelvotorCommand(null, this);
    }

    public override string ConnectionString
    {
      get { return string.Empty; }
      set { throw new NotSupportedException(); }
    }

    public override string Database
    {
      get { return string.Empty; }
    }

    public override string DataSource
    {
      get { return string.Empty; }
    }

    public override string ServerVersion
    {
      get { return string.Empty; }
    }

    public override void ChangeDatabase(string databaseName)
    {
      throw new NotSupportedException();
    }

    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
    {
      throw new NotSupportedException();
    }

    private readonly LcUSQLiteConnection m_connection;
    private ConnectionState m_state = ConnectionState.Closed;
  }
}
