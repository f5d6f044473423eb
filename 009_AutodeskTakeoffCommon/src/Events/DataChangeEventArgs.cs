/*
 * Carries the takeoff entities whose data changed, plus an optional map from each entity to the
 * value types that changed on it. The constructor that takes pairs fills both the entity list,
 * without duplicates, and the map through AddChangedDimension. The constructor that takes a plain
 * list keeps that list and leaves the map null until one of the Add methods is called.
 * GetDimensionTypes reads the map and returns null when an entity has no entry.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Events
{
    public class DataChangeEventArgs : EventArgs
    {
        private IList<ITakeoffEntity> mEntitiesDataChanged;
        private IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> mChangedEntity2Dimensions;

        /// <summary>
        /// Constructor for data change event with the changed dimension of each entity.
        /// </summary>
        /// <param name="entities"></param>
        public DataChangeEventArgs(ICollection<KeyValuePair<ITakeoffEntity, TakeoffValueType>> entities)
        {
            // Entities appear in the order in which each key first shows up among the input pairs.
            mEntitiesDataChanged = new List<ITakeoffEntity>();
            foreach (KeyValuePair<ITakeoffEntity, TakeoffValueType> entity in entities)
            {
                // For example, the pairs (A, Area), (A, Length), (B, Area) give ChangedEntities
                // [A, B], with A mapped to [Area, Length] and B to [Area].
                AddChangedDimension(entity.Key, entity.Value);
                if (!mEntitiesDataChanged.Contains(entity.Key))
                    mEntitiesDataChanged.Add(entity.Key);

            }//foreach
        }

        /// <summary>
        /// Constructor for data change event without dimension details.
        /// </summary>
        /// <param name="entities"></param>
        public DataChangeEventArgs(IList<ITakeoffEntity> entities)
        {
            // The list is stored by reference, so later changes the caller makes to it show
            // through ChangedEntities.
            mEntitiesDataChanged = entities;
        }

        public IList<ITakeoffEntity> ChangedEntities
        {
            get { return mEntitiesDataChanged; }
        }

        public ICollection<TakeoffValueType> GetDimensionTypes(ITakeoffEntity entity)
        {
            // Null means either that no map has been built yet or that the entity has no entry. No
            // empty collection is returned.
            if (mChangedEntity2Dimensions != null && mChangedEntity2Dimensions.ContainsKey(entity))
                return mChangedEntity2Dimensions[entity];
            return null;
        }

        /// <summary>
        /// Add one dimension into the result ilst.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="dimensionType"></param>
        public void AddChangedDimension(ITakeoffEntity entity, TakeoffValueType dimensionType)
        {
            if (mChangedEntity2Dimensions == null)
                mChangedEntity2Dimensions = new System.Collections.Generic.Dictionary<ITakeoffEntity, ICollection<TakeoffValueType>>();

            ICollection<TakeoffValueType> valueList = null;
            // TryGetValue sets valueList to null when the key is absent, which leads to creating a
            // fresh collection.
            mChangedEntity2Dimensions.TryGetValue(entity, out valueList);
            if (valueList == null)
            {
                valueList = new System.Collections.ObjectModel.Collection<TakeoffValueType>();
                mChangedEntity2Dimensions.Add(entity, valueList);
            }
            // Duplicates are not filtered here, so adding Area twice lists it twice, unlike in
            // AddChangedDimensions.
            valueList.Add(dimensionType);
        }

        public void AddChangedDimensions(ITakeoffEntity entity, ICollection<TakeoffValueType> valueList)
        {
            if (mChangedEntity2Dimensions == null)
                mChangedEntity2Dimensions = new System.Collections.Generic.Dictionary<ITakeoffEntity, ICollection<TakeoffValueType>>();

            // A new entity gets the caller's collection itself, so later additions for that entity
            // write into the caller's object.
            if (!mChangedEntity2Dimensions.ContainsKey(entity))
                mChangedEntity2Dimensions.Add(entity, valueList);
            else
            {
                ICollection<TakeoffValueType> changedDimensionList = mChangedEntity2Dimensions[entity];
                // An entry stored as null is replaced by the incoming collection instead of being
                // merged.
                if (changedDimensionList != null)
                {
                    // Only types not already present are merged. For example, [Area] merged with
                    // [Area, Volume] becomes [Area, Volume].
                    foreach (TakeoffValueType valueType in valueList)
                    {
                        if (!changedDimensionList.Contains(valueType))
                            changedDimensionList.Add(valueType);
                    }
                }
                else
                    mChangedEntity2Dimensions[entity] = valueList; //refresh all the value types
            }
        }


    }//class DataChangeEventArgs
}
