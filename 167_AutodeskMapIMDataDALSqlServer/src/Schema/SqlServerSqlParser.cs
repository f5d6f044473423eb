/*
 * Scans Transact-SQL text between a start position and an end bound, skipping whitespace and
 * comments, reading single identifiers and assembling them into qualified object names. Each
 * reader takes the position by reference and moves it only past what it consumed; Identifier and
 * ObjectName leave it untouched on failure, so a caller can try another form at the same spot.
 * ObjectName calls Whitespace and Identifier for every part and passes the parts to
 * SqlServerObjectName.Create, while the keyword set answers whether a word must be quoted.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Schema
{
    /// <summary>
    /// Reads the pieces of Transact-SQL text that the SQL Server layer needs: whitespace, reserved
    /// keywords and (qualified) object names.
    /// </summary>
    internal static class SqlServerSqlParser
    {
        /// <summary>The reserved keywords of Transact-SQL; an identifier spelled like one must be quoted.</summary>
        private static readonly HashSet<string> keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "ADD", "ALL", "ALTER", "AND", "ANY", "AS", "ASC", "AUTHORIZATION", "BACKUP", "BEGIN", "BETWEEN", "BREAK",
            "BROWSE", "BULK", "BY", "CASCADE", "CASE", "CHECK", "CHECKPOINT", "CLOSE", "CLUSTERED", "COALESCE",
            "COLLATE", "COLUMN", "COMMIT", "COMPUTE", "CONSTRAINT", "CONTAINS", "CONTAINSTABLE", "CONTINUE",
            "CONVERT", "CREATE", "CROSS", "CURRENT", "CURRENT_DATE", "CURRENT_TIME", "CURRENT_TIMESTAMP",
            "CURRENT_USER", "CURSOR", "DATABASE", "DBCC", "DEALLOCATE", "DECLARE", "DEFAULT", "DELETE", "DENY",
            "DESC", "DISK", "DISTINCT", "DISTRIBUTED", "DOUBLE", "DROP", "DUMP", "ELSE", "END", "ERRLVL", "ESCAPE",
            "EXCEPT", "EXEC", "EXECUTE", "EXISTS", "EXIT", "EXTERNAL", "FETCH", "FILE", "FILLFACTOR", "FOR",
            "FOREIGN", "FREETEXT", "FREETEXTTABLE", "FROM", "FULL", "FUNCTION", "GOTO", "GRANT", "GROUP", "HAVING",
            "HOLDLOCK", "IDENTITY", "IDENTITY_INSERT", "IDENTITYCOL", "IF", "IN", "INDEX", "INNER", "INSERT",
            "INTERSECT", "INTO", "IS", "JOIN", "KEY", "KILL", "LEFT", "LIKE", "LINENO", "LOAD", "MERGE", "NATIONAL",
            "NOCHECK", "NONCLUSTERED", "NOT", "NULL", "NULLIF", "OF", "OFF", "OFFSETS", "ON", "OPEN",
            "OPENDATASOURCE", "OPENQUERY", "OPENROWSET", "OPENXML", "OPTION", "OR", "ORDER", "OUTER", "OVER",
            "PERCENT", "PIVOT", "PLAN", "PRECISION", "PRIMARY", "PRINT", "PROC", "PROCEDURE", "PUBLIC",
            "RAISERROR", "READ", "READTEXT", "RECONFIGURE", "REFERENCES", "REPLICATION", "RESTORE", "RESTRICT",
            "RETURN", "REVERT", "REVOKE", "RIGHT", "ROLLBACK", "ROWCOUNT", "ROWGUIDCOL", "RULE", "SAVE", "SCHEMA",
            "SECURITYAUDIT", "SELECT", "SEMANTICKEYPHRASETABLE", "SEMANTICSIMILARITYDETAILSTABLE",
            "SEMANTICSIMILARITYTABLE", "SESSION_USER", "SET", "SETUSER", "SHUTDOWN", "SOME", "STATISTICS",
            "SYSTEM_USER", "TABLE", "TABLESAMPLE", "TEXTSIZE", "THEN", "TO", "TOP", "TRAN", "TRANSACTION", "TRIGGER",
            "TRUNCATE", "TRY_CONVERT", "TSEQUAL", "UNION", "UNIQUE", "UNPIVOT", "UPDATE", "UPDATETEXT", "USE", "USER",
            "VALUES", "VARYING", "VIEW", "WAITFOR", "WHEN", "WHERE", "WHILE", "WITH", "WITHIN GROUP", "WRITETEXT"
        };

        /// <summary>
        /// True if <paramref name="word"/> is a reserved keyword, in any letter case.
        /// </summary>
        public static bool IsKeyword([NotNull] string word)
        {
            return keywords.Contains(word);
        }

        /// <summary>
        /// Moves <paramref name="pos"/> over whitespace, "--" line comments and "/* */" block comments.
        /// </summary>
        public static void Whitespace([NotNull] string text, ref int pos, int end)
        {
            // end bounds the scan instead of text.Length, so a caller can parse a slice of a
            // longer statement; the loop stops on the first character that starts neither
            // whitespace nor a comment.
            while (pos < end)
            {
                if (char.IsWhiteSpace(text[pos]))
                {
                    pos++;
                }
                else if (pos + 1 < end && text[pos] == '-' && text[pos + 1] == '-')
                {
                    // A line comment runs up to its newline, which the next round skips as
                    // whitespace; without a newline the scan stops at end.
                    while (pos < end && text[pos] != '\n')
                        pos++;
                }
                else if (pos + 1 < end && text[pos] == '/' && text[pos + 1] == '*')
                {
                    // The search covers only the text between the opener and end: with pos 4 and
                    // end 20 it starts at 6 and looks at 14 characters. An unclosed comment
                    // swallows everything up to end.
                    int close = text.IndexOf("*/", pos + 2, end - pos - 2, StringComparison.Ordinal);
                    pos = close < 0 ? end : close + 2;
                }
                else
                {
                    // pos now points at the first significant character.
                    return;
                }
            }
        }

        /// <summary>
        /// Reads one identifier: a regular one, or one quoted in brackets (with "]]" for "]") or in
        /// double quotes (with "\"\"" for "\""). <paramref name="pos"/> moves only on success.
        /// </summary>
        public static bool Identifier([NotNull] string text, ref int pos, int end, out string identifier)
        {
            // identifier is null on every failure path.
            identifier = null;
            if (pos >= end)
                return false;
            char open = text[pos];
            if (open == '[' || open == '"')
            {
                // A bracket is closed by "]", a double quote by another double quote.
                char close = open == '[' ? ']' : '"';
                var builder = new StringBuilder();
                for (int i = pos + 1; i < end; i++)
                {
                    if (text[i] != close)
                    {
                        builder.Append(text[i]);
                    }
                    else if (i + 1 < end && text[i + 1] == close)
                    {
                        // A doubled closer is an escaped one: "[a]]b]" yields a]b.
                        builder.Append(close);
                        i++;
                    }
                    else
                    {
                        // An empty quoted name such as [] counts as no identifier.
                        if (builder.Length == 0)
                            return false;
                        identifier = builder.ToString();
                        // pos moves past the closing character only here.
                        pos = i + 1;
                        return true;
                    }
                }
                // No closer before end: failure, with pos unchanged.
                return false;
            }

            int start = pos;
            int j = pos;
            while (j < end)
            {
                char ch = text[j];
                // A regular identifier starts with a letter, "_" or "#"; digits, "@" and "$" are
                // allowed only after the first character, so "t1" reads whole while "1t" fails and
                // "a.b" stops at the dot.
                if (char.IsLetter(ch) || ch == '_' || ch == '#' || (j > start && (char.IsDigit(ch) || ch == '@' || ch == '$')))
                    j++;
                else
                    break;
            }
            if (j == start)
                return false;
            identifier = text.Substring(start, j - start);
            pos = j;
            return true;
        }

        /// <summary>
        /// Reads a simple or qualified object name, server.database.schema.name, whose inner parts
        /// may be left empty (db..name). <paramref name="pos"/> moves only on success.
        /// </summary>
        public static bool ObjectName([NotNull] string text, ref int pos, int end, out SqlServerObjectName result)
        {
            // p is a working copy of pos, so a failure anywhere leaves the caller's position
            // unchanged.
            result = null;
            var parts = new List<string>();
            int p = pos;
            while (true)
            {
                Whitespace(text, ref p, end);
                string part;
                if (Identifier(text, ref p, end, out part))
                {
                    parts.Add(part);
                }
                else if (parts.Count > 0 && p < end && text[p] == '.')
                {
                    // An empty part is allowed only after a first part and in front of a dot, so
                    // "db..t" yields db, null, t, while a leading dot fails.
                    parts.Add(null);
                }
                else
                {
                    return false;
                }
                int afterPart = p;
                Whitespace(text, ref p, end);
                // The count check stops after four parts: in "a.b.c.d.e" the fourth dot is not
                // consumed and the name ends at d, leaving ".e" for the caller.
                if (p < end && text[p] == '.' && parts.Count < 4)
                {
                    p++;
                    continue;
                }
                // Whitespace after the last part is given back, so pos ends right after the name;
                // in "t  where" it stops just after t.
                p = afterPart;
                break;
            }

            // The last part is null only when a fourth part is empty, as in "a.b.c..x", where
            // parsing halts at the empty fourth part; such a name is rejected.
            string name = parts[parts.Count - 1];
            if (name == null)
                return false;
            // Parts map from the right: "s.t" gives schema s and name t, while "srv.db.s.t" fills
            // all four fields.
            string schema = parts.Count > 1 ? parts[parts.Count - 2] : null;
            string database = parts.Count > 2 ? parts[parts.Count - 3] : null;
            string server = parts.Count > 3 ? parts[0] : null;
            result = SqlServerObjectName.Create(server, database, schema, name);
            // pos moves only once the whole name is accepted.
            pos = p;
            return true;
        }
    }
}
