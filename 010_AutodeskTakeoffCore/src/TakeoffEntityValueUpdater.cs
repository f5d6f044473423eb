/*
 * Keeps rolled-up quantities and cost totals consistent across the takeoff tree after an entity is
 * added, changed or removed. Each public entry point works out how much the entity's material,
 * labor, equipment, subcontractor and total costs (and, for takeoff objects, its two quantities)
 * change. It then hands those deltas to UpdateParentItemValue or UpdateParentGroupValue, which add
 * them to each ancestor in turn. The topmost ancestor reached is appended once to the caller's
 * topEntities list, which is shared across every recursive call and collects the roots touched by
 * the whole update. Items with components also recurse through UpdateEntityValue on each
 * component's owner, and an entity whose parent item has an assembly is handled by recomputing
 * that parent instead.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Calculate.Engine;
using Autodesk.Takeoff.Calculate;
using Autodesk.Takeoff.Calculate.Calculator;

namespace Autodesk.Takeoff.Core
{
    /// <summary>
    /// Holds no state: every member is static and works only on the entities and list passed to it.
    /// </summary>
    public class TakeoffEntityValueUpdater
    {
        #region Update Total Cost for entity

        /// <summary>
        /// Input: 1.Add/Modify quantity, Add/Modify/Remove unit cost for entity
        ///        2.Already calculated General Cost,Labor Cost, Material Cost, Total Cost for entity
        /// Output:Recalculating Labor Cost, Material Cost, Equipment cost and Total Cost for entity and update parent group and item.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="topEntities"></param>
        /// <returns></returns>
        public static void UpdateEntityValueForAddEntity(ITakeoffEntity entity, ref IList<ITakeoffEntity> topEntities, ITakeoffEntityProcessor tep, Engine engine)
        {
            // This is for entity entering (Add or Modify), to calcualte the Total cost for entity base on depend components or subordinates.
            if (entity == null || topEntities == null) return;

            // 1. Calculate total cost for entity

            TakeoffEntityCalculator calculator = TakeoffCalculatorManager.GetTakeoffCalculator(entity, engine);
            // The engine may supply no calculator for this entity; in that case the entity's
            // stored totals are used as they are.
            if (calculator != null)
                calculator.CalculateTotalCost(entity);

            // These values are read after recalculation, so they are the entity's full new totals.
            // A newly added entity contributes all of them to its ancestors, not just a
            // difference.
            double equipmentTotalCost = entity.EquipmentTotalCost;
            double materialTotalCost = entity.MaterialTotalCost;
            double laborTotalCost = entity.LaborTotalCost;
            double subcontractorTotalCost = entity.SubcontractorTotalCost;
            double totalCost = entity.TotalCost;

            // 2. update parent group value
            if (entity is ITakeoffItem || entity is ITakeoffGroup)
            {
                // Only a group parent is updated here; an item parent receives nothing from this
                // method.
                ITakeoffGroup parent = entity.Parent as ITakeoffGroup;
                // With no group parent, the entity itself is treated as a top entity and appended
                // without a duplicate check.
                if (parent != null)
                {
                    // Example: adding an item with material 50 and total 80 under group G inside
                    // group H adds 50 and 80 to both G and H. H is returned if its parent is not a
                    // group.
                    ITakeoffEntity topEntity = UpdateParentGroupValue(parent, materialTotalCost, laborTotalCost, equipmentTotalCost, subcontractorTotalCost, totalCost);
                    // The Contains check keeps each top entity in the list once, even when several
                    // updates reach the same ancestor.
                    if (topEntity != null && !topEntities.Contains(topEntity))
                        topEntities.Add(topEntity);
                }
                else
                    topEntities.Add(entity);
            }
        }

        /// <summary>
        /// Input: 1.Add/Modify quantity, Add/Modify/Remove unit cost for entity
        ///        2.Already calculate General Cost,Labor Cost, Material Cost, Total Cost for entity
        /// Output:Recalculating Labor Cost, Material Cost, Equipment cost and Total Cost for entity and update parent group and item.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="topEntities"></param>
        /// <returns></returns>
        public static void UpdateEntityValue(ITakeoffEntity entity, ref IList<ITakeoffEntity> topEntities, ITakeoffEntityProcessor tep, Engine engine)
        {
            // Without a list there is nowhere to record the affected roots, so nothing is
            // recalculated.
            if (topEntities == null) return;

            // When the parent item has an assembly, the child's change is folded into a full
            // recomputation of that parent instead. That call does all the propagation, and
            // nothing more is done for the child here.
            ITakeoffItem parent = entity.Parent as ITakeoffItem;
            if (parent != null && parent.Assembly != null)
            {
                UpdateEntityValue(parent, ref topEntities, tep, engine);
                return;
            }

            // 0. Store the Take-off Entity updated information

            double oldMeaQuantity = 0;
            // Quantities are captured before recalculation so that their change can be sent
            // upward; a missing quantity counts as 0.
            if (entity.Quantity1 != null)
                oldMeaQuantity = entity.Quantity1.Value;

            double oldCalQuantity = 0;
            if (entity.Quantity2 != null)
                oldCalQuantity = entity.Quantity2.Value;

            // These are the old cost totals, captured before CalculateTotalCost overwrites them.
            double equipmentTotalCost = entity.EquipmentTotalCost;
            double materialTotalCost = entity.MaterialTotalCost;
            double laborTotalCost = entity.LaborTotalCost;
            double subcontractorTotalCost = entity.SubcontractorTotalCost;
            double totalCost = entity.TotalCost;

            // 1. Calculate total cost for entity

            TakeoffEntityCalculator calculator = TakeoffCalculatorManager.GetTakeoffCalculator(entity, engine);
            // Recalculation updates the entity's own totals in place; everything after this
            // compares them with the values captured above.
            if (calculator != null)
                calculator.CalculateTotalCost(entity);

            // 2. update parent item (both for item and group) value
            if (entity is ITakeoffObject)
            {
                // These are the quantities after recalculation. A quantity that was null before
                // and is set now is sent up as its full value.
                double newMeaQuantity = 0;
                if (entity.Quantity1 != null)
                    newMeaQuantity = entity.Quantity1.Value;

                double newCalQuantity = 0;
                if (entity.Quantity2 != null)
                    newCalQuantity = entity.Quantity2.Value;

                // Despite their names, these hold the new totals; the real deltas are formed in
                // the call below by subtracting the old values.
                double equipmentDiffTotalCost = entity.EquipmentTotalCost;
                double materialDiffTotalCost = entity.MaterialTotalCost;
                double laborDiffTotalCost = entity.LaborTotalCost;
                double subcontractorTotalDiffCost = entity.SubcontractorTotalCost;
                double diffTotalCost = entity.TotalCost;

                ITakeoffItem parentItem = entity.Parent as ITakeoffItem;
                if (parentItem != null)
                {
                    // Example: material goes from 100 to 130 and Quantity1 from 10 to 12. The
                    // parent item gets +30 material and +2 on Quantity1, and the same cost deltas
                    // continue up to its group ancestors.
                    ITakeoffEntity topEntity = UpdateParentItemValue(parentItem, newMeaQuantity - oldMeaQuantity, newCalQuantity - oldCalQuantity, materialDiffTotalCost - materialTotalCost, laborDiffTotalCost - laborTotalCost, equipmentDiffTotalCost - equipmentTotalCost, subcontractorTotalDiffCost - subcontractorTotalCost, diffTotalCost - totalCost);
                    if (topEntity != null && !topEntities.Contains(topEntity))
                        topEntities.Add(topEntity);
                    // A takeoff object under an item stops here; parent groups and component
                    // owners are reached only through the parent item.
                    return;
                }
            }

            // 3. update all components and owner of components.
            ITakeoffItem item = entity as ITakeoffItem;
            // This step is reached for items and groups, and for objects whose parent is not an
            // item.
            if (item != null || entity is ITakeoffGroup)
            {
                // These are re-read after recalculation and equal the new totals, so the
                // differences below are new minus old, as in step 2.
                double laborCostSum = entity.LaborTotalCost;
                double equipmentCostSum = entity.EquipmentTotalCost;
                double materialCostSum = entity.MaterialTotalCost;
                double subcontractorSum = entity.SubcontractorTotalCost;
                double totalCostSum = entity.TotalCost;

                // 3.1 update parent group value
                ITakeoffGroup parentGroup = entity.Parent as ITakeoffGroup;
                // A group parent receives the deltas. With no group parent, the entity itself is
                // recorded as a top entity, once.
                if (parentGroup != null)
                {
                    ITakeoffEntity topEntity = UpdateParentGroupValue(parentGroup, materialCostSum - materialTotalCost, laborCostSum - laborTotalCost, equipmentCostSum - equipmentTotalCost, subcontractorSum - subcontractorTotalCost, totalCostSum - totalCost);
                    if (topEntity != null && !topEntities.Contains(topEntity))
                        topEntities.Add(topEntity);
                }
                else if (entity != null && !topEntities.Contains(entity))
                    topEntities.Add(entity);

                // 3.2 update all components
                if (item != null)
                {
                    // An owner of one of this item's components is recomputed through this same
                    // method, which propagates that owner's own deltas into the same topEntities
                    // list.
                    foreach (ITakeoffComponent comp in tep.GetCompnents(item))
                    {
                        ITakeoffItem owner = comp.Owner;
                        if (owner != null)
                        {
                            UpdateEntityValue(owner, ref topEntities, tep, engine);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Input: Modify Cost of Items/Groups which are not connected by business. but their parent are connected.
        /// Output:Recalculating Labor Cost, Material Cost, Equipment cost and Total Cost for parents ebse on entity.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="topEntities"></param>
        /// <returns></returns>
        public static void UpdateParentEntityValue(ITakeoffEntity entity, ref IList<ITakeoffEntity> topEntities, ITakeoffEntityProcessor tep, Engine engine)
        {
            if (topEntities == null) return;

            // This is the same assembly redirection as in UpdateEntityValue: the parent item is
            // fully recomputed instead.
            ITakeoffItem parent = entity.Parent as ITakeoffItem;
            if (parent != null && parent.Assembly != null)
            {
                UpdateEntityValue(parent, ref topEntities, tep, engine);
                return;
            }

            // 0. Current take-off Entity status

            double meaQuantity = 0;
            // No recalculation happens and nothing is compared here: the entity's current
            // quantities and costs are themselves sent up as the deltas.
            if (entity.Quantity1 != null)
                meaQuantity = entity.Quantity1.Value;


            double calQuantity = 0;
            if (entity.Quantity2 != null)
                calQuantity = entity.Quantity2.Value;

            double equipmentTotalCost = entity.EquipmentTotalCost;
            double materialTotalCost = entity.MaterialTotalCost;
            double laborTotalCost = entity.LaborTotalCost;
            double subcontractorTotalCost = entity.SubcontractorTotalCost;

            double totalCost = entity.TotalCost;

            // 1. update parent item (both for item and group) value
            if (entity is ITakeoffObject)
            {
                ITakeoffItem parentItem = entity.Parent as ITakeoffItem;
                if (parentItem != null)
                {
                    // Example: an object with Quantity1 5 and total 40 adds 5 and 40 to its parent
                    // item, and 40 to that item's group ancestors, on top of what they already
                    // hold.
                    ITakeoffEntity topEntity = UpdateParentItemValue(parentItem, meaQuantity, calQuantity, materialTotalCost, laborTotalCost, equipmentTotalCost, subcontractorTotalCost, totalCost);
                    if (topEntity != null && !topEntities.Contains(topEntity))
                        topEntities.Add(topEntity);
                    // As in UpdateEntityValue, an object under an item goes no further.
                    return;
                }
            }

            // 2. update all components and owner of components.
            ITakeoffItem item = entity as ITakeoffItem;
            // An item adds its totals to its group ancestors and then has each of its component
            // owners fully recomputed.
            if (item != null)
            {
                ITakeoffGroup parentGroup = entity.Parent as ITakeoffGroup;
                // With no group parent, nothing is recorded for the item itself in this method.
                if (parentGroup != null)
                {
                    ITakeoffEntity topEntity = UpdateParentGroupValue(parentGroup, materialTotalCost, laborTotalCost, equipmentTotalCost, subcontractorTotalCost, totalCost);
                    if (topEntity != null && !topEntities.Contains(topEntity))
                        topEntities.Add(topEntity);
                }

                foreach (ITakeoffComponent comp in tep.GetCompnents(item))
                {
                    ITakeoffItem owner = comp.Owner;
                    if (owner != null)
                    {
                        UpdateEntityValue(owner, ref topEntities, tep, engine);
                    }
                }
            }

            ITakeoffGroup group = entity as ITakeoffGroup;
            // A group only passes its totals to its group ancestors. With no group parent, it is
            // not added to topEntities here either.
            if (group != null)
            {
                ITakeoffGroup parentGroup = entity.Parent as ITakeoffGroup;
                if (parentGroup != null)
                {
                    ITakeoffEntity topEntity = UpdateParentGroupValue(parentGroup, materialTotalCost, laborTotalCost, equipmentTotalCost, subcontractorTotalCost, totalCost);
                    if (topEntity != null && !topEntities.Contains(topEntity))
                        topEntities.Add(topEntity);
                }
            }
        }

        // For resolve Issue: [IP-000236] Remove calculation
        /// <summary>
        /// Input: 1.Remove quantity for entity
        ///        2.Already calculated General Cost,Labor Cost, Material Cost, Total Cost for entity
        /// Output:Recalculating Labor Cost, Material Cost, Equipment cost and Total Cost for entity and update parent group and item.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="topEntities"></param>
        /// <returns></returns>
        public static void UpdateEntityValueForRemoveEntity(ITakeoffEntity entity, ref IList<ITakeoffEntity> topEntities, ITakeoffEntityProcessor tep, Engine engine)
        {
            // The assembly redirect runs first, so the parent item is recomputed and nothing is
            // subtracted for the child.
            ITakeoffItem parent = entity.Parent as ITakeoffItem;
            if (parent != null && parent.Assembly != null)
            {
                UpdateEntityValue(parent, ref topEntities, tep, engine);
                return;
            }

            // 1. update parent item (both for item and group) value
            if (entity is ITakeoffObject)
            {

                // Removal sends the entity's current quantities and costs up negated, which takes
                // its whole contribution out of the parents.
                double oldMeaQuantity = 0;
                if (entity.Quantity1 != null)
                    oldMeaQuantity = entity.Quantity1.Value;

                double oldCalQuantity = 0;
                if (entity.Quantity2 != null)
                    oldCalQuantity = entity.Quantity2.Value;

                // 0. Store the Take-off Entity updated information
                double pipeEquipmentTotalCost = entity.EquipmentTotalCost;
                double pipeMaterialTotalCost = entity.MaterialTotalCost;
                double laborDiffTotalCost = entity.LaborTotalCost;
                double subcontractorTotalDiffCost = entity.SubcontractorTotalCost;
                double diffTotalCost = entity.TotalCost;

                ITakeoffItem parentItem = entity.Parent as ITakeoffItem;
                if (parentItem != null)
                {
                    // Example: removing an object with Quantity1 4, material 20 and total 35 adds
                    // -4, -20 and -35 to its parent item, and -20 material and -35 total to each
                    // group above it.
                    ITakeoffEntity topEntity = UpdateParentItemValue(parentItem, oldMeaQuantity * -1, oldCalQuantity * -1, pipeMaterialTotalCost * -1, laborDiffTotalCost * -1, pipeEquipmentTotalCost * -1, subcontractorTotalDiffCost * -1, diffTotalCost * -1);
                    if (topEntity != null && !topEntities.Contains(topEntity))
                        topEntities.Add(topEntity);
                }
            }

            // 2. update all components and owner of components.
            ITakeoffItem item = entity as ITakeoffItem;
            // An item takes its totals out of its group ancestors, and then its component owners
            // are recomputed.
            if (item != null)
            {

                double pipeMaterialTotalCost = entity.MaterialTotalCost;
                double laborDiffTotalCost = entity.LaborTotalCost;
                double pipeEquipmentTotalCost = entity.EquipmentTotalCost;
                double subcontractorTotalDiffCost = entity.SubcontractorTotalCost;
                double diffTotalCost = entity.TotalCost;

                // 2.1 update parent group value
                ITakeoffGroup parentGroup = entity.Parent as ITakeoffGroup;
                if (parentGroup != null)
                {
                    ITakeoffEntity topEntity = UpdateParentGroupValue(parentGroup, pipeMaterialTotalCost * -1, laborDiffTotalCost * -1, pipeEquipmentTotalCost * -1, subcontractorTotalDiffCost * -1, diffTotalCost * -1);
                    if (topEntity != null && !topEntities.Contains(topEntity))
                        topEntities.Add(topEntity);
                }

                // 2.2 update all components
                foreach (ITakeoffComponent comp in tep.GetCompnents(item))
                {
                    // Owners are recomputed through UpdateEntityValue, which derives their deltas
                    // from their own values before and after recalculation.
                    ITakeoffItem owner = comp.Owner;
                    if (owner != null)
                    {
                        UpdateEntityValue(owner, ref topEntities, tep, engine);
                    }
                }
            }

            ITakeoffGroup group = entity as ITakeoffGroup;
            // A group only subtracts its totals from its group ancestors; no component step runs
            // for a group.
            if (group != null)
            {
                // 1. Store the Take-off Entity updated information
                double pumpStationMaterialTotalCost = entity.MaterialTotalCost;
                double laborDiffTotalCost = entity.LaborTotalCost;
                double pumpEquipmentTotalCost = entity.EquipmentTotalCost;
                double subcontractorTotalDiffCost = entity.SubcontractorTotalCost;
                double diffTotalCost = entity.TotalCost;

                // 2.1 update parent group value
                ITakeoffGroup parentGroup = entity.Parent as ITakeoffGroup;
                if (parentGroup != null)
                {
                    ITakeoffEntity topEntity = UpdateParentGroupValue(parentGroup, pumpStationMaterialTotalCost * -1, laborDiffTotalCost * -1, pumpEquipmentTotalCost * -1, subcontractorTotalDiffCost * -1, diffTotalCost * -1);
                    if (topEntity != null && !topEntities.Contains(topEntity))
                        topEntities.Add(topEntity);
                }
            }
        }

        /// <summary>
        /// Applies quantity and cost deltas to an item, then forwards only the cost deltas to its
        /// group ancestors, since groups carry no quantities here. It returns the topmost group
        /// reached, the item itself when its parent is not a group, or null when the target is not
        /// an item.
        /// </summary>
        private static ITakeoffEntity UpdateParentItemValue(ITakeoffEntity entity, double diffMeaQuantity, double diffCalQuantity, double diffMatTotalCost, double diffLabTotalCost, double diffEquipmentTotalCost, double diffSubcontractorTotalCost, double diffTotalCost)
        {
            ITakeoffItem item = entity as ITakeoffItem;
            if (item != null)
            {
                // A missing quantity on the item stays null, and its delta is dropped.
                if (item.Quantity1 != null)
                    item.Quantity1.Value += diffMeaQuantity;
                if (item.Quantity2 != null)
                    item.Quantity2.Value += diffCalQuantity;
                item.MaterialTotalCost += diffMatTotalCost;
                item.LaborTotalCost += diffLabTotalCost;
                item.SubcontractorTotalCost += diffSubcontractorTotalCost;
                item.EquipmentTotalCost += diffEquipmentTotalCost;
                item.TotalCost += diffTotalCost;

                ITakeoffGroup parentGroup = item.Parent as ITakeoffGroup;
                if (parentGroup != null)
                {
                    return UpdateParentGroupValue(parentGroup, diffMatTotalCost, diffLabTotalCost, diffEquipmentTotalCost, diffSubcontractorTotalCost, diffTotalCost);
                }
                else
                    return item;

            }
            return null;
        }

        // For resolve Issue: [IP-000236] Remove calculation
        public static ITakeoffEntity UpdateParentItemValue(ITakeoffEntity entity, double diffMatTotalCost, double diffLabTotalCost, double diffEquipmentTotalCost, double diffSubcontractorTotalCost, double diffTotalCost)
        {
            // Unlike the quantity overload, this one adjusts the OriginalValue of the item's four
            // cost objects rather than its total-cost properties, though TotalCost itself is still
            // incremented. Group propagation and the return value are the same as in the quantity
            // overload.
            ITakeoffItem item = entity as ITakeoffItem;
            if (item != null)
            {

                ICost itemMatCost = item.MaterialCost;
                ICost itemLabCost = item.LaborCost;
                ICost itemSCCost = item.SubcontractorCost;
                ICost itemEtpCost = item.EquipmentCost;

                // A null cost object is skipped and its delta is not kept on the item, but the
                // same delta is still passed on to the groups.
                if (itemMatCost != null)
                    itemMatCost.OriginalValue += diffMatTotalCost;
                if (itemLabCost != null)
                    itemLabCost.OriginalValue += diffLabTotalCost;
                if (itemSCCost != null)
                    itemSCCost.OriginalValue += diffSubcontractorTotalCost;
                if (itemEtpCost != null)
                    itemEtpCost.OriginalValue += diffEquipmentTotalCost;

                item.TotalCost += diffTotalCost;

                ITakeoffGroup parentGroup = item.Parent as ITakeoffGroup;
                if (parentGroup != null)
                {
                    return UpdateParentGroupValue(parentGroup, diffMatTotalCost, diffLabTotalCost, diffEquipmentTotalCost, diffSubcontractorTotalCost, diffTotalCost);
                }
                else
                    return item;

            }
            return null;
        }


        /// <summary>
        /// Adds the same five deltas to this group and to every group above it, recursing until a
        /// parent is not a group. It returns that last group, the entity itself when it is an
        /// ITakeoffRoot, or null for any other entity, in which case callers record nothing.
        /// </summary>
        public static ITakeoffEntity UpdateParentGroupValue(ITakeoffEntity entity, double diffMatTotalCost, double diffLabTotalCost, double diffEquipmentTotalCost, double diffSubcontractorTotalCost, double diffTotalCost)
        {
            ITakeoffGroup group = entity as ITakeoffGroup;
            if (group != null)
            {
                group.MaterialTotalCost += diffMatTotalCost;
                group.LaborTotalCost += diffLabTotalCost;
                group.EquipmentTotalCost += diffEquipmentTotalCost;
                group.SubcontractorTotalCost += diffSubcontractorTotalCost;
                group.TotalCost += diffTotalCost;

                ITakeoffGroup parentGroup = group.Parent as ITakeoffGroup;
                if (parentGroup != null)
                {
                    // Example: with groups A > B > C and +10 applied to C, groups B and A each
                    // gain 10, and A is returned if its parent is not a group.
                    return UpdateParentGroupValue(parentGroup, diffMatTotalCost, diffLabTotalCost, diffEquipmentTotalCost, diffSubcontractorTotalCost, diffTotalCost);
                }
                else
                    return group;
            }
            else if (entity is ITakeoffRoot)
            {
                return entity;
            }
            return null;
        }


        #endregion
    }
}
