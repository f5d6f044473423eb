/*
 * Checks how a linear item's costs are worked out from its child object's quantity and added up to
 * its group. MakeTree builds a group, one item and one line object whose Quantity1 is 42, with
 * unit costs on the item. Each test passes the item to
 * TakeoffEntityValueUpdater.UpdateEntityValueForAddEntity with its own WorkbookEngine. It then
 * reads the totals left on the item and the group. The first engine is built with false and null.
 * The second is built with true and a sheet href, and under it the item's total comes out as 0.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Calculate.Engine;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.DataModel.Entities;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    public class CostRollUpTests
    {
        /// <summary>
        /// Builds the tree group → item → line and returns the group; the item comes back through
        /// the out parameter so tests can read its totals.
        /// </summary>
        private static ITakeoffGroup MakeTree(out ILinearTakeoffItem item)
        {
            ITakeoffGroup group = TakeoffEntityFactory.CreateGroupEntity("Walls");
            item = TakeoffEntityFactory.CreateLinearItemEntity("Baseboard");
            ILinearTakeoffObject line = TakeoffEntityFactory.CreateLinearObjectEntity("Line 1", Guid.NewGuid().ToString());
            ((TakeoffEntity)group).AppendChild(item);
            ((TakeoffEntity)item).AppendChild(line);
            // Both costs below are worked out from this one object's quantity.
            line.Quantity1.Value = 42;
            // Material cost is charged per Quantity1, so it comes to 2 × 42 = 84.
            item.MaterialCost.UnitCost = 2;
            item.MaterialCost.QuantityType = TakeoffQuantityType.Quantity1;
            // Labor cost uses the One quantity type, so it is 10 × 1 = 10 whatever the object
            // measures.
            item.LaborCost.UnitCost = 10;
            item.LaborCost.QuantityType = TakeoffQuantityType.One;
            return group;
        }

        [Fact]
        public void ItemCostsAreWorkedOutFromItsObjectsAndAddedToItsGroup()
        {
            ILinearTakeoffItem item;
            ITakeoffGroup group = MakeTree(out item);
            // The updater fills this list through the ref parameter.
            IList<ITakeoffEntity> top = new List<ITakeoffEntity>();

            TakeoffEntityValueUpdater.UpdateEntityValueForAddEntity(item, ref top, null, new WorkbookEngine(false, null));

            // Material is 84 and labor 10, so the item's total is 94; the group holds only this
            // item, so its total is 94 too.
            Assert.Equal(84, item.MaterialTotalCost, 9);
            Assert.Equal(10, item.LaborTotalCost, 9);
            Assert.Equal(94, item.TotalCost, 9);
            Assert.Equal(94, group.TotalCost, 9);
            // The group is the only entry in the list afterwards.
            Assert.Equal(new ITakeoffEntity[] { group }, top);
        }

        [Fact]
        public void SheetOnlyCountsNoObjectsFromOtherSheets()
        {
            ILinearTakeoffItem item;
            MakeTree(out item);
            IList<ITakeoffEntity> top = new List<ITakeoffEntity>();

            // Same tree, but the engine is built with true and the href sheet-2.dwf; the line
            // object was given no markup.
            TakeoffEntityValueUpdater.UpdateEntityValueForAddEntity(item, ref top, null, new WorkbookEngine(true, "sheet-2.dwf"));

            // No quantity is counted, so every cost and the total come out as 0.
            Assert.Equal(0, item.TotalCost, 9);
        }
    }
}
