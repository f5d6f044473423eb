/*
 * Event data for updated takeoff entities: holds the list of updated entities from the constructor
 * plus a per-entity record of which value types changed. The record map is created lazily by the
 * first Add call and GetDimensionTypes reads it back; ChangedItems is a separate, freely settable
 * dictionary that the Add methods never touch.
 */
namespace Autodesk.Takeoff.Common.Events
{
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Common.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public class UpdateEntityEventArgs : EventArgs
    {
        private IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> mChangedEntity2Dimensions = null;
        private IList<ITakeoffEntity> mUpdatedTakeoffEntities = null;
        private IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> mchangedItems = null;

        public UpdateEntityEventArgs(IList<ITakeoffEntity> entities)
        {
            this.mUpdatedTakeoffEntities = entities;
        }

        /// <summary>
        /// Appends without a duplicate check: adding type A twice for one entity stores A twice. A
        /// null entity makes the dictionary throw ArgumentNullException.
        /// </summary>
        public void AddChangedDimension(ITakeoffEntity entity, TakeoffValueType dimensionType)
        {
            if (this.mChangedEntity2Dimensions == null)
            {
                this.mChangedEntity2Dimensions = new Dictionary<ITakeoffEntity, ICollection<TakeoffValueType>>();
            }
            ICollection<TakeoffValueType> dimensionTypes = null;
            this.mChangedEntity2Dimensions.TryGetValue(entity, out dimensionTypes);
            if (dimensionTypes == null)
            {
                dimensionTypes = new Collection<TakeoffValueType>();
                this.mChangedEntity2Dimensions.Add(entity, dimensionTypes);
            }
            dimensionTypes.Add(dimensionType);
        }

        public void AddChangedDimensions(ITakeoffEntity entity, ICollection<TakeoffValueType> valueList)
        {
            if (this.mChangedEntity2Dimensions == null)
            {
                this.mChangedEntity2Dimensions = new Dictionary<ITakeoffEntity, ICollection<TakeoffValueType>>();
            }
            if (!this.mChangedEntity2Dimensions.ContainsKey(entity))
            {
                // A new entity keeps the caller's collection itself, not a copy, so later calls
                // add into it and it must accept Add.
                this.mChangedEntity2Dimensions.Add(entity, valueList);
            }
            else
            {
                ICollection<TakeoffValueType> dimensionTypes = this.mChangedEntity2Dimensions[entity];
                if (dimensionTypes != null)
                {
                    // Merges only missing types; for example stored {A} plus {A, B} becomes {A,
                    // B}.
                    foreach (TakeoffValueType item in valueList)
                    {
                        if (!dimensionTypes.Contains(item))
                        {
                            dimensionTypes.Add(item);
                        }
                    }
                }
                else
                {
                    this.mChangedEntity2Dimensions[entity] = valueList;
                }
            }
        }

        /// <summary>
        /// Returns the live stored collection, or null rather than an empty collection when nothing
        /// was recorded for the entity.
        /// </summary>
        public ICollection<TakeoffValueType> GetDimensionTypes(ITakeoffEntity entity)
        {
            if ((this.mChangedEntity2Dimensions != null) && this.mChangedEntity2Dimensions.ContainsKey(entity))
            {
                return this.mChangedEntity2Dimensions[entity];
            }
            return null;
        }

        /// <summary>
        /// Independent of the map filled by the Add methods; it is null until assigned.
        /// </summary>
        public IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> ChangedItems
        {
            get
            {
                return this.mchangedItems;
            }
            set
            {
                this.mchangedItems = value;
            }
        }

        public IList<ITakeoffEntity> UpdatedTakeoffEntities
        {
            get
            {
                return this.mUpdatedTakeoffEntities;
            }
        }
    }
}
