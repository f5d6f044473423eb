/*
 * Walks the rows of an SQLite change query and turns each one into a DatabaseChange. MoveNext
 * steps the query forward, and Current reads the table name, change type and row id of the row
 * that the last step landed on. Dispose releases the query, which this enumerator owns from
 * construction on.
 */
namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Api.Data;
  using Autodesk.Pelvotor.Api.Interop;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  internal class DatabaseChangeCollectionEnumerator : IEnumerator<DatabaseChange>
  {
    private LcUSQLiteChangeQuery m_changeQuery;

    /// <summary>
    /// Nulling the field after disposal makes a second Dispose do nothing, instead of disposing the
    /// query twice.
    /// </summary>
    private void DisposeChangeQuery()
    {
      LcUSQLiteChangeQuery instance = m_changeQuery;
      if (instance != null)
      {
        instance.Dispose();
      }

      m_changeQuery = null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool MoveNext()
    {
      // Only a step that lands on a row (eROW) counts as progress; any other status, such as
      // reaching the end of the results, ends the enumeration.
      bool hasRow = LcUSQLiteStatus.eROW == m_changeQuery.Step();
      // Keeps this enumerator reachable until the native step has returned.
      GC.KeepAlive(this);
      return hasRow;
    }

    public virtual void Reset()
    {
      m_changeQuery.Reset();
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Same as the typed Current below; the DatabaseChange is boxed as object for non-generic
    /// callers.
    /// </summary>
    object IEnumerator.Current
    {
      get
      {
        string tableName = null;
        m_changeQuery.GetTableName(out tableName);
        LcUSQLiteChangeQuery changeQuery = m_changeQuery;
        LcUSQLiteChangeQuery changeQuery2 = m_changeQuery;
        DatabaseChange result = new DatabaseChange(tableName, changeQuery2.GetChangeType(), changeQuery.GetRowId());

        GC.KeepAlive(this);
        return result;
      }
    }

    /// <summary>
    /// Reads the row that the last successful MoveNext landed on and builds a new DatabaseChange on
    /// each read.
    /// </summary>
    public virtual DatabaseChange Current
    {
      get
      {
        string tableName = null;
        m_changeQuery.GetTableName(out tableName);
        LcUSQLiteChangeQuery changeQuery = m_changeQuery;
        LcUSQLiteChangeQuery changeQuery2 = m_changeQuery;
        DatabaseChange result = new DatabaseChange(tableName, changeQuery2.GetChangeType(), changeQuery.GetRowId());

        GC.KeepAlive(this);
        return result;
      }
    }

    internal DatabaseChangeCollectionEnumerator(LcUSQLiteChangeQuery p)
    {
      m_changeQuery = p;
    }

    /// <summary>
    /// Only the explicit path, where disposing is true, releases the query.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        this.DisposeChangeQuery();
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }
}
