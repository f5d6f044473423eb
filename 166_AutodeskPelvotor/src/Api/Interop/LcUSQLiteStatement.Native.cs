using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The members of the document database's statement wrapper that no file holds and that its own
  /// members call.
  /// </summary>
  public partial class LcUSQLiteStatement
  {
    /// <summary>
    /// A new statement, owned by its wrapper, that SQL is prepared into. The document database's
    /// command makes one for each run.
    /// </summary>
    public static unsafe LcUSQLiteStatement New()
    {
      return InternalCreator(new IntPtr(LcUSQL.statementNew()), NativeHandleOwnership.eWRAPPER, null);
    }

    /// <summary>
    /// Compiles the SQL on the connection's database; any status other than eOK is an error, whose
    /// code and message the connection keeps.
    /// </summary>
    public unsafe LcUSQLiteStatus Prepare(LcUSQLiteConnection connection, string statement)
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcUSQLite.Status result = LcUSQL.statementPrepare(GetNativePtr(), connection.GetNativePtr(), statement);
      GC.KeepAlive(connection);
      GC.KeepAlive(this);
      return (LcUSQLiteStatus)result;
    }

    /// <summary>
    /// The name of a column of the result.
    /// </summary>
    public unsafe void ColumnName(int index, out string name)
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      name = LcUSQL.columnName(GetNativePtr(), index);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The text of a column of the current row.
    /// </summary>
    public unsafe void ColumnString(int index, out string value)
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      value = LcUSQL.columnString(GetNativePtr(), index);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// The members of the change query wrapper that no file holds and that the change enumerator calls.
  /// </summary>
  public partial class LcUSQLiteChangeQuery
  {
    /// <summary>
    /// The table of the current change.
    /// </summary>
    public unsafe void GetTableName(out string tableName)
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      tableName = LcUUSQLiteReplicatorInterop.changeQueryGetTableName(GetNativePtr());
      GC.KeepAlive(this);
    }
  }
}
