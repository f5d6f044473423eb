/*
 * Reads, caches and stores which SQL Server structure version a database's data model uses, and
 * supplies the one upgrade from the 2008 structure to the 2012 structure. The version comes from
 * the table-valued function dbo.TB_DBVERSION when it yields a row; otherwise it is derived from
 * the server version and written back as that function. The fields version, minCompatibleVersion,
 * minCompatibleReason and versionRead form a lazily filled cache that every public member fills
 * through ReadVersion on first use. UpdateFrom2008To2012 is handed out by HasPendingUpdates, and
 * it clears that cache before re-checking its preconditions.
 */
using Autodesk.Map.IM.Data.DAL.SqlServer.Properties;
using Autodesk.Map.IM.Data.DAL.Structure.Common;
using Autodesk.Map.IM.Data.DAL.SqlServer.Structure.Triggers;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema.Sequence;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception.DbException;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Structure
{
    public class SqlServerDbDataModel : CommonDbDataModel
    {
        /// <summary>
        /// The object_id guard lets this run even when the function does not exist yet.
        /// </summary>
        private const string dropDbDataModelVersion = "if object_id('dbo.TB_DBVERSION') is not null drop function dbo.TB_DBVERSION";
        /// <summary>
        /// Builds a function that returns a single row; {0}, {1} and {2} are filled by SaveVersion
        /// with SQL literals of the version name, the minimum compatible version name and the
        /// reason.
        /// </summary>
        private const string saveDbDataModelVersion = "create function dbo.TB_DBVERSION() returns @version table (VERSION nvarchar(64), MIN_COMPATIBLE_VERSION nvarchar(64), MIN_COMPATIBLE_REASON nvarchar (1024))\nas\nbegin\n  insert into @version (VERSION, MIN_COMPATIBLE_VERSION, MIN_COMPATIBLE_REASON) values ({0}, {1}, {2})\n  return\nend";
        private const string queryDbDataModelVersion = "select VERSION, MIN_COMPATIBLE_VERSION, MIN_COMPATIBLE_REASON from dbo.TB_DBVERSION()";

        [NotNull]
        private readonly Connection connection;
        /// <summary>
        /// Gate for the cached fields below; each reader calls ReadVersion while it is false, and
        /// UpdateFrom2008To2012 resets it to force a fresh read.
        /// </summary>
        private bool versionRead;
        private Version version;
        /// <summary>
        /// Null when the stored MIN_COMPATIBLE_VERSION is empty.
        /// </summary>
        private Version? minCompatibleVersion;
        private string minCompatibleReason;

        public SqlServerDbDataModel([NotNull] Connection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            this.connection = connection;
        }

        /// <summary>
        /// Only the Other result counts as incompatible, and then the message is the stored or
        /// derived minimum-version reason.
        /// </summary>
        public override bool CheckDataModelCompatibility(out string errorMessage)
        {
            bool compatible = (VersionToUse != Version.Other);
            errorMessage = (compatible ? null : MinVersionReason);
            return compatible;
        }

        /// <summary>
        /// Offers an update only when the structure is still the 2008 one but the server is neither
        /// old nor SQL Server 2008; in every other case updates is null and false is returned.
        /// </summary>
        public override bool HasPendingUpdates(out List<KeyValuePair<string, Action<Connection, IStatusDisplay>>> updates)
        {
            List<KeyValuePair<string, Action<Connection, IStatusDisplay>>> result = null;
            if (!versionRead)
                ReadVersion();
            if (VersionToUse == Version.SQLServer2008)
            {
                SqlServerDatabaseInfo info = new SqlServerDatabaseInfo(connection);
                SqlServerDatabaseVersion databaseVersion = info.GetDatabaseVersion();
                if (!databaseVersion.IsOldVersion && !databaseVersion.IsSqlServer2008)
                {
                    result = new List<KeyValuePair<string, Action<Connection, IStatusDisplay>>>();
                    result.Add(new KeyValuePair<string, Action<Connection, IStatusDisplay>>(Resources.UpdateFrom2008To2012, this.UpdateFrom2008To2012));
                }
            }
            if (result == null || result.Count == 0)
            {
                updates = null;
                return false;
            }
            updates = result;
            return true;
        }

        /// <summary>
        /// Other stands for any stored name that is not recognised and for servers detected as old;
        /// it has no stored name, so ToString refuses it.
        /// </summary>
        public enum Version { SQLServer2008, SQLServer2012, Other };
        private const string SqlServer2008 = "SQL Server 2008";
        private const string SqlServer2012 = "SQL Server 2012";

        /// <summary>
        /// Example: a stored VERSION that parses to Other with MIN_COMPATIBLE_VERSION "SQL Server
        /// 2012" yields SQLServer2012; Other with an empty minimum stays Other.
        /// </summary>
        public SqlServerDbDataModel.Version VersionToUse
        {
            get
            {
                if (!versionRead)
                    ReadVersion();

                // Overwrite the version, e.g. if only a minimum version number was stored in the DbContext (may occur
                // with the first release of SQL Server 2012 support).
                if (SqlServerDbDataModel.Version.Other == version && minCompatibleVersion.HasValue)
                    return minCompatibleVersion.Value;

                // Otherwise, return the database structure version
                return version;
            }
        }

        public string MinVersionReason
        {
            get
            {
                if (!versionRead)
                    ReadVersion();
                return minCompatibleReason;
            }
        }

        /// <summary>
        /// Fills the cache either from the first row of TB_DBVERSION or, when the function is
        /// missing or returns no row, from the server version, and writes the result back when the
        /// names had to be normalised or were derived.
        /// </summary>
        private void ReadVersion()
        {
            // Read and parse the version; Use TB_DBVERSION if available
            try
            {
                // A missing function surfaces as TableViewNotExistsException, caught below so
                // control falls through to server detection.
                using (Command command = new Command(queryDbDataModelVersion, connection))
                {
                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            string versionString = reader.GetString(0);
                            bool updateInfo;
                            // updateInfo becomes true when a legacy name was mapped, so the stored
                            // row gets rewritten with the current name.
                            this.version = ToVersion(versionString, out updateInfo);
                            string minCompatibleVersionString = reader.GetString(1);
                            if (string.IsNullOrEmpty(minCompatibleVersionString))
                                minCompatibleVersion = null;
                            else
                            {
                                bool updt;
                                minCompatibleVersion = ToVersion(minCompatibleVersionString, out updt);
                                // Either column holding a legacy name is enough to trigger the
                                // rewrite.
                                updateInfo |= updt;
                            }
                            string dbMinCompatibleReason = reader.GetString(2);
                            // An empty reason stays null; after a legacy 2012 name the stored
                            // reason is replaced by the current resource text; otherwise it is
                            // kept as stored.
                            if (string.IsNullOrEmpty(dbMinCompatibleReason))
                                minCompatibleReason = null;
                            else if (updateInfo && minCompatibleVersion == Version.SQLServer2012)
                                minCompatibleReason = Resources.MinVersionReasonSqlServer2012;
                            else
                                minCompatibleReason = dbMinCompatibleReason;
                            // Set before SaveVersion, which throws NotSupportedException while the
                            // flag is false.
                            versionRead = true;
                            // Example: VERSION "SQL Server 2011" maps to SQLServer2012 with
                            // updateInfo true, so the function is dropped and recreated holding
                            // "SQL Server 2012".
                            if (updateInfo)
                                SaveVersion(true);
                            return;
                        }
                    }
                }
            }
            catch (TableViewNotExistsException)
            {
                // No TB_DBVERSION available.
            }

            // TB_DBVERSION was not available, so we need to check the SQL Server version
            SqlServerDatabaseInfo info = new SqlServerDatabaseInfo(connection);
            // Any server that is neither old nor 2008 is treated as the 2012 structure in the else
            // branch.
            SqlServerDatabaseVersion databaseVersion = info.GetDatabaseVersion();
            // Old servers are detected as Other; Other has no stored name, so it is not saved
            // below.
            if (databaseVersion.IsOldVersion)
            {
                version = Version.Other;
                minCompatibleVersion = Version.Other;
                minCompatibleReason = string.Format(Resources.MinVersionReasonUnknwonOldSqlServer, databaseVersion.ShortVersionString);
            }
            else if (databaseVersion.IsSqlServer2008)
            {
                version = Version.SQLServer2008;
                minCompatibleVersion = Version.SQLServer2008;
                minCompatibleReason = null;
            }
            else
            {
                version = Version.SQLServer2012;
                minCompatibleVersion = Version.SQLServer2012;
                minCompatibleReason = Resources.MinVersionReasonSqlServer2012;
            }
            versionRead = true;
            // Saving is skipped for Other because ToString would throw for it.
            if (version != Version.Other)
                SaveVersion(false);
        }

        /// <summary>
        /// Writes the cached fields as the body of a new TB_DBVERSION; with deleteOldVersion the
        /// existing function is dropped first inside the same transaction, so drop and create
        /// commit together.
        /// </summary>
        private void SaveVersion(bool deleteOldVersion)
        {
            if (!versionRead)
                throw new NotSupportedException();
            SqlServerSqlBuilder literalSqlBuilder = new SqlServerSqlBuilder(connection);
            // Values are turned into SQL literals by the builder before being formatted into the
            // statement text.
            string verionString = literalSqlBuilder.GetSqlLiteral(ToString(version), DbDataType.CLOB, null);
            string minCompatibleVersionString = literalSqlBuilder.GetSqlLiteral(ToString(minCompatibleVersion), DbDataType.CLOB, null);
            string minCompatibleReasonString = literalSqlBuilder.GetSqlLiteral(minCompatibleReason, DbDataType.CLOB, null);
            using (Transaction transaction = connection.BeginTransaction())
            {
                if (deleteOldVersion)
                {
                    using (Command command = new Command(dropDbDataModelVersion, connection))
                        command.ExecuteNonQuery();
                }
                using (Command command = new Command(string.Format(saveDbDataModelVersion, verionString, minCompatibleVersionString, minCompatibleReasonString), connection))
                    command.ExecuteNonQuery();
                transaction.Commit();
            }
        }

        /// <summary>
        /// Matches names case-insensitively; "SQL Server 2011" is accepted as the 2012 structure
        /// but flags updateInfo so callers rewrite it, and any other string, including an empty
        /// one, becomes Other.
        /// </summary>
        private static Version ToVersion(string versionString, out bool updateInfo)
        {
            if (string.Equals(SqlServer2008, versionString, StringComparison.OrdinalIgnoreCase))
            {
                updateInfo = false;
                return Version.SQLServer2008;
            }
            if (string.Equals(SqlServer2012, versionString, StringComparison.OrdinalIgnoreCase))
            {
                updateInfo = false;
                return Version.SQLServer2012;
            }
            if (string.Equals("SQL Server 2011", versionString, StringComparison.OrdinalIgnoreCase))
            {
                updateInfo = true;
                return Version.SQLServer2012;
            }
            updateInfo = false;
            return Version.Other;
        }

        /// <summary>
        /// Inverse of ToVersion for the two named structures; null maps to null, and Other throws
        /// NotSupportedException.
        /// </summary>
        private static string ToString(Version? version)
        {
            if (!version.HasValue)
                return null;
            switch (version.Value)
            {
                case Version.SQLServer2008:
                    return SqlServer2008;
                case Version.SQLServer2012:
                    return SqlServer2012;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Converts sequences and feature class triggers from the 2008 implementation to the 2012
        /// one and then stores the new version, all inside one transaction.
        /// </summary>
        private void UpdateFrom2008To2012(Connection connection, IStatusDisplay status)
        {
            status = status ?? new DummyStatusDisplay();
            StatusDisplaySequence statusDisplay = new StatusDisplaySequence(status, 1.0);
            statusDisplay.NextTask();
            statusDisplay.Status = Resources.UpdateFrom2008To2012;

            // Forces VersionToUse to re-read the stored version instead of trusting the cache.
            versionRead = false;
            if (VersionToUse != SqlServerDbDataModel.Version.SQLServer2008)
                throw new InvalidOperationException("Expected SqlServer2008 structure but found " + VersionToUse);
            SqlServerDatabaseInfo info = new SqlServerDatabaseInfo(connection);
            SqlServerDatabaseVersion databaseVersion = info.GetDatabaseVersion();
            // The server itself must be newer than SQL Server 2008 before the 2012 objects can be
            // created.
            if (databaseVersion.IsOldVersion || databaseVersion.IsSqlServer2008)
                throw new InvalidOperationException("Expected SQL Server 2012 or later but found " + databaseVersion.ShortVersionString);

            using (Transaction transaction = connection.BeginTransaction())
            {
                // Fetch the sequences and all current sequence values
                SqlServer2008Sequence sequence2008 = new SqlServer2008Sequence(connection);
                List<KeyValuePair<string, long>> sequenceValues = new List<KeyValuePair<string, long>>();
                foreach (string sequenceName in sequence2008.GetSequenceNames())
                {
                    // Each value is read before the sequence is dropped, so the 2012 sequence can
                    // continue from it.
                    long value = sequence2008.GetSequenceValueAndIncrement(sequenceName);
                    sequenceValues.Add(new KeyValuePair<string, long>(sequenceName, value));
                }

                // Fetch all relevant tables
                List<SqlServerTable> tables = new List<SqlServerTable>();
                try
                {
                    // Every class name listed in TB_DICTIONARY is a candidate table; if the table
                    // or its column is missing, the exception is caught and the list stays as
                    // collected so far, possibly empty.
                    using (Command command = new Command("select F_CLASS_NAME from TB_DICTIONARY", connection))
                    {
                        using (DataReader reader = command.ExecuteReader())
                        {
                            var schemaInfo = connection.GetSchemaInfo();
                            while (reader.Read())
                            {
                                string tableName = reader.GetString(0);
                                ITable itable;
                                if (schemaInfo.TryGetTable(tableName, out itable))
                                {  // May not exist, e.g. label styles are missing in older TBDs,
                                    // Synonyms and views are skipped, so only real tables get
                                    // their triggers replaced.
                                    if (!itable.IsSynonym && !itable.IsView)
                                    {
                                        SqlServerTable table = (SqlServerTable)itable;
                                        tables.Add(table);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (TableNotFoundException)
                {
                    // If TB_DICTIONARY does not exist(could happen when some test cases are run in sequence)
                }
                catch (MissingOrInvalidColumnNameException)
                {
                    // If any of the expected fields is missing in TB_DICTIONARY (could happen when some test cases are run in sequence)
                }

                // Calculate time spent for the tasks. The overall task is split up into 4 tasks as some lasts for a significant longer time then other
                statusDisplay.AddTask(tables.Count);    // Drop 2008 FC triggers
                // Each phase is sized by how many items it will process, so the progress bar
                // advances in proportion to the work.
                statusDisplay.AddTask(sequenceValues.Count);    // Drop 2008 sequences
                statusDisplay.AddTask(sequenceValues.Count);    // Create 2012 sequences
                statusDisplay.AddTask(tables.Count);    // Create 2012 FC triggers

                // Drop 2008 FC triggers
                statusDisplay.NextTask();
                // Each phase resets the range to its own item count before stepping through it.
                statusDisplay.Minimum = 0;
                statusDisplay.Maximum = tables.Count;
                SqlServer2008TriggerBuilder connection2008Triggers = new SqlServer2008TriggerBuilder(connection);
                foreach (SqlServerTable table in tables)
                {
                    connection2008Triggers.DropFcTriggers(table.Name);
                    statusDisplay.PerformStep();
                }

                // Drop 2008 sequences
                statusDisplay.NextTask();
                statusDisplay.Minimum = 0;
                statusDisplay.Maximum = sequenceValues.Count;
                foreach (KeyValuePair<string, long> sequence in sequenceValues)
                {
                    sequence2008.DropSequence(sequence.Key);
                    statusDisplay.PerformStep();
                }

                // Create 2012 sequences
                statusDisplay.NextTask();
                statusDisplay.Minimum = 0;
                statusDisplay.Maximum = sequenceValues.Count;
                SqlServer2012Sequence sequence2012 = new SqlServer2012Sequence(connection);
                foreach (KeyValuePair<string, long>sequence in sequenceValues)
                {
                    // Created with 1 and then reset, e.g. a 2008 sequence read as 42 is recreated
                    // and reset to 42.
                    sequence2012.CreateSequence(sequence.Key, 1);
                    sequence2012.ResetSequence(sequence.Key, sequence.Value);
                    statusDisplay.PerformStep();
                }

                // Create 2012 FC triggers
                statusDisplay.NextTask();
                statusDisplay.Minimum = 0;
                statusDisplay.Maximum = tables.Count;
                SqlServer2012TriggerBuilder connection2012Triggers = new SqlServer2012TriggerBuilder(connection);
                foreach (SqlServerTable table in tables)
                {
                    connection2012Triggers.CreateFcTriggers(table.Name);
                    statusDisplay.PerformStep();
                }

                // Store info about the new version
                version = Version.SQLServer2012;
                minCompatibleVersion = Version.SQLServer2012;
                minCompatibleReason = Resources.MinVersionReasonSqlServer2012;
                // Replaces the stored function with the new version; the cached schema is then
                // cleared so later lookups see the recreated sequences and triggers.
                SaveVersion(true);
                connection.ClearCachedSchemaInfo();
                transaction.Commit();
            }
        }
    }
}
