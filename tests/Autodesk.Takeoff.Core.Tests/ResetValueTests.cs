/*
 * Gives a line object a measured length of 10 ft overridden to 12, runs the reset-value command
 * handler for that length, then executes and undoes the one command it pushes. The core records
 * the pushed command block, and the event manager records each ResetValueEventArgs it is notified
 * with. This lets the test check both the value and the reset notices.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.Utilities.UOM;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // Resetting values in the properties palette: overrides are cleared so the measured value shows again; undo brings the override back.
    public class ResetValueTests
    {
        [Fact]
        public void ResetClearsTheOverrideAndUndoBringsItBack()
        {
            ILinearTakeoffObject line = TakeoffEntityFactory.CreateLinearObjectEntity("Line 1", Guid.NewGuid().ToString());
            line.SetValue(TakeoffValueType.Length, ValueFactory.CreateLinearValue(10, UnitOfMeasurement.Feet));
            // The override sits over the measured value, which stays 10 underneath.
            line.GetValue(TakeoffValueType.Length).OverrideValue = 12;
            Assert.True(line.GetValue(TakeoffValueType.Length).IsOverridden);
            List<ResetValueEventArgs> resets = new List<ResetValueEventArgs>();
            // Only notices whose second argument is a ResetValueEventArgs are kept.
            ITakeoffEventManager events = Fake<ITakeoffEventManager>.Of(new Dictionary<string, object> { { "Notify", (Func<object[], object>)(a => { if (a[1] is ResetValueEventArgs r) resets.Add(r); return null; }) } });
            List<UndoableCommandBlock> pushed = new List<UndoableCommandBlock>();
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "TakeoffEventManager", events },
                { "OnCommandEvent", (Func<object[], object>)(a => { pushed.Add(a[0] as UndoableCommandBlock); return null; }) },
            });
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core } });
            // Each entity maps to the value types to reset on it; here that is only the line's
            // Length.
            Dictionary<ITakeoffEntity, ICollection<TakeoffValueType>> dimensions = new Dictionary<ITakeoffEntity, ICollection<TakeoffValueType>> { { line, new[] { TakeoffValueType.Length } } };

            new ResetValueCmdHandler(instance).OnCommand(new ResetValueContext(dimensions, null, null));
            AUndoableCommand command = Assert.Single(Assert.Single(pushed).CommandList);
            // Execute clears the override and raises one reset notice listing the line and its
            // Length.
            command.Execute();
            Assert.False(line.GetValue(TakeoffValueType.Length).IsOverridden);
            // The double is compared to 9 decimal places.
            Assert.Equal(10, line.GetValue(TakeoffValueType.Length).Value, 9);
            Assert.Equal(new ITakeoffEntity[] { line }, resets[0].AllChangedEntities);
            Assert.Equal(new[] { TakeoffValueType.Length }, resets[0].GetDimensionTypes(line));

            command.Undo();
            Assert.True(line.GetValue(TakeoffValueType.Length).IsOverridden);
            Assert.Equal(12, line.GetValue(TakeoffValueType.Length).Value, 9);
            // Undo raises a second reset notice as well as restoring the 12.
            Assert.Equal(2, resets.Count);
        }
    }
}
