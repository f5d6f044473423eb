/*
 * Works out the four cost totals by recursion from the given entity down, writing them onto every
 * entity it visits, and sums an item's quantities for a section. CalculateTotalCost and the
 * private helpers share one four-slot totals array per call, in the order labour, material,
 * subcontractor, equipment. A null engine counts every object. CalculateSectionQuantity adds onto
 * the caller's running values rather than resetting them.
 */
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Calculate.Calculator
{
    /// <summary>
    /// Works out the labour, material, subcontractor and equipment totals of an entity and all
    /// below it. An object costs its item's unit cost times the object's quantity that the cost
    /// names; an item with objects sums the objects the engine counts, an item without objects
    /// costs its own quantity; a group sums its children.
    /// </summary>
    public class TakeoffEntityCalculator
    {
        /// <summary>
        /// May be null; every check below treats a null engine as counting each object.
        /// </summary>
        private readonly Engine.Engine mEngine;

        public TakeoffEntityCalculator(Engine.Engine engine)
        {
            mEngine = engine;
        }

        /// <summary>
        /// Children are worked out before they are summed, so their totals are fresh. For example,
        /// with labour at 2 per Quantity1, objects with Quantity1 5 and 2 cost 10 and 4, and their
        /// item gets 14.
        /// </summary>
        public void CalculateTotalCost(ITakeoffEntity entity)
        {
            // Slots 0 to 3 hold labour, material, subcontractor and equipment, the order AddCosts
            // and Add both use.
            double[] totals = new double[4];
            ITakeoffObject takeoffObject = entity as ITakeoffObject;
            ITakeoffItem item = entity as ITakeoffItem;
            if (takeoffObject != null)
            {
                ITakeoffItem parent = takeoffObject.Parent as ITakeoffItem;
                // An uncounted object, or one whose parent is not an item, keeps all four totals
                // at 0, which overwrite any earlier values.
                if (parent != null && (mEngine == null || mEngine.Counts(takeoffObject)))
                {
                    AddCosts(parent, entity, totals);
                }
            }
            else if (item != null && HasObjects(item))
            {
                // Every child is recursed into and added, whether or not it is an object.
                foreach (ITakeoffEntity child in item.Children)
                {
                    CalculateTotalCost(child);
                    Add(child, totals);
                }
            }
            else if (item != null)
            {
                // Costs and quantities both come from the item itself.
                AddCosts(item, item, totals);
            }
            else
            {
                // Groups and other entities simply sum their children's freshly computed totals.
                foreach (ITakeoffEntity child in entity.Children)
                {
                    CalculateTotalCost(child);
                    Add(child, totals);
                }
            }

            entity.LaborTotalCost = totals[0];
            entity.MaterialTotalCost = totals[1];
            entity.SubcontractorTotalCost = totals[2];
            entity.EquipmentTotalCost = totals[3];
            // TotalCost is always the sum of the four values just written.
            entity.TotalCost = entity.LaborTotalCost + entity.MaterialTotalCost + entity.SubcontractorTotalCost + entity.EquipmentTotalCost;
        }

        /// <summary>
        /// The item's two quantities summed over its objects that the engine counts.
        /// </summary>
        public void CalculateSectionQuantity(ITakeoffEntity item, ref double quantity1, ref double quantity2)
        {
            // Only direct children are looked at, and a missing quantity adds 0. Callers should
            // start both values at 0.
            foreach (ITakeoffEntity child in item.Children)
            {
                ITakeoffObject takeoffObject = child as ITakeoffObject;
                if (takeoffObject != null && (mEngine == null || mEngine.Counts(takeoffObject)))
                {
                    quantity1 += child.Quantity1 == null ? 0.0 : child.Quantity1.Value;
                    quantity2 += child.Quantity2 == null ? 0.0 : child.Quantity2.Value;
                }
            }
        }

        private static bool HasObjects(ITakeoffItem item)
        {
            foreach (ITakeoffEntity child in item.Children)
            {
                // Stops at the first object found; one is enough.
                if (child is ITakeoffObject)
                {
                    return true;
                }
            }
            return false;
        }

        private static void AddCosts(ITakeoffItem costs, ITakeoffEntity measured, double[] totals)
        {
            totals[0] += Cost(costs.LaborCost, measured);
            totals[1] += Cost(costs.MaterialCost, measured);
            totals[2] += Cost(costs.SubcontractorCost, measured);
            totals[3] += Cost(costs.EquipmentCost, measured);
        }

        private static void Add(ITakeoffEntity child, double[] totals)
        {
            totals[0] += child.LaborTotalCost;
            totals[1] += child.MaterialTotalCost;
            totals[2] += child.SubcontractorTotalCost;
            totals[3] += child.EquipmentTotalCost;
        }

        /// <summary>
        /// The cost's QuantityType picks what the unit cost multiplies. For example, One with unit
        /// cost 3 gives 3. Hours uses the entity's TotalTime, and an unknown type gives 0.
        /// </summary>
        private static double Cost(ICost cost, ITakeoffEntity measured)
        {
            if (cost == null)
            {
                return 0.0;
            }
            double quantity;
            switch (cost.QuantityType)
            {
                case TakeoffQuantityType.Quantity1:
                    quantity = measured.Quantity1 == null ? 0.0 : measured.Quantity1.Value;
                    break;
                case TakeoffQuantityType.Quantity2:
                    quantity = measured.Quantity2 == null ? 0.0 : measured.Quantity2.Value;
                    break;
                case TakeoffQuantityType.One:
                    quantity = 1.0;
                    break;
                case TakeoffQuantityType.Hours:
                    quantity = measured.TotalTime;
                    break;
                default:
                    return 0.0;
            }
            double result = cost.UnitCost * quantity;
            // A NaN or infinite product becomes 0, so one bad value cannot spread through the
            // parents' sums.
            return double.IsNaN(result) || double.IsInfinity(result) ? 0.0 : result;
        }
    }
}
