using System;
using System.Text;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Schema
{
    /// <summary>
    /// Name of a object in SqlServer (table, view, function, procedure)
    /// </summary>
    public abstract class SqlServerObjectName
    {
        /// <summary>
        /// If given, this is the name of the SqlServer server instance
        /// </summary>
        [CanBeNull]
        public virtual string Server
        {
            // The base returns null for every qualifier; each subclass overrides only the parts it
            // holds, so a null part means that qualifier was not given.
            get { return null; }
        }

        /// <summary>
        /// If given, this is the name of the database within the SqlServer server instance
        /// </summary>
        [CanBeNull]
        public virtual string Database
        {
            get { return null; }
        }

        /// <summary>
        /// If given, this is the name of the schema within the database
        /// </summary>
        [CanBeNull]
        public virtual string Schema
        {
            get { return null; }
        }

        /// <summary>
        /// The name of the object
        /// </summary>
        [NotNull]
        public abstract string Name { get; }

        /// <summary>
        /// ToString yields SQL-ready text with each part bracketed only where required, and the DDL
        /// builders in this namespace append it directly.
        /// </summary>
        public override string ToString()
        {
            return ToStringOverride();
        }

        protected abstract string ToStringOverride();

        /* -------------------------------------------------------------------------- */

        [DelegationMethod]
        public static void AppendIdentifier([CanBeNull] string identifier, [NotNull] StringBuilder builder)
        {
            AppendIdentifier(identifier, builder, false);
        }

        /// <summary>
        /// Formats an identifier according to the grammar found in SqlServer Help (identifiers or qualified names).
        /// </summary>
        /// <param name="identifier">Name to format; if null, is skipped</param>
        /// <param name="builder">builder to append the identifier to</param>
        /// <param name="quoteAlways">should be quote and escape the name even if it is rreally not needed?
        /// (it is usually not)</param>
        public static void AppendIdentifier([CanBeNull] string identifier, [NotNull] StringBuilder builder,
                                            bool quoteAlways)
        {
            if (builder == null) throw new ArgumentNullException("builder");
            // Null or empty yields nothing, so a missing schema in a qualified name leaves an
            // empty slot between dots, as in "db..obj".
            if (string.IsNullOrEmpty(identifier)) return;

            // Forced quoting doubles every ']' so the closing bracket stays unambiguous. Example:
            // a]b becomes [a]]b].
            if (quoteAlways)
            {
                builder.Append('[');
                for (int i = 0; i < identifier.Length; i++)
                {
                    char ch = identifier[i];
                    builder.Append(ch);
                    if (ch == ']')
                        builder.Append(ch);
                }
                builder.Append(']');
                return;
            }

            // 1) check for keywords
            if (SqlServerSqlParser.IsKeyword(identifier))
            {
                builder.Append('[');
                builder.Append(identifier);
                builder.Append(']');
                return;
            }

            // 2) verify charset
            int failedIndex;
            if (!FollowsUnquotedCharsetRules(identifier, out failedIndex))
            {
                // 3) escape and append

                int len = identifier.Length;
                builder.Append('[');

                // Characters before the failed index already passed the charset check and cannot
                // be ']', so only the remainder needs doubling.
                for (int i = 0; i < failedIndex; i++)
                    builder.Append(identifier[i]);

                for (int i = failedIndex; i < len; i++)
                {
                    char ch = identifier[i];
                    builder.Append(ch);
                    if (ch == ']')
                        builder.Append(ch);
                }

                builder.Append(']');
                return;
            }

            // Reached only when the name is not a keyword and passes the charset check, so no
            // brackets are written.
            builder.Append(identifier);
        }

        /// <summary>
        /// Verifies whether the name conforms the grammar of regular identifiers (no quoting) in
        /// SqlServer Help. This check does not check for reserved keywords.
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public static bool IsValidUnquotedIdentifier(string identifier)
        {
            // This method throws on null or empty input, while AppendIdentifier silently skips it.
            if (string.IsNullOrEmpty(identifier))
                throw new ArgumentNullException("identifier");

            int failedIndex;
            return !SqlServerSqlParser.IsKeyword(identifier) &&
                   FollowsUnquotedCharsetRules(identifier, out failedIndex);
        }

        /// <summary>
        /// Checks if <paramref name="identifier"/> conforms the grammar of regular identifiers (no quoting) 
        /// in SqlServer Server. 
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="violationIndex"></param>
        /// <returns></returns>
        private static bool FollowsUnquotedCharsetRules(string identifier, out int violationIndex)
        {
            // identifiers Online Help:
            // A regular identifier:
            //  * begins with a letter as defined by the Unicode Standard 3.2.
            //  * contains only letters, numbers, the underscore (_), at sign (@), or number sign (#).
            for (int i = 0; i < identifier.Length; i++)
            {
                char ch = identifier[i];
                // Letters are accepted anywhere, including the first position.
                if (char.IsLetter(ch))
                {
                    continue;
                } else if (i > 0)
                {
                    if (char.IsDigit(ch)) continue;
                    if (ch == '$')
                        continue;
                    if (ch == '@') continue;
                }

                // '_' and '#' are accepted at any position, including the first.
                if (ch == '_')
                    continue;
                if (ch == '#')
                    continue;
                // Reports the first offending position, so AppendIdentifier can copy everything
                // before it without escaping.
                violationIndex = i;
                return false;
            }
            // -1 goes with a true result, and callers read the index only when the result is
            // false.
            violationIndex = -1;
            return true;
        }

        /* -------------------------------------------------------------------------- */

        public static SqlServerObjectName Create([CanBeNull] string server, [CanBeNull] string database,
                                                [CanBeNull] string schema, [NotNull] string name)
        {
            // Chooses the most qualified subclass whose leading part is non-empty. Inner parts may
            // still be empty, as in WithServer with no database.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            // Empty strings count as absent here, the same way the subclass constructors turn
            // empty database or schema into null.
            if (!string.IsNullOrEmpty(server))
                return new WithServer(server, database, schema, name);
            if (!string.IsNullOrEmpty(database))
                return new WithDatabase(database, schema, name);
            if (!string.IsNullOrEmpty(schema))
                return new WithSchema(schema, name);
            return new Simple(name);
        }

        /// <summary>
        /// Expecting <paramref name="objectName"/> to be in a simple or qualified form
        /// </summary>
        /// <param name="objectName">input name to parse</param>
        /// <returns>object model representing the user input</returns>
        /// <exception cref="ArgumentNullException">if <paramref name="objectName"/> is null or empty</exception>
        /// <exception cref="ArgumentException">objectName could not be parsed</exception>
        [BlameCallerForException(typeof(ArgumentException))]
        public static SqlServerObjectName Parse([NotNull] string objectName)
        {
            if (string.IsNullOrEmpty(objectName))
                throw new ArgumentNullException("objectName");

            int pos = 0;
            int endOfString = objectName.Length;
            // Leading and trailing whitespace is allowed around the name. Anything else left after
            // the parsed name makes the whole input fail.
            SqlServerSqlParser.Whitespace(objectName, ref pos, endOfString);
            SqlServerObjectName result;
            if (SqlServerSqlParser.ObjectName(objectName, ref pos, endOfString, out result))
            {
                SqlServerSqlParser.Whitespace(objectName, ref pos, endOfString);
                if (pos == endOfString)
                {
                    return result;
                }
            }
            // A parse failure throws ArgumentOutOfRangeException, which derives from the
            // ArgumentException named in the docs and blame attribute.
            throw new ArgumentOutOfRangeException("objectName", objectName, "Unable to parse object name.");
        }

        #region ObjectName subclasses

        /// <summary>
        /// An unqualified SqlServer object name.
        /// </summary>
        public sealed class Simple : SqlServerObjectName
        {
            private readonly string name;

            public Simple([NotNull] string name)
            {
                if (string.IsNullOrEmpty(name))
                    throw new ArgumentNullException("name", "Object identifier is empty.");
                this.name = name;
            }

            [NotNull]
            public override string Name
            {
                get { return name; }
            }

            protected override string ToStringOverride()
            {
                var s = new StringBuilder();
                AppendIdentifier(Name, s);
                return s.ToString();
            }
        }

        /// <summary>
        /// SqlServer object name qualified by schema
        /// </summary>
        public sealed class WithSchema : SqlServerObjectName
        {
            private readonly string schema;
            private readonly string name;

            public WithSchema([NotNull] string schema, [NotNull] string name)
            {
                if (string.IsNullOrEmpty(schema))
                    throw new ArgumentNullException("schema", "Schema identifier is empty.");
                if (string.IsNullOrEmpty(name))
                    throw new ArgumentNullException("name", "Object identifier is empty.");
                this.schema = schema;
                this.name = name;
            }

            [NotNull]
            public override string Schema
            {
                get { return schema; }
            }

            [NotNull]
            public override string Name
            {
                get { return name; }
            }

            protected override string ToStringOverride()
            {
                var s = new StringBuilder();
                AppendIdentifier(Schema, s);
                s.Append('.');
                AppendIdentifier(Name, s);
                return s.ToString();
            }
        }

        /// <summary>
        /// SqlServer object name qualified by database name
        /// </summary>
        public sealed class WithDatabase : SqlServerObjectName
        {
            private readonly string database;
            private readonly string schema;
            private readonly string name;

            public WithDatabase([NotNull] string database, [CanBeNull] string schema, [NotNull] string name)
            {
                if (string.IsNullOrEmpty(database))
                    throw new ArgumentNullException("database", "Database identifier is empty.");
                if (string.IsNullOrEmpty(name))
                    throw new ArgumentNullException("name", "Object identifier is empty.");
                this.database = database;
                // An empty schema is stored as null so that Schema reports one absent value and
                // ToString writes "db..name".
                this.schema = string.IsNullOrEmpty(schema) ? null : schema;
                this.name = name;
            }
            [NotNull]
            public override string Database
            {
                get { return database; }
            }

            [CanBeNull]
            public override string Schema
            {
                get { return schema; }
            }

            [NotNull]
            public override string Name
            {
                get { return name; }
            }

            protected override string ToStringOverride()
            {
                var s = new StringBuilder();
                AppendIdentifier(Database, s);
                s.Append('.');
                AppendIdentifier(Schema, s);
                s.Append('.');
                AppendIdentifier(Name, s);
                return s.ToString();
            }
        }

        /// <summary>
        /// SqlServer object name qualified by server name
        /// </summary>
        public sealed class WithServer : SqlServerObjectName
        {
            private readonly string server;
            private readonly string database;
            private readonly string schema;
            private readonly string name;

            public WithServer([NotNull] string server, [CanBeNull] string database, [CanBeNull] string schema, [NotNull] string name)
            {
                if (string.IsNullOrEmpty(server))
                    throw new ArgumentNullException("server", "Server identifier is empty.");
                if (string.IsNullOrEmpty(name))
                    throw new ArgumentNullException("name", "Object identifier is empty.");
                this.server = server;
                // Database and schema are normalised to null in the same way. Example: server "s",
                // no database, schema "dbo" gives "s..dbo.name".
                this.database = string.IsNullOrEmpty(database) ? null : database;
                this.schema = string.IsNullOrEmpty(schema) ? null : schema;
                this.name = name;
            }

            [NotNull]
            public override string Server
            {
                get { return server; }
            }

            [CanBeNull]
            public override string Database
            {
                get { return database; }
            }

            [CanBeNull]
            public override string Schema
            {
                get { return schema; }
            }

            [NotNull]
            public override string Name
            {
                get { return name; }
            }

            /// <summary>
            /// Always writes all four parts with three dots, leaving empty slots for absent middle
            /// parts so positions stay fixed.
            /// </summary>
            protected override string ToStringOverride()
            {
                var s = new StringBuilder();
                AppendIdentifier(Server, s);
                s.Append('.');
                AppendIdentifier(Database, s);
                s.Append('.');
                AppendIdentifier(Schema, s);
                s.Append('.');
                AppendIdentifier(Name, s);
                return s.ToString();
            }
        }

        #endregion
    }
}
