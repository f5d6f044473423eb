/*
 * Reports a failed SQL*Loader run for one table, with its failed and total row counts. The message
 * is formatted from a resource string with the same three values. The constructor is internal, so
 * only this assembly creates the exception.
 */
using Autodesk.Map.IM.Data.DAL.Oracle.Properties;

namespace Autodesk.Map.IM.Data.DAL.Oracle
{
  using System;
  [Serializable]
  public class SqlLoaderFailedException
    : DirectLoadingFailedException
  {
    private readonly string tableName;
    private readonly int failedRows;
    private readonly int overAllRows;

    internal SqlLoaderFailedException(string tableName, int failedRows, int overAllRows, Exception inner)
      : base(string.Format(Resources.SqlLoaderFailed, tableName, failedRows, overAllRows), inner)
    {
      this.tableName = tableName;
      this.failedRows = failedRows;
      this.overAllRows = overAllRows;
    }

    public override string TableName
    {
      get { return tableName; }
    }

    public override int FailedRowsCount
    {
      get { return failedRows; }
    }

    public override int OverAllRowsCount
    {
      get { return overAllRows; }
    }
  }
}
