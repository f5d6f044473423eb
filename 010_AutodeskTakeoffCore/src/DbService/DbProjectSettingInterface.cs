/*
 * Keeps project settings as text key/value rows and fills or reads several list tables, all
 * through DbConnection.CreateCommand with positional @pN parameters. The typed AddProjectSetting
 * and GetProjectSetting overloads convert to and from invariant-culture strings and call the
 * string overloads, so a value written by one typed overload reads back through the matching one.
 * The list tables are append-only: writers insert new rows, and readers append rows in Id order to
 * the caller's list without clearing it. To replace a list's stored contents, call the matching
 * Clear method first and then add the rows again. A transaction begun on the connection covers
 * these writes, because CreateCommand binds each command to it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Microsoft.Data.Sqlite;

namespace Autodesk.Takeoff.DbService
{
    /// <summary>
    /// Reads and writes the project's settings in its database: named values, the workbook tab
    /// order, custom filters, tree-list columns and report templates. Every call answers false
    /// when the connection is not an open project database.
    /// </summary>
    public static class DbProjectSettingInterface
    {
        /// <summary>
        /// Key is the primary key. With overwrite true, INSERT OR REPLACE replaces any existing
        /// row. With overwrite false, INSERT OR IGNORE keeps the stored row and changes nothing, so
        /// the method returns false. Example: with "A" holding "1", calling it with "A", "2" and
        /// overwrite false returns false, and "A" still holds "1". A null key returns false; a null
        /// value is stored as NULL.
        /// </summary>
        public static bool AddProjectSetting(IDbConnection connection, string key, string value, bool overwrite)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || key == null)
            {
                return false;
            }
            string sql = overwrite
                ? "INSERT OR REPLACE INTO ProjectSetting (Key, Value) VALUES (@p0, @p1)"
                : "INSERT OR IGNORE INTO ProjectSetting (Key, Value) VALUES (@p0, @p1)";
            return Execute(db, sql, key, value) > 0;
        }

        public static bool AddProjectSetting(IDbConnection connection, string key, double value, bool overwrite)
        {
            // The "R" round-trip format written in the invariant culture lets double.TryParse
            // restore the same value exactly, for example 0.1 is written as "0.1" and never as
            // "0,1".
            return AddProjectSetting(connection, key, value.ToString("R", CultureInfo.InvariantCulture), overwrite);
        }

        public static bool AddProjectSetting(IDbConnection connection, string key, int value, bool overwrite)
        {
            return AddProjectSetting(connection, key, value.ToString(CultureInfo.InvariantCulture), overwrite);
        }

        public static bool AddProjectSetting(IDbConnection connection, string key, bool value, bool overwrite)
        {
            // bool.ToString writes "True" or "False", which the bool overload of GetProjectSetting
            // reads back with bool.TryParse.
            return AddProjectSetting(connection, key, value.ToString(), overwrite);
        }

        /// <summary>
        /// value is assigned only when a row exists. ExecuteScalar gives null when there is no row,
        /// which returns false. It gives DBNull when the row holds NULL, which returns true with
        /// value set to null. This lets a caller tell a missing key from a stored null.
        /// </summary>
        public static bool GetProjectSetting(IDbConnection connection, string key, ref string value)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || key == null)
            {
                return false;
            }
            using (SqliteCommand command = db.CreateCommand("SELECT Value FROM ProjectSetting WHERE Key = @p0", key))
            {
                object result = command.ExecuteScalar();
                if (result == null)
                {
                    return false;
                }
                value = result == DBNull.Value ? null : (string)result;
                return true;
            }
        }

        public static bool GetProjectSetting(IDbConnection connection, string key, ref double value)
        {
            string text = null;
            double parsed;
            // A missing key, a stored NULL or unparsable text returns false and leaves value
            // unchanged. NumberStyles.Float accepts exponents such as "1E-05".
            if (!GetProjectSetting(connection, key, ref text) || !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
            {
                return false;
            }
            value = parsed;
            return true;
        }

        public static bool GetProjectSetting(IDbConnection connection, string key, ref int value)
        {
            string text = null;
            int parsed;
            // Text outside the int range, such as "3000000000", fails TryParse and returns false.
            if (!GetProjectSetting(connection, key, ref text) || !int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
            {
                return false;
            }
            value = parsed;
            return true;
        }

        public static bool GetProjectSetting(IDbConnection connection, string key, ref bool value)
        {
            string text = null;
            bool parsed;
            // bool.TryParse ignores case and surrounding white space, so "true" and " False " are
            // also read.
            if (!GetProjectSetting(connection, key, ref text) || !bool.TryParse(text, out parsed))
            {
                return false;
            }
            value = parsed;
            return true;
        }

        /// <summary>
        /// Empties the tables that saving appends to: custom filters, tab order and tree-list columns.
        /// </summary>
        public static bool ClearAssistantSettingTable(IDbConnection connection)
        {
            // Returns true whether or not any rows existed; the three DELETE statements run as one
            // command.
            DbConnection db = Open(connection);
            if (db == null)
            {
                return false;
            }
            Execute(db, "DELETE FROM CustomFilter; DELETE FROM WbTabOrder; DELETE FROM TreeListColumns;");
            return true;
        }

        public static bool AddValueToWbTabOrderTable(IDbConnection connection, int key, int value)
        {
            DbConnection db = Open(connection);
            // DatabaseID is the primary key, so each key holds one tab index and the latest call
            // wins; true when a row was written.
            return db != null && Execute(db, "INSERT OR REPLACE INTO WbTabOrder (DatabaseID, TabIndex) VALUES (@p0, @p1)", key, value) > 0;
        }

        public static bool GetValueFromWbTabOrderTable(IDbConnection connection, int key, ref int value)
        {
            DbConnection db = Open(connection);
            if (db == null)
            {
                return false;
            }
            using (SqliteCommand command = db.CreateCommand("SELECT TabIndex FROM WbTabOrder WHERE DatabaseID = @p0", key))
            {
                object result = command.ExecuteScalar();
                if (result == null || result == DBNull.Value)
                {
                    return false;
                }
                // SQLite returns integers as 64-bit values, so Convert.ToInt32 narrows the stored
                // number to int.
                value = Convert.ToInt32(result, CultureInfo.InvariantCulture);
                return true;
            }
        }

        public static bool AddValueToCustomFilterTable(IDbConnection connection, _structCustomFilter filter)
        {
            DbConnection db = Open(connection);
            // There is no unique key, so every call adds a new row, even for a filter identical to
            // one already stored.
            return db != null && Execute(db,
                "INSERT INTO CustomFilter (Words, Search, ObjectType, Mapping, DateModified, Filter, Position, SelectedIndex) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                filter.Words, filter.Search, filter.ObjectType, filter.Mapping, filter.DateModified, filter.Filter, filter.Position, filter.SelectedIndex) > 0;
        }

        public static bool GetValueFromCustomFilterTable(IDbConnection connection, ref List<_structCustomFilter> filters)
        {
            DbConnection db = Open(connection);
            if (db == null)
            {
                return false;
            }
            // Id is AUTOINCREMENT, so ORDER BY Id returns filters in the order they were added.
            // Rows are appended to filters, which must not be null.
            using (SqliteCommand command = db.CreateCommand("SELECT Words, Search, ObjectType, Mapping, DateModified, Filter, Position, SelectedIndex FROM CustomFilter ORDER BY Id"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    filters.Add(new _structCustomFilter
                    {
                        Words = reader.IsDBNull(0) ? string.Empty : reader.GetString(0),
                        Search = reader.GetInt32(1),
                        ObjectType = reader.GetInt32(2),
                        Mapping = reader.IsDBNull(3) ? string.Empty : reader.GetString(3),
                        DateModified = reader.GetInt32(4),
                        Filter = reader.GetInt32(5),
                        Position = reader.GetInt32(6),
                        SelectedIndex = reader.GetInt32(7)
                    });
                }
            }
            return true;
        }

        public static bool AddValueToTreeListColumnsTable(IDbConnection connection, List<_structColumnInfo> columns)
        {
            DbConnection db = Open(connection);
            if (db == null)
            {
                return false;
            }
            // Each column is a separate insert and its row count is ignored, so the method returns
            // true even for an empty list.
            foreach (_structColumnInfo column in columns)
            {
                Execute(db, "INSERT INTO TreeListColumns (Type, ColumnIndex, Name, EntityID, VisibleIndex, Width) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                    column.Type, column.Index, column.Name, column.EntityID, column.VisibleIndex, column.Width);
            }
            return true;
        }

        public static bool GetValueFromTreeListColumnsTable(IDbConnection connection, ref List<_structColumnInfo> columns)
        {
            DbConnection db = Open(connection);
            if (db == null)
            {
                return false;
            }
            using (SqliteCommand command = db.CreateCommand("SELECT Type, ColumnIndex, Name, EntityID, VisibleIndex, Width FROM TreeListColumns ORDER BY Id"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    columns.Add(new _structColumnInfo
                    {
                        Type = reader.GetInt32(0),
                        Index = reader.GetInt32(1),
                        Name = reader.IsDBNull(2) ? null : reader.GetString(2),
                        EntityID = reader.GetInt32(3),
                        VisibleIndex = reader.GetInt32(4),
                        Width = reader.GetInt32(5)
                    });
                }
            }
            return true;
        }

        public static bool ClearCrystalReportTemplateTable(IDbConnection connection)
        {
            DbConnection db = Open(connection);
            if (db == null)
            {
                return false;
            }
            // Removes every template; the report templates are then written again one by one with
            // AddValueToCrystalReportTemplateTable.
            Execute(db, "DELETE FROM CrystalReportTemplate");
            return true;
        }

        public static bool AddValueToCrystalReportTemplateTable(IDbConnection connection, TakeoffCrystalReportTemplate template)
        {
            DbConnection db = Open(connection);
            // A null template returns false without touching the database.
            return db != null && template != null && Execute(db,
                "INSERT INTO CrystalReportTemplate (ReportName, HeaderImageFile, FooterImageFile, ReportStyle, HeaderStyle, FooterStyle, Level, LabelStyle, ShowGrid, PageBreak, NumberPages, Landscape, SelectColumns, SelectEntities) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13)",
                template.ReportName, template.HeaderImageFile, template.FooterImageFile, template.ReportStyle, template.HeaderStyle, template.FooterStyle,
                template.Level, template.LabelStyle, template.ShowGrid, template.PageBreak, template.NumberPages, template.Landscape,
                template.SelectColumns, template.SelectEntities) > 0;
        }

        public static bool GetValueFromCrystalReportTemplateTable(IDbConnection connection, ref List<TakeoffCrystalReportTemplate> templates)
        {
            DbConnection db = Open(connection);
            if (db == null)
            {
                return false;
            }
            using (SqliteCommand command = db.CreateCommand("SELECT ReportName, HeaderImageFile, FooterImageFile, ReportStyle, HeaderStyle, FooterStyle, Level, LabelStyle, ShowGrid, PageBreak, NumberPages, Landscape, SelectColumns, SelectEntities FROM CrystalReportTemplate ORDER BY Id"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    TakeoffCrystalReportTemplate template = new TakeoffCrystalReportTemplate();
                    template.ReportName = reader.IsDBNull(0) ? null : reader.GetString(0);
                    template.HeaderImageFile = reader.IsDBNull(1) ? null : reader.GetString(1);
                    template.FooterImageFile = reader.IsDBNull(2) ? null : reader.GetString(2);
                    template.ReportStyle = reader.GetInt32(3);
                    template.HeaderStyle = reader.GetInt32(4);
                    template.FooterStyle = reader.GetInt32(5);
                    template.Level = reader.GetInt32(6);
                    template.LabelStyle = reader.GetInt32(7);
                    // Bool parameters are stored as the integers 0 and 1, which GetBoolean reads
                    // back as false and true.
                    template.ShowGrid = reader.GetBoolean(8);
                    template.PageBreak = reader.GetBoolean(9);
                    template.NumberPages = reader.GetBoolean(10);
                    template.Landscape = reader.GetBoolean(11);
                    template.SelectColumns = reader.IsDBNull(12) ? null : reader.GetString(12);
                    template.SelectEntities = reader.IsDBNull(13) ? null : reader.GetString(13);
                    templates.Add(template);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null for any IDbConnection that is not a DbConnection, or for one that is
        /// closed. AddProjectSetting and GetProjectSetting repeat this check inline, together with
        /// a null-key check.
        /// </summary>
        private static DbConnection Open(IDbConnection connection)
        {
            DbConnection db = connection as DbConnection;
            return db == null || db.NativeConnection == IntPtr.Zero ? null : db;
        }

        /// <summary>
        /// Returns the number of rows changed as reported by ExecuteNonQuery; callers compare it
        /// with 0 to see whether an insert or replace took effect.
        /// </summary>
        private static int Execute(DbConnection db, string sql, params object[] parameters)
        {
            using (SqliteCommand command = db.CreateCommand(sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }
    }
}
