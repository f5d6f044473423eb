namespace Autodesk.Map.IM.Data.DAL.SqlServer.Schema.Sequence
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    using Autodesk.Map.IM.Data.DAL;
    using Autodesk.Map.IM.Data.DAL.Schema;
    using Autodesk.Map.IM.Data.Provider;

    using JetBrains.Annotations;

    /// <summary>
    /// Implements sequences for SQL Server 2008 using tables, identity columns,
    /// and stored procedures.   
    /// To implement a sequence named FOO, we use the following ...
    ///   with table 
    ///   <pre>
    ///      create table FOO (EMULATED_SEQUENCE_VALUE bigint identity(1,1), DUMMY tinyint)
    ///   </pre> 
    /// ... and the following stored procedures ...
    ///   <pre>
    ///     /* Increments the sequence and returns the next value in one atomic operation. */
    ///     create procedure FOO_INCREMENT_AND_RETURN(@value bigint out)
    ///     AS 
    ///     BEGIN    
    ///         set nocount on       
    ///         insert into FOO (DUMMY) values (0)  -- inserts a row into table and auto increments
    ///         set @value = SCOPE_IDENTITY()		-- capture identity value - @@IDENTITY does not work because of trigger on insert		
    ///         delete from FOO with (readpast)	    -- clean the table up - use table hints to avoid blocking
    ///         RETURN 1;			
    ///     END
    ///     
    ///     /* Increments the sequence and returns set of numbers. */
    ///     create procedure FOO_INCREMENT_BY_AND_RETURN(@amount int, @value bigint out)
    ///     AS 
    ///     BEGIN    
    ///         set nocount on      
    ///            begin transaction   
    ///                insert into FOO with (TABLOCKX HOLDLOCK) (DUMMY) values (0)  -- inserts a row into table and auto increments
    ///                set @value = SCOPE_IDENTITY()		-- capture identity value - @@IDENTITY does not work because of trigger on insert		
    ///                set identity_insert FOO on
    ///                insert into FOO (EMULATED_SEQUENCE_VALUE) values (@value + @amount -1)
    ///                delete from FOO
    ///            commit transaction  
    ///         RETURN @amount;			
    ///     END
    ///      
    ///     /* Resets the sequence to a new start value. */
    ///     create procedure FOO_RESET(@initialValue bigint)
    ///     AS 
    ///     BEGIN
    ///         declare @value bigint
    ///         set nocount on       
    ///         begin transaction 
    ///             insert into FOO with (TABLOCKX HOLDLOCK) (DUMMY) values (0)  -- inserts a row into table and auto increments
    ///             delete from FOO
    ///             DECLARE @currentValue BIGINT = @initialValue - 1  -- the CURRENT_VALUE wiil be increases by one if the RESEED is the last execution in a batch
    ///             DBCC CHECKIDENT("FOO", RESEED, @currentValue) WITH NO_INFOMSGS
    ///         commit transaction
    ///     END
    /// </pre>    
    /// </summary>
    /// <remarks>
    ///     You might wonder why we do not use the recently introduced sequence object in MS SQL Server. There are a number of problems:
    /// <ul>
    /// <li>
    ///     First and foremostly MS SQL Server only knows a subset of sequence tree semantics.    
    /// </li>
    /// <li>
    ///     MS SQL Server 2016, 2017 sequence objects do not support 
    ///     <pre>SELECT ... FETCH NEXT n ROWS</pre>
    ///     with n being any number != 1 and while
    ///     <pre>SELECT NEXT VALUE FOR ... OVER (ORDER BY ...)</pre>
    ///     is supported this syntax does not return the reserved range of numbers in the expected order - they are ordered by the sequence value not by the order by specified.
    /// </li> 
    /// <li>
    ///     Sequence objects are not updated in the transaction isolation level Serializable. Since Serializable is the way to lock sequences this is a no go.
    /// </li>
    /// </ul>
    /// 
    ///     The downside of this implementation is that reaching the final value of the datatype bigint (int8) will not result in an overflow exception but in the sequence dropping down to 1
    ///     (because of <see cref="Int64.MaxValue"/> + 1 = <see cref="Int64.MinValue"/>). The exception for this behavior is the usage of the method <see cref="ISqlServerSequence.ResetSequence"/>.
    /// </remarks>
    internal class SqlServer2008Sequence: ISqlServerSequence
    {
        /// <summary>
        /// The column name of the identity column in the table emulating the sequence. 
        /// This column should neither be used nor written to.  
        /// </summary>
        private const string emuSequenceColumn = "EMULATED_SEQUENCE_VALUE";

        /// <summary>
        /// A dummy column we need to insert to, inserting default values will fail, and afterwards it is deleted so the space used will not grow.
        /// </summary>
        private const string dummyColumn = "DUMMY";

        /// <summary>
        /// Command to an empty table to the database, this tables will emulate the sequence functionality. 
        /// </summary>
        private const string createSequenceTable = 
            "create table {0} (EMULATED_SEQUENCE_VALUE bigint identity(1,1), DUMMY tinyint)";

        /// <summary>The quantifier to call the increment a stored procedure</summary>
        private const string incrementAndReturn = "_INCREMENT_AND_RETURN";

        /// <summary>The quantifier to call the increment and return a count of requested values stored procedure</summary>
        private const string incrementByAndReturn = "_INCREMENT_BY_AND_RETURN";	

        /// <summary>The quantifier to call the stored procedure to reset the value of a table emulated sequence.</summary>
        private const string resetSequence = "_RESET";

        /// <summary>Command to create the sequence stored procedure for a specific table.</summary> 
        private const string createIncrementSequenceStoredProcedure =
            "create procedure {0}_INCREMENT_AND_RETURN(@value bigint out)\n" +
            "as\n" +
            "begin\n" +
            "    set nocount on\n" + 
            "    insert into {0} (DUMMY) values (0)\n" +
            "    set @value = SCOPE_IDENTITY()\n" +
            "    delete from {0} with (readpast)\n" +
            "    return 1\n" +
            "end";

        /// <summary>
        /// Creates a command to create inside the database a stored procedure for retriving a distinct count of new values of the given sequence.
        /// </summary>
        /// <remarks>
        /// We need to increment by one so that the current value in the SQL Server table is the latest which is assigned. 
        /// We need to insert the value at with identity insert on so that there is no gap inbetween successive transaction.
        /// </remarks>
        private const string createIncrementSequenceByStoredProcedure =
            "create procedure {0}_INCREMENT_BY_AND_RETURN(@amount int, @value bigint out)\n" +
            "as\n" +
            "begin\n" +
            "    set nocount on\n" +
            "    begin transaction\n" +
            "        insert into {0} with (TABLOCKX HOLDLOCK) (DUMMY) values (0)\n" +
            "        set @value = SCOPE_IDENTITY()\n" + 
            "        set identity_insert {0} on\n" +
            "        insert into {0} (EMULATED_SEQUENCE_VALUE) values (@value + @amount - 1)\n" +
            "        delete from {0}\n" +
            "    commit transaction\n" +
            "    return @amount\n" +
            "end";

        /// <summary>Creates a command to create inside the database a stored procedure for resetting the sequence.</summary>
        private const string createResetSequenceStoredProcedure =
            "create procedure {0}_RESET(@initialValue bigint)\n" +
            "as\n" +
            "begin\n" +
            "    declare @value bigint\n" +
            "    set nocount on\n" +
            "    begin transaction\n" +
            "        insert into {0} with (TABLOCKX HOLDLOCK) (DUMMY) values (0)\n" +
            "        delete from {0}\n" +
            "        declare @currentValue bigint = @initialValue - 1\n" +
            "        dbcc checkident(\"{0}\", RESEED, @currentValue) WITH NO_INFOMSGS\n" +
            "    commit transaction\n" +
            "end";

        /// <summary>Command to drop a sequences emulation stored procedures.</summary>
        private const string dropProcedure = "drop procedure {0}";

        /// <summary> Command to get all sequences (tables and identitiy column)</summary>
        private const string selectAllSequences = 
            "select o.name from sys.objects o inner join sys.columns c on (o.object_id = c.object_id) where " +
            "o.schema_id = schema_id()" +  
            " and o.type ='U' and c.is_identity = 1 and c.name = 'EMULATED_SEQUENCE_VALUE' and c.system_type_id = (select system_type_id from sys.types where name = 'bigint')";

        /// <summary>The connection this sequence operations associated with. </summary>
        private readonly Connection connection;

        /// <summary>Creates an SQL Server sequence object which can be used to increment a sequence.</summary>
        /// <param name="connection">The connection associated with.</param>
        internal SqlServer2008Sequence([NotNull] Connection connection)
        {
            // Every operation in this class runs commands on this connection, so a missing
            // connection is rejected up front instead of failing later.
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            this.connection = connection;
        }

        /// <summary>
        /// Creates a new sequence with the given sequence name and the start value. If the connection has cached schema information then the new table is added.
        /// </summary>
        /// <param name="name">Name of the sequence to create.</param>
        /// <param name="value">The value that the sequence should be set to; following items retrieved (by in/decrementation) by this sequence are at least of this value. Defaults to 1 if not given.</param>
        public void CreateSequence(string name, long value)
        {
            // The table and all three stored procedures are created inside one transaction. If any
            // statement throws, Commit is never reached, so a sequence with only some of its parts
            // is not committed.
            using (Transaction tx = this.connection.BeginTransaction())
            {
                // The name is inserted directly into the DDL, so it must already be a valid SQL
                // Server identifier. The procedure names are built by appending suffixes to it.
                var sqlStatement = string.Format(createSequenceTable, name);
                using (Command command = new Command(sqlStatement, this.connection))
                {
                    command.ExecuteNonQuery();
                }

                sqlStatement = string.Format(createIncrementSequenceStoredProcedure, name);
                using (Command command = new Command(sqlStatement, this.connection))
                {
                    command.ExecuteNonQuery();
                }

                sqlStatement = string.Format(createIncrementSequenceByStoredProcedure, name);
                using (Command command = new Command(sqlStatement, this.connection))
                {
                    command.ExecuteNonQuery();
                }

                sqlStatement = string.Format(createResetSequenceStoredProcedure, name);
                using (Command command = new Command(sqlStatement, this.connection))
                {
                    command.ExecuteNonQuery();
                }

                // The identity column starts at 1 with step 1, so a new sequence already hands out
                // 1 first. A reset is needed only for any other start value, and it runs inside
                // the same transaction as the creation.
                if (value != 1L)
                {
                    // The reset procedure must exist before this call, which is why the creation
                    // steps come first.
                    this.ResetSequence(name, value);
                }

                tx.Commit();
            }

            // The cached schema is updated only after the commit, so it never lists a table whose
            // creation might still be rolled back.
            ISchemaInfo info;
            if (this.connection.TryGetCachedSchemaInfo(out info))
            {
                ((SqlServerSchemaInfo)info).ReadTable(name);
            }
        }

        /// <summary>Drops the sequence with the specified name.</summary>
        /// <param name="name">The name of the sequence to drop.</param>
        public void DropSequence(string name)
        {
            using (Transaction tx = this.connection.BeginTransaction())
            {
                // The procedure names must match the suffixes used by the create statements. For
                // "FOO" they are FOO_INCREMENT_AND_RETURN, FOO_INCREMENT_BY_AND_RETURN and
                // FOO_RESET.
                var sqlStatement = string.Format(dropProcedure, name + incrementAndReturn);
                using (Command command = new Command(sqlStatement, this.connection))
                {
                    command.ExecuteNonQuery();
                }

                sqlStatement = string.Format(dropProcedure, name + incrementByAndReturn);
                using (Command command = new Command(sqlStatement, this.connection))
                {
                    command.ExecuteNonQuery();
                }

                sqlStatement = string.Format(dropProcedure, name + resetSequence);
                using (Command command = new Command(sqlStatement, this.connection))
                {
                    command.ExecuteNonQuery();
                }

                ISchemaInfo info = this.connection.GetSchemaInfo();
                ITable table;
                // The table is dropped through the schema info, so the cache stays in step with
                // the database. If the table is not in it, only the procedures are dropped.
                if (info.TryGetTable(name, out table))
                {
                    table.Drop(true);
                }

                // All three procedure drops and the table drop commit together.
                tx.Commit();
            }
        }

        /// <summary>Determines whether a sequence with the specified name exists.</summary>
        /// <param name="name">The name of the sequence.</param>
        /// <returns><c>true</c> if the sequence exists; otherwise, <c>false</c>.</returns>
        public bool ExistsSequence(string name)
        {
            // The schema info is cast to SqlServerSchemaInfo, so the connection must supply SQL
            // Server schema info.
            SqlServerSchemaInfo info = (SqlServerSchemaInfo)this.connection.GetSchemaInfo();

            SqlServerTable table;
            // A table with this name counts as a sequence only if it has the emulation column, as
            // IsSequenceEmulationTable checks. An ordinary table with the same name gives false.
            return info.TryGetTable(name, out table) && IsSequenceEmulationTable(table);
        }

        /// <summary>
        /// Gets the sequence names.
        /// </summary>
        /// <returns>returns the sequence names</returns>
        public ICollection<string> GetSequenceNames()
        {
            // The query returns only tables in the caller's default schema that have a bigint
            // identity column named EMULATED_SEQUENCE_VALUE. If there are none, the list is empty.
            List<string> sequenceNames = new List<string>();
            using (Command command = new Command(selectAllSequences, connection))
            using (DataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    string schemaName = reader.GetString(0);
                    sequenceNames.Add(schemaName);
                }
            }

            return sequenceNames;
        }

        /// <summary>
        /// Gets the next value for the sequence with the specified name and increments the value.
        /// </summary>
        /// <param name="name">The name of the sequence to get the next value from.</param>
        /// <returns>The last value of the sequence.</returns>
        /// <exception cref="FormatException">If the string contains no interpretable number.</exception>
        /// <exception cref="ServerIsBusyDataAccessException">If the server is busy.</exception>
        /// <exception cref="OverflowException">If the sequence has reached the upper limit of long.</exception>
        public long GetSequenceValueAndIncrement(string name)
        {
            // For example, "FOO" calls FOO_INCREMENT_AND_RETURN. The procedure inserts a row,
            // takes SCOPE_IDENTITY() as the value, and deletes rows with readpast so concurrent
            // callers are not blocked by each other.
            string sqlStatement = string.Format("{0}{1}", name, incrementAndReturn);
            using (Command command = new Command(sqlStatement, this.connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                // The parameter name must match the procedure's @value output parameter.
                DataParameter newSequenceValue = new DataParameter("value", DbDataType.Int64, ParameterDirection.Output);
                command.Parameters.Add(newSequenceValue);

                command.ExecuteNonQuery(); 
                // The output value is read only after ExecuteNonQuery has completed. Before that,
                // the parameter holds no value.
                long value = Convert.ToInt64(newSequenceValue.Value);
                return value;
            }

        }

        /// <summary>
        /// Gets the next value for the sequence with the specified name and increase the value by the increment.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The default implementation does not take an increment into account since it is by default one. 
        /// </para>
        /// </remarks> 
        /// <param name="name">The name of the sequence to get the next value.</param>
        /// <param name="amount">The amount to be removed from the table emulating the sequence.</param>
        /// <returns>The last value of a sequence.</returns>
        /// <exception cref="ArgumentOutOfRangeException">If an amount less than one is specified.</exception>
        /// <exception cref="FormatException">If the string contains no interpretable number.</exception>
        /// <exception cref="ServerIsBusyDataAccessException">If the server is busy.</exception>
        /// <exception cref="OverflowException">If the sequence has reached the upper limit of long.</exception>
        public long GetSequenceValueAndIncrement(string name, int amount)
        {
            // Zero or negative amounts are rejected before the server is contacted.
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(amount), amount, "Amount must be more than 0.");
            }

            // A single value goes through the procedure without the exclusive table lock, and it
            // returns the same value that a range of one would.
            if (amount == 1)
            {
                return this.GetSequenceValueAndIncrement(name);
            }

            // The range procedure takes TABLOCKX HOLDLOCK on the table, so concurrent range
            // requests on the same sequence are serialized.
            string sqlStatement = string.Format("{0}{1}", name, incrementByAndReturn);
            using (Command command = new Command(sqlStatement, this.connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                // The procedure reserves @value through @value + amount - 1 by inserting the last
                // number of the range explicitly with identity insert on. The returned value is
                // the first number of the range. For example, if the last value given out was 10
                // and amount is 5, the call returns 11, reserves 11 to 15, and the next caller
                // gets 16.
                DataParameter amountParameter= new DataParameter("amount", DbDataType.Int32, amount, ParameterDirection.Input);
                DataParameter newSequenceValue = new DataParameter("value", DbDataType.Int64, ParameterDirection.Output);
                command.Parameters.Add(amountParameter);
                command.Parameters.Add(newSequenceValue);

                command.ExecuteNonQuery();
                // Callers own every number from the returned value up to value + amount - 1 and
                // must not request them again.
                long value = Convert.ToInt64(newSequenceValue.Value);
                return value;
            }
        }

        /// <summary>Resets the sequence being a table with autoincrement field. The reset of the sequence will use the CHECKIDENT function.</summary>
        /// <param name="name">The name of the sequence to reset.</param>
        /// <param name="minValue">The minimum value which 
        ///     <list type="bullet">
        ///         <item>can not be smaller then <see cref="Int64.MinValue"/> </item>
        ///         <item>can not be smaller than the ending value of another table emulating this sequence</item>
        ///         <item>can not be greater then <see cref="Int64.MaxValue"/> - 1 </item>
        ///     </list>
        /// If the value is greater than <see cref="Int64.MaxValue"/> - 1 it will reset back to <see cref="Int64.MinValue"/>. 
        /// Dropping to <see cref="Int64.MinValue"/>. Overflow will be avoided completly, but therefore the 2 values <see cref="Int64.MaxValue"/> and <see cref="Int64.MinValue"/> can not be used.
        /// If the value submitted to this method is smaller then the last value given out great care has to be taken to not clash with any exisiting objects.
        /// </param>         
        public void ResetSequence(string name, long minValue)
        {
            // The reset procedure reseeds the identity to minValue - 1, so the next value handed
            // out is minValue. For example, minValue 100 reseeds to 99, and the next increment
            // returns 100.
            var sqlStatement = string.Format("{0}{1}", name, resetSequence);
            using (Command command = new Command(sqlStatement, this.connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                // The reset procedure runs its own transaction, which nests inside the caller's
                // transaction when called from CreateSequence.
                command.Parameters.Add(new DataParameter("initialValue", DbDataType.Int64, minValue, ParameterDirection.Input));
                // Numbers already handed out are not checked. Resetting below them lets them be
                // given out again.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Determines whether the specified table emulates a sequence.</summary>
        /// <param name="table">The table.</param>
        /// <returns><c>true</c> if the table emulates a sequence; otherwise, <c>false</c>.</returns>
        public static bool IsSequenceEmulationTable([NotNull] SqlServerTable table)
        {
            // Only a SqlServerTable instance can be examined, since the column lookup depends on
            // it.
            if (table == null)
            {
                throw new ArgumentNullException(nameof(table));
            }

            SqlServerAttribute column;
            // All three conditions must hold: a column named EMULATED_SEQUENCE_VALUE, marked as
            // identity, and typed bigint in any letter case. These are the same criteria that the
            // list query uses on the server catalog.
            return table.TryGetAttribute(emuSequenceColumn, out column) && column.IsIdentity
                && string.Equals("bigint", column.DataType, StringComparison.OrdinalIgnoreCase);
        }
    }
}
