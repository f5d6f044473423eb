/*
 * Runs CreateZoneCommand against a real SQLite database file in the temp folder. It then opens
 * that file with Microsoft.Data.Sqlite to check what was written. The command goes through a
 * ZoneProcessor that is also registered on the core. It must store the zone's markup as a single
 * InstanceMarkup row, even when the command is executed twice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DbService;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test and disposes it afterwards, so each test gets its
    /// own database file.
    /// </summary>
    public class ZoneStorageTests : IDisposable
    {
        /// <summary>
        /// A GUID keeps the file name unique, so parallel or earlier runs cannot share a database.
        /// </summary>
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "zones-" + Guid.NewGuid().ToString("N") + ".db");

        public void Dispose()
        {
            File.Delete(mFile);
        }

        [Fact]
        public void CreatingAZoneAddsItAndStoresItsMarkupOnce()
        {
            DbConnection db = new DbConnection();
            Assert.True(db.CreateDatabase(mFile));
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object> { { "ActiveDbConnection", db } });
            Dictionary<string, object> core = new Dictionary<string, object> { { "TakeoffEventManager", Fake<Autodesk.Takeoff.Common.Events.ITakeoffEventManager>.Of() } };
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "ActiveProject", project }, { "TakeoffCore", Fake<ITakeoffCore>.Of(core) } });
            ZoneProcessor zones = new ZoneProcessor(instance);
            // Registered after construction because the processor needs the instance, and the
            // instance's core must hand back this same processor.
            core["ZoneProcessor"] = zones;
            Zone zone = new Zone(7, "sheet-1.dwf", "Zone_1", new List<int>());
            // The markup gets no DataBaseId until it is stored; 12 is the node ID the row is
            // expected to carry.
            zone.Markup = new Markup(null, "sheet-1.dwf", 12, 34L);

            CreateZoneCommand command = new CreateZoneCommand(instance, zone);
            command.DoExecute();
            // Storing assigns the row's ID to the markup, so a positive value shows an insert
            // happened.
            int stored = zone.Markup.DataBaseId;
            Assert.True(stored > 0);
            Assert.Same(zone, zones.GetZone("sheet-1.dwf", "Zone_1"));

            // Done again, the markup's row is updated in place and keeps its ID.
            command.DoExecute();
            Assert.Equal(stored, zone.Markup.DataBaseId);
            // The project connection is closed before a second connection opens the same file.
            db.Close();

            using (SqliteConnection check = new SqliteConnection("Data Source=" + mFile))
            {
                check.Open();
                SqliteCommand count = check.CreateCommand();
                // With a single row, each MIN is that row's own value: the entity ID comes from
                // the zone (7), not the markup.
                count.CommandText = "SELECT COUNT(*), MIN(EntityId), MIN(NodeId), MIN(SectionHref) FROM InstanceMarkup";
                using (SqliteDataReader reader = count.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal(1L, reader.GetInt64(0));
                    Assert.Equal(7L, reader.GetInt64(1));
                    Assert.Equal(12L, reader.GetInt64(2));
                    Assert.Equal("sheet-1.dwf", reader.GetString(3));
                }
            }
        }
    }
}
