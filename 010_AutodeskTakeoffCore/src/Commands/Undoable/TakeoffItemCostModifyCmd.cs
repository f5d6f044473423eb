/*
 * Applies a batch of cost edits to takeoff items as one undoable command, keyed by item and cost
 * type. The constructor snapshots each live cost by cloning it and keeps only entries whose
 * requested cost differs from that snapshot. DoExecute and Undo each copy one side of every stored
 * pair onto the live cost found through QuantityModifyHelper, mirror unit cost and quantity type
 * onto a component's reference, save each touched entity once, raise "CostModify" and update
 * modified times. The event carries the opposite side of each pair: old costs on execute, new
 * costs on undo.
 */
namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Common.Events;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Common.Interfaces.Data;
    using Autodesk.Takeoff.Core.Utilities;
    using Autodesk.Takeoff.Utilities.Attributes;
    using Autodesk.Takeoff.Utilities.Common;

    /// <summary>
    /// Take off item cost modify command.
    /// </summary>
    [DataOperation]
    public class TakeoffItemCostModifyCmd : AChangeModifiedTimeCmd   
    {
        /// <summary>
        /// Entities need to modify.
        /// </summary>
        private IDictionary<KeyValuePair<ITakeoffItem, CostType>, KeyValuePair<ICost, ICost>> mTakeoffEntities = new Dictionary<KeyValuePair<ITakeoffItem, CostType>, KeyValuePair<ICost, ICost>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="TakeoffItemCostModifyCmd" /> class.
        /// </summary>
        /// <param name="takeoffInstance">Takeoff instance.</param>
        /// <param name="takeoffEntities">Modified entities.</param>
        public TakeoffItemCostModifyCmd(ITakeoffInstance takeoffInstance, IDictionary<KeyValuePair<ITakeoffItem, CostType>, ICost> takeoffEntities)
            : base(takeoffInstance, false, true, false)
        {
            // Entries whose item has no cost of the given type, or whose cost is unchanged, are
            // left out, so execute and undo never touch them.
            foreach (KeyValuePair<KeyValuePair<ITakeoffItem, CostType>, ICost> entityPair in takeoffEntities)
            {
                ITakeoffItem takeoffEntity = entityPair.Key.Key;

                CostType costType = entityPair.Key.Value;

                ICost cost = QuantityModifyHelper.GetCost(takeoffEntity, costType);
                
                if (cost != null)
                {
                    // The clone is the snapshot that undo restores; if Clone does not return an
                    // ICost, the 'as' yields null and IsValueChanged drops the entry.
                    ICost oldCost = cost.Clone() as ICost;
                    
                    ICost newCost = entityPair.Value;
                    
                    // The snapshot is passed as IsValueChanged's first argument, so its Precision
                    // governs the floating-point comparisons.
                    if (IsValueChanged(oldCost, newCost))
                    {
                        mTakeoffEntities.Add(entityPair.Key, new KeyValuePair<ICost, ICost>(oldCost, newCost));
                    }
                }
            }
        }

        /// <summary>
        /// Undo a command.
        /// </summary>
        public override void Undo()
        {
            IList<ITakeoffEntity> modifiedEntities = new List<ITakeoffEntity>();

            // Collects the new cost of each pair actually restored, to be sent with the event.
            IDictionary<KeyValuePair<ITakeoffItem, CostType>, ICost> redoEntities = new Dictionary<KeyValuePair<ITakeoffItem, CostType>, ICost>();

            foreach (KeyValuePair<KeyValuePair<ITakeoffItem, CostType>, KeyValuePair<ICost, ICost>> pair in mTakeoffEntities)
            {
                ITakeoffItem takeoffItem = pair.Key.Key;
                
                CostType costType = pair.Key.Value;

                ICost existCost = QuantityModifyHelper.GetCost(takeoffItem, costType);

                ICost oldCost = pair.Value.Key;

                ICost newCost = pair.Value.Value;

                // A cost type no longer present on the item is skipped and does not appear in the
                // event.
                if (existCost != null)
                {
                    // Writes the snapshot's values into the live cost object rather than replacing
                    // it, so holders of the live cost see the change.
                    oldCost.AssignTo(existCost);
                    UpdateReferenceItem(takeoffItem, costType, oldCost);
                    // An item listed under several cost types is saved only once; for example, an
                    // item with both a material and a labor pair gives two assignments but one
                    // ModifyInDatabase call.
                    if (!modifiedEntities.Contains(takeoffItem))
                    {
                        modifiedEntities.Add(takeoffItem);
                    }

                    redoEntities.Add(pair.Key, newCost);
                }
            }

            // If nothing was applied, no save, event or modified-time update happens.
            if (modifiedEntities.Count == 0)
            {
                return;
            }
            
            foreach (ITakeoffEntity entity in modifiedEntities)
            {
                entity.ModifyInDatabase();
                ITakeoffComponent component = entity as ITakeoffComponent;
                if (component != null && component.Reference != null)
                {
                    // The reference is saved as well because UpdateReferenceItem may have changed
                    // its cost.
                    component.Reference.ModifyInDatabase();
                }
            }

            // Listeners get the new costs, the values that a later redo would apply.
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("CostModify", new CostModifyEventArgs(redoEntities));

            UpdateLastModifiedTime(modifiedEntities, DateTime.Now);
        }

        /// <summary>
        /// Do execute.
        /// </summary>
        public override void DoExecute()
        {
            IList<ITakeoffEntity> modifiedEntities = new List<ITakeoffEntity>();

            IDictionary<KeyValuePair<ITakeoffItem, CostType>, ICost> undoEntities = new Dictionary<KeyValuePair<ITakeoffItem, CostType>, ICost>();
            
            foreach (KeyValuePair<KeyValuePair<ITakeoffItem, CostType>, KeyValuePair<ICost, ICost>> pair in mTakeoffEntities)
            {
                ITakeoffItem takeoffItem = pair.Key.Key;
                
                CostType costType = pair.Key.Value;

                ICost existCost = QuantityModifyHelper.GetCost(takeoffItem, costType);

                ICost oldCost = pair.Value.Key;

                ICost newCost = pair.Value.Value;

                if (existCost != null)
                {
                    newCost.AssignTo(existCost);
                    UpdateReferenceItem(takeoffItem, costType, newCost);
                    if (!modifiedEntities.Contains(takeoffItem))
                    {
                        modifiedEntities.Add(takeoffItem);
                    }

                    // Records the old cost for each applied pair; the event below carries these
                    // rather than the new values.
                    undoEntities.Add(pair.Key, oldCost);
                }
            }

            if (modifiedEntities.Count == 0)
            {
                return;
            }

            foreach (ITakeoffEntity entity in modifiedEntities)
            {
                entity.ModifyInDatabase();
                ITakeoffComponent component = entity as ITakeoffComponent;
                if (component != null && component.Reference != null)
                {
                    component.Reference.ModifyInDatabase();
                }
            }
            
            // Raised after all entities are saved, so listeners see stored state.
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("CostModify", new CostModifyEventArgs(undoEntities));

            // Copies the live cost back into the stored new cost, so the pair's new side matches
            // the live cost as it stands after execution and redo reapplies that state.
            foreach (KeyValuePair<KeyValuePair<ITakeoffItem, CostType>, KeyValuePair<ICost, ICost>> pair in mTakeoffEntities)
            {
                ITakeoffItem takeoffItem = pair.Key.Key;
                
                CostType costType = pair.Key.Value;

                ICost existCost = QuantityModifyHelper.GetCost(takeoffItem, costType);

                ICost newCost = pair.Value.Value;

                if (existCost != null)
                {
                    existCost.AssignTo(newCost);
                }
            }

            // Runs only when at least one cost was applied, because of the early return above.
            UpdateLastModifiedTime(modifiedEntities, DateTime.Now);
        }

        /// <summary>
        /// Updates the reference item.
        /// </summary>
        /// <param name="takeoffItem">The takeoff item.</param>
        /// <param name="costType">The cost type.</param>
        /// <param name="newCost">The new cost.</param>
        private void UpdateReferenceItem(ITakeoffItem takeoffItem, CostType costType, ICost newCost)
        {
            // Only components with a reference are mirrored; plain items are left alone.
            ITakeoffComponent component = takeoffItem as ITakeoffComponent;
           
            if (component != null && component.Reference != null)
            {
                ICost cost = QuantityModifyHelper.GetCost(component.Reference, costType);
                // A reference without a cost of this type is left unchanged.
                if (cost == null)
                {
                    return;
                }

                // Only unit cost and quantity type are mirrored onto the reference; value,
                // override value and override flag stay as they were.
                cost.UnitCost = newCost.UnitCost;
                cost.QuantityType = newCost.QuantityType;
            }
        }

        /// <summary>
        /// Determine whether the value has been changed.
        /// </summary>
        /// <param name="newCost">New test cost.</param>
        /// <param name="oldCost">Old test cost.</param>
        /// <returns>
        /// true if value has been changed,
        /// false if value is not changed.
        /// </returns>
        private bool IsValueChanged(ICost newCost, ICost oldCost)
        {
             // A missing cost on either side counts as unchanged, which drops the entry in the
             // constructor.
             if (newCost == null || oldCost == null)
            {
                return false;
            }

            // Quantity type and unit of measure are compared exactly; any difference is a change.
            if (newCost.QuantityType != oldCost.QuantityType)
            {
                return true;
            }

            if (newCost.UOM != oldCost.UOM)
            {
                return true;
            }

            // The numeric fields are compared within the first argument's precision, so
            // differences below that precision do not count; the override flag is compared
            // exactly.
            if ((MathUtilities.CompareDoubleWithPrecision(newCost.UnitCost, oldCost.UnitCost, newCost.Precision) != 0)
                || (MathUtilities.CompareDoubleWithPrecision(newCost.OriginalValue, oldCost.OriginalValue, newCost.Precision) != 0)
                || (MathUtilities.CompareDoubleWithPrecision(newCost.OverrideValue, oldCost.OverrideValue, newCost.Precision) != 0)
                || (MathUtilities.CompareDoubleWithPrecision(newCost.Value, oldCost.Value, newCost.Precision) != 0)
                || (newCost.IsOverridden != oldCost.IsOverridden))
            {
                return true;
            }

             // Reached only when every compared field matches.
             return false;
        }
    }
}
