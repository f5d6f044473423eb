/*
 * Applies a UnitAndScaleFunctor to a core made of fakes, raises a section property change through
 * a real DocumentEventManager, then checks the takeoff objects. Each test builds a root whose
 * linear objects hold a length of 10 ft and a markup naming a sheet href, which ties each object
 * to a sheet. The event manager fake logs the names of the notices the functor raises. Instance
 * and core refer to each other through the core's answer dictionary.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Document;
using Autodesk.Takeoff.Core.ProjectFunctors;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Types;
using Autodesk.Takeoff.Utilities.UOM;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // The functor listens to the document events: a sheet whose drawing unit changes has its manual objects re-expressed.
    public class UnitAndScaleFunctorTests
    {
        [Fact]
        public void DrawingUnitChangeReexpressesManualObjectsOnThatSheetOnly()
        {
            // New guids keep the two objects distinct.
            ILinearTakeoffObject onSheet = TakeoffEntityFactory.CreateLinearObjectEntity("Line 1", Guid.NewGuid().ToString());
            ILinearTakeoffObject elsewhere = TakeoffEntityFactory.CreateLinearObjectEntity("Line 2", Guid.NewGuid().ToString());
            foreach (ILinearTakeoffObject line in new[] { onSheet, elsewhere })
            {
                // Both objects start at 10 ft.
                line.SetValue(TakeoffValueType.Length, ValueFactory.CreateLinearValue(10, UnitOfMeasurement.Feet));
            }
            ITakeoffRoot root = Fake<ITakeoffRoot>.Of(new Dictionary<string, object> { { "Children", new ITakeoffEntity[] { onSheet, elsewhere } } });
            // Only onSheet is on sheet-1, the sheet whose unit will change.
            onSheet.MarkupInstanceBrokerList.Add(new Markup(onSheet, "sheet-1", 1, 1));
            elsewhere.MarkupInstanceBrokerList.Add(new Markup(elsewhere, "sheet-2", 2, 2));

            List<string> notices = new List<string>();
            DocumentEventManager documentEvents = new DocumentEventManager();
            ITakeoffEventManager events = Fake<ITakeoffEventManager>.Of(new Dictionary<string, object> { { "Notify", (Func<object[], object>)(a => { notices.Add((string)a[0]); return null; }) } });
            ITakeoffEntityProcessor processor = Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object> { { "RootEntity", root } });
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object> { { "EntityProcessor", processor } });
            // Kept as a dictionary so the instance can be added once the core exists, since the
            // instance and the core refer to each other.
            Dictionary<string, object> coreAnswers = new Dictionary<string, object> { { "DocumentEventManager", documentEvents }, { "TakeoffEventManager", events } };
            ITakeoffCore core = Fake<ITakeoffCore>.Of(coreAnswers);
            coreAnswers["TakeoffInstance"] = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "ActiveProject", project }, { "TakeoffCore", core } });
            ISheetSection sheet = Fake<ISheetSection>.Of(new Dictionary<string, object> { { "Href", "sheet-1" } });

            // ApplyTo connects the functor to the core; the notify below is what makes it act.
            new UnitAndScaleFunctor().ApplyTo(core);
            ((IEventNotifier)documentEvents).Notify("PropertiesChanged",
                new SectionPropertyChangedEventArgs(sheet, TakeoffDocumentProperties.DrawingUnits, UnitOfMeasurement.Feet, UnitOfMeasurement.Meters));

            // 10 drawing units were feet and are now metres: 10 m is 32.81 ft.
            Assert.Equal(32.808, onSheet.GetValue(TakeoffValueType.Length).Value, 3);
            // The object on sheet-2 keeps its 10 ft.
            Assert.Equal(10, elsewhere.GetValue(TakeoffValueType.Length).Value, 3);
            // Exactly these three notices, in this order, each once.
            Assert.Equal(new[] { "DataChangeed", "SetLastModifiedTime", "UnitAndScaleChanged" }, notices);
        }

        [Fact]
        public void ScaleChangeTakesTheSheetsMeasurementAndStoresTheObject()
        {
            ILinearTakeoffObject line = TakeoffEntityFactory.CreateLinearObjectEntity("Line 1", Guid.NewGuid().ToString());
            line.SetValue(TakeoffValueType.Length, ValueFactory.CreateLinearValue(10, UnitOfMeasurement.Feet));
            line.MarkupInstanceBrokerList.Add(new Markup(line, "sheet-1", 4, 4));
            ITakeoffRoot root = Fake<ITakeoffRoot>.Of(new Dictionary<string, object> { { "Children", new ITakeoffEntity[] { line } } });
            // The editor reports this measurement, 25 ft, for the current sheet.
            TakeoffToolData measured = new TakeoffToolData { Id = 4, Unit = UnitOfMeasurement.Feet, Measurement = 25 };

            List<string> notices = new List<string>();
            DocumentEventManager documentEvents = new DocumentEventManager();
            ITakeoffEventManager events = Fake<ITakeoffEventManager>.Of(new Dictionary<string, object> { { "Notify", (Func<object[], object>)(a => { notices.Add((string)a[0]); return null; }) } });
            ITakeoffEntityProcessor processor = Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object> { { "RootEntity", root } });
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object> { { "EntityProcessor", processor } });
            // GetMarkupsInCurrentSection answers with the one measured markup.
            ITakeoffInstanceEditor editor = Fake<ITakeoffInstanceEditor>.Of(new Dictionary<string, object> { { "GetMarkupsInCurrentSection", new[] { measured } } });
            Dictionary<string, object> coreAnswers = new Dictionary<string, object> { { "DocumentEventManager", documentEvents }, { "TakeoffEventManager", events }, { "TakeoffInstanceEditor", editor } };
            ITakeoffCore core = Fake<ITakeoffCore>.Of(coreAnswers);
            coreAnswers["TakeoffInstance"] = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "ActiveProject", project }, { "TakeoffCore", core } });
            ISheetSection sheet = Fake<ISheetSection>.Of(new Dictionary<string, object> { { "Href", "sheet-1" } });

            // The scale goes from 1.0 to 2.0. Scaling 10 ft by 2 would give 20 or 5, yet the
            // result below is 25, so the length comes from the measurement.
            new UnitAndScaleFunctor().ApplyTo(core);
            ((IEventNotifier)documentEvents).Notify("PropertiesChanged", new SectionPropertyChangedEventArgs(sheet, TakeoffDocumentProperties.Scale, 1.0, 2.0));

            // The new length is stored and announced like a unit change, not kept in memory only.
            Assert.Equal(25, line.GetValue(TakeoffValueType.Length).Value, 3);
            // The same three notices as a unit change, in the same order.
            Assert.Equal(new[] { "DataChangeed", "SetLastModifiedTime", "UnitAndScaleChanged" }, notices);
        }
    }
}
