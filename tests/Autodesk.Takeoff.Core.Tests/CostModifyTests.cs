/*
 * Checks that a unit cost command applies a changed material cost to an item and that Undo brings
 * the item's cost back. The changed cost is a clone edited through the quantity helper, so the
 * item is untouched until DoExecute runs.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.DataModel.Entities;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    public class CostModifyTests
    {
        [Fact]
        public void UnitCostCommandSetsTheItemsCostUntilUndone()
        {
            IAreaTakeoffItem item = TakeoffEntityFactory.CreateAreaItemEntity("Floor");
            // A clone, so the edit stays off the item until the command applies it.
            ICost changed = (ICost)QuantityModifyHelper.GetCost(item, CostType.Material).Clone();
            // A cost not yet estimated takes its quantity type with its first unit cost.
            QuantityModifyHelper.UpdateUnitCost(changed, 12.5, CostType.Material);
            Assert.Equal(TakeoffQuantityType.Quantity1, changed.QuantityType);

            // The command needs only the event manager from the core.
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "TakeoffCore", Fake<ITakeoffCore>.Of(new Dictionary<string, object> { { "TakeoffEventManager", Fake<ITakeoffEventManager>.Of() } }) }
            });
            // Costs are keyed by item and cost type, so one command can change several costs of
            // several items.
            TakeoffItemCostModifyCmd command = new TakeoffItemCostModifyCmd(instance,
                new Dictionary<KeyValuePair<ITakeoffItem, CostType>, ICost> { { new KeyValuePair<ITakeoffItem, CostType>(item, CostType.Material), changed } });

            command.DoExecute();
            Assert.Equal(12.5, item.MaterialCost.UnitCost);
            Assert.Equal(TakeoffQuantityType.Quantity1, item.MaterialCost.QuantityType);

            // Undo restores the new item's first state: a unit cost of 0 and an undefined quantity
            // type.
            command.Undo();
            Assert.Equal(0, item.MaterialCost.UnitCost);
            Assert.Equal(TakeoffQuantityType.Undefined, item.MaterialCost.QuantityType);
        }
    }
}
