/*
 * Applies one overridden formula to chosen Quantity1 or Quantity2 slots on many takeoff entities
 * and assembly components, as an undoable command. The constructor parses the unit string and
 * snapshots clones of the targeted quantities. Snapshots are keyed by database ID, and components
 * by owner and reference IDs, so DoExecute and Undo look up the live objects again on every run.
 * DoExecute sets the formula and fills in a unit where none is defined. It pushes units up to
 * parent items, saves each entity, and only when something changed raises an AutoFillFormula event
 * and updates modified times. Undo copies the snapshots back, but only after an execute that
 * changed something.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperation]
    public class AutoFillFormulaCommand : AChangeModifiedTimeCmd
    {
        /// <summary>
        /// Set a new formula on each existed item of specific <see cref="TakeoffQuantityType"/> in given <see cref="ITakeoffItem"/>s.
        /// </summary>
        /// <param name="takeoffInstance">
        /// the Takeoff instance
        /// </param>
        /// <param name="quantityEntities">
        /// each key is representing a <see cref="ITakeoffEntity"/> (its <see cref="ITakeoffEntity.DatabaseID"/> should greater than by 0).
        /// each value is a group of <see cref="TakeoffQuantityType"/> belonged to specified key.
        /// </param>
        /// <param name="formula">
        /// the formula value.
        /// </param>
        /// <param name="unit">
        /// the unit string.
        /// </param>
        public AutoFillFormulaCommand(
            ITakeoffInstance takeoffInstance,
            IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities,
            string formula, string unit)
            : base(takeoffInstance, false, true, false)
        {
            mOldQuantityEntityValues =
                new Dictionary<int, IDictionary<TakeoffQuantityType, IQuantity>>();

            mOldComponentQuantityValues =
                new Dictionary<KeyValuePair<int, int>, IDictionary<TakeoffQuantityType, IQuantity>>();

            mFormula = formula;
            UnitType uType = UnitType.Underfinded;
            // The unit string yields both a UOM and, through the out parameter, its unit type;
            // both are applied together later by SetQuantityUnit.
            mUnit = UOMStringConverter.ConvertStringToUOM(unit, out uType);
            mUnitType = uType;
            // Old values are captured now, when the command is built, not when it is first
            // executed.
            SaveOldFormulas(quantityEntities);
        }

        private string mFormula;
        private UnitOfMeasurement mUnit;
        private UnitType mUnitType;
        /// <summary>
        /// Set by DoExecute once any quantity receives the formula. While false, Undo does nothing
        /// and no event is raised.
        /// </summary>
        private bool mIsUpdate;

        /// <summary>
        /// The old quantities belong to TakeoffEntity (in specific quantity type) before setting new formula
        /// Key: takeoff entity's database id. Value: (<see cref="TakeoffQuantityType"/>,<see cref="IQuantity"/>) pair.
        /// </summary>
        private IDictionary<int, IDictionary<TakeoffQuantityType, IQuantity>> mOldQuantityEntityValues;

        /// <summary>
        /// The old quantities belong to TakeoffEntity (in specific quantity type) before setting new formula
        /// Key: A pair contains owner's database id, and reference's database id.
        /// Value: (<see cref="TakeoffQuantityType"/>,<see cref="IQuantity"/>) pair.
        /// </summary>
        private IDictionary<KeyValuePair<int, int>, IDictionary<TakeoffQuantityType, IQuantity>>
            mOldComponentQuantityValues;

        /// <summary>
        /// Undo this command.
        /// </summary>
        public override void Undo()
        {
            if (mIsUpdate)
            {
                // Collects each touched entity plus any parent whose unit was set, deduplicated,
                // for the single event and the modified-time update.
                List<ITakeoffEntity> entities = new List<ITakeoffEntity>();

                foreach (KeyValuePair<int, IDictionary<TakeoffQuantityType, IQuantity>> pair
                    in mOldQuantityEntityValues)
                {
                    if (pair.Value != null)
                    {
                        // Entities are found again by database ID in the active project. An ID
                        // that no longer resolves is skipped.
                        ITakeoffEntity te = GetTakeoffEntity(pair.Key);
                        if (te != null)
                        {
                            if (!entities.Contains(te))
                                entities.Add(te);
                            foreach (KeyValuePair<TakeoffQuantityType, IQuantity> pair1 in pair.Value)
                            {
                                IQuantity q = GetQuantity(te, pair1.Key);
                                if (q != null)
                                {
                                    // AssignTo copies the saved clone back onto the live quantity,
                                    // undoing both the formula and any unit filled in by
                                    // DoExecute.
                                    pair1.Value.AssignTo(q);
                                    // If the saved unit was undefined, DoExecute had filled it in.
                                    // The parent is then reset from the restored quantity's unit
                                    // type and UOM, with force true so it is overwritten even
                                    // though it now has a unit.
                                    if (pair1.Value.UOM == UnitOfMeasurement.Undefined)
                                    {
                                        ITakeoffItem parent = TryUpdateParent(te, pair1.Key,
                                            q.UnitType, q.UOM, true);
                                        if (!entities.Contains(parent))
                                            entities.Add(parent);
                                    }
                                }
                            }
                            // The entity is saved once, after all of its listed quantity types are
                            // restored.
                            te.ModifyInDatabase();
                        }
                    }
                }

                foreach (KeyValuePair<KeyValuePair<int, int>, IDictionary<TakeoffQuantityType, IQuantity>> pair
                    in mOldComponentQuantityValues)
                {
                    if (pair.Value != null)
                    {
                        // Components are not looked up directly: the owner is fetched by its ID,
                        // and the component is matched in its assembly by reference ID.
                        ITakeoffItem compItem = GetTakeoffComponent(pair.Key);
                        if (compItem != null)
                        {
                            if (!entities.Contains(compItem))
                                entities.Add(compItem);
                            foreach (KeyValuePair<TakeoffQuantityType, IQuantity> pair1 in pair.Value)
                            {
                                IQuantity q = GetQuantity(compItem, pair1.Key);
                                if (q != null)
                                {
                                    pair1.Value.AssignTo(q);
                                    if (pair1.Value.UOM == UnitOfMeasurement.Undefined)
                                    {
                                        ITakeoffItem parent = TryUpdateParent(compItem, pair1.Key,
                                            q.UnitType, q.UOM, true);
                                        if (!entities.Contains(parent))
                                            entities.Add(parent);
                                    }
                                }
                            }
                            compItem.ModifyInDatabase();
                        }
                    }
                }

                // One AutoFillFormula event covers every collected entity, followed by one
                // last-modified update stamped with the current time.
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("AutoFillFormula",
                    new AutoFillFormulaEventArgs(entities, (TakeoffQuantityType)(-1)));

                UpdateLastModifiedTime(new List<ITakeoffEntity>(entities), DateTime.Now);
            }
        }

        /// <summary>
        /// Execute this command.
        /// </summary>
        public override void DoExecute()
        {
            List<ITakeoffEntity> entities = new List<ITakeoffEntity>();

            foreach (KeyValuePair<int, IDictionary<TakeoffQuantityType, IQuantity>> pair
                in mOldQuantityEntityValues)
            {
                if (pair.Value != null)
                {
                    ITakeoffEntity te = GetTakeoffEntity(pair.Key);
                    if (te != null)
                    {
                        if (!entities.Contains(te))
                            entities.Add(te);
                        foreach (KeyValuePair<TakeoffQuantityType, IQuantity> pair1 in pair.Value)
                        {
                            IQuantity q = GetQuantity(te, pair1.Key);
                            if (q != null)
                            {
                                // Every targeted quantity gets the formula. The unit is filled in
                                // only when the quantity has none, so an existing unit is kept.
                                q.OveriddenFormula = mFormula;
                                if (q.UOM == UnitOfMeasurement.Undefined)
                                    SetQuantityUnit(q, mUnit, mUnitType);
                                // The parent is visited even when the child already had a unit.
                                // With force false, the parent quantity takes mUnit only if its
                                // own UOM is undefined; a parent with a unit set keeps it.
                                ITakeoffItem parent = TryUpdateParent(te, pair1.Key, mUnitType, mUnit, false);
                                if (!entities.Contains(parent))
                                    entities.Add(parent);
                                // Marks that at least one quantity was found and changed; this
                                // gates the event below and all of Undo.
                                mIsUpdate = true;
                            }
                        }
                        te.ModifyInDatabase();
                    }
                }
            }

            foreach (KeyValuePair<KeyValuePair<int, int>, IDictionary<TakeoffQuantityType, IQuantity>> pair
                in mOldComponentQuantityValues)
            {
                if (pair.Value != null)
                {
                    ITakeoffItem compItem = GetTakeoffComponent(pair.Key);
                    if (compItem != null)
                    {
                        if (!entities.Contains(compItem))
                            entities.Add(compItem);
                        foreach (KeyValuePair<TakeoffQuantityType, IQuantity> pair1 in pair.Value)
                        {
                            IQuantity q = GetQuantity(compItem, pair1.Key);
                            if (q != null)
                            {
                                q.OveriddenFormula = mFormula;
                                if (q.UOM == UnitOfMeasurement.Undefined)
                                    SetQuantityUnit(q, mUnit, mUnitType);
                                ITakeoffItem parent = TryUpdateParent(compItem, pair1.Key, mUnitType, mUnit, false);
                                if (!entities.Contains(parent))
                                    entities.Add(parent);
                                mIsUpdate = true;
                            }
                        }
                        compItem.ModifyInDatabase();
                    }
                }
            }

            // When no key resolved to a live entity or component, or no listed type was Quantity1
            // or Quantity2, nothing is notified or timestamped.
            if (mIsUpdate)
            {
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("AutoFillFormula",
                    new AutoFillFormulaEventArgs(entities, (TakeoffQuantityType)(-1)));

                UpdateLastModifiedTime(new List<ITakeoffEntity>(entities), DateTime.Now);
            }
        }


        /// <summary>
        /// Try to update the parent's unit when current entity's unit is been changed
        /// </summary>
        /// <param name="entity">
        /// The current changed entity.
        /// </param>
        /// <param name="type">
        /// The changed quantity type
        /// </param>
        /// <param name="unitType">
        /// The unit type
        /// </param>
        /// <param name="uom">
        /// The <see cref="UnitOfMeasurement"/>
        /// </param>
        /// <returns>
        /// The parent who's quantity unit is been assigned new value.
        /// </returns>
        private ITakeoffItem TryUpdateParent(ITakeoffEntity entity, TakeoffQuantityType type,
            UnitType unitType, UnitOfMeasurement uom, bool force)
        {
            // Only ITakeoffObject instances propagate a unit upward; any other entity, or a null
            // one, returns null with no change.
            if (entity == null || !(entity is ITakeoffObject))
                return null;
            ITakeoffItem parentItem = entity.Parent as ITakeoffItem;
            if (parentItem == null)
                return null;

            IQuantity parentQ = GetQuantity(parentItem, type);
            if (parentQ != null)
            {
                // From DoExecute (force false) only an undefined parent unit is filled. From Undo
                // (force true) the parent unit is always replaced.
                if (parentQ.UOM == UnitOfMeasurement.Undefined || force)
                {
                    SetQuantityUnit(parentQ, uom, unitType);
                    parentItem.ModifyInDatabase();
                }
            }
            return parentItem;
        }

        /// <summary>
        /// Save the old values.
        /// </summary>
        /// <param name="quantityEntities">
        /// The <see cref="TakeoffEntity"/> collection which will save old values.
        /// </param>
        private void SaveOldFormulas(
            IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities)
        {
            // A null map leaves both snapshot maps empty, so executing and undoing change nothing.
            if (quantityEntities == null)
                return;
            foreach (KeyValuePair<ITakeoffEntity, ICollection<TakeoffQuantityType>> pair in quantityEntities)
            {
                if (pair.Value != null)
                {
                    // A component with both an owner and a reference is keyed by their pair of
                    // IDs. A component missing either falls to the else branch and is keyed by its
                    // own DatabaseID.
                    ITakeoffComponent comp = pair.Key as ITakeoffComponent;
                    if (comp != null && comp.Owner != null && comp.Reference != null)
                    {
                        KeyValuePair<int, int> mCompItemKey = new KeyValuePair<int, int>
                            (comp.Owner.DatabaseID, comp.Reference.DatabaseID);
                        IDictionary<TakeoffQuantityType, IQuantity> oldValues = null;
                        // An existing entry is reused when two keys map to the same ID pair.
                        // Listing the same quantity type twice under one key makes Dictionary.Add
                        // throw.
                        if (!mOldComponentQuantityValues.TryGetValue(mCompItemKey, out oldValues))
                        {
                            oldValues = new Dictionary<TakeoffQuantityType, IQuantity>();
                            mOldComponentQuantityValues.Add(mCompItemKey, oldValues);
                        }
                        foreach (TakeoffQuantityType t in pair.Value)
                        {
                            // Only Quantity1 and Quantity2 are saved; any other type is ignored.
                            // Clone keeps the snapshot apart from later edits to the live
                            // quantity.
                            if (t == TakeoffQuantityType.Quantity1)
                                oldValues.Add(t, pair.Key.Quantity1.Clone() as IQuantity);
                            else if (t == TakeoffQuantityType.Quantity2)
                                oldValues.Add(t, pair.Key.Quantity2.Clone() as IQuantity);
                        }
                    }
                    else
                    {
                        IDictionary<TakeoffQuantityType, IQuantity> oldValues = null;
                        // Keyed by DatabaseID, which the constructor's documentation requires to
                        // be greater than 0, so later lookups by ID can find the entity.
                        if (!mOldQuantityEntityValues.TryGetValue(pair.Key.DatabaseID, out oldValues))
                        {
                            oldValues = new Dictionary<TakeoffQuantityType, IQuantity>();
                            mOldQuantityEntityValues.Add(pair.Key.DatabaseID, oldValues);
                        }
                        foreach (TakeoffQuantityType t in pair.Value)
                        {
                            if (t == TakeoffQuantityType.Quantity1)
                                oldValues.Add(t, pair.Key.Quantity1.Clone() as IQuantity);
                            else if (t == TakeoffQuantityType.Quantity2)
                                oldValues.Add(t, pair.Key.Quantity2.Clone() as IQuantity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for any type other than Quantity1 or Quantity2, and every caller skips such
        /// a null.
        /// </summary>
        private IQuantity GetQuantity(ITakeoffEntity te, TakeoffQuantityType type)
        {
            if (type == TakeoffQuantityType.Quantity1)
                return te.Quantity1;
            else if (type == TakeoffQuantityType.Quantity2)
                return te.Quantity2;
            return null;
        }

        private ITakeoffItem GetTakeoffComponent(KeyValuePair<int, int> compID)
        {
            // The pair's key is the owner's ID. The owner must be an assembly item, and the first
            // component whose reference has the pair's value as its ID is returned; otherwise
            // null.
            ITakeoffItem parentItem = mTakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(compID.Key)
                as ITakeoffItem;
            if (parentItem != null && parentItem.IsAssembly)
            {
                foreach (ITakeoffComponent comp in parentItem.Assembly.Components)
                {
                    if (comp != null && comp.Reference != null &&
                        comp.Reference.DatabaseID == compID.Value)
                        return comp;
                }
            }
            return null;
        }

        private ITakeoffEntity GetTakeoffEntity(int databaseID)
        {
            return mTakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(databaseID);
        }

        /// <summary>
        /// With a matching unit type, the quantity is transformed to the new UOM. With a different
        /// unit type, the UOM is assigned directly and the unit type is then updated to match. A
        /// null quantity is ignored.
        /// </summary>
        private void SetQuantityUnit(IQuantity quantity, UnitOfMeasurement uom, UnitType type)
        {
            if (quantity == null)
                return;
            if (quantity.UnitType == type)
                quantity.Transform(uom);
            else
                quantity.UOM = uom;
            quantity.UpdateUnitType(type);
        }
    }
}
