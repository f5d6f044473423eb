namespace Autodesk.Pelvotor.Api.Data
{
  /// <summary>
  /// The kinds of change the document database's change query reports for a row. The host's change
  /// type is cast straight into this enum (LcUSQLiteChangeQuery.GetChangeType), so it keeps the
  /// host's values.
  /// </summary>
  public enum DatabaseChangeTypes
  {
  }

  /// <summary>
  /// One changed row of the document database: its table, the kind of change and its row id, as the
  /// change enumerator reads them from the current row of its change query.
  /// </summary>
  public class DatabaseChange
  {
    private readonly string m_tableName;
    private readonly DatabaseChangeTypes m_changeType;
    private readonly long m_rowId;

    internal DatabaseChange(string tableName, DatabaseChangeTypes changeType, long rowId)
    {
      m_tableName = tableName;
      m_changeType = changeType;
      m_rowId = rowId;
    }

    public string TableName
    {
      get { return m_tableName; }
    }

    public DatabaseChangeTypes ChangeType
    {
      get { return m_changeType; }
    }

    public long RowId
    {
      get { return m_rowId; }
    }
  }
}
