/*
 * Wires a real TakeoffEventManager and CalculationProcessor to a faked core. It raises a
 * CostModify event for one item's material cost, then checks the recomputed totals on the item and
 * its group and which entities the update event names.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Document;
using Autodesk.Takeoff.Core.Events;
using Autodesk.Takeoff.DataModel.Entities;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // The calculation processor follows the takeoff events and keeps the totals of the tree in step.
    public class CalculationProcessorTests
    {
        [Fact]
        public void OverriddenItemCostIsAddedToTheItemAndToTheSameCostColumnOfItsGroup()
        {
            ITakeoffGroup group = TakeoffEntityFactory.CreateGroupEntity("Walls");
            ILinearTakeoffItem item = TakeoffEntityFactory.CreateLinearItemEntity("Baseboard");
            ((TakeoffEntity)group).AppendChild(item);
            // The clone holds the cost as it was before the override; the event carries it as the
            // old value, keyed by item and cost type.
            ICost before = (ICost)item.MaterialCost.Clone();
            item.MaterialCost.OriginalValue = 25;

            Dictionary<string, object> coreAnswers = new Dictionary<string, object> { { "DocumentEventManager", new DocumentEventManager() } };
            ITakeoffCore core = Fake<ITakeoffCore>.Of(coreAnswers);
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core } });
            TakeoffEventManager events = new TakeoffEventManager(instance);
            // Filled in only after the event manager is built, since the manager itself is
            // constructed from the instance whose core hands it out.
            coreAnswers["TakeoffEventManager"] = events;
            List<ITakeoffEntity> updated = new List<ITakeoffEntity>();
            events.OnEntityUpdated += (s, e) => updated.AddRange(e.UpdatedTakeoffEntities);

            // Kept only for its construction, which hooks it to the event manager the core now
            // returns, so it must come after the assignment above.
            new CalculationProcessor(instance);
            ((IEventNotifier)events).Notify("CostModify", new CostModifyEventArgs(new Dictionary<KeyValuePair<ITakeoffItem, CostType>, ICost>
            {
                { new KeyValuePair<ITakeoffItem, CostType>(item, CostType.Material), before },
            }));

            Assert.Equal(25, item.TotalCost, 9);
            Assert.Equal(25, group.TotalCost, 9);
            Assert.Equal(25, group.MaterialTotalCost, 9);
            Assert.Equal(0, group.LaborTotalCost, 9);
            // Only the group is reported as updated, not the item whose cost changed.
            Assert.Equal(new ITakeoffEntity[] { group }, updated);
        }
    }
}
