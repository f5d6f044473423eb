/*
 * Covers the quantity helpers and the project unit manager. It checks a formula against value
 * names, parses a unit name against the current unit lists, applies a changed quantity through the
 * undoable command, loads units from a project database and checks the time units. The unit
 * manager keeps static state, so the database test reloads an empty project in finally to leave
 * imperial lists for the other tests.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.Utilities.UOM;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    public class QuantityModifyHelperTests
    {
        [Fact]
        public void NewFormulaIsCheckedAgainstTheValueNamesBeforeItIsTaken()
        {
            ILinearTakeoffObject line = TakeoffEntityFactory.CreateLinearObjectEntity("Line 1", Guid.NewGuid().ToString());
            Collection<string> errors = new Collection<string>();

            IQuantity changed;
            // The leading = is dropped from the stored formula, and the result is a new quantity,
            // so the object's own quantity is left as it was.
            Assert.True(QuantityModifyHelper.GetFormulaChangedQuantity(null, line, TakeoffQuantityType.Quantity1, "=Length * 2", out changed, ref errors));
            Assert.Equal("Length * 2", changed.Formula);
            Assert.NotSame(line.Quantity1, changed);
            Assert.Empty(errors);

            // errors is passed by ref and shared with the first call, which added nothing, so the
            // single entry comes from the misspelled name.
            Assert.False(QuantityModifyHelper.GetFormulaChangedQuantity(null, line, TakeoffQuantityType.Quantity1, "=Lenght * 2", out changed, ref errors));
            Assert.Single(errors);
        }

        [Fact]
        public void UnitChangeTakesOnlyTheProjectsUnits()
        {
            ILinearTakeoffObject line = TakeoffEntityFactory.CreateLinearObjectEntity("Line 1", Guid.NewGuid().ToString());
            // The unit text comes from the converter, so it is in the form the helper parses.
            string feet = UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Feet, UnitType.Linear, Quantifier.Singular);

            IQuantity changed;
            Assert.True(QuantityModifyHelper.GetUnitChangedQuantity(line, TakeoffQuantityType.Quantity1, feet, out changed));
            Assert.Equal(UnitOfMeasurement.Feet, changed.UOM);

            // No metric project is loaded, so the unit lists are the imperial ones.
            Assert.False(QuantityModifyHelper.GetUnitChangedQuantity(line, TakeoffQuantityType.Quantity1, "furlong", out changed));
            // On failure the out quantity is null.
            Assert.Null(changed);
        }

        [Fact]
        public void QuantityCommandAppliesTheNewUnitToTheObjectAndItsItemUntilUndone()
        {
            ILinearTakeoffItem item = TakeoffEntityFactory.CreateLinearItemEntity("Baseboard");
            ILinearTakeoffObject line = TakeoffEntityFactory.CreateLinearObjectEntity("Line 1", Guid.NewGuid().ToString());
            ((TakeoffEntity)item).AppendChild(line);
            IQuantity changed;
            Assert.True(QuantityModifyHelper.GetUnitChangedQuantity(line, TakeoffQuantityType.Quantity1,
                UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Yards, UnitType.Linear, Quantifier.Singular), out changed));

            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "TakeoffEventManager", Fake<ITakeoffEventManager>.Of() }, { "PropertiesControl", Fake<IPropertiesControl>.Of() }
            });
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core } });
            // The command maps each pair of entity and quantity type to its new quantity; here the
            // map holds only the line's Quantity1.
            TakeoffEntityQuantityModifyCmd command = new TakeoffEntityQuantityModifyCmd(instance,
                new Dictionary<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>, IQuantity> { { new KeyValuePair<ITakeoffEntity, TakeoffQuantityType>(line, TakeoffQuantityType.Quantity1), changed } });

            command.DoExecute();
            Assert.Equal(UnitOfMeasurement.Yards, line.Quantity1.UOM);
            // The item gets the new unit too, although only the line was in the map.
            Assert.Equal(UnitOfMeasurement.Yards, item.Quantity1.UOM);

            command.Undo();
            // Undo returns the line to the unit a newly made object starts with.
            Assert.Equal(UnitOfMeasurement.Undefined, line.Quantity1.UOM);
        }

        [Fact]
        public void ProjectUnitsAreLoadedFromTheProjectDatabase()
        {
            string file = Path.Combine(Path.GetTempPath(), "project-" + Guid.NewGuid().ToString("N") + ".db");
            DbConnection connection = new DbConnection();
            Dictionary<string, object> project = new Dictionary<string, object> { { "ActiveDbConnection", connection } };
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "ActiveProject", Fake<ITakeoffProject>.Of(project) } });
            // The settings object needs the instance, and the instance reaches the settings
            // through project, so this entry is added once both exist.
            project["ProjectSettings"] = new TakeoffProjectSettings(instance);
            try
            {
                // The database must exist before settings are written; they go in through the
                // settings object, whose project holds this connection.
                Assert.True(connection.CreateDatabase(file));
                ITakeoffProjectSettings settings = (ITakeoffProjectSettings)project["ProjectSettings"];
                settings.AddProjectSetting("UNIT_SYSTEM", (double)UnitSystem.Metric, true);
                settings.AddProjectSetting("LENGTH", 3, true);
                settings.AddProjectSetting("AREA", 1, true);

                // Reads the stored unit codes into the manager's static state.
                ProjectUOMManager.LoadProjectUOM(instance);

                Assert.Equal(UnitSystem.Metric, ProjectUOMManager.GetProjectSettingUnitSystem());
                Assert.Equal(UnitOfMeasurement.Meters, ProjectUOMManager.GetCurrentUOM(TakeoffValueType.Perimeter));
                Assert.Equal(UnitOfMeasurement.Centimeters, ProjectUOMManager.GetCurrentAreaUOM());
                Assert.Equal(UnitOfMeasurement.Undefined, ProjectUOMManager.GetCurrentHeightUOM());
            }
            finally
            {
                // A project without settings loads as imperial, whose unit lists the other tests here expect.
                connection.CreateDatabase(file + ".empty");
                ProjectUOMManager.LoadProjectUOM(instance);
                connection.Close();
                File.Delete(file);
                File.Delete(file + ".empty");
            }
        }

        [Fact]
        public void TimeIsCountedInMinutes()
        {
            Assert.Equal(UnitOfMeasurement.Minute, ProjectUOMManager.GetDefaultUOM(UnitType.Time));
            Assert.Equal(new[] { "min", "hr", "d", "wk" }, ProjectUOMManager.GetTimeUOM());
            // The rate from hours to minutes is 60, compared to 9 decimal places.
            Assert.Equal(60.0, UOMTranslator.ConversionRate(UnitOfMeasurement.Hour, UnitOfMeasurement.Minute, UnitType.Time), 9);
        }
    }
}
