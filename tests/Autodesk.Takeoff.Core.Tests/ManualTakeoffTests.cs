using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.Utilities.UOM;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // A manual area measured on a sheet becomes an area object under the item that takes it, with its markup, in one undoable block.
    public class ManualTakeoffTests
    {
        [Fact]
        public void MeasuredAreaBecomesAnObjectOfTheMatchingItemWithItsMarkup()
        {
            IAreaTakeoffItem item = TakeoffEntityFactory.CreateAreaItemEntity("Floor");
            item.WBS = "F.1";
            ITakeoffEntityProcessor processor = Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object> { { "GetParentFoNewEntity", item } });
            ITakeoffObject measured = null;
            ITakeoffInstanceEditor editor = Fake<ITakeoffInstanceEditor>.Of(new Dictionary<string, object>
            {
                { "CreateMarkup", (Func<object[], object>)(a => { measured = (ITakeoffObject)a[0]; return new Markup(measured, (string)a[1], (int)a[2], (long)a[3]); }) },
            });
            List<UndoableCommandBlock> pushed = new List<UndoableCommandBlock>();
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "TakeoffInstanceEditor", editor },
                { "OnCommandEvent", (Func<object[], object>)(a => { pushed.Add(a[0] as UndoableCommandBlock); return null; }) },
            });
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object> { { "EntityProcessor", processor } });
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core }, { "ActiveProject", project } });

            new CreateTakeoffAreaObjectCmdHandler(instance).OnCommand(
                new CreateTakeoffAreaObjectContext("sheet-1.dwf", 7, 12.5, 15, UnitOfMeasurement.Meters, null));

            Assert.IsAssignableFrom<IAreaTakeoffObject>(measured);
            Assert.Equal(12.5, measured.GetValue(TakeoffValueType.Area).Value, 9);
            Assert.Equal(15, measured.GetValue(TakeoffValueType.Perimeter).Value, 9);
            Assert.Equal(new[] { "Floor", "F.1" }, new[] { measured.Name, measured.WBS });
            Assert.True(measured.IsOnSection("sheet-1.dwf"));
            Assert.Equal(EntitySource.Manual, measured.Source);
            IList<AUndoableCommand> commands = Assert.Single(pushed).CommandList;
            Assert.Equal(2, commands.Count);
            Assert.IsType<CreateTakeoffEntityCmd>(commands[1]);
        }
    }
}
