/*
 * Applies new quantity values to takeoff entities as one undoable, dirtying step that also stamps
 * the entities' modified time. The constructor keeps a clone of each current value and keeps only
 * the pairs that QuantityModifyHelper reports as changed. DoExecute writes the new values and Undo
 * the old ones along the same path: assign into the live value, pass the value's UOM to the item's
 * base dimension, save each touched entity once, raise a data-change event, and refresh the
 * properties UI unless that is delayed.
 */
namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Common.Events;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Core.Utilities;
    using Autodesk.Takeoff.Utilities.Attributes;

    [DataOperationAttribute]
    public class TakeoffValueModifyCommand : AChangeModifiedTimeCmd
    {
        bool mIsDelayRefreshPropertiesePaletteUI = false;

        /// <summary>
        /// Keyed by entity and value type; each entry holds the cloned old value as Key and the
        /// requested new value as Value.
        /// </summary>
        IDictionary<KeyValuePair<ITakeoffEntity, TakeoffValueType>, KeyValuePair<IOverridableValue, IOverridableValue>> mTakeoffEntities =
            new Dictionary<KeyValuePair<ITakeoffEntity, TakeoffValueType>, KeyValuePair<IOverridableValue, IOverridableValue>>();

        /// <summary>
        /// Initialize takeoffInstance, isChatter, isDirtying, isUndoKiller
        /// </summary>
        public TakeoffValueModifyCommand(ITakeoffInstance takeoffInstance,
            IDictionary<KeyValuePair<ITakeoffEntity, TakeoffValueType>, IOverridableValue> takeoffEntities)
            : base(takeoffInstance, false, true, false)
        {
            foreach (KeyValuePair<KeyValuePair<ITakeoffEntity, TakeoffValueType>, IOverridableValue> pair in takeoffEntities)
            {
                KeyValuePair<ITakeoffEntity, TakeoffValueType> entityValue = pair.Key;

                ITakeoffEntity takeoffEntity = entityValue.Key;

                TakeoffValueType valueType = pair.Key.Value;

                // An entity with no value of this type is skipped and never recorded, so neither
                // DoExecute nor Undo touches that pair.
                IOverridableValue baseValue = takeoffEntity.GetValue(valueType);

                if (baseValue == null)
                    continue;

                // The current value must implement ICloneable, or the cast throws; the clone keeps
                // the stored old value a separate object from the live value that DoExecute later
                // passes to AssignTo.
                IOverridableValue cloneValue = ((ICloneable)baseValue).Clone() as IOverridableValue;

                IOverridableValue newValue = pair.Value;

                // Unchanged values are left out, so a request that changes nothing yields an empty
                // map, and DoExecute and Undo then return before saving anything or raising
                // events.
                if (QuantityModifyHelper.IsDimensionValueChanged(cloneValue, newValue))
                {
                    mTakeoffEntities.Add(pair.Key, new KeyValuePair<IOverridableValue, IOverridableValue>(cloneValue, newValue));
                }
            }
        }

        /// <summary>
        /// When true, DoExecute and Undo skip the properties control's RefreshUI call; the database
        /// save, the data-change event and the timestamp update still happen.
        /// </summary>
        public bool IsDelayRefreshPropertyPaletteUI
        {
            get
            {
                return mIsDelayRefreshPropertiesePaletteUI;
            }
            set
            {
                mIsDelayRefreshPropertiesePaletteUI = value;
            }
        }

        public override void Undo()
        {
            IList<ITakeoffEntity> entityList = new List<ITakeoffEntity>();
            foreach (KeyValuePair<KeyValuePair<ITakeoffEntity, TakeoffValueType>, KeyValuePair<IOverridableValue, IOverridableValue>> pair in mTakeoffEntities)
            {
                KeyValuePair<ITakeoffEntity, TakeoffValueType> entityValue = pair.Key;
                ITakeoffEntity takeoffEntity = entityValue.Key;
                TakeoffValueType valueType = pair.Key.Value;
                // The live value is fetched again here rather than kept from the constructor, and
                // a null result skips the entry.
                IOverridableValue baseValue = takeoffEntity.GetValue(valueType);

                IOverridableValue oldValue = pair.Value.Key;

                if (baseValue != null)
                {
                    oldValue.AssignTo(baseValue);

                    ITakeoffItem takeoffItem = takeoffEntity as ITakeoffItem;

                    if (takeoffItem != null)
                    {
                        IOverridableValue baseDimension = takeoffItem.GetBaseDimensionValue(valueType);
                        if (baseDimension != null)
                        {
                            // The item's base dimension gets the restored value's UOM through
                            // Transform, just as DoExecute passes it the new value's UOM.
                            baseDimension.Transform(oldValue.UOM);
                        }
                    }

                    // An entity changed in several value types is listed once; for example, edits
                    // to two value types of one entity give two map entries but a single
                    // ModifyInDatabase call.
                    if (!entityList.Contains(takeoffEntity))
                    {
                        entityList.Add(takeoffEntity);
                    }
                }
            }

            // If no live value was found, nothing is saved, no event is raised and no timestamp is
            // written.
            if (entityList.Count == 0)
                return;

            foreach (ITakeoffEntity item in entityList)
            {
                item.ModifyInDatabase();
            }

            // The event carries every key in the map, including entries skipped above because
            // their live value was null.
            DataChangeEventArgs e = new DataChangeEventArgs(mTakeoffEntities.Keys);
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<DataChangeEventArgs>("DataChangeed", e);

            if (!IsDelayRefreshPropertyPaletteUI)
            {
                TakeoffInstance.TakeoffCore.PropertiesControl.RefreshUI();
            }

            // Undo also stamps the current time instead of restoring an earlier modified time.
            UpdateLastModifiedTime(entityList, DateTime.Now);
        }

        public override void DoExecute()
        {
            IList<ITakeoffEntity> entityList = new List<ITakeoffEntity>();
            foreach (KeyValuePair<KeyValuePair<ITakeoffEntity, TakeoffValueType>, KeyValuePair<IOverridableValue, IOverridableValue>> pair in mTakeoffEntities)
            {
                KeyValuePair<ITakeoffEntity, TakeoffValueType> entityValue = pair.Key;
                ITakeoffEntity takeoffEntity = entityValue.Key;
                TakeoffValueType valueType = pair.Key.Value;
                IOverridableValue baseValue = takeoffEntity.GetValue(valueType);
                IOverridableValue newValue = pair.Value.Value;

                if (baseValue != null)
                {
                    newValue.AssignTo(baseValue);

                    ITakeoffItem takeoffItem = takeoffEntity as ITakeoffItem;

                    if (takeoffItem != null)
                    {
                        IOverridableValue baseDimension = takeoffItem.GetBaseDimensionValue(valueType);
                        if (baseDimension != null)
                        {
                            baseDimension.Transform(newValue.UOM);
                        }
                    }

                    if (!entityList.Contains(takeoffEntity))
                    {
                        entityList.Add(takeoffEntity);
                    }
                }
            }

            if (entityList.Count == 0)
                return;

            foreach (ITakeoffEntity item in entityList)
            {
                item.ModifyInDatabase();
            }

            DataChangeEventArgs e = new DataChangeEventArgs(mTakeoffEntities.Keys);

            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<DataChangeEventArgs>("DataChangeed", e);

            if (!IsDelayRefreshPropertyPaletteUI)
            {
                TakeoffInstance.TakeoffCore.PropertiesControl.RefreshUI();
            }

            UpdateLastModifiedTime(entityList, DateTime.Now);
        }
    }
}
