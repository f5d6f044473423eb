using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common.Interfaces;
using Microsoft.Data.Sqlite;

namespace Autodesk.Takeoff.DbService
{
    /// <summary>
    /// The action a markup waits for on a section that is not loaded (the same values as the
    /// geometry processor's Create, Modify and Delete).
    /// </summary>
    public enum LazyActionType
    {
        Create = 0,
        Modify = 1,
        Delete = 2
    }

    /// <summary>
    /// A markup read back from the pending actions: its row, its kind (0 a takeoff object's
    /// markup, 1 a comparison's difference), its owner's row and its section.
    /// </summary>
    public class MarkupInfo
    {
        public int DatabaseID { get; set; }

        public int MarkupType { get; set; }

        public int ObjectDbID { get; set; }

        public string Href { get; set; }
    }

    /// <summary>
    /// The project database's geometry layer: the markups' node ids on their sections, the
    /// actions still to be drawn on sections that are not loaded (table LazyAction, one row per
    /// markup row, kind and action), and the clean-up of rows whose owner is gone.
    /// </summary>
    public static class GeometryDataInterface
    {
        /// <summary>
        /// Adds the pending action for each (markup row, markup kind) pair.
        /// </summary>
        public static bool StoreLazyAction(IDbConnection connection, Collection<KeyValuePair<int, int>> markups, LazyActionType action)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || markups == null)
            {
                return false;
            }
            foreach (KeyValuePair<int, int> markup in markups)
            {
                using (SqliteCommand command = db.CreateCommand("INSERT INTO LazyAction (MarkupId, MarkupType, Action) VALUES (@p0, @p1, @p2)", markup.Key, markup.Value, (int)action))
                {
                    command.ExecuteNonQuery();
                }
            }
            return true;
        }

        public static bool ClearLazyTable(IDbConnection connection)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero)
            {
                return false;
            }
            using (SqliteCommand command = db.CreateCommand("DELETE FROM LazyAction"))
            {
                command.ExecuteNonQuery();
            }
            return true;
        }

        /// <summary>
        /// Adds the markups stored with the given action, in the order they were stored; a row
        /// whose markup is no longer stored is skipped.
        /// </summary>
        public static bool LoadLazyMarkups(IDbConnection connection, int action, ref ICollection<MarkupInfo> infos)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || infos == null)
            {
                return false;
            }
            List<KeyValuePair<int, int>> markups = new List<KeyValuePair<int, int>>();
            using (SqliteCommand command = db.CreateCommand("SELECT MarkupId, MarkupType FROM LazyAction WHERE Action = @p0 ORDER BY rowid", action))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    markups.Add(new KeyValuePair<int, int>(reader.GetInt32(0), reader.GetInt32(1)));
                }
            }
            foreach (KeyValuePair<int, int> markup in markups)
            {
                int ownerId = 0;
                int nodeId = 0;
                string href = null;
                if (GetMarkupInfoByDbId(db, markup.Key, markup.Value, ref ownerId, ref nodeId, ref href))
                {
                    infos.Add(new MarkupInfo { DatabaseID = markup.Key, MarkupType = markup.Value, ObjectDbID = ownerId, Href = href });
                }
            }
            return true;
        }

        /// <summary>
        /// The owner (the takeoff object, or the comparison of a difference), node id and section
        /// of a stored markup; false when it is not stored.
        /// </summary>
        public static bool GetMarkupInfoByDbId(IDbConnection connection, int dbId, int markupType, ref int id, ref int nodeId, ref string href)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero)
            {
                return false;
            }
            string sql = markupType == 0
                ? "SELECT EntityId, NodeId, SectionHref FROM InstanceMarkup WHERE Id = @p0"
                : "SELECT d.ComparisonId, d.MarkupInstanceId, c.SourceSectionHref FROM SheetDifference d JOIN SheetComparison c ON c.Id = d.ComparisonId WHERE d.Id = @p0";
            using (SqliteCommand command = db.CreateCommand(sql, dbId))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                if (!reader.Read())
                {
                    return false;
                }
                id = reader.GetInt32(0);
                nodeId = reader.IsDBNull(1) ? 0 : reader.GetInt32(1);
                href = reader.IsDBNull(2) ? null : reader.GetString(2);
                return true;
            }
        }

        /// <summary>
        /// Gives the stored markups (key: markup row) their new node ids (value); false when one of
        /// them is not stored.
        /// </summary>
        public static bool SetMarkupNodeIds(IDbConnection connection, IDictionary<int, int> nodeIds)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || nodeIds == null)
            {
                return false;
            }
            bool all = true;
            foreach (KeyValuePair<int, int> pair in nodeIds)
            {
                using (SqliteCommand command = db.CreateCommand("UPDATE InstanceMarkup SET NodeId = @p0 WHERE Id = @p1", pair.Value, pair.Key))
                {
                    all &= command.ExecuteNonQuery() > 0;
                }
            }
            return all;
        }

        /// <summary>
        /// Copies the geometry stored under a markup's node id on the section to the new node id,
        /// and gives the markup's row that node id.
        /// </summary>
        public static bool DuplicateGeometryData(IDbConnection connection, string href, int nodeId, int dbId, int newNodeId)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero)
            {
                return false;
            }
            using (SqliteCommand command = db.CreateCommand("INSERT OR REPLACE INTO MarkupGeometry (SectionHref, MarkupId, Type, Points) SELECT SectionHref, @p0, Type, Points FROM MarkupGeometry WHERE SectionHref = @p1 AND MarkupId = @p2", newNodeId, href, nodeId))
            {
                command.ExecuteNonQuery();
            }
            using (SqliteCommand command = db.CreateCommand("UPDATE InstanceMarkup SET NodeId = @p0 WHERE Id = @p1", newNodeId, dbId))
            {
                return command.ExecuteNonQuery() > 0;
            }
        }

        /// <summary>
        /// Deletes the rows left behind by deleted owners: user fields and catalog parameters of
        /// entities no longer stored, and differences of comparisons no longer stored (markup rows
        /// stay: a zone's markup is stored under the zone, which is no entity).
        /// </summary>
        public static bool ClearDangledData(IDbConnection connection)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero)
            {
                return false;
            }
            foreach (string table in new[] { "UserDefinedField", "CatalogParameter" })
            {
                using (SqliteCommand command = db.CreateCommand("DELETE FROM " + table + " WHERE EntityId NOT IN (SELECT Id FROM TakeoffEntity)"))
                {
                    command.ExecuteNonQuery();
                }
            }
            using (SqliteCommand command = db.CreateCommand("DELETE FROM SheetDifference WHERE ComparisonId NOT IN (SELECT Id FROM SheetComparison)"))
            {
                command.ExecuteNonQuery();
            }
            return true;
        }
    }
}
