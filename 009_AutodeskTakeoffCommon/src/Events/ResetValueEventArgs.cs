/*
 * Event data for a value reset. It carries all changed entities, stored as given, plus an optional
 * per-entity map of value types that the Add methods build on first use and GetDimensionTypes
 * reads back. The constructor never fills the map, so GetDimensionTypes returns null for every
 * entity until dimensions are added.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Events
{
    public class ResetValueEventArgs : EventArgs
    {
        private IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> mChangedEntity2Dimensions;
        private ICollection<Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity> mAllChangedEntities;

        public ResetValueEventArgs(ICollection<Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity> changedEnitities)
        {
            // The collection is kept by reference, so later changes the caller makes to it show
            // through AllChangedEntities.
            mAllChangedEntities = changedEnitities;
        }

        public ICollection<Autodesk.Takeoff.Common.Interfaces.ITakeoffEntity> AllChangedEntities
        {
            get { return mAllChangedEntities; }
        }

        public ICollection<TakeoffValueType> GetDimensionTypes(ITakeoffEntity entity)
        {
            // Returns null both when no dimension has been added yet and when the entity has no
            // entry.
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
            mChangedEntity2Dimensions.TryGetValue(entity, out valueList);
            if (valueList == null)
            {
                valueList = new System.Collections.ObjectModel.Collection<TakeoffValueType>();
                mChangedEntity2Dimensions.Add(entity, valueList);
            }
            // Duplicates are kept here. Adding Length twice for one entity stores it twice.
            valueList.Add(dimensionType);
        }

        public void AddChangedDimensions(ITakeoffEntity entity, ICollection<TakeoffValueType> valueList)
        {
            if (mChangedEntity2Dimensions == null)
                mChangedEntity2Dimensions = new System.Collections.Generic.Dictionary<ITakeoffEntity, ICollection<TakeoffValueType>>();

            // A first entry stores the caller's collection itself, so later additions write into
            // that caller-owned object.
            if (!mChangedEntity2Dimensions.ContainsKey(entity))
                mChangedEntity2Dimensions.Add(entity, valueList);
            else
            {
                ICollection<TakeoffValueType> changedDimensionList = mChangedEntity2Dimensions[entity];
                if (changedDimensionList != null)
                {
                    // Merges only types that are missing. For example, an existing [Area] merged
                    // with [Volume, Area] becomes [Area, Volume].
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


    }//class ResetValueEventArgs
}
