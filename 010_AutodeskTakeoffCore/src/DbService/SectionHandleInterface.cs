using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Microsoft.Data.Sqlite;

namespace Autodesk.Takeoff.DbService
{
    /// <summary>
    /// The per-section object property table of the project database: the properties of the
    /// drawing objects of each section (sheet or model), one row per property under the section's
    /// href. Deleting a section only flags its rows, so that undo can bring them back; pasting a
    /// section copies the source section's rows to the new one.
    /// </summary>
    public static class SectionHandleInterface
    {
        /// <summary>
        /// Flags (deleted true) or restores (false) the property rows of the given sections.
        /// </summary>
        public static bool UpdateObjectPropertiesTable(IDbConnection connection, IList<string> sectionHrefs, bool deleted)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || sectionHrefs == null)
            {
                return false;
            }
            foreach (string href in sectionHrefs)
            {
                using (SqliteCommand command = db.CreateCommand("UPDATE SectionObjectProperty SET Deleted = @p0 WHERE SectionHref = @p1", deleted ? 1 : 0, href))
                {
                    command.ExecuteNonQuery();
                }
            }
            return true;
        }

        /// <summary>
        /// Drops the rows of deleted sections for good (their delete can no longer be undone).
        /// </summary>
        public static bool DeleteObjectPropertiesTable(IDbConnection connection)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero)
            {
                return false;
            }
            using (SqliteCommand command = db.CreateCommand("DELETE FROM SectionObjectProperty WHERE Deleted = 1"))
            {
                command.ExecuteNonQuery();
            }
            return true;
        }

        /// <summary>
        /// Copies the live property rows of each source section (key) to its pasted section (value).
        /// </summary>
        public static bool CopyPasteObjectProperties(IDbConnection connection, IDictionary<string, string> sectionMap)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || sectionMap == null)
            {
                return false;
            }
            foreach (KeyValuePair<string, string> pair in sectionMap)
            {
                using (SqliteCommand command = db.CreateCommand("INSERT INTO SectionObjectProperty (SectionHref, NodeId, Name, Value, Deleted) SELECT @p0, NodeId, Name, Value, 0 FROM SectionObjectProperty WHERE SectionHref = @p1 AND Deleted = 0", pair.Value, pair.Key))
                {
                    command.ExecuteNonQuery();
                }
            }
            return true;
        }
    }
}
