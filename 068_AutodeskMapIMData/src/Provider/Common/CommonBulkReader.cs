using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Provider.Common
{
    /// <summary>
    /// Reads the chosen fields of a table row by row: one select over the table with an optional
    /// condition and order clause, run with the given parameters. The optimization level is kept
    /// for back ends that read in other ways; this reader reads with one command.
    /// </summary>
    public class CommonBulkReader : IDisposable
    {
        private readonly int level;
        private readonly CommonConnection connection;
        private readonly string table;
        private readonly string primaryKey;
        private readonly List<KeyValuePair<string, Type>> fieldsToRead = new List<KeyValuePair<string, Type>>();
        private readonly List<CommonDataParameter> parameters = new List<CommonDataParameter>();
        private bool disposed;

        public CommonBulkReader(BulkReader.OptimizationLevel optimizationLevel, [NotNull] CommonConnection connection, [NotNull] string table, [CanBeNull] string primaryKey, [CanBeNull] Type primaryKeyType)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            if (String.IsNullOrEmpty(table)) throw new ArgumentNullException("table");
            this.level = (int)optimizationLevel;
            this.connection = connection;
            this.table = table;
            this.primaryKey = primaryKey;
            if (!String.IsNullOrEmpty(primaryKey))
                fieldsToRead.Add(new KeyValuePair<string, Type>(primaryKey, primaryKeyType));
        }

        public CommonConnection Connection
        {
            get { return connection; }
        }

        public int Level
        {
            get { return level; }
        }

        public string Table
        {
            get { return table; }
        }

        public string PrimaryKey
        {
            get { return primaryKey; }
        }

        public string Condition { get; set; }

        public string OrderClause { get; set; }

        /// <summary>The fields read, in the order of the values in each row (the primary key first).</summary>
        public IList<KeyValuePair<string, Type>> FieldsToRead
        {
            get { return fieldsToRead; }
        }

        public IList<CommonDataParameter> Parameters
        {
            get { return parameters; }
        }

        public virtual bool IsDisposed
        {
            get { return disposed; }
        }

        /// <summary>
        /// Runs the select; each row comes as one array of values (converted to the field types
        /// where given), which is reused for the next row.
        /// </summary>
        public virtual IEnumerable<object[]> ReadRows()
        {
            if (fieldsToRead.Count == 0)
                yield break;
            StringBuilder sql = new StringBuilder("SELECT ");
            for (int i = 0; i < fieldsToRead.Count; i++)
            {
                if (i > 0) sql.Append(", ");
                sql.Append(fieldsToRead[i].Key);
            }
            sql.Append(" FROM ").Append(table);
            if (!String.IsNullOrEmpty(Condition))
                sql.Append(" WHERE ").Append(Condition);
            if (!String.IsNullOrEmpty(OrderClause))
                sql.Append(" ORDER BY ").Append(OrderClause);

            using (CommonCommand command = connection.CreateCommand())
            {
                command.CommandText = sql.ToString();
                foreach (CommonDataParameter parameter in parameters)
                    command.Parameters.Add(parameter);
                using (CommonDataReader reader = command.ExecuteReader())
                {
                    object[] row = new object[fieldsToRead.Count];
                    while (reader.Read())
                    {
                        for (int i = 0; i < row.Length; i++)
                        {
                            object value = reader.GetValue(i);
                            Type type = fieldsToRead[i].Value;
                            if (value == DBNull.Value)
                                value = null;
                            else if (type != null && !type.IsInstanceOfType(value) && value is IConvertible)
                                value = Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
                            row[i] = value;
                        }
                        yield return row;
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            disposed = true;
        }
    }

    /// <summary>
    /// Takes the place of a disposed bulk reader; it keeps the settings and reads nothing.
    /// </summary>
    internal sealed class DisposedBulkReader : CommonBulkReader
    {
        internal DisposedBulkReader([NotNull] CommonBulkReader readerToReplace)
            : base((BulkReader.OptimizationLevel)readerToReplace.Level, readerToReplace.Connection, readerToReplace.Table, null, null)
        {
        }

        public override bool IsDisposed
        {
            get { return true; }
        }

        public override IEnumerable<object[]> ReadRows()
        {
            throw new ObjectDisposedException("BulkReader");
        }
    }
}
