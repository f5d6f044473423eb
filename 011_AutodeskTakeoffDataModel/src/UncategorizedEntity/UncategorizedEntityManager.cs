/*
 * Finds the "uncategorized" item for each measurement type among the direct children of the active
 * project's root entity, and tells whether an entity is that item or sits under it.
 * IsUncategorized relies on GetUncategorizedItem, which switches on the type to one of three
 * private properties. Each property first looks up a root child by the name
 * UncategorizedEntityNames gives for that type as its WBS, then checks its interface. The root is
 * reread through the instance on every call, so nothing is cached.
 */
using System;

using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.DataModel.UncategorizedEntity
{
    internal class UncategorizedEntityManager : IUncategorizedEntityManager
    {
        private ITakeoffInstance mInstance = null;

        public UncategorizedEntityManager(ITakeoffInstance instance)
        {
            mInstance = instance;
        }


        #region IUncategorizedEntityManager Members

        /// <summary>
        /// Check if an entity is an Uncategorized one
        /// </summary>
        /// <param name="entity">Entity to check</param>
        /// <returns>true if entity is an uncategorized one, false otherwise</returns>
        public bool IsUncategorized(ITakeoffEntity entity)
        {
            if (entity == null)
                return false;

            // An item is compared against the uncategorized item of its own type; an object counts
            // only when its parent is that item. Anything else is never uncategorized.
            if (entity is ITakeoffItem)
                return (entity == this.GetUncategorizedItem(entity.Type));
            else if (entity is ITakeoffObject)
            {
                // This guard also keeps the next line from dereferencing a null Parent.
                if (entity.Parent == null)
                    return false;

                return (entity.Parent == this.GetUncategorizedItem(entity.Parent.Type));
            }

            return false;
        }

        /// <summary>
        /// Search all categories for an uncategorized item
        /// </summary>
        /// <param name="type">Type of entity wanted</param>
        /// <returns>the object found, or null if not found</returns>
        public ITakeoffEntity GetUncategorizedItem(TakeoffEntityType type)
        {
            ITakeoffEntity entity = null;
            // Only Count, Linear and Area have an uncategorized item; any other type falls through
            // and returns null.
            switch (type)
            {
            case TakeoffEntityType.Count: // count
                entity = this.UncategorizedCountItem;
                break;
            case TakeoffEntityType.Linear: // linear
                entity = this.UncategorizedLinearItem;
                break;
            case TakeoffEntityType.Area: // area
                entity = this.UncategorizedAreaItem;
                break;
            }

            return entity;
        }

        #endregion        

        /// <summary>
        /// Get an child item by WBS
        /// </summary>
        /// <param name="childWBS">wbs of child</param>
        /// <returns></returns>
        private ITakeoffEntity GetChildByWBS(string childWBS)
        {
            ITakeoffEntity item = null;
            if (this.RootEntity != null)
            {
                // Only direct children of the root are searched, and the first match wins, so a
                // later child with the same WBS is never returned.
                foreach (ITakeoffEntity child in this.RootEntity.Children)
                {
                    if (child.WBS == childWBS)
                    {
                        item = child;
                        break;
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Get an child item by TakeoffEntityType
        /// </summary>
        /// <param name="entType"></param>
        /// <returns></returns>
        private ITakeoffEntity GetChildByType(TakeoffEntityType entType)
        {
            ITakeoffEntity item = null;
            if (this.RootEntity != null)
            {
                foreach (ITakeoffEntity child in this.RootEntity.Children)
                {
                    // The ITakeoffItem test skips children that share the type but are not items.
                    if (child is ITakeoffItem && child.Type == entType)
                    {
                        item = child;
                        break;
                    }
                }
            }
            return item;
        }


        private ITakeoffEntity UncategorizedLinearItem
        {
            get
            {
                ITakeoffEntity item = this.GetChildByWBS(UncategorizedEntityNames.GetUncategorizedItemName(TakeoffEntityType.Linear));
                // If the child with the linear uncategorized WBS is an ILinearTakeoffItem, it is
                // returned. If that child exists but is another kind, the first linear item under
                // the root is returned instead, which need not be the uncategorized one. If no
                // child has that WBS, the result is null.
                if (item != null && item is ILinearTakeoffItem)
                    return item;
                else if (item != null && !(item is ILinearTakeoffItem))
                    return this.GetChildByType(TakeoffEntityType.Linear);

                return null;
            }

        }

        private ITakeoffEntity UncategorizedAreaItem
        {
            get
            {
                ITakeoffEntity item = this.GetChildByWBS(UncategorizedEntityNames.GetUncategorizedItemName(TakeoffEntityType.Area));
                // Same WBS-then-type fallback as the linear lookup, tested against
                // IAreaTakeoffItem.
                if (item != null && item is IAreaTakeoffItem)
                    return item;
                else if (item != null && !(item is IAreaTakeoffItem))
                    return this.GetChildByType(TakeoffEntityType.Area);

                return null;
            }
        }

        private ITakeoffEntity UncategorizedCountItem
        {
            get
            {
                ITakeoffEntity item = this.GetChildByWBS(UncategorizedEntityNames.GetUncategorizedItemName(TakeoffEntityType.Count));
                // Same WBS-then-type fallback, tested against ICountTakeoffItem.
                if (item != null && item is ICountTakeoffItem)
                    return item;
                else if (item != null && !(item is ICountTakeoffItem))
                    return this.GetChildByType(TakeoffEntityType.Count);

                return null;
            }

        }

        private ITakeoffEntity RootEntity
        {
            // A null ActiveProject or EntityProcessor throws here. A null root is handled by both
            // lookups, which then return null.
            get { return mInstance.ActiveProject.EntityProcessor.RootEntity; }
        }
    }
}
