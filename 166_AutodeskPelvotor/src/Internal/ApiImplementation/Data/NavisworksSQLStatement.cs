/*
 * Wraps a native LcUSQLiteStatement and its LcUSQLiteConnection, passing prepare, step, column
 * reads and bind calls through to them. Most calls that return a status run it through
 * ValidateStatus, which throws a DatabaseException built from the connection's error code and
 * message when the status is not eOK. The constructor reads the statement's parameter names,
 * giving unnamed ones generated names such as "?0". MapParameter stores a NavisworksParameter
 * against a matching name, and BindParameters then pushes every stored value into the native
 * statement by 1-based index, choosing a bind call from its DbType. Dispose disposes the native
 * statement and drops the connection, and two small classes pair a DbType with a type affinity or
 * with a literal type name.
 */
using Autodesk.Pelvotor.Api;
using System;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using NWException = Autodesk.Pelvotor.Api.Data.DatabaseException;
using System.Data;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Internal.ApiImplementation.Data
{
  /// <summary>
  /// Represents a single statement in the database.
  /// </summary>
  /// <remarks>
  /// NavisworksSQLStatement is analogous to ADO.NET's IDbCommand interface.
  /// </remarks>
  public partial class NavisworksSQLStatement : IDisposable
  {
    /// <summary>
    /// previous supplies the number of unnamed parameters on the prior statement, so generated
    /// names carry on from that count; with null, numbering starts at "?0".
    /// </summary>
    internal NavisworksSQLStatement(LcUSQLiteConnection db, LcUSQLiteStatement smt, NavisworksSQLStatement previous)
    {
      m_connection = db;
      m_statement = smt;
      int parameterCount = smt.BindParameterCount();
      // Each call into the native statement is followed by GC.KeepAlive(this), which keeps this
      // wrapper reachable until that call has returned.
      GC.KeepAlive(this);

      // With no parameters, m_paramNames and m_paramValues stay null, and MapParameter and
      // BindParameters treat that as having nothing to map or bind.
      if (parameterCount > 0)
      {
        //figure out how many unnamed parameters we had before using the count from the previous statement
        int unnamedCount = 0;
        if (previous != null)
          unnamedCount = previous.m_unnamedParameters;

        m_paramNames = new string[parameterCount];
        m_paramValues = new NavisworksParameter[parameterCount];

        for (int i = 0; i < parameterCount; ++i)
        {
          // Native parameter indexes start at 1, so array slot i holds native index i + 1; an
          // empty name marks a positional parameter.
          string name = BindParameterName(i + 1);
          if (string.IsNullOrEmpty(name))
          {
            // Example: the previous statement had 2 unnamed parameters and this one has two, so
            // they are named "?2" and "?3" and m_unnamedParameters ends at 2.
            name = string.Format(CultureInfo.InvariantCulture, "?{0}", unnamedCount++);
            // at this point unnamedCount - previous.m_unnamedParameters = the number of unnamed parameters ONLY on this statement
            m_unnamedParameters++;
          }
          m_paramNames[i] = name;
          // A null slot means no value has been mapped yet; BindParameter throws on it, so every
          // slot needs a MapParameter call before BindParameters.
          m_paramValues[i] = null;
        }
      }
    }

    /// <summary>
    /// Any status other than eOK is turned into a DatabaseException, so a returned value is always
    /// eOK.
    /// </summary>
    internal LcUSQLiteStatus Prepare(string statement, out string remain)
    {
      LcUSQLiteStatus smt = m_statement.Prepare(m_connection, statement, out remain);
      GC.KeepAlive(this);
      return ValidateStatus(LcUSQLiteStatus.eOK, smt);
    }

    internal LcUSQLiteStatus Prepare(string statement)
    {
       LcUSQLiteStatus smt = m_statement.Prepare(m_connection, statement);
      GC.KeepAlive(this);
      return ValidateStatus(LcUSQLiteStatus.eOK, smt);
    }

    internal bool IsValid()
    {
      bool retval = m_statement.IsValid();
      GC.KeepAlive(this);
      return retval;
    }

    internal LcUSQLiteStatus Reset()
    {
       LcUSQLiteStatus smt = m_statement.Reset();
      GC.KeepAlive(this);
      return ValidateStatus(LcUSQLiteStatus.eOK, smt);
    }

    /// <summary>
    /// Unlike Prepare and Reset, the status from Step is returned unchecked, so the caller has to
    /// interpret it.
    /// </summary>
    internal LcUSQLiteStatus Step()
    {
       LcUSQLiteStatus smt = m_statement.Step();
      GC.KeepAlive(this);
      return smt;
    }

    internal LcUSQLiteDataType ColumnType(int index)
    {
       LcUSQLiteDataType smt = m_statement.ColumnType(index);
      GC.KeepAlive(this);
      return smt;
    }

    internal int FindColumnByName(string name)
    {
      int retval = m_statement.FindColumnByName(name);
      GC.KeepAlive(this);
      return retval;
    }

    /// <summary>
    /// The name is delivered through an out parameter, and the method returns whatever the native
    /// call placed there.
    /// </summary>
    internal string ColumnName(int index)
    {
      string retval = null;
      m_statement.ColumnName(index, out retval);
      GC.KeepAlive(this);
      return retval;
    }

    internal string ColumnOriginalName(int index)
    {
      string retval = null;
      m_statement.ColumnOriginalName(index, out retval);
      GC.KeepAlive(this);
      return retval;
    }

    internal string ColumnTableName(int index)
    {
      string retval = null;
      m_statement.ColumnTableName(index, out retval);
      GC.KeepAlive(this);
      return retval;
    }

    internal string ColumnDatabaseName(int index)
    {
      string retval = null;
      m_statement.ColumnDatabaseName(index, out retval);
      GC.KeepAlive(this);
      return retval;
    }

    internal int ColumnCount()
    {
      int retval = m_statement.ColumnCount();
      GC.KeepAlive(this);
      return retval;
    }

    internal System.Double ColumnDouble(int index)
    {
      double retval = m_statement.ColumnDouble(index);
      GC.KeepAlive(this);
      return retval;
    }

    internal System.Int64 ColumnInt64(int index)
    {
      Int64 retval = m_statement.ColumnInt64(index);
      GC.KeepAlive(this);
      return retval;
    }

    internal int ColumnInt32(int index)
    {
      int retval = m_statement.ColumnInt32(index);
      GC.KeepAlive(this);
      return retval;
    }

    internal int ColumnStringLength(int index)
    {
      int retval = m_statement.ColumnStringLength(index);
      GC.KeepAlive(this);
      return retval;
    }

    internal string ColumnString(int index)
    {
      string retval = null;
      m_statement.ColumnString(index, out retval);
      GC.KeepAlive(this);
      return retval;
    }

    internal System.Guid ColumnGuid(int index)
    {
      System.Guid retval = m_statement.ColumnGuid(index);
      GC.KeepAlive(this);
      return retval;
    }

    internal int ColumnBlobSize(int index)
    {
      int retval = m_statement.ColumnBlobSize(index);
      GC.KeepAlive(this);
      return retval;
    }

    internal string ColumnTypeName(int index)
    {
      string retval = null;
      m_statement.ColumnTypeName(index, out retval);
      GC.KeepAlive(this);
      return retval;
    }
    internal LcUSQLiteStatus Release()
    {
       LcUSQLiteStatus statement = m_statement.Release();
      GC.KeepAlive(this);
      return ValidateStatus(LcUSQLiteStatus.eOK, statement);
    }

    internal LcUSQLiteStatus PrepareQuery(string statement)
    {
       LcUSQLiteStatus smt = m_statement.PrepareQuery(m_connection, statement);
      GC.KeepAlive(this);
      return ValidateStatus(LcUSQLiteStatus.eOK, smt);
    }

    /// <summary>
    /// Returns the whole blob of the column in one array; GetBytes below reads a part of it into a
    /// caller's buffer.
    /// </summary>
    internal byte[] ColumnBlob(int index)
    {
       System.Byte[] smt = m_statement.ColumnBlob(index);
      GC.KeepAlive(this);
      return smt;
    }

    internal LcUSQLiteStatus BindBlob(int index, Byte[] data)
    {
       LcUSQLiteStatus smt = m_statement.BindBlob(index, data);
      GC.KeepAlive(this);
      return ValidateStatus(LcUSQLiteStatus.eOK, smt);
    }

    /// <summary>
    /// Copies up to length bytes of column index, starting at dataOffset within the value, into
    /// buffer starting at bufferOffset, and returns the count reported by the native call.
    /// </summary>
    internal Int64 GetBytes(int index,
                          Int64 dataOffset,
                          [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] byte[] buffer,
                          int bufferOffset,
                          int length)
    {
      Int64 smt = m_statement.GetBytes(index, dataOffset, buffer, bufferOffset, length);
      GC.KeepAlive(this);
      return smt;
    }

    /// <summary>
    /// Same pattern as GetBytes, but fills a char buffer.
    /// </summary>
    internal Int64 GetChars(int index,
                          Int64 dataOffset,
                          [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4), In, Out]  char[] buffer,
                          int bufferOffset,
                          int length)
    {
      Int64 smt = m_statement.GetChars(index, dataOffset, buffer, bufferOffset, length);
      GC.KeepAlive(this);
      return smt;
    }

    /// <summary>
    /// Looks up column details by database, table and column name rather than by result index, and
    /// a non-eOK status throws.
    /// </summary>
    internal LcUSQLiteStatus ColumnMetaData(string databaseName, string tableName, string columnName, out string dataType, out string collSeq, out bool isNotNull, out bool isPrimaryKey, out bool ispAutoinc)
    {
       LcUSQLiteStatus smt = m_statement.ColumnMetaData(databaseName, tableName, columnName, out dataType, out collSeq, out isNotNull, out isPrimaryKey, out ispAutoinc);

      GC.KeepAlive(this);
      return ValidateStatus(LcUSQLiteStatus.eOK, smt);
    }

    /// <summary>
    /// Binds a parameter with a specific value.
    /// </summary>
    /// <param name="parameterName">The name of the parameter to bind</param>
    /// <param name="p">The value to bind to the parameter.</param>
    internal bool MapParameter(string parameterName, NavisworksParameter p)
    {
      // With no parameters at all, no name can match.
      if (m_paramNames == null)
        return false;

      //the stored names keep their prefix; skip it when the supplied name comes without one
      int nameOffset = 0;
      // Stored names keep their marker, such as ":id", so when the supplied name starts with
      // something outside ":$@?" the comparison skips the stored name's first character.
      if (parameterName.Length > 0)
      {
        //get the parameter 'icon'
        char parameterPrefix = parameterName[0];

        if (m_parameterFlags.IndexOf(parameterPrefix) == -1)
          nameOffset = 1;
      }

      int parameterCount = m_paramNames.Length;
      for (int i = 0; i < parameterCount; ++i)
      {
        int parameterLength = parameterName.Length;
        // Comparing the longer of the two lengths stops a shorter name from matching a longer one,
        // so "i" does not match ":id". Example: ":id" against "ID" uses offset 1 and length 2, and
        // case-insensitive "id" equals "ID". The first match wins.
        int paramCount = Math.Max(m_paramNames[i].Length - nameOffset, parameterLength);
        if (string.Compare(m_paramNames[i], nameOffset, parameterName, 0, paramCount, StringComparison.OrdinalIgnoreCase) == 0)
        {
          m_paramValues[i] = p;
          return true;
        }
      }

      return false;
    }

    internal void BindParameters()
    {
      // Every native parameter is bound in order, including ones that were never mapped, which
      // makes BindParameter throw.
      int count = m_paramNames == null ? 0 : m_paramNames.Length;
      for (int i = 0; i < count; ++i)
      {
        int index = i + 1;  // Binding individual parameters adds one to the indices
        BindParameter(index, m_paramValues[i]);
      }
    }

    /// <summary>
    /// Resources are released only when bDisposing is true; a call with false does nothing.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool bDisposing)
    {
      if (bDisposing == true)
      {
        CleanUp();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The returned statement is still disposed by CleanUp, so it must not be used after this
    /// wrapper is disposed.
    /// </summary>
    internal LcUSQLiteStatement GetInternalStatement()
    {
      return m_statement;
    }

    /// <summary>
    /// Returns the internal array itself, or null when the statement has no parameters.
    /// </summary>
    internal string[] GetParammeterNames()
    {
      return m_paramNames;
    }

    ///
    /// Privates
    ///
    private void CleanUp()
    {
      // Drops both parameter tables, disposes the native statement and forgets the connection.
      m_paramNames = null;
      m_paramValues = null;

      if (m_statement != null)
      {
        m_statement.Dispose();
      }
      m_connection = null;
    }

    /// <summary>
    /// Finds the index of the parameter with the specified name.
    /// </summary>
    /// <param name="name">The parameter name to find.</param>
    /// <returns>The index of the parameter.</returns>
    private int FindParameterByName(string name)
    {
      int retval = m_statement.FindParameterByName(name);
      GC.KeepAlive(this);
      return retval;
    }

    private int BindParameterCount()
    {
      int smt = m_statement.BindParameterCount();
      GC.KeepAlive(this);
      return smt;
    }

    private LcUSQLiteStatus BindDouble(int index, double value)
    {
      LcUSQLiteStatus smt = m_statement.BindDouble(index, value);
      GC.KeepAlive(this);
      return ValidateStatus(LcUSQLiteStatus.eOK,smt);
    }

    private LcUSQLiteStatus BindInt(int index, int value)
    {
      LcUSQLiteStatus smt = m_statement.BindInt(index, value);
      GC.KeepAlive(this);
      return ValidateStatus(LcUSQLiteStatus.eOK, smt);
    }

    private LcUSQLiteStatus BindInt64(int index, System.Int64 value)
    {
      LcUSQLiteStatus smt = m_statement.BindInt64(index, value);
      GC.KeepAlive(this);
      return ValidateStatus(LcUSQLiteStatus.eOK, smt);
    }

    private LcUSQLiteStatus BindNull(int index)
    {
      LcUSQLiteStatus smt = m_statement.BindNull(index);
      GC.KeepAlive(this);
      return ValidateStatus(LcUSQLiteStatus.eOK, smt);
    }

    private LcUSQLiteStatus BindString(int index, string value)
    {
      LcUSQLiteStatus smt = m_statement.BindString(index, value);
      GC.KeepAlive(this);
      return ValidateStatus(LcUSQLiteStatus.eOK, smt);
    }

    private LcUSQLiteStatus BindString(int index, string value, int length)
    {
      LcUSQLiteStatus smt = m_statement.BindString(index, value, length);
      GC.KeepAlive(this);
      return ValidateStatus(LcUSQLiteStatus.eOK, smt);
    }

    /// <summary>
    /// copy_value is passed to the native call as the third argument, 1 or 0.
    /// </summary>
    private LcUSQLiteStatus BindString(int index, string value, int length, [MarshalAs(UnmanagedType.U1)]bool copy_value)
    {
      LcUSQLiteStatus smt = m_statement.BindString(index, value, copy_value ? 1 : 0);
      GC.KeepAlive(this);
      return ValidateStatus(LcUSQLiteStatus.eOK, smt);
    }

    /// <summary>
    /// The value is converted with the current culture, then stored as text produced by
    /// NavisworksConvert.ToString.
    /// </summary>
    private LcUSQLiteStatus BindDateTime(int index, object obj)
    {
      System.DateTime date = System.Convert.ToDateTime(obj, CultureInfo.CurrentCulture);
      LcUSQLiteStatus smt = m_statement.BindString(index, NavisworksConvert.ToString(date));
      GC.KeepAlive(this);
      return ValidateStatus(LcUSQLiteStatus.eOK, smt);
    }

    /// <summary>
    /// An empty or null name means a positional parameter, which the constructor then names itself.
    /// </summary>
    private string BindParameterName(int index)
    {
      string name = "";
      m_statement.BindParameterName(index, out name);
      GC.KeepAlive(this);
      return name;
    }

    private void BindParameter(int index, NavisworksParameter param)
    {
      // A null slot means MapParameter never supplied a value for this index, so the binding fails
      // with error code 1.
      if (param == null)
        throw new NWException(1, "Insufficient parameters supplied to the command");

      object value = param.Value;
      System.Data.DbType dataType = param.DbType;

      // Both null and DBNull bind SQL NULL through the else branch.
      if (!System.Convert.IsDBNull(value) && value != null)
      {
        // DbType.Object means no declared type, so the type is worked out from the value's runtime
        // type.
        if (dataType == DbType.Object)
        {
          dataType = NavisworksConvert.TypeToDbType(value.GetType());
        }

        switch (dataType)
        {
          case DbType.Binary: BindBlob(index, value as byte[]); break;

          case DbType.Byte:
          case DbType.Int16:
          case DbType.UInt16:
          case DbType.UInt32:
          case DbType.SByte:
          case DbType.Boolean:
          // Small integer types and Boolean are stored as Int32, so true binds as 1. A UInt32
          // above Int32.MaxValue makes Convert.ToInt32 throw OverflowException.
          case DbType.Int32: BindInt(index, System.Convert.ToInt32(value, CultureInfo.CurrentCulture)); break;

          case DbType.Double:
          case DbType.Single:
          case DbType.Currency: BindDouble(index, System.Convert.ToDouble(value, CultureInfo.CurrentCulture)); break;

          case DbType.Date:
          case DbType.DateTime:
          case DbType.Time:
            BindDateTime(index, value);
            break;

          // Decimal is bound as invariant-culture text, so 1.5m becomes "1.5" whatever the current
          // culture's decimal separator.
          case DbType.Decimal: BindString(index, System.Convert.ToDecimal(value, CultureInfo.CurrentCulture).ToString(CultureInfo.InvariantCulture)); break;

          case DbType.Guid: BindGuid(index, value); break;

          case DbType.Int64:
          // A UInt64 above Int64.MaxValue makes Convert.ToInt64 throw OverflowException.
          case DbType.UInt64: BindInt64(index, System.Convert.ToInt64(value, CultureInfo.CurrentCulture)); break;

          // Any other type, such as String, is bound as the text from its ToString.
          default: BindString(index, value.ToString()); break;
        }
        GC.KeepAlive(this);
      }
      else
      {
        m_statement.BindNull(index);
        GC.KeepAlive(this);
      }
    }

    private LcUSQLiteStatus ValidateStatus(LcUSQLiteStatus expected, LcUSQLiteStatus real)
    {
      // On a mismatch, the error code and message come from the connection's last error rather
      // than from the status passed in.
      if (expected != real)
      {
        LcUSQLiteConnection conn = m_connection;
        throw new DatabaseException((int)m_connection.GetError(),
                              conn.GetErrorMsg());
      }
      GC.KeepAlive(this);
      // Reached only when real equals expected, so callers get expected back.
      return real;
    }

    private LcUSQLiteStatement m_statement;
    /// <summary>
    /// Characters treated as parameter markers by MapParameter when it decides whether a supplied
    /// name carries its marker.
    /// </summary>
    private static string m_parameterFlags = ":$@?";
    private LcUSQLiteConnection m_connection;
    /// <summary>
    /// Counts only the unnamed parameters of this statement, not those of earlier statements.
    /// </summary>
    private int m_unnamedParameters = 0;
    /// <summary>
    /// m_paramNames and m_paramValues have the same length, and slot i in each refers to native
    /// parameter index i + 1.
    /// </summary>
    private string[] m_paramNames;
    private NavisworksParameter[] m_paramValues;
  }

  /// <summary>
  /// Represents a Sqlite Data Type.
  /// </summary>
  public class SQLiteType
  {
    /// <summary>
    /// Supplies the default values for a new SQLiteType object.
    /// </summary>
    public SQLiteType()
    {
    }

    /// <summary>
    /// Pairs a DbType with the TypeAffinity that goes with it.
    /// </summary>
    internal System.Data.DbType Type;
    internal TypeAffinity Affinity;
  }

  /// <summary>
  /// Represents a SQLite Data Type Name when used in a CREATE TABLE statement or PRAGMA table_info result.
  /// </summary>
  public class SQLiteTypeNames
  {
    /// <summary>
    /// Constructs a new SQLiteTypeNames object.
    /// </summary>
    /// <param name="newtypeName">The literal type as supplied to SQLite.</param>
    /// <param name="newdataType">The DbType closest matching the supplied type name.</param>
    internal SQLiteTypeNames(string newtypeName, System.Data.DbType newdataType)
    {
      // Stores the literal type name exactly as given, together with the DbType chosen for it.
      this.typeName = newtypeName;
      this.dataType = newdataType;
    }

    internal string typeName;
    internal DbType dataType;
  }
}
