/*
 * Reads and writes the takeoff tree in a SQLite project database through a DbConnection that wraps
 * a native handle. Each entity is one TakeoffEntity row holding its parent ID, its entity type and
 * the whole object as a BinaryFormatter record. Store inserts or updates that row, and SetLocked
 * and SetVisibility go through Update, which reads, changes and rewrites records one at a time.
 * Markups, user-defined fields and catalog parameters sit in their own tables keyed by EntityId,
 * so loading children also reads markups and deleting an entity clears those tables for the whole
 * subtree. The rest keeps sheet-level data, and each method taking IDbConnection does nothing
 * unless it is a DbConnection with a non-zero handle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel.Processor;
using Microsoft.Data.Sqlite;

namespace Autodesk.Takeoff.DbService
{
    /// <summary>
    /// Stores the takeoff tree in the project database: one row per entity under its parent's ID
    /// (-1 for the roots), holding the entity's record, one row per object markup, and the
    /// user-defined fields and catalog parameters of each entity.
    /// </summary>
    public static class NativeEntityInterface
    {
        /// <summary>
        /// Fails with false, not an exception, for a null connection, a zero handle or a null
        /// entity.
        /// </summary>
        public static bool Store(DbConnection db, InteropTakeoffEntity entity)
        {
            if (db == null || db.NativeConnection == IntPtr.Zero || entity == null)
            {
                return false;
            }
            // The record is serialized before any ID is assigned, so a newly inserted row holds
            // DatabaseID -1 inside its record; readers take the ID from the Id column instead.
            byte[] record = Serialize(entity);
            // IDs of 0 and below count as not stored, so such an entity is always inserted as a
            // new row.
            if (entity.DatabaseID > 0)
            {
                // The values after the SQL are given for @p0, @p1 and so on, in order.
                using (SqliteCommand command = db.CreateCommand("UPDATE TakeoffEntity SET ParentId = @p0, EntityType = @p1, Record = @p2 WHERE Id = @p3",
                    entity.ParentID, (int)entity.EntityType, record, entity.DatabaseID))
                {
                    // True only when a row with that ID existed; updating a deleted row writes
                    // nothing and returns false rather than inserting.
                    return command.ExecuteNonQuery() > 0;
                }
            }
            // The parent ID and entity type are copied into columns so children and types can be
            // queried without opening the record.
            using (SqliteCommand command = db.CreateCommand("INSERT INTO TakeoffEntity (ParentId, EntityType, Record) VALUES (@p0, @p1, @p2); SELECT last_insert_rowid();",
                entity.ParentID, (int)entity.EntityType, record))
            {
                // last_insert_rowid runs in the same command as the insert, so the ID written back
                // is the one this row received.
                entity.DatabaseID = Convert.ToInt32(command.ExecuteScalar());
                return true;
            }
        }

        public static bool SetLocked(DbConnection db, IList<int> databaseIDs, bool locked)
        {
            // The lambda runs on each freshly read record, so only Locked changes and every other
            // stored field is kept as it was.
            return Update(db, databaseIDs, entity => entity.Locked = locked);
        }

        /// <summary>
        /// Shows or hides the stored entities with these IDs; false when one of them is not stored.
        /// </summary>
        public static bool SetVisibility(DbConnection db, IList<int> databaseIDs, bool visible)
        {
            return Update(db, databaseIDs, entity => entity.Visible = visible);
        }

        /// <summary>
        /// Applies one change to every listed record: each is read, deserialized, changed in memory
        /// and written back with Store. The result is true only if every ID was found and every
        /// store succeeded; an empty list gives true.
        /// </summary>
        private static bool Update(DbConnection db, IList<int> databaseIDs, Action<InteropTakeoffEntity> change)
        {
            if (db == null || db.NativeConnection == IntPtr.Zero || databaseIDs == null)
            {
                return false;
            }
            bool all = true;
            foreach (int databaseID in databaseIDs)
            {
                InteropTakeoffEntity entity = null;
                using (SqliteCommand command = db.CreateCommand("SELECT Record FROM TakeoffEntity WHERE Id = @p0", databaseID))
                {
                    object record = command.ExecuteScalar();
                    // A missing row gives null and a NULL column gives DBNull, neither of which is
                    // a byte array, so both count as not found.
                    if (record is byte[])
                    {
                        entity = Deserialize((byte[])record);
                    }
                }
                if (entity == null)
                {
                    // A missing ID does not stop the loop; the remaining IDs are still changed.
                    all = false;
                    continue;
                }
                // The record's own DatabaseID may still be the -1 it was inserted with; without
                // taking the ID from the query, Store would insert a duplicate row instead of
                // updating this one.
                entity.DatabaseID = databaseID;
                change(entity);
                // &= evaluates Store every time, so later IDs are still written after one fails;
                // for example, with IDs 3 and 9 where 9 is missing, 3 is updated and the result is
                // false.
                all &= Store(db, entity);
            }
            return all;
        }

        /// <summary>
        /// The records stored under the given parent, in the order they were stored. With
        /// hasParent false the roots are read, whatever the ID given.
        /// </summary>
        public static List<InteropTakeoffEntity> GetChildEntitiesForParentWithID(IDbConnection connection, bool hasParent, int parentID)
        {
            List<InteropTakeoffEntity> children = new List<InteropTakeoffEntity>();
            DbConnection db = connection as DbConnection;
            // Gives an empty list, never null, when there is no usable DbConnection.
            if (db == null || db.NativeConnection == IntPtr.Zero)
            {
                return children;
            }
            // Roots are stored with ParentId -1, the default ParentID of a new entity, which is
            // why hasParent false queries -1.
            using (SqliteCommand command = db.CreateCommand("SELECT Id, Record FROM TakeoffEntity WHERE ParentId = @p0 ORDER BY Id", hasParent ? parentID : -1))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    InteropTakeoffEntity entity = Deserialize((byte[])reader.GetValue(1));
                    // As in Update, the Id column and not the serialized value gives the row's ID.
                    entity.DatabaseID = reader.GetInt32(0);
                    children.Add(entity);
                }
            }
            // Markups are not in the record, so each instance gets one further query after the
            // reader above is closed; items and groups are skipped.
            foreach (InteropTakeoffInstance instance in children.FindAll(e => e is InteropTakeoffInstance))
            {
                ReadMarkups(db, instance);
            }
            return children;
        }

        /// <summary>
        /// Fills in the legend visibility of every sheet the project stores markups on (hidden
        /// unless stored as shown) and of every sheet whose visibility was stored.
        /// </summary>
        public static bool GetHrefLegendVisibility(IDbConnection connection, Dictionary<string, bool> visibilities)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || visibilities == null)
            {
                return false;
            }
            // First every sheet with any markup is set to hidden, then stored entries overwrite
            // them; e.g. markups on A and B with stored rows B=1 and C=0 give A false, B true and
            // C false. Keys already in the dictionary for other sheets stay as they are.
            using (SqliteCommand command = db.CreateCommand("SELECT DISTINCT SectionHref FROM InstanceMarkup WHERE SectionHref IS NOT NULL"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    visibilities[reader.GetString(0)] = false;
                }
            }
            using (SqliteCommand command = db.CreateCommand("SELECT SectionHref, Visible FROM LegendVisibility"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Any non-zero Visible counts as shown.
                    visibilities[reader.GetString(0)] = reader.GetInt32(1) != 0;
                }
            }
            return true;
        }

        public static bool StoreLegendVisibility(IDbConnection connection, Dictionary<string, bool> visibilities)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || visibilities == null)
            {
                return false;
            }
            foreach (KeyValuePair<string, bool> visibility in visibilities)
            {
                // INSERT OR REPLACE overwrites a row that would break a uniqueness constraint
                // instead of failing; sheets absent from the dictionary keep their stored rows.
                using (SqliteCommand command = db.CreateCommand("INSERT OR REPLACE INTO LegendVisibility (SectionHref, Visible) VALUES (@p0, @p1)",
                    visibility.Key, visibility.Value ? 1 : 0))
                {
                    command.ExecuteNonQuery();
                }
            }
            // True once all writes have run; the row counts are not checked.
            return true;
        }

        /// <summary>
        /// The legend entries still to be worked through, as they were last stored.
        /// </summary>
        public static bool GetSheetLegendItems(IDbConnection connection, List<Autodesk.Takeoff.Utilities.Common.SheetLegendField> items)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || items == null)
            {
                return false;
            }
            using (SqliteCommand command = db.CreateCommand("SELECT SectionHref, ItemId, CommandType FROM SheetLegendItem ORDER BY Id"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                // Entries are appended in Id order to the caller's list, which is not cleared
                // first.
                while (reader.Read())
                {
                    items.Add(new Autodesk.Takeoff.Utilities.Common.SheetLegendField(reader.GetString(0), reader.GetInt32(1), reader.GetString(2)));
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces the stored legend entries with these.
        /// </summary>
        public static bool StoreSheetLegendItems(IDbConnection connection, List<Autodesk.Takeoff.Utilities.Common.SheetLegendField> items)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || items == null)
            {
                return false;
            }
            // Everything is deleted first, so an empty list leaves the table empty, and the list's
            // order becomes the Id order of the next read.
            using (SqliteCommand command = db.CreateCommand("DELETE FROM SheetLegendItem"))
            {
                command.ExecuteNonQuery();
            }
            foreach (Autodesk.Takeoff.Utilities.Common.SheetLegendField item in items)
            {
                using (SqliteCommand command = db.CreateCommand("INSERT INTO SheetLegendItem (SectionHref, ItemId, CommandType) VALUES (@p0, @p1, @p2)",
                    item.SectionHref, item.ItemDatabaseId, item.CommandType))
                {
                    command.ExecuteNonQuery();
                }
            }
            return true;
        }

        /// <summary>
        /// The program that published the section's drawing, as stored for the section (table
        /// SectionProvider); null when none is stored.
        /// </summary>
        public static string GetProviderByHref(IDbConnection connection, string href)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero)
            {
                return null;
            }
            using (SqliteCommand command = db.CreateCommand("SELECT Provider FROM SectionProvider WHERE SectionHref = @p0", href))
            {
                // as string gives null both when no row matches and when the value is not text;
                // with several matching rows only the first is returned.
                return command.ExecuteScalar() as string;
            }
        }

        public static TakeoffEntityType GetEntityTypeFromEntityID(IDbConnection connection, int databaseID)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero)
            {
                return TakeoffEntityType.None;
            }
            using (SqliteCommand command = db.CreateCommand("SELECT EntityType FROM TakeoffEntity WHERE Id = @p0", databaseID))
            {
                object type = command.ExecuteScalar();
                // No matching row gives null from ExecuteScalar and maps to None, the same value
                // groups and component links store.
                return type == null ? TakeoffEntityType.None : (TakeoffEntityType)Convert.ToInt32(type);
            }
        }

        /// <summary>
        /// The id of the takeoff object whose markup has the given node id on the sheet; 0 when no
        /// stored markup has it.
        /// </summary>
        public static bool GetInstanceID(IDbConnection connection, string markupId, string href, out int instanceId)
        {
            // Set up front so every false return leaves it at 0.
            instanceId = 0;
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero)
            {
                return false;
            }
            // markupId is parsed with Convert.ToInt32, so it must be a decimal integer string, and
            // a null string becomes 0; only the first matching row is used.
            using (SqliteCommand command = db.CreateCommand("SELECT EntityId FROM InstanceMarkup WHERE SectionHref = @p0 AND NodeId = @p1", href, Convert.ToInt32(markupId)))
            {
                object id = command.ExecuteScalar();
                if (id == null || id is DBNull)
                {
                    return false;
                }
                instanceId = Convert.ToInt32(id);
                return true;
            }
        }

        /// <summary>
        /// Deletes an entity with everything stored under it and their markups.
        /// </summary>
        public static bool DeleteEntity(IDbConnection connection, int databaseID)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || databaseID < 0)
            {
                return false;
            }
            // Child IDs are collected and the reader is closed before any delete is issued.
            List<int> children = new List<int>();
            using (SqliteCommand command = db.CreateCommand("SELECT Id FROM TakeoffEntity WHERE ParentId = @p0", databaseID))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    children.Add(reader.GetInt32(0));
                }
            }
            // Depth first: descendants are deleted before their parent, so no child row is left
            // pointing at a removed parent. The recursion is as deep as the tree, and the
            // children's results are ignored.
            foreach (int child in children)
            {
                DeleteEntity(db, child);
            }
            // The table names come only from this fixed array; each dependent table is cleared by
            // EntityId.
            foreach (string table in new[] { "InstanceMarkup", "UserDefinedField", "CatalogParameter" })
            {
                using (SqliteCommand command = db.CreateCommand("DELETE FROM " + table + " WHERE EntityId = @p0", databaseID))
                {
                    command.ExecuteNonQuery();
                }
            }
            using (SqliteCommand command = db.CreateCommand("DELETE FROM TakeoffEntity WHERE Id = @p0", databaseID))
            {
                // False when no TakeoffEntity row had the ID, even though children and dependent
                // rows were still cleared.
                return command.ExecuteNonQuery() > 0;
            }
        }

        public static bool AddUserDefinedField(IDbConnection connection, UserDefinedField field)
        {
            DbConnection db = connection as DbConnection;
            // A DbEntityId of 0 is accepted; only negative IDs such as an unstored -1 are refused.
            // Keys are not checked for duplicates, so each call adds a row.
            if (db == null || db.NativeConnection == IntPtr.Zero || field == null || field.DbEntityId < 0)
            {
                return false;
            }
            using (SqliteCommand command = db.CreateCommand("INSERT INTO UserDefinedField (EntityId, Key, Value) VALUES (@p0, @p1, @p2)", field.DbEntityId, field.Key, field.Value))
            {
                return command.ExecuteNonQuery() > 0;
            }
        }

        public static bool AddCatalogParameter(IDbConnection connection, CatalogParameter parameter)
        {
            DbConnection db = connection as DbConnection;
            // Same rules as AddUserDefinedField, with units and type stored beside the value.
            if (db == null || db.NativeConnection == IntPtr.Zero || parameter == null || parameter.DbEntityId < 0)
            {
                return false;
            }
            using (SqliteCommand command = db.CreateCommand("INSERT INTO CatalogParameter (EntityId, Key, Value, Units, Type) VALUES (@p0, @p1, @p2, @p3, @p4)",
                parameter.DbEntityId, parameter.Key, parameter.Value, parameter.Units, parameter.Type))
            {
                return command.ExecuteNonQuery() > 0;
            }
        }

        /// <summary>
        /// Replaces the markups stored for an object with the ones given, and gives each its ID.
        /// </summary>
        public static bool StoreMarkups(IDbConnection connection, int entityID, IList<InteropInstanceMarkup> markups)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero || entityID < 0)
            {
                return false;
            }
            // The object's old markups are removed before the list is written, so the list becomes
            // its full set; an empty list removes them all.
            using (SqliteCommand command = db.CreateCommand("DELETE FROM InstanceMarkup WHERE EntityId = @p0", entityID))
            {
                command.ExecuteNonQuery();
            }
            foreach (InteropInstanceMarkup markup in markups)
            {
                markup.OwnerID = entityID;
                // The old rows are gone, so each markup must be inserted; a kept ID above 0 would
                // make StoreMarkup update a deleted row and write nothing.
                markup.DatabaseID = -1;
                StoreMarkup(db, markup);
            }
            // True even if a StoreMarkup call returned false.
            return true;
        }

        public static bool StoreMarkup(DbConnection db, InteropInstanceMarkup markup)
        {
            if (db == null || db.NativeConnection == IntPtr.Zero || markup == null)
            {
                return false;
            }
            // Same insert-or-update rule as Store: IDs above 0 update their row, others insert and
            // receive last_insert_rowid.
            if (markup.DatabaseID > 0)
            {
                using (SqliteCommand command = db.CreateCommand(
                    "UPDATE InstanceMarkup SET EntityId = @p0, SectionHref = @p1, NodeId = @p2, DwfObjectId = @p3, InstanceView = @p4, LineWeight = @p5, TextColor = @p6, FontSize = @p7, LabelPosition = @p8, LabelStyle = @p9 WHERE Id = @p10",
                    markup.OwnerID, markup.SectionHREF, markup.NodeID, markup.DWFObjectID, markup.InstanceView, markup.LineWeight, markup.TextColor, markup.FontSize, markup.LabelPosition, markup.LabelStyle, markup.DatabaseID))
                {
                    return command.ExecuteNonQuery() > 0;
                }
            }
            using (SqliteCommand command = db.CreateCommand(
                "INSERT INTO InstanceMarkup (EntityId, SectionHref, NodeId, DwfObjectId, InstanceView, LineWeight, TextColor, FontSize, LabelPosition, LabelStyle) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9); SELECT last_insert_rowid();",
                markup.OwnerID, markup.SectionHREF, markup.NodeID, markup.DWFObjectID, markup.InstanceView, markup.LineWeight, markup.TextColor, markup.FontSize, markup.LabelPosition, markup.LabelStyle))
            {
                markup.DatabaseID = Convert.ToInt32(command.ExecuteScalar());
                return true;
            }
        }

        private static void ReadMarkups(DbConnection db, InteropTakeoffInstance instance)
        {
            // Markups come back in Id order with OwnerID taken from the instance; text columns may
            // be NULL and become null, while NodeId and DwfObjectId are read as plain numbers.
            using (SqliteCommand command = db.CreateCommand("SELECT Id, SectionHref, NodeId, DwfObjectId, LineWeight, TextColor, FontSize, LabelPosition, LabelStyle, InstanceView FROM InstanceMarkup WHERE EntityId = @p0 ORDER BY Id", instance.DatabaseID))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Appends to Markup, so markups already in the list are kept.
                    instance.Markup.Add(new InteropInstanceMarkup
                    {
                        DatabaseID = reader.GetInt32(0),
                        SectionHREF = reader.IsDBNull(1) ? null : reader.GetString(1),
                        NodeID = reader.GetInt32(2),
                        DWFObjectID = reader.GetInt64(3),
                        LineWeight = reader.IsDBNull(4) ? null : reader.GetString(4),
                        TextColor = reader.IsDBNull(5) ? null : reader.GetString(5),
                        FontSize = reader.IsDBNull(6) ? null : reader.GetString(6),
                        LabelPosition = reader.IsDBNull(7) ? null : reader.GetString(7),
                        LabelStyle = reader.IsDBNull(8) ? null : reader.GetString(8),
                        InstanceView = reader.IsDBNull(9) ? null : reader.GetString(9),
                        OwnerID = instance.DatabaseID
                    });
                }
            }
        }

        /// <summary>
        /// The whole object graph is written, including Dimensions and the cost, quantity and time
        /// holders, but not the markup list marked NonSerialized.
        /// </summary>
        private static byte[] Serialize(InteropTakeoffEntity entity)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, entity);
                return stream.ToArray();
            }
        }

        private static InteropTakeoffEntity Deserialize(byte[] record)
        {
            using (MemoryStream stream = new MemoryStream(record))
            {
                // Type lookup during reading goes through EntityBinder, and the result is cast to
                // InteropTakeoffEntity whatever its concrete type.
                return (InteropTakeoffEntity)new BinaryFormatter { Binder = new EntityBinder() }.Deserialize(stream);
            }
        }
    }
}
