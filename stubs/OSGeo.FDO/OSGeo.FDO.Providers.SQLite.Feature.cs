// Stands in for the feature data access library's SQLite provider ("OSGeo.SQLite"): the feature
// commands. A feature class is the table of that name (a "schema:" prefix is dropped), the filter is
// taken as the SQL condition (FDO's simple comparisons read the same), and the schema "Default"
// describes the file's tables.
using System.Collections.Generic;
using System.Text;
using Microsoft.Data.Sqlite;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.Feature;
using OSGeo.FDO.Commands.Schema;
using OSGeo.FDO.Expression;
using OSGeo.FDO.Schema;

namespace OSGeo.FDO.Providers.SQLite
{
    internal partial class SqliteFdoConnection
    {
        partial void CreateFeatureCommand(CommandType commandType, ref ICommand command)
        {
            switch (commandType)
            {
                case CommandType.CommandType_Insert: command = new SqliteInsert(this); break;
                case CommandType.CommandType_Update: command = new SqliteUpdate(this); break;
                case CommandType.CommandType_Delete: command = new SqliteDelete(this); break;
                case CommandType.CommandType_DescribeSchema: command = new SqliteDescribeSchema(this); break;
            }
        }
    }

    internal abstract partial class SqliteFeatureCommand : SqliteCommandBase
    {
        private string table;
        private string filter;

        protected SqliteFeatureCommand(SqliteFdoConnection owner) : base(owner)
        {
        }

        public PropertyValueCollection PropertyValues { get; } = new PropertyValueCollection();

        public void SetFeatureClassName(string className)
        {
            int colon = className.IndexOf(':');
            table = colon < 0 ? className : className.Substring(colon + 1);
        }

        public void SetFilter(string filterText) => filter = filterText;

        protected static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        protected string Table => Quote(table ?? throw new Common.Exception("No feature class is named."));

        protected string Where => string.IsNullOrEmpty(filter) ? string.Empty : " WHERE " + filter;

        protected SqliteCommand Create(string sql)
        {
            SqliteCommand command = owner.Native.CreateCommand();
            command.CommandText = sql;
            command.Transaction = owner.CurrentTransaction?.Native;
            return command;
        }

        protected static void Bind(SqliteCommand command, string name, ValueExpression value) =>
            command.Parameters.AddWithValue(name, value is LiteralValue literal ? SqliteSqlCommand.ToNative(literal) : System.DBNull.Value);

        protected int Run(SqliteCommand command)
        {
            try
            {
                return command.ExecuteNonQuery();
            }
            catch (SqliteException e)
            {
                throw new Common.Exception(e.Message, e.SqliteErrorCode, e);
            }
        }
    }

    internal partial class SqliteInsert : SqliteFeatureCommand, IInsert
    {
        internal SqliteInsert(SqliteFdoConnection owner) : base(owner)
        {
        }

        public IFeatureReader Execute()
        {
            var columns = new StringBuilder();
            var values = new StringBuilder();
            using (SqliteCommand command = Create(string.Empty))
            {
                for (int i = 0; i < PropertyValues.Count; i++)
                {
                    PropertyValue property = PropertyValues[i];
                    columns.Append(i == 0 ? "" : ", ").Append(Quote(property.Name));
                    values.Append(i == 0 ? "" : ", ").Append("@p").Append(i);
                    Bind(command, "@p" + i, property.Value);
                }
                command.CommandText = "INSERT INTO " + Table + " (" + columns + ") VALUES (" + values + ")";
                Run(command);
                command.CommandText = "SELECT last_insert_rowid()";
                command.Parameters.Clear();
                return new InsertedFeatures((long)command.ExecuteScalar());
            }
        }

        /// <summary>The inserted feature: its row id.</summary>
        private sealed class InsertedFeatures : IFeatureReader
        {
            private readonly long rowId;
            private bool read;

            internal InsertedFeatures(long rowId)
            {
                this.rowId = rowId;
            }

            public bool ReadNext() => !read && (read = true);

            /// <summary>
            /// Every property name gives the row id here, unlike FDO's insert reader, which gives
            /// each identity property of the inserted feature under its own name.
            /// </summary>
            public long GetInt64(string propertyName) => rowId;

            public void Close()
            {
            }

            public void Dispose()
            {
            }
        }
    }

    internal partial class SqliteUpdate : SqliteFeatureCommand, IUpdate
    {
        internal SqliteUpdate(SqliteFdoConnection owner) : base(owner)
        {
        }

        public int Execute()
        {
            var set = new StringBuilder();
            using (SqliteCommand command = Create(string.Empty))
            {
                for (int i = 0; i < PropertyValues.Count; i++)
                {
                    PropertyValue property = PropertyValues[i];
                    set.Append(i == 0 ? "" : ", ").Append(Quote(property.Name)).Append(" = @p").Append(i);
                    Bind(command, "@p" + i, property.Value);
                }
                command.CommandText = "UPDATE " + Table + " SET " + set + Where;
                return Run(command);
            }
        }
    }

    internal partial class SqliteDelete : SqliteFeatureCommand, IDelete
    {
        internal SqliteDelete(SqliteFdoConnection owner) : base(owner)
        {
        }

        public int Execute()
        {
            using (SqliteCommand command = Create("DELETE FROM " + Table + Where))
            {
                return Run(command);
            }
        }
    }

    internal partial class SqliteDescribeSchema : SqliteCommandBase, IDescribeSchema
    {
        internal SqliteDescribeSchema(SqliteFdoConnection owner) : base(owner)
        {
        }

        public string SchemaName { get; set; }

        public Common.StringCollection ClassNames { get; set; }

        public FeatureSchemaCollection Execute()
        {
            var wanted = new List<string>();
            if (ClassNames != null)
                foreach (Common.StringElement name in ClassNames)
                    wanted.Add(name.String.Substring(name.String.IndexOf(':') + 1));
            var schema = new FeatureSchema("Default", string.Empty);
            using (SqliteCommand command = owner.Native.CreateCommand())
            {
                command.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%'";
                command.Transaction = owner.CurrentTransaction?.Native;
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string table = reader.GetString(0);
                        if (wanted.Count == 0 || wanted.Exists(w => string.Equals(w, table, System.StringComparison.OrdinalIgnoreCase)))
                            schema.Classes.Add(new Class(table, string.Empty));
                    }
                }
            }
            var schemas = new FeatureSchemaCollection();
            if (SchemaName == null || SchemaName == schema.Name)
                schemas.Add(schema);
            return schemas;
        }
    }
}
