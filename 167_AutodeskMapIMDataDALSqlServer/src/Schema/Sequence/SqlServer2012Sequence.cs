/*
 * Creates, drops, lists, advances and restarts SQL Server sequence objects over one connection,
 * building each statement from a constant template. Names used in DDL and "next value for" first
 * pass through SqlServerObjectName.Parse and back to text. The existence check binds only the bare
 * name as a parameter and searches only the session's default schema. Values are taken one at a
 * time with "next value for"; for larger amounts a whole block is reserved through the
 * sp_sequence_get_range procedure, which reports the first value of the block.
 */
namespace Autodesk.Map.IM.Data.DAL.SqlServer.Schema.Sequence
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using Autodesk.Map.IM.Data.Provider;
    using JetBrains.Annotations;

    /// <summary>
    /// Implements sequences for SQL Server 2012 and later with the server's own sequence objects
    /// (the FID triggers of <see cref="Structure.Triggers.SqlServer2012TriggerBuilder"/> read
    /// them with "next value for").
    /// </summary>
    internal class SqlServer2012Sequence : ISqlServerSequence
    {
        /// <summary>The {0} placeholder takes the sequence name, {1} the start value.</summary>
        private const string createSequence = "create sequence {0} as bigint start with {1} increment by 1 no cache";

        /// <summary>
        /// {0} takes the sequence name as produced by Quote.
        /// </summary>
        private const string dropSequence = "drop sequence {0}";

        /// <summary>
        /// schema_id() with no argument is the caller's default schema, so a sequence of this name
        /// in another schema is not counted; :name is bound in ExistsSequence.
        /// </summary>
        private const string selectExists = "select count(*) from sys.sequences where schema_id = schema_id() and name = :name";

        private const string selectAllSequences = "select name from sys.sequences where schema_id = schema_id()";

        private const string selectNextValue = "select next value for {0}";

        /// <summary>Reserves a range; the first value of the range is returned in @first.</summary>
        private const string reserveRange = "sp_sequence_get_range";

        /// <summary>
        /// {0} takes the name and {1} the value the sequence hands out next.
        /// </summary>
        private const string restartSequence = "alter sequence {0} restart with {1}";

        private readonly Connection connection;

        /// <summary>
        /// The connection is kept for the life of the object and used by every statement; a null
        /// one is rejected here rather than at the first query.
        /// </summary>
        internal SqlServer2012Sequence([NotNull] Connection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            this.connection = connection;
        }

        /// <summary>
        /// Round-trips the name through SqlServerObjectName, so bare and qualified names are
        /// written in one form wherever they are spliced into statement text.
        /// </summary>
        private static string Quote(string name)
        {
            return SqlServerObjectName.Parse(name).ToString();
        }

        private void Execute(string sql)
        {
            using (Command command = new Command(sql, this.connection))
            {
                command.ExecuteNonQuery();
            }
        }

        public void CreateSequence(string name, long value)
        {
            // InvariantCulture formats the start value the same way whatever the current culture
            // is.
            Execute(string.Format(System.Globalization.CultureInfo.InvariantCulture, createSequence, Quote(name), value));
        }

        public void DropSequence(string name)
        {
            Execute(string.Format(dropSequence, Quote(name)));
        }

        public bool ExistsSequence(string name)
        {
            using (Command command = new Command(selectExists, this.connection))
            {
                // Only the last part of the name is bound, so a schema given in name does not
                // narrow the search; the query's schema_id() does.
                command.Parameters.Add(new DataParameter("name", DbDataType.String, SqlServerObjectName.Parse(name).Name, ParameterDirection.Input));
                return Convert.ToInt64(command.ExecuteScalar()) > 0;
            }
        }

        public ICollection<string> GetSequenceNames()
        {
            List<string> sequenceNames = new List<string>();
            using (Command command = new Command(selectAllSequences, connection))
            using (DataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    sequenceNames.Add(reader.GetString(0));
                }
            }

            return sequenceNames;
        }

        public long GetSequenceValueAndIncrement(string name)
        {
            // Each call consumes one value: a sequence created with start 5 returns 5, then 6, and
            // so on.
            using (Command command = new Command(string.Format(selectNextValue, Quote(name)), this.connection))
            {
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        public long GetSequenceValueAndIncrement(string name, int amount)
        {
            // Zero and negative amounts are rejected before any statement runs.
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(amount), amount, "Amount must be more than 0.");
            }

            // A single value takes the same path as the one-argument overload, without the
            // procedure call.
            if (amount == 1)
            {
                return this.GetSequenceValueAndIncrement(name);
            }

            // The procedure reserves amount consecutive values in one call; with the sequence at
            // 10 and amount 3 it returns 10, and the next caller starts at 13, since these
            // sequences increment by 1.
            using (Command command = new Command(reserveRange, this.connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                // The procedure receives the name as given, without Quote.
                command.Parameters.Add(new DataParameter("sequence_name", DbDataType.String, name, ParameterDirection.Input));
                command.Parameters.Add(new DataParameter("range_size", DbDataType.Int64, (long)amount, ParameterDirection.Input));
                // range_first_value is a sql_variant output, hence DbDataType.Other;
                // Convert.ToInt64 turns its value into a long.
                DataParameter first = new DataParameter("range_first_value", DbDataType.Other, ParameterDirection.Output);
                command.Parameters.Add(first);
                command.ExecuteNonQuery();
                return Convert.ToInt64(first.Value);
            }
        }

        public void ResetSequence(string name, long minValue)
        {
            // After the restart the next value handed out is minValue itself.
            Execute(string.Format(System.Globalization.CultureInfo.InvariantCulture, restartSequence, Quote(name), minValue));
        }
    }
}
