using System;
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
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || result == null)
            {
                return false;
            }
            using (SqliteCommand command = db.CreateCommand("INSERT INTO SheetComparison (Name, SourceSectionHref, TargetPath, TargetSectionName, CompareTime, ProjectInternal) VALUES (@p0, @p1, @p2, @p3, @p4, @p5); SELECT last_insert_rowid();",
                result.ComparisonName, result.SourceSectionHref, result.TargetPath, result.TargetSectionName, result.CompareTime.Ticks, result.IsProjectInternalComparison ? 1 : 0))
            {
                result.DatabaseId = Convert.ToInt32(command.ExecuteScalar());
                return true;
            }
        }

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
        /// Removes the result's row and its difference items; false when no result has that ID.
        /// </summary>
        public static bool DeleteComparisonResult(IDbConnection connection, int comparisonId)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero)
            {
                return false;
            }
            using (SqliteCommand command = db.CreateCommand("DELETE FROM SheetDifference WHERE ComparisonId = @p0", comparisonId))
            {
                command.ExecuteNonQuery();
            }
            using (SqliteCommand command = db.CreateCommand("DELETE FROM SheetComparison WHERE Id = @p0", comparisonId))
            {
                return command.ExecuteNonQuery() > 0;
            }
        }
    }
}
