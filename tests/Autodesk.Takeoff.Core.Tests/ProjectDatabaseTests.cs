/*
 * Writes project settings to a new database file and reads them back after reopening it, then runs
 * the drawing-unit binding command forward and back. The file name carries a fresh Guid for each
 * test instance, so runs do not share a file, and Dispose deletes it.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using System.IO;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.DbService;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    public class ProjectDatabaseTests : IDisposable
    {
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "project-" + Guid.NewGuid().ToString("N") + ".db");

        public void Dispose()
        {
            File.Delete(mFile);
        }

        [Fact]
        public void SettingsWrittenToTheProjectAreReadBackAfterReopening()
        {
            DbConnection connection = new DbConnection();
            Assert.True(connection.CreateDatabase(mFile));
            ProjectSettingsWriter writer = new ProjectSettingsWriter();
            Assert.True(writer.Write(connection, "UNIT_SYSTEM", 1.0, true));
            Assert.True(writer.Write(connection, "LENGTH", 3, true));
            // With the last argument false, an existing key is not overwritten: the call returns
            // false and the read below still finds 3.
            Assert.False(writer.Write(connection, "LENGTH", 1, false));
            connection.Close();

            // Reading after a close and reopen shows that the values reached the file.
            Assert.True(connection.OpenExistingDatabase(mFile));
            ProjectSettingsReader reader = new ProjectSettingsReader();
            double unitSystem;
            int length;
            Assert.True(reader.Read(connection, "UNIT_SYSTEM", out unitSystem));
            Assert.True(reader.Read(connection, "LENGTH", out length));
            Assert.Equal(1.0, unitSystem);
            Assert.Equal(3, length);

            double missing;
            // A missing key returns false and leaves the double out value as NaN.
            Assert.False(reader.Read(connection, "AREA", out missing));
            Assert.True(double.IsNaN(missing));
            connection.Close();
        }

        [Fact]
        public void DrawingUnitBindingIsUndoneAndRedoneWithItsUnit()
        {
            TakeoffProjectSettings settings = new TakeoffProjectSettings(null);
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", Fake<ITakeoffCore>.Of() } });
            // The arguments give the old check state and unit, then the new ones; Redo applies the
            // new pair and Undo restores the old.
            ModifyDrawingUnitBinding command = new ModifyDrawingUnitBinding(instance, settings, false, true, UnitOfMeasurement.Feet, UnitOfMeasurement.Meters);

            command.Redo();
            Assert.True(settings.DrawingUnitsDefaultCheckBoxChecked);
            Assert.Equal(UnitOfMeasurement.Meters, settings.DefaultUnitOfDrawingUnit);

            command.Undo();
            Assert.False(settings.DrawingUnitsDefaultCheckBoxChecked);
            Assert.Equal(UnitOfMeasurement.Feet, settings.DefaultUnitOfDrawingUnit);
        }
    }
}
