/*
 * Persists sheet comparison results and their difference items in two SQLite tables,
 * SheetComparison and SheetDifference, linked by the comparison's row ID, and reads them back.
 * Each store method inserts a row and selects last_insert_rowid in the same command, then writes
 * the new ID back onto the object it was given. A result must be stored before its items, because
 * an item is filed under that result's ID. Reads append plain DbComparisonResult records and
 * rebuilt DifferenceItem objects in ID order. Deletion removes a result's items before its row,
 * and ClearDangledData sweeps up items whose result row is gone.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Microsoft.Data.Sqlite;

namespace Autodesk.Takeoff.DbService
{
    /// <summary>
    /// Stores sheet comparison results in the project database: one row per result, and one row
    /// per difference item under the result's ID.
    /// </summary>
    public static class SheetCompareInterface
    {
        /// <summary>
        /// Writes the result as a new row and gives it the row's ID.
        /// </summary>
        public static bool StoreComparisonResult(IDbConnection connection, IComparisonResult result)
        {
            // CreateCommand and NativeConnection are used from the concrete DbConnection, so a
            // null connection, any other IDbConnection implementation, or a zero native handle
            // makes the method return false without touching the database.
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || result == null)
            {
                return false;
            }
            // Both statements run in one command, so ExecuteScalar returns the rowid of this
            // insert. CompareTime is stored as its Ticks count and the internal flag as 1 or 0.
            using (SqliteCommand command = db.CreateCommand("INSERT INTO SheetComparison (Name, SourceSectionHref, TargetPath, TargetSectionName, CompareTime, ProjectInternal) VALUES (@p0, @p1, @p2, @p3, @p4, @p5); SELECT last_insert_rowid();",
                result.ComparisonName, result.SourceSectionHref, result.TargetPath, result.TargetSectionName, result.CompareTime.Ticks, result.IsProjectInternalComparison ? 1 : 0))
            {
                // Convert.ToInt32 on the returned long throws OverflowException for a rowid beyond
                // the int range.
                result.DatabaseId = Convert.ToInt32(command.ExecuteScalar());
                return true;
            }
        }

        /// <summary>
        /// Inserts one difference item under comparisonId, which is the DatabaseId that
        /// StoreComparisonResult set, and writes the new row ID into item.DataBaseId. The type is
        /// stored as its integer value and Visible as 1 or 0. No check is made here that a
        /// comparison with that ID exists.
        /// </summary>
        public static bool StoreDifferenceItem(IDbConnection connection, int comparisonId, DifferenceItem item)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || item == null)
            {
                return false;
            }
            using (SqliteCommand command = db.CreateCommand("INSERT INTO SheetDifference (ComparisonId, Type, MarkupInstanceId, DifferenceNumber, Visible) VALUES (@p0, @p1, @p2, @p3, @p4); SELECT last_insert_rowid();",
                comparisonId, (int)item.Type, item.NodeID, item.DifferenceNumber, item.Visible ? 1 : 0))
            {
                item.DataBaseId = Convert.ToInt32(command.ExecuteScalar());
                return true;
            }
        }

        /// <summary>
        /// Appends one row per stored result, in the order they were stored; an internal comparison
        /// reads back with an empty target file name.
        /// </summary>
        public static bool GetComparisonResults(IDbConnection connection, IList<DbComparisonResult> results)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || results == null)
            {
                return false;
            }
            using (SqliteCommand command = db.CreateCommand("SELECT Id, Name, SourceSectionHref, TargetPath, TargetSectionName, CompareTime FROM SheetComparison ORDER BY Id"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    DbComparisonResult result = new DbComparisonResult();
                    result.databaseId = reader.GetInt32(0);
                    // A NULL text column reads back as an empty string and a NULL time as 0, so
                    // callers never see null in these fields.
                    result.comparisonName = reader.IsDBNull(1) ? string.Empty : reader.GetString(1);
                    result.sectionHref = reader.IsDBNull(2) ? string.Empty : reader.GetString(2);
                    result.targetFileName = reader.IsDBNull(3) ? string.Empty : reader.GetString(3);
                    result.targetSectionName = reader.IsDBNull(4) ? string.Empty : reader.GetString(4);
                    // These are raw ticks, so new DateTime(creationTime) gives back the stored
                    // CompareTime.
                    result.creationTime = reader.IsDBNull(5) ? 0 : reader.GetInt64(5);
                    // The list is appended to and never cleared, so any entries already in it stay
                    // ahead of the rows read here.
                    results.Add(result);
                }
            }
            return true;
        }

        /// <summary>
        /// Appends the difference items stored under the result's ID.
        /// </summary>
        public static bool GetDifferenceItem(IDbConnection connection, int comparisonId, IList<DifferenceItem> items)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || items == null)
            {
                return false;
            }
            using (SqliteCommand command = db.CreateCommand("SELECT Id, Type, MarkupInstanceId, DifferenceNumber, Visible FROM SheetDifference WHERE ComparisonId = @p0 ORDER BY Id", comparisonId))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // The constructor takes the type (the integer cast back to DifferenceType),
                    // the MarkupInstanceId that was written from NodeID, and the DifferenceNumber,
                    // in the column order StoreDifferenceItem uses. The row ID and visibility are
                    // set afterwards.
                    DifferenceItem item = new DifferenceItem((DifferenceType)reader.GetInt32(1), reader.GetInt32(2), reader.GetInt32(3));
                    item.DataBaseId = reader.GetInt32(0);
                    // Any nonzero stored value reads back as visible.
                    item.Visible = reader.GetInt32(4) != 0;
                    items.Add(item);
                }
            }
            return true;
        }

        /// <summary>
        /// Removes difference items whose result is no longer stored.
        /// </summary>
        public static bool ClearDangledData(IDbConnection connection)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero)
            {
                return false;
            }
            // For example, items with ComparisonId 7 are removed when no SheetComparison row has
            // Id 7.
            using (SqliteCommand command = db.CreateCommand("DELETE FROM SheetDifference WHERE ComparisonId NOT IN (SELECT Id FROM SheetComparison)"))
            {
                command.ExecuteNonQuery();
            }
            return true;
        }

        /// <summary>
        /// Removes the result's row and its difference items; false when no result has that ID.
        /// </summary>
        public static bool DeleteComparisonResult(IDbConnection connection, int comparisonId)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero)
            {
                return false;
            }
            // Items go first. If no result row with this ID exists, any items under the ID are
            // still removed, and the method returns false.
            using (SqliteCommand command = db.CreateCommand("DELETE FROM SheetDifference WHERE ComparisonId = @p0", comparisonId))
            {
                command.ExecuteNonQuery();
            }
            using (SqliteCommand command = db.CreateCommand("DELETE FROM SheetComparison WHERE Id = @p0", comparisonId))
            {
                // ExecuteNonQuery returns the number of rows deleted, so the result is true only
                // when a row with this ID existed.
                return command.ExecuteNonQuery() > 0;
            }
        }
    }

    /// <summary>
    /// A stored sheet comparison as read from the project database; creationTime holds ticks.
    /// </summary>
    public class DbComparisonResult
    {
        public int databaseId;
        public string comparisonName;
        public string sectionHref;
        /// <summary>
        /// Holds the TargetPath column, and sectionHref holds SourceSectionHref.
        /// </summary>
        public string targetFileName;
        public string targetSectionName;
        public long creationTime;
    }
}
