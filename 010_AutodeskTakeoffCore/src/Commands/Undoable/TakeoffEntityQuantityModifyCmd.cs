/*
 * Sets quantities on a batch of entities, each addressed by an entity and quantity-type pair, and
 * can restore the earlier values. The constructor clones each entity's current quantity and keeps
 * the clone alongside the requested quantity only if IsChanged finds a difference, so unchanged or
 * missing quantities drop out. DoExecute copies the requested quantity, and Undo the saved clone,
 * into the live quantity through AssignTo. For objects whose parent is an ITakeoffItem,
 * TryUpdateParent then brings the parent's unit into line. Each touched entity is saved once, and
 * a QuantityModify event plus a modified-time update run between PropertiesControl BeginUpdate and
 * EndUpdate.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperation]
    public class TakeoffEntityQuantityModifyCmd : AChangeModifiedTimeCmd
    {
        /// <summary>
        /// Key is the entity and which of its quantities; value is the clone of the original taken
        /// at construction, paired with the requested new quantity.
        /// </summary>
        private IDictionary<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>, KeyValuePair<IQuantity, IQuantity>> mTakeoffEntities = 
            new Dictionary<KeyValuePair<ITakeoffEntity,TakeoffQuantityType>,KeyValuePair<IQuantity,IQuantity>>();

        public TakeoffEntityQuantityModifyCmd(ITakeoffInstance takeoffInstance, IDictionary<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>, IQuantity> takeoffEntities)
            : base(takeoffInstance,false,true,false)
        {
            foreach (KeyValuePair<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>, IQuantity> entry in takeoffEntities)
            {
                KeyValuePair<ITakeoffEntity, TakeoffQuantityType> entity = entry.Key;
                ITakeoffEntity takeoffEntity = entity.Key;
                TakeoffQuantityType type = entry.Key.Value;
                IQuantity oldQuantity = QuantityModifyHelper.GetQuantity(takeoffEntity, type);
                if (oldQuantity != null)
                {
                    // The clone keeps the earlier state separate from the live object that
                    // AssignTo overwrites later.
                    IQuantity resultQuantity = oldQuantity.Clone() as IQuantity;
                    // The requested quantity object is kept by reference, not copied.
                    IQuantity newQuantity = entry.Value;
                    // IsChanged receives the clone first and the requested quantity second.
                    if (IsChanged(resultQuantity, newQuantity))
                    {
                        mTakeoffEntities.Add(entry.Key, new KeyValuePair<IQuantity, IQuantity>(resultQuantity, newQuantity));
                    }
                }
            }
        }

        public override void Undo()
        {
            IList<ITakeoffEntity> modifiedEntities = new List<ITakeoffEntity>();
            foreach (KeyValuePair<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>, KeyValuePair<IQuantity, IQuantity>> entry in mTakeoffEntities)
            {
                KeyValuePair<ITakeoffEntity, TakeoffQuantityType> entity = entry.Key;
                ITakeoffEntity takeoffEntity = entity.Key;
                TakeoffQuantityType type = entry.Key.Value;
                IQuantity oldQuantity = QuantityModifyHelper.GetQuantity(takeoffEntity, type);

                // entry.Value.Key is the clone taken before the change.
                IQuantity newQuantity = entry.Value.Key;

                if (oldQuantity != null)
                {
                    // The saved values are written into the entity's live quantity object instead
                    // of replacing that object.
                    newQuantity.AssignTo(oldQuantity);
                    ITakeoffObject takeoffObj = takeoffEntity as ITakeoffObject;
                    if (takeoffObj != null)
                    {
                        // Restoring a child's unit can also change the parent's unit.
                        // TryUpdateParent saves the parent itself, and the parent it returns is
                        // not used here.
                        TryUpdateParent(takeoffObj, type, newQuantity.UnitType,newQuantity.UOM);
                    }

                    // An entity with several changed quantity types is collected once, so it is
                    // saved only once.
                    if (!modifiedEntities.Contains(takeoffEntity))
                    {
                        modifiedEntities.Add(takeoffEntity);
                    }
                }
            }
            // If no lookup succeeded, for example with an empty map or every GetQuantity returning
            // null, nothing is saved and no event or timestamp follows.
            if (modifiedEntities.Count == 0)
            {
                return;
            }
            foreach (ITakeoffEntity modifiedEntity in modifiedEntities)
            {
                modifiedEntity.ModifyInDatabase();
            }
            TakeoffInstance.TakeoffCore.PropertiesControl.BeginUpdate();
            // The event's key set lists every recorded pair, including any whose lookup failed on
            // this pass.
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<QuantityModifyEventArgs>("QuantityModify", new QuantityModifyEventArgs(mTakeoffEntities.Keys));
            UpdateLastModifiedTime(modifiedEntities, DateTime.Now);
            TakeoffInstance.TakeoffCore.PropertiesControl.EndUpdate();
        }

        public override void DoExecute()
        {
            IList<ITakeoffEntity> modifiedEntities = new List<ITakeoffEntity>();
            foreach (KeyValuePair<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>, KeyValuePair<IQuantity, IQuantity>> entry in mTakeoffEntities)
            {
                KeyValuePair<ITakeoffEntity, TakeoffQuantityType> entity = entry.Key;
                ITakeoffEntity takeoffEntity = entity.Key;
                TakeoffQuantityType type = entry.Key.Value;

                IQuantity oldQuantity = QuantityModifyHelper.GetQuantity(takeoffEntity, type);
                // entry.Value.Value is the requested quantity given to the constructor.
                IQuantity newQuantity = entry.Value.Value;
                if (oldQuantity != null)
                {
                    newQuantity.AssignTo(oldQuantity);
                    ITakeoffObject takeoffObj = takeoffEntity as ITakeoffObject;
                    if (takeoffObj != null)
                    {
                        TryUpdateParent(takeoffObj, type, newQuantity.UnitType,newQuantity.UOM);
                    }

                    if (!modifiedEntities.Contains(takeoffEntity))
                    {
                        modifiedEntities.Add(takeoffEntity);
                    }
                }
            }
            if (modifiedEntities.Count == 0)
            {
                return;
            }

            foreach (ITakeoffEntity modifiedEntity in modifiedEntities)
            {
                modifiedEntity.ModifyInDatabase();
            }

            TakeoffInstance.TakeoffCore.PropertiesControl.BeginUpdate();
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<QuantityModifyEventArgs>("QuantityModify", new QuantityModifyEventArgs(mTakeoffEntities.Keys));
            UpdateLastModifiedTime(modifiedEntities, DateTime.Now);
            TakeoffInstance.TakeoffCore.PropertiesControl.EndUpdate();
        }

        /// <summary>
        /// If the object's parent is an ITakeoffItem with a quantity of the same type whose unit
        /// type or UOM differs, this sets only that unit, saves the parent and returns it;
        /// otherwise it changes nothing and returns null. For example, if a child's length moves to
        /// another UOM while the parent's length still uses the old one, the parent is switched and
        /// saved.
        /// </summary>
        private ITakeoffItem TryUpdateParent(ITakeoffObject obj, TakeoffQuantityType type, Autodesk.Takeoff.Utilities.UOM.UnitType unitType, Autodesk.Takeoff.Utilities.UOM.UnitOfMeasurement uom)
        {
            if (obj == null)
            {
                return null;
            }
            ITakeoffItem parent = obj.Parent as ITakeoffItem;
            
            if (parent == null)
            {
                return null;
            }
            IQuantity quantity = QuantityModifyHelper.GetQuantity(parent, type);
            if (quantity != null)
            {
                if (quantity.UnitType != unitType || quantity.UOM != uom)
                {
                    QuantityModifyHelper.SetQuantityUnit(quantity, uom, unitType);
                    parent.ModifyInDatabase();
                    return parent;
                }
            }
            return null;
        }

        /// <summary>
        /// Compares both formulas, the override flag, the unit type and the UOM, and any difference
        /// counts as a change. string.Equals treats two nulls as equal but null and empty as
        /// different.
        /// </summary>
        private bool IsChanged(IQuantity oldQuantity, IQuantity newQuantity)
        {
            if (!string.Equals(oldQuantity.DefaultFormula, newQuantity.DefaultFormula) ||
                !string.Equals(oldQuantity.OveriddenFormula, newQuantity.OveriddenFormula)||
                oldQuantity.IsOverridden != newQuantity.IsOverridden||oldQuantity.UnitType != newQuantity.UnitType
                || oldQuantity.UOM != newQuantity.UOM)
            {
                return true;
            }
            return false;

        }
    }
}
