/*
 * Checks the project settings class against a freshly created database file. Tab order rows are
 * inserted directly and read back by sheet database ID. Saving then rewrites the table, and the
 * rows must come back unchanged. The project fake supplies only a database connection, so the save
 * runs with no custom filters configured.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.DbService;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The project's own settings kept in its database: the workbook's tab order is read per sheet and
    // written back, with the other settings, when the project is saved.
    public class TakeoffProjectSettingsTests : IDisposable
    {
        /// <summary>
        /// A unique temporary file per test class instance.
        /// </summary>
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N") + ".d2p");
        private readonly DbConnection mDb = new DbConnection();

        public void Dispose()
        {
            // Closes the connection before deleting the file it holds open.
            mDb.Close();
            File.Delete(mFile);
        }

        [Fact]
        public void TabOrderIsReadPerSheetAndSavedWithAProjectThatHasNoCustomFilters()
        {
            Assert.True(mDb.CreateDatabase(mFile));
            // Sheet 5 at tab 0, and sheet 3 at tab 5.
            using (SqliteCommand command = mDb.CreateCommand("INSERT INTO WbTabOrder (DatabaseID, TabIndex) VALUES (5, 0), (3, 5)"))
            {
                command.ExecuteNonQuery();
            }
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object> { { "ActiveDbConnection", mDb } });
            TakeoffProjectSettings settings = new TakeoffProjectSettings(Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "ActiveProject", project } }));

            // Sheet 3 sits at tab 5, which is also the ID of sheet 5.
            IDictionary<int, int> order = settings.GetWbTabOrderDictionary(new List<int> { 5, 3 });
            // One entry for each ID requested.
            Assert.Equal(2, order.Count);
            Assert.Equal(5, order[3]);

            // The save must succeed without any custom filter data.
            Assert.True(settings.SaveProjectSettings());
            List<string> rows = new List<string>();
            using (SqliteCommand command = mDb.CreateCommand("SELECT DatabaseID, TabIndex FROM WbTabOrder ORDER BY DatabaseID"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    rows.Add(reader.GetInt32(0) + ":" + reader.GetInt32(1));
                }
            }
            // Read back in ID order, the pairs are the same as inserted: no row lost, duplicated
            // or swapped.
            Assert.Equal(new[] { "3:5", "5:0" }, rows);
        }
    }
}
