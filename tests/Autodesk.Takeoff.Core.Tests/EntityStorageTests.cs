/*
 * Round-trips takeoff entities through a real project database file in the temp folder. Entities
 * are stored, modified, locked and deleted through their own database methods, then read back with
 * TakeoffEntitiesLoader or directly with NativeEntityInterface. The nested Project wires a faked
 * instance, core and project around a given DbConnection, with an entity processor that builds
 * what the loader adds into Roots and finds entities by database id in ById. Each test gets its
 * own file, deleted in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Entities.Loader;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DbService;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    public class EntityStorageTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance, and xUnit makes a new instance for each test, so no two tests
        /// share a file.
        /// </summary>
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "entities-" + Guid.NewGuid().ToString("N") + ".db");

        public void Dispose()
        {
            // Also runs for tests that never create the file; File.Delete does not throw when the
            // file is missing.
            File.Delete(mFile);
        }

        // A project on the database: the entity processor links what it is given into a tree.
        private sealed class Project
        {
            /// <summary>
            /// Entities added with a null parent.
            /// </summary>
            public readonly List<ITakeoffEntity> Roots = new List<ITakeoffEntity>();
            /// <summary>
            /// Filled through SetTakeoffEntityByID and read through GetTakeoffEntity; an unknown id
            /// returns null because TryGetValue leaves e null.
            /// </summary>
            public readonly Dictionary<int, ITakeoffEntity> ById = new Dictionary<int, ITakeoffEntity>();
            public readonly ITakeoffInstance Instance;

            public Project(IDbConnection db)
            {
                ITakeoffEntityProcessor processor = Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object>
                {
                    { "AddEntity", (Func<object[], object>)(a =>
                        {
                            // A null parent makes the entity a root; otherwise the parent is cast
                            // to TakeoffEntity and the child appended, as the loader rebuilds the
                            // tree.
                            if (a[0] == null) { Roots.Add((ITakeoffEntity)a[1]); } else { ((TakeoffEntity)a[0]).AppendChild((ITakeoffEntity)a[1]); }
                            return true;
                        }) },
                    { "SetTakeoffEntityByID", (Func<object[], object>)(a => { ById[((ITakeoffEntity)a[0]).DatabaseID] = (ITakeoffEntity)a[0]; return null; }) },
                    { "GetTakeoffEntity", (Func<object[], object>)(a => { ITakeoffEntity e; ById.TryGetValue((int)a[0], out e); return e; }) },
                });
                ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object> { { "ActiveDbConnection", db }, { "EntityProcessor", processor } });
                Dictionary<string, object> core = new Dictionary<string, object> { { "TakeoffEntityDbHelper", Fake<ITakeoffEntityDBHelper>.Of() } };
                // Kept as a dictionary so TakeoffCore can be added after the core, which itself
                // answers TakeoffInstance with this instance.
                Dictionary<string, object> instance = new Dictionary<string, object> { { "ActiveProject", project } };
                Instance = Fake<ITakeoffInstance>.Of(instance);
                core["TakeoffInstance"] = Instance;
                instance["TakeoffCore"] = Fake<ITakeoffCore>.Of(core);
            }
        }

        private ITakeoffGroup StoreWalls(Project project, out ITakeoffItem item, out ITakeoffObject line)
        {
            ITakeoffGroup group = TakeoffEntityBuilder.CreateGroup(project.Instance, "Walls");
            item = TakeoffEntityBuilder.CreateTakeoffItem(project.Instance, TakeoffEntityType.Linear, "Baseboard");
            line = TakeoffEntityBuilder.CreateTakeoffObject(project.Instance, TakeoffEntityType.Linear, EntitySource.Auto, "Line 1", "guid-1");
            ((TakeoffEntity)group).AppendChild(item);
            ((TakeoffEntity)item).AppendChild(line);
            // Cost and length are set before storing so the reload can prove they are part of the
            // stored records.
            item.MaterialCost.UnitCost = 2.5;
            item.MaterialCost.QuantityType = TakeoffQuantityType.Quantity1;
            line.GetValue(TakeoffValueType.Length).OriginalValue = 42;
            // Each store must succeed; the group is stored first and the line last.
            Assert.True(group.StoreInDatabase());
            Assert.True(item.StoreInDatabase());
            Assert.True(line.StoreInDatabase());
            return group;
        }

        [Fact]
        public void StoredTreeIsLoadedBackFromTheProjectDatabase()
        {
            DbConnection db = new DbConnection();
            Assert.True(db.CreateDatabase(mFile));
            ITakeoffItem item;
            ITakeoffObject line;
            // Only the database is kept from this project; the loader later runs in a new one.
            StoreWalls(new Project(db), out item, out line);
            item.Name = "Skirting";
            // The rename is written by ModifyInDatabase, so "Skirting" after loading shows the
            // modified record replaced the first one.
            Assert.True(item.ModifyInDatabase());
            // Closed and reopened so the load reads from the file, not from a live connection.
            db.Close();

            Assert.True(db.OpenExistingDatabase(mFile));
            Project reopened = new Project(db);
            // The loader calls AddEntity on the new project's processor, which fills Roots and the
            // children.
            Assert.True(TakeoffEntitiesLoader.Instance().Load(reopened.Instance));
            db.Close();

            ITakeoffEntity group = Assert.Single(reopened.Roots);
            Assert.Equal("Walls", group.Name);
            ITakeoffItem loadedItem = Assert.IsAssignableFrom<ITakeoffItem>(Assert.Single(group.Children));
            Assert.Equal("Skirting", loadedItem.Name);
            Assert.Equal(TakeoffEntityType.Linear, loadedItem.Type);
            Assert.Equal(2.5, loadedItem.MaterialCost.UnitCost);
            Assert.Equal(TakeoffQuantityType.Quantity1, loadedItem.MaterialCost.QuantityType);
            ITakeoffObject loadedLine = Assert.IsAssignableFrom<ITakeoffObject>(Assert.Single(loadedItem.Children));
            Assert.Equal("guid-1", loadedLine.Guid);
            Assert.Equal(42, loadedLine.GetValue(TakeoffValueType.Length).OriginalValue);
            // The line keeps its database id across the round trip.
            Assert.Equal(line.DatabaseID, loadedLine.DatabaseID);
        }

        [Fact]
        public void ARecordNamingATypeEntitiesAreNotMadeOfIsRefused()
        {
            DbConnection db = new DbConnection();
            Assert.True(db.CreateDatabase(mFile));
            // A StringCollection serialized with BinaryFormatter is not a type entities are made
            // of.
            MemoryStream record = new MemoryStream();
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(record, new System.Collections.Specialized.StringCollection());
            // Inserted as a root row, parent -1, with type 0, so the root query below reads it.
            using (Microsoft.Data.Sqlite.SqliteCommand command = db.CreateCommand("INSERT INTO TakeoffEntity (ParentId, EntityType, Record) VALUES (-1, 0, @p0)", record.ToArray()))
            {
                command.ExecuteNonQuery();
            }

            // Reading the root level refuses the record and raises SerializationException instead
            // of returning an entity.
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => NativeEntityInterface.GetChildEntitiesForParentWithID(db, false, -1));
            db.Close();
        }

        [Fact]
        public void AnAreaItemsHatchIsReadBackFromThePatternFile()
        {
            DbConnection db = new DbConnection();
            Assert.True(db.CreateDatabase(mFile));
            // The area item has no parent, so it is stored as a root.
            IAreaTakeoffItem area = (IAreaTakeoffItem)TakeoffEntityBuilder.CreateTakeoffItem(new Project(db).Instance, TakeoffEntityType.Area, "Floor");
            area.Hatch.Data = Fake<ITakeoffHatchData>.Of(new Dictionary<string, object> { { "Name", "CROSS" } });
            area.Hatch.Angle = 45;
            Assert.True(area.StoreInDatabase());

            // Loaded into a new project on the same open connection, without a close in between.
            Project reopened = new Project(db);
            Assert.True(TakeoffEntitiesLoader.Instance().Load(reopened.Instance));
            db.Close();

            // The single root is the area item, with the hatch angle kept as stored.
            IAreaTakeoffItem loaded = Assert.IsAssignableFrom<IAreaTakeoffItem>(Assert.Single(reopened.Roots));
            Assert.Equal(45, loaded.Hatch.Angle);
            // The pattern file gives its line angles in degrees; they are read as radians.
            Assert.Equal("CROSS", loaded.Hatch.Data.Name);
            // π/2 radians is 90 degrees.
            Assert.Equal(new[] { 0d, Math.PI / 2 }, loaded.Hatch.Data.Lines.Select(l => l.Angle));
        }

        [Fact]
        public void AnObjectsDimensionIsMappedFromTheDrawingPropertyNamed()
        {
            // The connection is never opened; mapping does not use the database.
            Project project = new Project(new DbConnection());
            ITakeoffObject line = TakeoffEntityBuilder.CreateTakeoffObject(project.Instance, TakeoffEntityType.Linear, EntitySource.Auto, "Line 1", "guid-1");
            // One property named "Run" with value "12.5" of type "double".
            IList<Autodesk.Takeoff.Utilities.Common.InstanceDwfProperty> properties = new List<Autodesk.Takeoff.Utilities.Common.InstanceDwfProperty>
            {
                new Autodesk.Takeoff.Utilities.Common.InstanceDwfProperty("Run", "12.5", "Geometry", null, null, "double", null)
            };

            // Maps the Length dimension to Run: the text 12.5 is parsed into the Length value and
            // Run is kept as MapLength.
            Assert.True(line.DoMapping("Length", "Run", properties));
            Assert.Equal(12.5, line.GetValue(TakeoffValueType.Length).OriginalValue);
            Assert.Equal("Run", line.MapLength);

            // A property the object does not have, or an unknown dimension, maps nothing.
            Assert.False(line.DoMapping("Length", "Missing", properties));
            // A failed mapping leaves the earlier MapLength unchanged.
            Assert.False(line.DoMapping("Depth", "Run", properties));
            Assert.Equal("Run", line.MapLength);
        }

        [Fact]
        public void DeletingAnEntityDeletesWhatIsStoredUnderIt()
        {
            DbConnection db = new DbConnection();
            Assert.True(db.CreateDatabase(mFile));
            Project project = new Project(db);
            ITakeoffItem item;
            ITakeoffObject line;
            ITakeoffGroup group = StoreWalls(project, out item, out line);

            // After the delete the group's id is reset to -1, no root rows remain, and the line's
            // id resolves to no type, so the rows stored under the group went too.
            Assert.True(group.DeleteFromDatabase());
            Assert.Equal(-1, group.DatabaseID);
            Assert.Empty(NativeEntityInterface.GetChildEntitiesForParentWithID(db, false, -1));
            Assert.Equal(TakeoffEntityType.None, NativeEntityInterface.GetEntityTypeFromEntityID(db, line.DatabaseID));
            db.Close();
        }

        [Fact]
        public void LockingStoredEntitiesIsKeptInTheirRecords()
        {
            DbConnection db = new DbConnection();
            Assert.True(db.CreateDatabase(mFile));
            ITakeoffItem item;
            ITakeoffObject line;
            ITakeoffGroup group = StoreWalls(new Project(db), out item, out line);

            // Locking takes a list of database ids; an id with no row, such as 999, makes the call
            // return false.
            Assert.True(InteropTakeoffEntity.SetLocked(db.NativeConnection, new List<int> { group.DatabaseID, line.DatabaseID }, true));
            Assert.False(InteropTakeoffEntity.SetLocked(db.NativeConnection, new List<int> { 999 }, true));

            // Each level is read by its parent's id, -1 for the root level.
            InteropTakeoffEntity storedGroup = Assert.Single(NativeEntityInterface.GetChildEntitiesForParentWithID(db, false, -1));
            InteropTakeoffEntity storedItem = Assert.Single(NativeEntityInterface.GetChildEntitiesForParentWithID(db, true, group.DatabaseID));
            InteropTakeoffEntity storedLine = Assert.Single(NativeEntityInterface.GetChildEntitiesForParentWithID(db, true, item.DatabaseID));
            // Only the listed rows are locked: the item between the group and the line stays
            // unlocked, so locking does not pass down to children.
            Assert.True(storedGroup.Locked);
            Assert.False(storedItem.Locked);
            Assert.True(storedLine.Locked);
            // The record also keeps the group's display name.
            Assert.Equal("Walls", storedGroup.DisplayName);
            db.Close();
        }

        [Fact]
        public void NothingIsWrittenForAnEntityNeverStoredOrWithoutAnOpenDatabase()
        {
            DbConnection db = new DbConnection();
            Project project = new Project(db);
            ITakeoffItem item = TakeoffEntityBuilder.CreateTakeoffItem(project.Instance, TakeoffEntityType.Linear, "Baseboard");

            // No database is open yet, so storing fails and the id stays -1.
            Assert.False(item.StoreInDatabase());
            Assert.Equal(-1, item.DatabaseID);

            Assert.True(db.CreateDatabase(mFile));
            // Once a database is open, modify and delete still fail for an item with no row, and
            // no root rows appear.
            Assert.False(item.ModifyInDatabase());
            Assert.False(item.DeleteFromDatabase());
            Assert.Empty(NativeEntityInterface.GetChildEntitiesForParentWithID(db, false, -1));
            db.Close();
        }
    }
}
