/*
 * Snapshots are taken in the constructor, so the command must be built while the overrides still
 * stand. DoExecute and Undo walk the same three dictionaries and both end in Apply. Apply stores
 * the entities, sends the property changes, fires the event and stamps the modified time.
 */
using System;
using System.Collections.Generic;

using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// Clears the overrides of the chosen dimension values, quantities and object properties, so
    /// each shows its measured value again; undo puts the overrides back. Both ways the entities
    /// are stored and the ResetValue event names them with their dimensions.
    /// </summary>
    public class ResetValueCommand : AChangeModifiedTimeCmd
    {
        // What each value, quantity and property held before the reset.
        private Dictionary<KeyValuePair<ITakeoffEntity, TakeoffValueType>, IValue> mValues =
            new Dictionary<KeyValuePair<ITakeoffEntity, TakeoffValueType>, IValue>();
        /// <summary>
        /// Keyed by entity and quantity type, so a pair listed twice keeps a single snapshot.
        /// </summary>
        private Dictionary<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>, IQuantity> mQuantities =
            new Dictionary<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>, IQuantity>();
        /// <summary>
        /// Only the override text is kept. The property object in the key is itself what gets reset
        /// and restored.
        /// </summary>
        private Dictionary<KeyValuePair<ITakeoffObject, InstanceDwfProperty>, string> mProperties =
            new Dictionary<KeyValuePair<ITakeoffObject, InstanceDwfProperty>, string>();

        /// <summary>
        /// Any of the three dictionaries may be null, which is simply skipped.
        /// </summary>
        public ResetValueCommand(ITakeoffInstance takeoffInstance,
            IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> dimensionEntities,
            IDictionary<ITakeoffEntity, ICollection<TakeoffQuantityType>> quantityEntities,
            IDictionary<ITakeoffObject, ICollection<InstanceDwfProperty>> objectPropertyEntities)
            : base(takeoffInstance, false, true, false)
        {
            if (dimensionEntities != null)
            {
                foreach (KeyValuePair<ITakeoffEntity, ICollection<TakeoffValueType>> entry in dimensionEntities)
                {
                    foreach (TakeoffValueType type in entry.Value)
                    {
                        // A value type the entity does not have is skipped, so it is neither reset
                        // nor restored.
                        IOverridableValue value = entry.Key.GetValue(type);
                        if (value != null)
                        {
                            // Cloned so the reset that follows cannot change the snapshot.
                            mValues[new KeyValuePair<ITakeoffEntity, TakeoffValueType>(entry.Key, type)] = (IValue)value.Clone();
                        }
                    }
                }
            }

            if (quantityEntities != null)
            {
                foreach (KeyValuePair<ITakeoffEntity, ICollection<TakeoffQuantityType>> entry in quantityEntities)
                {
                    foreach (TakeoffQuantityType type in entry.Value)
                    {
                        // QuantityModifyHelper picks the entity's quantity of this type; a null
                        // result is skipped.
                        IQuantity quantity = QuantityModifyHelper.GetQuantity(entry.Key, type);
                        if (quantity != null)
                        {
                            mQuantities[new KeyValuePair<ITakeoffEntity, TakeoffQuantityType>(entry.Key, type)] = (IQuantity)quantity.Clone();
                        }
                    }
                }
            }

            if (objectPropertyEntities != null)
            {
                foreach (KeyValuePair<ITakeoffObject, ICollection<InstanceDwfProperty>> entry in objectPropertyEntities)
                {
                    foreach (InstanceDwfProperty property in entry.Value)
                    {
                        mProperties[new KeyValuePair<ITakeoffObject, InstanceDwfProperty>(entry.Key, property)] = property.OverrideNativeValue;
                    }
                }
            }
        }

        /// <summary>
        /// Assumes each entity still returns a non-null value and quantity for the keys recorded at
        /// construction; the results are not checked here.
        /// </summary>
        public override void DoExecute()
        {
            foreach (KeyValuePair<ITakeoffEntity, TakeoffValueType> key in mValues.Keys)
            {
                key.Key.GetValue(key.Value).ClearOverrideValue();
            }
            foreach (KeyValuePair<ITakeoffEntity, TakeoffQuantityType> key in mQuantities.Keys)
            {
                QuantityModifyHelper.GetQuantity(key.Key, key.Value).ClearOverrideFormula();
            }
            foreach (KeyValuePair<ITakeoffObject, InstanceDwfProperty> key in mProperties.Keys)
            {
                // The reset is reached through the property in the key; the object part is not
                // used here.
                key.Value.ClearOverrideValue();
            }
            Apply();
        }

        public override void Undo()
        {
            foreach (KeyValuePair<KeyValuePair<ITakeoffEntity, TakeoffValueType>, IValue> entry in mValues)
            {
                // The clone is assigned onto the live value that GetValue returns now.
                entry.Value.AssignTo(entry.Key.Key.GetValue(entry.Key.Value));
            }
            foreach (KeyValuePair<KeyValuePair<ITakeoffEntity, TakeoffQuantityType>, IQuantity> entry in mQuantities)
            {
                entry.Value.AssignTo(QuantityModifyHelper.GetQuantity(entry.Key.Key, entry.Key.Value));
            }
            foreach (KeyValuePair<KeyValuePair<ITakeoffObject, InstanceDwfProperty>, string> entry in mProperties)
            {
                entry.Key.Value.OverrideNativeValue = entry.Value;
            }
            Apply();
        }

        /// <summary>
        /// Stores what changed and tells the listeners which entities and dimensions it was.
        /// </summary>
        private void Apply()
        {
            // Holds each entity once, in first-seen order, through the private Add.
            List<ITakeoffEntity> changed = new List<ITakeoffEntity>();
            // Only value types are reported as dimensions. Reset quantities mark an entity changed
            // but add no dimension.
            Dictionary<ITakeoffEntity, ICollection<TakeoffValueType>> dimensions = new Dictionary<ITakeoffEntity, ICollection<TakeoffValueType>>();
            foreach (KeyValuePair<ITakeoffEntity, TakeoffValueType> key in mValues.Keys)
            {
                Add(changed, key.Key);
                ICollection<TakeoffValueType> types;
                if (!dimensions.TryGetValue(key.Key, out types))
                {
                    dimensions.Add(key.Key, types = new List<TakeoffValueType>());
                }
                types.Add(key.Value);
            }
            foreach (KeyValuePair<ITakeoffEntity, TakeoffQuantityType> key in mQuantities.Keys)
            {
                Add(changed, key.Key);
            }
            // Runs before the property objects are added below, so an object with only property
            // resets is stored through ModifyObjectProperties, not ModifyInDatabase.
            foreach (ITakeoffEntity entity in changed)
            {
                entity.ModifyInDatabase();
            }

            // Grouped by object Guid; for example, two properties reset on one object give one
            // entry listing both.
            Dictionary<string, IList<InstanceDwfProperty>> properties = new Dictionary<string, IList<InstanceDwfProperty>>();
            foreach (KeyValuePair<ITakeoffObject, InstanceDwfProperty> key in mProperties.Keys)
            {
                Add(changed, key.Key);
                IList<InstanceDwfProperty> list;
                if (!properties.TryGetValue(key.Key.Guid, out list))
                {
                    properties.Add(key.Key.Guid, list = new List<InstanceDwfProperty>());
                }
                list.Add(key.Value);
            }
            if (properties.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.ModifyObjectProperties(properties);
            }

            // With nothing changed, no event fires and no modified time is stamped.
            if (changed.Count == 0)
            {
                return;
            }
            ResetValueEventArgs args = new ResetValueEventArgs(changed);
            foreach (KeyValuePair<ITakeoffEntity, ICollection<TakeoffValueType>> entry in dimensions)
            {
                args.AddChangedDimensions(entry.Key, entry.Value);
            }
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<ResetValueEventArgs>(EventIdentifier.ResetValueEvent, args);
            // Stamped after the listeners have been told, with the same entity list the event
            // carries.
            UpdateLastModifiedTime(changed, DateTime.Now);
        }

        /// <summary>
        /// Keeps the list free of duplicates; an entity with both a reset dimension and a reset
        /// quantity appears once.
        /// </summary>
        private static void Add(List<ITakeoffEntity> entities, ITakeoffEntity entity)
        {
            if (!entities.Contains(entity))
            {
                entities.Add(entity);
            }
        }
    }
}
