namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    using System.Collections.Generic;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Events;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Utilities.Attributes;
    using Autodesk.Takeoff.Utilities.Common;

    /// <summary>
    /// abstract change 3rd last modified time command
    /// </summary>
    [DataOperation]
    public abstract class AChangeModifiedTimeCmd : AUndoableCommand
    {
        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>
        protected AChangeModifiedTimeCmd(ITakeoffInstance takeoffInstance)
            : this(takeoffInstance, false, false, false)
        {
            // intentionally left blank
        }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>
        /// <param name="isChatter">whether this is a chatter command</param>
        /// <param name="isDirtying">whether this is a dirtying command</param>
        /// <param name="isUndoKiller">whether this is a undokilling command</param>
        protected AChangeModifiedTimeCmd(ITakeoffInstance takeoffInstance, bool isChatter, bool isDirtying, bool isUndoKiller)
            : base(takeoffInstance, isChatter, isDirtying, isUndoKiller)
        {
            // intentionally left blank
        }

        /// <summary>
        /// update last midified time of the all 3rd parent entities
        /// </summary>
        /// <param name="entities">list of entity</param>
        /// <param name="time">time</param>
        protected void UpdateLastModifiedTime(IList<ITakeoffEntity> entities, System.DateTime time)
        {
            // A null or empty list is a no-op, so no event is raised and nothing is written to the
            // database.
            if ((null == entities) || (entities.Count == 0))
            {
                return;
            }

            // One result list is shared across every entity, so a parent reached from several
            // children is stamped and saved only once.
            FastList<ITakeoffEntity> result = new FastList<ITakeoffEntity>();
            this.SetTimeModifiedEntities(entities, result, time);
            // The event is raised once for the whole batch, and only when at least one entity was
            // stamped.
            if (result.Count > 0)
            {
                this.TakeoffEventManager.Notify("SetLastModifiedTime", new SetLastModifiedTimeEventArgs(result.ToIList()));
            }
        }

        /// <summary>
        /// update last midified time of the entity and all its 3rd parent entities
        /// </summary>
        /// <param name="entity">entity</param>
        /// <param name="time">time</param>
        protected void UpdateLastModifiedTime(ITakeoffEntity entity, System.DateTime time)
        {
            // A null entity is a no-op, matching the list overload.
            if (null == entity)
            {
                return;
            }

            FastList<ITakeoffEntity> result = new FastList<ITakeoffEntity>();
            this.SetTimeModifiedEntities(entity, result, time);
            if (result.Count > 0)
            {
                this.TakeoffEventManager.Notify("SetLastModifiedTime", new SetLastModifiedTimeEventArgs(result.ToIList()));
            }
        }

        /// <summary>
        /// save last modified time from entities
        /// </summary>
        /// <param name="sourceEntity">source entity</param>
        /// <param name="result">result entity</param>
        /// <param name="time">time</param>
        private void SetTimeModifiedEntities(IList<ITakeoffEntity> sourceEntity, FastList<ITakeoffEntity> result, System.DateTime time)
        {
            // Each child is walked up its own parent chain; the shared result list stops repeated
            // walks over common ancestors.
            foreach (ITakeoffEntity child in sourceEntity)
            {
                this.SetTimeModifiedEntities(child, result, time);
            }
        }

        /// <summary>
        /// save last modified time from entity
        /// </summary>
        /// <param name="entity">entity</param>
        /// <param name="result">result entity</param>
        /// <param name="time">time</param>
        private void SetTimeModifiedEntities(ITakeoffEntity entity, FastList<ITakeoffEntity> result, System.DateTime time)
        {
            // The walk stops at the root, which is never stamped, or at a null parent, so the
            // recursion always ends.
            if ((entity is ITakeoffRoot) || (null == entity))
            {
                return;
            }

            // The time is written before the duplicate check, so an entity already in the result
            // simply gets the same time again.
            entity.LastModifiedTime.DateTime = time;

            // The recursion continues only when the entity is newly added, so each ancestor is
            // saved and visited at most once per call.
            bool added = result.Add(entity);
            if (added)
            {
                entity.ModifyInDatabase();
                // A parent is stamped through the same rule, so the whole chain up to the root
                // gets the same time.
                this.SetTimeModifiedEntities(entity.Parent, result, time);
            }
        }
    }
}
