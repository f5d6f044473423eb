/*
 * Runs bulk maintenance work directly against the database behind a TBConnection, with one nested
 * subclass each for Oracle, SQLite and SQL Server. Create gets a DirectDbOperationsFactory from
 * the connection, registering one if needed, and the factory picks the subclass from the
 * connection's DatabaseType. The base class holds the TBConnection and a lazily built maintenance
 * connection; every raw SQL statement, FID read and query goes through that maintenance
 * connection. Subclasses supply index disabling and rebuilding, job setting, feature-class
 * clearing and vacuuming. Clearing reads all FIDs first and then deletes them in fixed-size
 * batches made by BuildLongArray, reporting progress after each batch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Tools.Delegates;


namespace Autodesk.Map.IM.LogicalTopology.Initialization
{
    /// <summary>
    /// Abstract base for the database-specific operations; Dispose only does real work in the
    /// Oracle subclass, which owns a separate connection.
    /// </summary>
    public abstract class DirectDbOperations : IDisposable
    {
        /// <summary>
        /// SQLite variant: indices cannot be switched off, job handling is a no-op, and clearing
        /// runs inside one transaction.
        /// </summary>
        private class SQLite : DirectDbOperations
        {
            private const string sqlSelectFids = "select FID from {0}";

            /// <summary>
            /// The maintenance connection is the TBConnection itself, so raw SQL runs on the same
            /// connection and transaction as the caller.
            /// </summary>
            internal SQLite(TBConnection connection)
                : base(connection, () => { return connection; })
            {
            }

            #region IDirectDbOperations Members

            /// <summary>
            /// Only job ids 1 and -1 are accepted, and nothing is sent to the database; any other
            /// id throws NotSupportedException.
            /// </summary>
            protected internal override void SetJob(Connection connection, long jobId)
            {
                if (jobId != 1 && jobId != -1)
                    throw new NotSupportedException();
            }

            protected internal override void EnableIndices(System.Collections.Generic.ICollection<IIndex> indices)
            {
                // Sqlite indices cannot be disabled/enabled
            }

            protected internal override void DisableIndices(System.Collections.Generic.ICollection<IIndex> indices)
            {
                // Sqlite indices cannot be disabled/enabled
            }

            protected internal override void SkipDisabledIndexes(Connection connection)
            {
                // Sqlite indices cannot be disabled/enabled
            }

            protected internal override void SetModifiableInAllStates(Connection connection, string fcName)
            {
                // Only used by the old mechanism (with triggers)
            }

            protected internal override void UnsetModifiableInAllStates(Connection connection, string fcName)
            {
                // Only used by the old mechanism (with triggers)
            }

            /// <summary>
            /// Deletes every row of the feature class and its TB_UFID rows in batches of 200 FIDs.
            /// If anything throws before Commit, the transaction is disposed without being
            /// committed.
            /// </summary>
            protected internal override void ClearFeatureClass(long featureClassId, Maintainance.ProgressDelegate progress)
            {
                // The transaction is opened on TBConnection; the delete statements below run on
                // MaintenanceConnection, which for SQLite is the same connection.
                using (Transaction transaction = TBConnection.BeginTransaction())
                {
                    FeatureClass featureClass = TBConnection.FeatureClasses[featureClassId];
                    if (featureClass == null)
                        throw new ArgumentOutOfRangeException("featureClassID");

                    string fcName = featureClass.Name;
                    // All FIDs are loaded into memory before any delete, so the batches walk a
                    // fixed list that is not affected by the deletes.
                    var fids = this.ExecuteInt64ListSql(
                      string.Format(CultureInfo.InvariantCulture, sqlSelectFids, fcName));

                    int progressMark = 0;
                    // progressMark starts at 0 and BuildLongArray advances it, so after each batch
                    // it holds the number of FIDs handled so far.
                    long[] fidArray = BuildLongArray(fids, 200, ref progressMark);

                    var sqlBuilder = Data.DAL.Factory.GetInstance(TBConnection).CreateSqlBuilder(TBConnection);

                    // Schema attributes for the FID column of both tables, passed to
                    // BuildInCondition so each IN condition is built for its own table's FID
                    // column.
                    Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute> featureClassFidAttribute = TBConnection.GetSchemaInfo().GetLazyAttribute(fcName, "FID");
                    Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute> tbUfidFidAttribute = TBConnection.GetSchemaInfo().GetLazyAttribute("TB_UFID", "FID");

                    // BuildLongArray returns null once every FID has been consumed, which ends the
                    // loop; an empty feature class gets no deletes at all.
                    while (fidArray != null)
                    {
                        string condition = sqlBuilder.BuildInCondition("FID", DbDataType.Int64, fidArray, featureClassFidAttribute);
                        ExecuteSqlStatement(string.Format(CultureInfo.InvariantCulture, sqlDeleteFromWhere, fcName, condition));

                        condition = sqlBuilder.BuildInCondition("FID", DbDataType.Int64, fidArray, tbUfidFidAttribute);
                        ExecuteSqlStatement(string.Format(CultureInfo.InvariantCulture, sqlDeleteFromWhere, "TB_UFID", condition));

                        // Example: 450 FIDs give batches of 200, 200 and 50, so progress is called
                        // with 200, 400 and 450.
                        progress(progressMark);

                        fidArray = BuildLongArray(fids, 200, ref progressMark);
                    }

                    // The commit comes only after every batch, so the rows of the feature class
                    // and of TB_UFID are removed together or not at all.
                    transaction.Commit();
                }
            }

            protected internal override void Vacuum()
            {
                // SQLite VACUUM rebuilds the database file to reclaim space freed by the deletes.
                this.ExecuteSqlStatement("VACUUM");
            }

            #endregion
        }

        /// <summary>
        /// Oracle variant: runs on its own connection, calls JOB3 stored procedures for job
        /// handling, marks indices unusable and rebuilds them, and truncates plain tables.
        /// </summary>
        class Oracle : DirectDbOperations
        {
            private const string setJobIDProcName = "JOB3.SETJOB";
            private const string setJobIdParaName = "JOBID";
            private const string setModifiableInAllStatesProcName = "JOB3.SETMODIFIABLEINALLSTATES";
            private const string unsetModifiableInAllStatesProcName = "JOB3.UNSETMODIFIABLEINALLSTATES";
            private const string setUnsetModifiableInAllStatesParaName = "fcName";
            /// <summary>
            /// Index names are put into these statements without quoting, unlike the SQL Server
            /// variant.
            /// </summary>
            private const string sqlDisableIndex = "alter index {0} unusable";
            private const string sqlEnableIndex = "alter index {0} rebuild";
            private const string sqlSelectFids = "select FID from {0}";
            private const string sqlTruncateTable = "truncate table {0} drop storage";


            /// <summary>
            /// The maintenance connection is a new Connection opened from the template's
            /// Identifier, not the TBConnection itself, so its work runs in a separate session.
            /// </summary>
            internal Oracle(TBConnection templateConnection)
                : base(templateConnection,
                       () =>
                       {
                           Connection connection = new Connection(templateConnection.Identifier, false);
                           connection.Open();
                           using (Command command = new Command(setJobIDProcName, connection))
                           {
                               command.CommandType = CommandType.StoredProcedure;
                               // Before the connection is handed out, JOB3.SETJOB is called with
                               // JOBID -1, so maintenance statements run under job -1 in that
                               // session.
                               command.Parameters.Add(new DataParameter(setJobIdParaName, DbDataType.Int64, -1, ParameterDirection.Input));
                               command.ExecuteNonQuery();
                           }
                           return connection;
                       })
            {
            }

            #region overrides

            /// <summary>
            /// Holds the connection last returned by MaintenanceConnection so that Dispose can
            /// close it.
            /// </summary>
            private IDisposable disposable;
            /// <summary>
            /// Each read records the returned connection in disposable; the connection itself comes
            /// from the base wrapper built with GetCached.
            /// </summary>
            protected internal override Connection MaintenanceConnection
            {
                get
                {
                    Connection connection = base.MaintenanceConnection;
                    //  keep when disposing is enabled
                    disposable = connection;
                    return connection;
                }
            }

            /// <summary>
            /// Changes the job of the given connection's session by calling JOB3.SETJOB with the
            /// job id as JOBID.
            /// </summary>
            protected internal override void SetJob(Connection connection, long jobId)
            {
                using (Command sqlCommand = new Command(setJobIDProcName, connection))
                {
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.Parameters.Add(new DataParameter(setJobIdParaName, DbDataType.Int64, jobId, ParameterDirection.Input));
                    sqlCommand.ExecuteNonQuery();
                }
            }


            /// <summary>
            /// Marks each index unusable. Writes on another session then need SkipDisabledIndexes
            /// so the unusable indexes are skipped rather than raising errors.
            /// </summary>
            protected internal override void DisableIndices(System.Collections.Generic.ICollection<IIndex> indices)
            {
                foreach (IIndex index in indices)
                    ExecuteSqlStatement(string.Format(CultureInfo.InvariantCulture, sqlDisableIndex, index.Name));
            }

            /// <summary>
            /// Rebuild makes an unusable index usable again and fills it from the current table
            /// data.
            /// </summary>
            protected internal override void EnableIndices(System.Collections.Generic.ICollection<IIndex> indices)
            {
                foreach (IIndex index in indices)
                    ExecuteSqlStatement((string.Format(CultureInfo.InvariantCulture, sqlEnableIndex, index.Name)));
            }


            /// <summary>
            /// Sets skip_unusable_indexes for the given session only, so it must be called on every
            /// connection that writes while indices are disabled.
            /// </summary>
            protected internal override void SkipDisabledIndexes(Connection connection)
            {
                using (Command command = new Command("alter session set skip_unusable_indexes = true", connection))
                {
                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Clears the feature class in batches of 200 FIDs, with no enclosing transaction.
            /// TB_UFID rows are always deleted, TB_JOB_VERSION rows only for job-enabled classes,
            /// and plain tables are truncated at the end instead of deleted row by row.
            /// </summary>
            protected internal override void ClearFeatureClass(long featureClassId, Maintainance.ProgressDelegate progress)
            {
                FeatureClass featureClass = TBConnection.FeatureClasses[featureClassId];
                if (featureClass == null)
                    throw new ArgumentOutOfRangeException("featureClassID");

                string fcName = featureClass.Name;
                // Read once before the loop; it decides whether TB_JOB_VERSION rows are deleted
                // for each batch.
                bool jobEnabled = featureClass.IsJobEnabled;
                var fids = this.ExecuteInt64ListSql(
                  string.Format(CultureInfo.InvariantCulture, sqlSelectFids, fcName));

                int progressMark = 0;
                long[] fidArray = BuildLongArray(fids, 200, ref progressMark);

                var sqlBuilder = Data.DAL.Factory.GetInstance(TBConnection).CreateSqlBuilder(TBConnection);

                Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute> featureClassFidAttribute = TBConnection.GetSchemaInfo().GetLazyAttribute(fcName, "FID");
                Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute> tbUfidFidAttribute = TBConnection.GetSchemaInfo().GetLazyAttribute("TB_UFID", "FID");
                Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute> tbJobVersionFidAttribute = TBConnection.GetSchemaInfo().GetLazyAttribute("TB_JOB_VERSION", "FID");

                while (fidArray != null)
                {
                    string condition;

                    // For a plain table, rows are not deleted per batch because the truncate after
                    // the loop removes them all at once.
                    if (!featureClass.IsTable)
                    {
                        condition = sqlBuilder.BuildInCondition("FID", DbDataType.Int64, fidArray, featureClassFidAttribute);
                        ExecuteSqlStatement(string.Format(CultureInfo.InvariantCulture, sqlDeleteFromWhere, fcName, condition));
                    }

                    condition = sqlBuilder.BuildInCondition("FID", DbDataType.Int64, fidArray, tbUfidFidAttribute);
                    ExecuteSqlStatement(string.Format(CultureInfo.InvariantCulture, sqlDeleteFromWhere, "TB_UFID", condition));

                    // Job-enabled classes also keep per-FID rows in TB_JOB_VERSION, which are
                    // removed with the same FID batch.
                    if (jobEnabled)
                    {
                        condition = sqlBuilder.BuildInCondition("FID", DbDataType.Int64, fidArray, tbJobVersionFidAttribute);
                        ExecuteSqlStatement(string.Format(CultureInfo.InvariantCulture, sqlDeleteFromWhere, "TB_JOB_VERSION", condition));
                    }

                    progress(progressMark);

                    fidArray = BuildLongArray(fids, 200, ref progressMark);
                }

                // The truncate runs only after the loop, because the FID list was read from this
                // table and the TB_UFID and TB_JOB_VERSION deletes depend on it.
                if (featureClass.IsTable)
                {
                    ExecuteSqlStatement(string.Format(CultureInfo.InvariantCulture, sqlTruncateTable, fcName));
                }
            }

            /// <summary>
            /// Passes the feature-class name as the fcName parameter to
            /// JOB3.SETMODIFIABLEINALLSTATES on the given connection.
            /// </summary>
            protected internal override void SetModifiableInAllStates(Connection connection, string fcName)
            {
                using (Command sqlCommand = new Command(setModifiableInAllStatesProcName, connection))
                {
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.Parameters.Add(new DataParameter(setUnsetModifiableInAllStatesParaName, DbDataType.String, fcName, ParameterDirection.Input));
                    sqlCommand.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Counterpart of SetModifiableInAllStates; same parameter, but calls
            /// JOB3.UNSETMODIFIABLEINALLSTATES.
            /// </summary>
            protected internal override void UnsetModifiableInAllStates(Connection connection, string fcName)
            {
                using (Command sqlCommand = new Command(unsetModifiableInAllStatesProcName, connection))
                {
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.Parameters.Add(new DataParameter(setUnsetModifiableInAllStatesParaName, DbDataType.String, fcName, ParameterDirection.Input));
                    sqlCommand.ExecuteNonQuery();
                }
            }

            protected internal override void Vacuum()
            {
                // Nothing to do in Oracle
            }

            /// <summary>
            /// Disposes the connection remembered by MaintenanceConnection at most once, because
            /// the field is cleared before Dispose is called.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                IDisposable disposable = this.disposable;
                if (disposable != null)
                {
                    this.disposable = null;
                    disposable.Dispose();
                }
            }

            #endregion
        }

        /// <summary>
        /// SQL Server variant: identifiers are bracket-escaped, indices are disabled and rebuilt
        /// with ALTER INDEX ... ON table, and plain tables are truncated.
        /// </summary>
        class SqlServer : DirectDbOperations
        {
            /// <summary>
            /// Like SQLite, the TBConnection itself serves as the maintenance connection.
            /// </summary>
            internal SqlServer(TBConnection connection)
                : base(connection, () => { return connection; })
            {
            }

            protected internal override void DisableIndices(System.Collections.Generic.ICollection<IIndex> indices)
            {
                foreach (IIndex index in indices)
                {
                    // Both the index name and its table name are escaped, since SQL Server's ALTER
                    // INDEX needs the table as well.
                    string sql = string.Format(CultureInfo.InvariantCulture, "alter index {0} on {1} disable", EscapeForSqlServer(index.Name), EscapeForSqlServer(index.Table.Name));
                    ExecuteSqlStatement(sql);
                }
            }

            protected internal override void SkipDisabledIndexes(Connection connection)
            {
                // Sqlserver does not have an equivalent setting
            }

            protected internal override void EnableIndices(System.Collections.Generic.ICollection<IIndex> indices)
            {
                foreach (IIndex index in indices)
                {
                    string sql = string.Format(CultureInfo.InvariantCulture, "alter index {0} on {1} rebuild", EscapeForSqlServer(index.Name), EscapeForSqlServer(index.Table.Name));
                    ExecuteSqlStatement(sql);
                }
            }

            /// <summary>
            /// As in SQLite, only job ids 1 and -1 are accepted and nothing is sent to the server.
            /// </summary>
            protected internal override void SetJob(Connection connection, long jobId)
            {
                if (jobId != 1 && jobId != -1)
                    throw new NotSupportedException();
            }

            protected internal override void SetModifiableInAllStates(Connection connection, string fcName)
            {
                // Only used by the old mechanism (with triggers)
            }

            protected internal override void UnsetModifiableInAllStates(Connection connection, string fcName)
            {
                // Only used by the old mechanism (with triggers)
            }

            protected internal override void Vacuum()
            {
                // Nothing to do in Sql Server

            }

            /// <summary>
            /// Same flow as the Oracle version with batches of 500 FIDs and no TB_JOB_VERSION
            /// cleanup: per-batch deletes for non-table classes, TB_UFID deletes for all, and a
            /// truncate at the end for plain tables.
            /// </summary>
            protected internal override void ClearFeatureClass(long featureClassId, Maintainance.ProgressDelegate progress)
            {
                FeatureClass featureClass = TBConnection.FeatureClasses[featureClassId];
                if (featureClass == null)
                    throw new ArgumentOutOfRangeException("featureClassID");

                // The escaped name is used in raw SQL, while the schema lookup below needs the
                // unescaped featureClass.Name.
                string fcName = EscapeForSqlServer(featureClass.Name);
                var fids = this.ExecuteInt64ListSql(
                  string.Format(CultureInfo.InvariantCulture, "select FID from {0}", fcName));

                int progressMark = 0;
                long[] fidArray = BuildLongArray(fids, 500, ref progressMark);

                var sqlBuilder = Data.DAL.Factory.GetInstance(TBConnection).CreateSqlBuilder(TBConnection);
                Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute> featureClassFidAttribute = TBConnection.GetSchemaInfo().GetLazyAttribute(featureClass.Name, "FID");
                Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute> tbUfidFidAttribute = TBConnection.GetSchemaInfo().GetLazyAttribute("TB_UFID", "FID");

                while (fidArray != null)
                {
                    // This condition is built for every batch but only used in the delete when the
                    // class is not a plain table.
                    string condition = sqlBuilder.BuildInCondition("FID", DbDataType.Int64, fidArray, featureClassFidAttribute);
                    if (!featureClass.IsTable)
                    {
                        ExecuteSqlStatement(string.Format(CultureInfo.InvariantCulture, sqlDeleteFromWhere, fcName, condition));
                    }

                    condition = sqlBuilder.BuildInCondition("FID", DbDataType.Int64, fidArray, tbUfidFidAttribute);
                    ExecuteSqlStatement(string.Format(CultureInfo.InvariantCulture, sqlDeleteFromWhere, "TB_UFID", condition));

                    progress(progressMark);

                    fidArray = BuildLongArray(fids, 500, ref progressMark);
                }

                if (featureClass.IsTable)
                {
                    ExecuteSqlStatement(string.Format(CultureInfo.InvariantCulture, "truncate table {0}", fcName));
                }
            }

            // As MS SQL Server does not understand the standard identifier escaping mechanism,
            // TableData.Name has to be decoded and escaped using square braces.
            // See http://msdn.microsoft.com/en-us/library/ms176027.aspx for more details
            private string EscapeForSqlServer(string identifier)
            {
                // Wraps the identifier in square brackets and doubles every closing bracket inside
                // it; for example a]b becomes [a]]b]. The capacity of Length + 2 is exceeded only
                // when the name contains ']'.
                StringBuilder builder = new StringBuilder(identifier.Length + 2);

                builder.Append('[');
                foreach (char c in identifier)
                {
                    builder.Append(c);
                    if (c == ']')
                    {
                        builder.Append(c);
                    }
                }
                builder.Append(']');

                return builder.ToString();
            }
        }


        /// <summary>
        /// Immutable holder for one distinct TB_JOB_VERSION row: state, job id, new version and old
        /// version, as read by ReadModifications.
        /// </summary>
        protected internal class Modification
        {
            private readonly long job;
            private readonly long jobState;
            private readonly long newVersion;
            private readonly long oldVersion;

            protected internal Modification(long jobState, long job, long newVersion, long oldVersion)
            {
                this.jobState = jobState;
                this.job = job;
                this.newVersion = newVersion;
                this.oldVersion = oldVersion;
            }

            protected internal long JobState { get { return this.jobState; } }
            protected internal long Job { get { return this.job; } }
            protected internal long NewVersion { get { return this.newVersion; } }
            protected internal long OldVersion { get { return this.oldVersion; } }
        }

        /// <summary>
        /// Shared delete template: {0} is the table name and {1} an IN condition from
        /// BuildInCondition.
        /// </summary>
        private const string
          sqlDeleteFromWhere = "delete from {0} where {1}";

        private readonly TBConnection tbConnection;
        /// <summary>
        /// Factory for the maintenance connection that the subclass passes in; SQLite and SQL
        /// Server return the TBConnection, Oracle opens a new connection.
        /// </summary>
        private readonly Autodesk.Map.IM.Tools.Delegates.Lazy<Connection> maintenanceConnection;

        protected DirectDbOperations(TBConnection tbConnection, Autodesk.Map.IM.Tools.Delegates.Lazy<Connection> maintenanceConnection)
        {
            this.tbConnection = tbConnection;
            // The factory is wrapped with GetCached before being stored, and every
            // MaintenanceConnection read goes through that wrapper.
            this.maintenanceConnection = maintenanceConnection.GetCached();
        }

        protected internal TBConnection TBConnection
        {
            get { return this.tbConnection; }
        }

        /// <summary>
        /// Virtual so that Oracle can keep the returned connection for Dispose.
        /// </summary>
        protected internal virtual Connection MaintenanceConnection
        {
            get { return this.maintenanceConnection.Invoke(); }
        }

        protected internal abstract void DisableIndices(System.Collections.Generic.ICollection<Autodesk.Map.IM.Data.DAL.Schema.IIndex> indices);
        protected internal abstract void EnableIndices(System.Collections.Generic.ICollection<Autodesk.Map.IM.Data.DAL.Schema.IIndex> indices);
        protected internal abstract void SkipDisabledIndexes(Connection connection);
        protected internal abstract void Vacuum();
        protected internal abstract void SetJob(Connection connection, long jobId);
        protected internal abstract void SetModifiableInAllStates(Connection connection, string fcName);
        protected internal abstract void UnsetModifiableInAllStates(Connection connection, string fcName);
        /// <summary>
        /// Returns every index on the named table whose Unique flag is false; GetTable throws
        /// ArgumentOutOfRangeException when the table is not in the schema.
        /// </summary>
        protected internal virtual System.Collections.Generic.IList<IIndex> GetNonUniqueIndices(string tableName)
        {
            var table = GetTable(TBConnection.GetSchemaInfo(), tableName);
            List<IIndex> list = new List<IIndex>();
            foreach (var idx in table.Indexes)
                if (!idx.Unique)
                    list.Add(idx);

            return list;
        }
        /// <summary>
        /// Returns the first non-unique index whose only attribute is named exactly "FID" (ordinal,
        /// case-sensitive), or null when there is none.
        /// </summary>
        protected internal virtual IIndex GetNonUniqueFidIndex(string fcName)
        {
            var table = GetTable(TBConnection.GetSchemaInfo(), fcName);
            foreach (var idx in table.Indexes)
            {
                if (!idx.Unique)
                {
                    var list = idx.Attributes;
                    if (list.Count == 1 && string.Equals(list[0].Name, "FID", StringComparison.Ordinal))
                        return idx;
                }
            }
            return null;
        }

        /// <summary>
        /// Counts the rows of the feature class with no filter by passing a null condition to the
        /// overload below.
        /// </summary>
        [DelegationMethod]
        protected internal virtual int CountOverAllVersions(long featureClassId)
        {
            return CountOverAllVersions(featureClassId, null);
        }

        /// <summary>
        /// Builds SELECT COUNT from the feature class, optionally filtered, runs it on the
        /// maintenance connection and returns the first column of the first record. If the query
        /// returns no record, an ApplicationException is thrown.
        /// </summary>
        protected internal virtual int CountOverAllVersions(long featureClassId, Condition condition)
        {
            FeatureClass featureClass = tbConnection.FeatureClasses[featureClassId];
            if (featureClass == null)
                throw new ArgumentOutOfRangeException("featureClassID");

            Query query = new Query();
            var sfq = query
              .Select(Expression.Count)
              .From(featureClass);
            
                // A null condition leaves the query without a WHERE clause, so every row is
                // counted.
                if (condition != null)
                sfq.Where(condition);

            foreach (var record in query.Execute(MaintenanceConnection))
            {
                int? value = record.GetInt32(0);
                return value.Value;
            }
            throw new ApplicationException("Should never be reached.");
        }

        /// <summary>
        /// Default clearing uses the feature class's own Empty(); the progress delegate is not
        /// called, and an unknown id throws ArgumentOutOfRangeException.
        /// </summary>
        protected internal virtual void ClearFeatureClass(long featureClassId, Autodesk.Map.IM.LogicalTopology.Maintainance.ProgressDelegate progress)
        {
            FeatureClass featureClass = tbConnection.FeatureClasses[featureClassId];
            if (featureClass == null)
                throw new ArgumentOutOfRangeException("featureClassID");

            featureClass.Empty();
        }

        protected internal virtual void ClearFeatureClass(long featureClassId, Condition condition, Autodesk.Map.IM.LogicalTopology.Maintainance.ProgressDelegate progress)
        {
            FeatureClass featureClass = tbConnection.FeatureClasses[featureClassId];
            if (featureClass == null)
                throw new ArgumentOutOfRangeException("featureClassID");

            featureClass.Empty();
        }

        /// <summary>
        /// Reads the distinct job state, job id, new version and old version of TB_JOB_VERSION rows
        /// that join to the feature class on FID and whose STATE is in jobStates. Returns an empty
        /// list when no row matches.
        /// </summary>
        protected internal virtual IList<Modification> ReadModifications(string fcName, IList<long> jobStates)
        {
            List<Modification> list = new List<Modification>();

            QTable jobVersionQTable = new QTable("TB_JOB_VERSION");
            FeatureClass featureClass = tbConnection.FeatureClasses[fcName];

            Query query = new Query();
            // The select order STATE, JOB_ID, JOB_VERSION, JOB_OLD_VERSION must match the column
            // indices 0 to 3 read below.
            foreach (Record r in query
              .Select(new QField(jobVersionQTable, "STATE"),
                      new QField(jobVersionQTable, "JOB_ID"),
                      new QField(jobVersionQTable, "JOB_VERSION"),
                      new QField(jobVersionQTable, "JOB_OLD_VERSION"))
              .Distinct
              .From(jobVersionQTable, featureClass)
              .Where(new
                       QField(jobVersionQTable, "FID") == featureClass.Attributes["FID"]
                       & new QField(jobVersionQTable, "STATE").In(jobStates))
              .Execute(MaintenanceConnection))
            {
                // Each GetInt64 result is unwrapped with Value, so a NULL in any of the four
                // columns throws InvalidOperationException.
                long jobState = r.GetInt64(0).Value;
                long job = r.GetInt64(1).Value;
                long newVersion = r.GetInt64(2).Value;
                long oldVersion = r.GetInt64(3).Value;

                list.Add(new Modification(jobState, job, newVersion, oldVersion));
            }
            return list;
        }

        /// <summary>
        /// Runs the schema table's Analyze for the named table; an unknown name throws
        /// ArgumentOutOfRangeException from GetTable.
        /// </summary>
        internal void AnalyzeTable(string tableName)
        {
            var table = GetTable(TBConnection.GetSchemaInfo(), tableName);
            table.Analyze();
        }

        #region Utility Methods

        /// <summary>
        /// Looks the table up by name in the given schema and turns a missing table into
        /// ArgumentOutOfRangeException instead of returning null.
        /// </summary>
        protected ITable GetTable(ISchemaInfo schemaInfo, string tableName)
        {
            ITable result;
            if (!schemaInfo.TryGetTable(tableName, out result))
                throw new ArgumentOutOfRangeException("tableName");
            return result;
        }

        /// <summary>
        /// Executes the SQL on the maintenance connection and collects the first column of every
        /// row as Int64 into a list held fully in memory.
        /// </summary>
        protected List<long> ExecuteInt64ListSql(string sql)
        {
            List<long> list = new List<long>();
            using (Command command = new Command(sql, MaintenanceConnection))
            using (DataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                    list.Add(reader.GetInt64(0));
            }
            return list;
        }

        /// <summary>
        /// Private, but still reachable from the nested subclasses, which use it for every raw
        /// statement.
        /// </summary>
        private void ExecuteSqlStatement(string sql)
        {
            using (Command command = new Command(sql, MaintenanceConnection))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Copies the next batch from list starting at currentIndex and advances currentIndex past
        /// it; returns null once currentIndex reaches the list's count.
        /// </summary>
        protected static long[] BuildLongArray(IList<long> list, int arraySize, ref int currentIndex)
        {
            int count = list.Count;
            if (currentIndex >= count)
                return null;

            // Example: count 450, arraySize 200, currentIndex 400 gives size min(50, 200) = 50,
            // and currentIndex ends at 450.
            int size = System.Math.Min((count - currentIndex), arraySize);
            long[] array = new long[size];

            for (int i = 0; i < size; i++)
                array[i] = list[currentIndex++];

            return array;
        }

        #endregion

        /// <summary>
        /// Forwards to the virtual Dispose(bool), which does nothing in the base class and is
        /// overridden only by Oracle.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing) { }

        #region static factory members
        /// <summary>
        /// Asks the connection for its DirectDbOperationsFactory; while none is found, the factory
        /// type is registered and the lookup is tried again, and the factory that is found builds
        /// the instance.
        /// </summary>
        [DelegationMethod]
        public static DirectDbOperations Create(TBConnection connection)
        {
            DirectDbOperationsFactory factory;
            while (!connection.TryGetDbSpecificInstance<DirectDbOperationsFactory>(out factory))
                connection.RegisterDbSpecificType<DirectDbOperationsFactory, DirectDbOperationsFactory>(true);
            return factory.Create(connection);
        }

        /// <summary>
        /// Chooses the subclass from DatabaseType; Create is virtual, so a factory registered on
        /// the connection can supply its own choice.
        /// </summary>
        public class DirectDbOperationsFactory : IDbSpecificType
        {
            public virtual DirectDbOperations Create(TBConnection connection)
            {
                // The match is an exact string comparison against "Oracle", "SQLite" and "SQL
                // Server".
                switch (connection.Identifier.DatabaseType)
                {
                    case "Oracle":
                        return new Oracle(connection);

                    case "SQLite":
                        return new SQLite(connection);
                    case "SQL Server":
                        return new SqlServer(connection);
                    // Any other database type throws NotImplementedException.
                    default:
                        throw new NotImplementedException();
                }
            }
        }
        #endregion
    }
} 
