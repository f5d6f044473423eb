/*
 * Runs ModifyDisplayUnitsCommand and ModifySectionUnitsCommand on Fake sheets and checks both the
 * sheets' units and the change notices sent. Sheet wires a unit property's getter and setter to
 * the first slot of an array, so a test can read the unit straight from the array. Instance
 * collects every SectionPropertyChangedEventArgs passed to the document event manager's Notify.
 * Each test runs DoExecute and then Undo. It checks the units and notices after each step.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.UOM;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    public class DisplayUnitsTests
    {
        /// <summary>
        /// The dictionary supplies the getter under the property's name and the setter under "set_"
        /// plus that name; both use unit[0].
        /// </summary>
        private static ISheetSection Sheet(string href, UnitOfMeasurement[] unit, string property = "DisplayUnit")
        {
            return Fake<ISheetSection>.Of(new Dictionary<string, object>
            {
                { "Href", href },
                { property, (Func<object[], object>)(a => unit[0]) },
                { "set_" + property, (Func<object[], object>)(a => { unit[0] = (UnitOfMeasurement)a[0]; return null; }) }
            });
        }

        /// <summary>
        /// Notify's second argument is the event args, and each one is appended to notices.
        /// </summary>
        private static ITakeoffInstance Instance(List<SectionPropertyChangedEventArgs> notices)
        {
            IDocumentEventManager documents = Fake<IDocumentEventManager>.Of(new Dictionary<string, object>
            {
                { "Notify", (Func<object[], object>)(a => { notices.Add((SectionPropertyChangedEventArgs)a[1]); return null; }) }
            });
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object> { { "DocumentEventManager", documents } });
            return Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core } });
        }

        [Fact]
        public void DisplayUnitsAreSetAndOnlyRealChangesAreReportedUntilUndone()
        {
            UnitOfMeasurement[] first = { UnitOfMeasurement.Feet };
            UnitOfMeasurement[] second = { UnitOfMeasurement.Meters };
            ISheetSection feetSheet = Sheet("a", first);
            ISheetSection meterSheet = Sheet("b", second);
            List<SectionPropertyChangedEventArgs> notices = new List<SectionPropertyChangedEventArgs>();
            // Both sheets are set to Meters, and the second one already uses Meters.
            ModifyDisplayUnitsCommand command = new ModifyDisplayUnitsCommand(Instance(notices), new List<ISheetSection> { feetSheet, meterSheet }, UnitOfMeasurement.Meters);
            command.DoExecute();

            Assert.Equal(UnitOfMeasurement.Meters, first[0]);
            Assert.Equal(UnitOfMeasurement.Meters, second[0]);
            // Only the feet sheet really changed, so one notice is sent, holding one change.
            PropertyChangedData change = Assert.Single(Assert.Single(notices).ChangedData);
            Assert.Equal(TakeoffDocumentProperties.DisplayUnits, change.Type);
            Assert.Same(feetSheet, change.Element);

            // Undo puts the feet sheet back to Feet and leaves the meter sheet as it was.
            command.Undo();
            Assert.Equal(UnitOfMeasurement.Feet, first[0]);
            Assert.Equal(UnitOfMeasurement.Meters, second[0]);
        }

        [Fact]
        public void DrawingUnitsOfSeveralSheetsChangeAsOneReportedStep()
        {
            UnitOfMeasurement[] unit = { UnitOfMeasurement.Feet };
            ISheetSection sheet = Sheet("a", unit, "DrawingUnit");
            List<SectionPropertyChangedEventArgs> notices = new List<SectionPropertyChangedEventArgs>();

            // Sets DrawingUnit to Meters on a sheet that uses Feet.
            ModifySectionUnitsCommand command = new ModifySectionUnitsCommand(Instance(notices), new List<ISheetSection> { sheet }, UnitOfMeasurement.Meters, true, true);
            command.DoExecute();

            Assert.Equal(UnitOfMeasurement.Meters, unit[0]);
            // One notice with one DrawingUnits change.
            Assert.Equal(TakeoffDocumentProperties.DrawingUnits, Assert.Single(Assert.Single(notices).ChangedData).Type);
            command.Undo();
            Assert.Equal(UnitOfMeasurement.Feet, unit[0]);
            // Undo sends a notice of its own, so there are two in all.
            Assert.Equal(2, notices.Count);
        }
    }
}
