using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Schema
{
    /// <summary>
    /// Simulation of a sequence based on methods provided by the schema.
    /// As sequences do not exist in SqLite, table to hold the sequence is created. Current state of th sequence (its value) is saved in each iteration.
    /// </summary>
    internal static class SqLiteSequence
    {
        /// <summary>
        /// Name of a table which holds information about all sequences
        /// </summary>
        internal const string TableName = "TB_SEQUENCE_EMULATION";

        /// <summary>
        /// The create table SQL
        /// </summary>
        private const string CreateTableSql = "create table TB_SEQUENCE_EMULATION (SEQUENCE_NAME text, NEXT_VALUE integer, constraint TB_SEQUENCE_EMULATION_P primary key (SEQUENCE_NAME))";
        /// <summary>
        /// The select sequence names SQL
        /// </summary>
        private const string SelectSequenceNamesSql = "select SEQUENCE_NAME from TB_SEQUENCE_EMULATION";
        /// <summary>
        /// The create sequence SQL
        /// </summary>
        private const string CreateSequenceSql = "insert into TB_SEQUENCE_EMULATION (SEQUENCE_NAME, NEXT_VALUE) values (:sequenceName, :nextValue)";
        /// <summary>
        /// The parameter name
        /// </summary>
        private const string parameterName = "sequenceName";
        /// <summary>
        /// The parameter value
        /// </summary>
        private const string parameterValue = "nextValue";

        /// <summary>
        /// The increment and get sequence value SQL
        /// </summary>
        /// <remarks>The format {0} parameter should be replaced with the non-negative integer (amount).</remarks>
        private const string IncrementAndGetSequenceValueSql = "select nextValue('TB_SEQUENCE_EMULATION', 'NEXT_VALUE', NEXT_VALUE, {0}, rowid) as nextValue from TB_SEQUENCE_EMULATION where SEQUENCE_NAME=:sequenceName";
        /// <summary>
        /// The reset sequence SQL
        /// </summary>
        private const string ResetSequenceSql = "update TB_SEQUENCE_EMULATION set NEXT_VALUE = :nextValue where SEQUENCE_NAME = :sequenceName";
        /// <summary>
        /// The find sequence SQL
        /// </summary>
        private const string FindSequenceSql = "select case when exists (select 1 from TB_SEQUENCE_EMULATION where SEQUENCE_NAME = :sequenceName) then 1 else 0 end as ret";
        /// <summary>
        /// The drop sequence SQL
        /// </summary>
        private const string DropSequenceSql = "delete from TB_SEQUENCE_EMULATION where SEQUENCE_NAME = :sequenceName";

        /// <summary>Gets the names of all sequences. If metadata table does not exist, it will be created.</summary>
        /// <param name="connection">The schema connection.</param>
        /// <returns>The collection of sequence names.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c>.</exception>
        /// <exception cref="DataProviderException">An error occurs during communication with the data source provider.</exception>
        internal static List<string> GetSequenceNames(Connection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            // Every public entry point first makes sure the bookkeeping table exists, so callers
            // never need to create it themselves.
            GetMetadataTable(connection);
            List<string> ret = new List<string>();

            using (Command command = new Command(SelectSequenceNamesSql, connection))
            {
                using (DataReader dataReader = command.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        // Names come back as stored, that is upper-cased, in whatever order SQLite
                        // returns them.
                        ret.Add(dataReader.GetString(0));
                    }
                }
            }

            return ret;
        }

        /// <summary>Creates the sequence.</summary>
        /// <param name="connection">The schema connection.</param>
        /// <param name="name">The sequence name.</param>
        /// <param name="value">The current sequence value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c>.  
        ///or  
        ///<paramref name="name"/> is <c>null</c> (Nothing in Visual Basic) or <see cref="string.Empty" />.</exception>
        /// <exception cref="DataProviderException">An error occurs during communication with the data source provider.</exception>
        internal static void CreateSequence(Connection connection, string name, long value)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Creating a name that already exists fails on the primary key of the bookkeeping
            // table, which surfaces as a provider error rather than an argument error.
            string sequenceName = name.ToUpperInvariant();
            GetMetadataTable(connection);

            using (Command command = new Command(CreateSequenceSql, connection))
            {
                command.Parameters.Add(new DataParameter(parameterName, DbDataType.String, sequenceName, ParameterDirection.Input));
                // The value is stored as NEXT_VALUE, so it is the first value the
                // read-and-increment method returns. For example, creating with 10 and then
                // reading with amount 1 returns 10 and leaves 11.
                command.Parameters.Add(new DataParameter(parameterValue, DbDataType.Int64, value, ParameterDirection.Input));

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Gets the current value of the sequence and increments it.
        /// </summary>
        /// <param name="connection">The schema connection.</param>
        /// <param name="name">The sequence name.</param>
        /// <param name="amount">The amount to increment.</param>
        /// <returns>The value before increment.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c> or <paramref name="name"/> is <c>null</c> or <see cref="string.Empty" />.</exception>
        /// <exception cref="ArgumentOutOfRangeException">name - The sequence does not exist.  
        ///or  
        ///<paramref name="amount"/> is lower than <c>1</c>.</exception>
        /// <exception cref="DataProviderException">An error occurs during communication with the data source provider.</exception>
        internal static long GetSequenceValueAndIncrement(Connection connection, string name, long amount)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Zero and negative amounts are rejected before any database work, so the table is
            // neither created nor touched for them.
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(amount));
            }

            // Sequence names are stored upper-cased with the invariant culture, so "orders" and
            // "ORDERS" refer to the same row. Every method here applies the same rule and must
            // keep doing so, or lookups miss rows.
            string sequenceName = name.ToUpperInvariant();
            GetMetadataTable(connection);
            long? result = null;

            // The amount is formatted into the SQL text with the invariant culture, not bound as a
            // parameter; it is a long that was checked to be at least 1, so only digits reach the
            // statement. For example, an amount of 5 yields "..., NEXT_VALUE, 5, rowid) ...".
            using (Command command = new Command(string.Format(CultureInfo.InvariantCulture, IncrementAndGetSequenceValueSql, amount), connection))
            {
                command.Parameters.Add(new DataParameter(parameterName, DbDataType.String, sequenceName, ParameterDirection.Input));
                using (DataReader dataReader = command.ExecuteReader())
                {
                    // A missing row means no sequence of that name exists; the custom nextValue
                    // function is evaluated only for a matching row, so nothing is incremented in
                    // that case.
                    if (dataReader.Read())
                    {
                        result = dataReader.GetInt64(0);
                    }
                }
            }

            if (!result.HasValue)
            {
                // The exception reports the name as the caller passed it, while the reset and drop
                // methods report the upper-cased name.
                throw new ArgumentOutOfRangeException(nameof(name), name, "The sequence does not exist.");
            }
            else
            {
                return result.Value;
            }
        }

        /// <summary>
        /// Resets the current value of the sequence.
        /// </summary>
        /// <param name="connection">The schema connection.</param>
        /// <param name="name">The sequence name.</param>
        /// <param name="minValue">New value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c> or <paramref name="name"/> is <c>null</c> or <see cref="string.Empty" />.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="minValue"/>name - The sequence does not exist.</exception>
        /// <exception cref="DataProviderException">An error occurs during communication with the data source provider.</exception>
        internal static void ResetSequence(Connection connection, string name, long minValue)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            string sequenceName = name.ToUpperInvariant();
            GetMetadataTable(connection);
            using (Command command = new Command(ResetSequenceSql, connection))
            {
                command.Parameters.Add(new DataParameter(parameterValue, DbDataType.Int64, minValue, ParameterDirection.Input));
                command.Parameters.Add(new DataParameter(parameterName, DbDataType.String, sequenceName, ParameterDirection.Input));

                // Zero affected rows means no sequence of that name exists; it is reported as an
                // argument error instead of passing silently.
                if (command.ExecuteNonQuery() == 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(name), sequenceName, "The sequence does not exist.");
                }
            }
        }

        /// <summary>
        /// Determines whether sequence exists.
        /// </summary>
        /// <param name="connection">The schema connection.</param>
        /// <param name="name">The sequence name.</param>
        /// <returns><c>true</c> if sequence exists otherwise otherwise, <c>false</c> is returned.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c> or <paramref name="name"/> is <c>null</c> or <see cref="string.Empty" />.</exception>
        /// <exception cref="DataProviderException">An error occurs during communication with the data source provider.</exception>
        internal static bool ExistsSequence(Connection connection, string name)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            string sequenceName = name.ToUpperInvariant();
            GetMetadataTable(connection);
            using (Command command = new Command(FindSequenceSql, connection))
            {
                command.Parameters.Add(new DataParameter(parameterName, DbDataType.String, sequenceName, ParameterDirection.Input));
                // The query always returns one row with 1 or 0, so the scalar is never empty.
                if (Convert.ToInt32(command.ExecuteScalar()) != 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Drops the sequence.
        /// </summary>
        /// <param name="connection">The schema connection.</param>
        /// <param name="name">The name.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c> or <paramref name="name"/> is <c>null</c> or <see cref="string.Empty" />.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="name"/>The sequence does not exist.</exception>
        /// <exception cref="DataProviderException">An error occurs during communication with the data source provider.</exception>
        internal static void DropSequence(Connection connection, string name)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            string sequenceName = name.ToUpperInvariant();
            GetMetadataTable(connection);

            using (Command command = new Command(DropSequenceSql, connection))
            {
                command.Parameters.Add(new DataParameter(parameterName, DbDataType.String, sequenceName, ParameterDirection.Input));
                // Deleting an unknown name is treated as an error, so a second drop of the same
                // sequence throws.
                if (command.ExecuteNonQuery() == 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(name), sequenceName, "The sequence does not exist.");
                }
            }
        }

        /// <summary>
        /// Gets the metadata table. If the table does not exist, it is created.
        /// </summary>
        /// <param name="connection">The schema connection.</param>
        /// <returns>The metadata table</returns>
        private static SqLiteTable GetMetadataTable(Connection connection)
        {
            SqLiteSchemaInfo schemaInfo = (SqLiteSchemaInfo)connection.GetSchemaInfo();
            if (!schemaInfo.TryGetTable(TableName, out var metadataTable))
            {
                // The table is created only when the schema cache does not know it.
                using (Command command = new Command(CreateTableSql, connection))
                {
                    command.ExecuteNonQuery();
                }

                // The cached entry for the table is dropped after creation; otherwise the cache
                // could still report the table as missing and the lookup below would fail.
                schemaInfo.DropCachedInformation(TableName);
                schemaInfo.TryGetTable(TableName, out metadataTable);
            }

            return metadataTable;
        }
    }
}
