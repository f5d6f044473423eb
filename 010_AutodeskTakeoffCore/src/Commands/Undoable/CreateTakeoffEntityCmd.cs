namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Events;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Common.Interfaces.Data;
    using Autodesk.Takeoff.Utilities.Attributes;
    using System.Collections.Generic;
    using Autodesk.Takeoff.Utilities.Diagnostics;

    /// <summary>
    /// The command to create a takeoff entity.
    /// The parent entity is not concerned, allowing
    /// a group and component to inherit from this command.
    /// </summary>
    [DataOperation]
    public class CreateTakeoffEntityCmd : AChangeModifiedTimeCmd
    {
        /// <summary>
        /// The created entity
        /// </summary>
        private ITakeoffEntity mCreatedTakeoffEntity;

        /// <summary>
        /// Parent takeoff entty.
        /// </summary>
        private ITakeoffEntity mParentEntity;

        /// <summary>
        /// Constructor.
        /// if the isChatter is true, the command will change the lastmodifedtime of created entity
        /// else the command will change the last modifedtime of created entity's parent
        /// </summary>
        /// <param name="takeoffInstance">The takeoff instance.</param>
        /// <param name="newEntity">New takeoff entity.</param>
        /// <param name="parent">The parent takeoff entity.</param>
        /// <param name="isChatter">Indicate whether changing the last modified time.</param>
        public CreateTakeoffEntityCmd(ITakeoffInstance takeoffInstance, ITakeoffEntity newEntity, ITakeoffEntity parent, bool isChatter)
            : base(takeoffInstance, isChatter, true, false)
        {
            // The parent is kept because DoExecute adds the entity under it again on every redo.
            mCreatedTakeoffEntity = newEntity;
            mParentEntity = parent;
            // The command is enabled when it is built, so the first Execute goes ahead without a
            // separate check.
            Enabled = true;
            MetricMonitor.Instance.WriteInfo("Create new entity");
        }

        /// <summary>
        /// Execute this command.
        /// </summary>
        public override void DoExecute()
        {
            if (mTakeoffInstance != null)
            {
                // WBS values are reset for the entity and its parent before it is added, so a redo
                // places it under the same parent again.
                EntityProcessor.ResetWBSForChild(mCreatedTakeoffEntity, mParentEntity);

                mTakeoffInstance.ActiveProject.EntityProcessor.AddEntity(mParentEntity, mCreatedTakeoffEntity);
                // The entity is stored before the event is raised, so listeners see an entity that
                // has already been saved.
                mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.Store(mCreatedTakeoffEntity, true);

                IList<ITakeoffEntity> entities = new List<ITakeoffEntity>();
                entities.Add(mCreatedTakeoffEntity);
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("CreateEntity", new CreateEntityEventArgs(entities));

                // The time stamp comes from the entity's own LastModifiedTime, not the clock, so
                // parent or entity times match the stored record.
                this.UpdateLastModifiedTime(entities, mCreatedTakeoffEntity.LastModifiedTime.DateTime);

                // notify the project explorer to select the new created item.
                mTakeoffInstance.TakeoffCore.SelectionSet.Select(mCreatedTakeoffEntity);
            }
        }

        /// <summary>
        /// Undo to take the entity out of project explorer.
        /// </summary>
        public override void Undo()
        {
            if (mTakeoffInstance != null)
            {
                // The parent is read before removal, because after RemoveEntity the link to it may
                // be gone.
                ITakeoffEntity parent = mCreatedTakeoffEntity.Parent;

                mTakeoffInstance.ActiveProject.EntityProcessor.RemoveEntity(mCreatedTakeoffEntity);
                mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.Delete(mCreatedTakeoffEntity);

                IList<ITakeoffEntity> entities = new List<ITakeoffEntity>();
                entities.Add(mCreatedTakeoffEntity);
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("DeleteEntity", new DeleteTakeoffEntityEventArgs(entities));

                // The parent gets the current time, since the created entity no longer exists to
                // be stamped.
                this.UpdateLastModifiedTime(parent, System.DateTime.Now);

                // clear the selection.
                mTakeoffInstance.TakeoffCore.SelectionSet.Select<Observable>((Observable)null);
            }
        }

        /// <summary>
        /// Redo.
        /// </summary>
        public override void Redo()
        {
            if (mTakeoffInstance != null)
            {
                // Redo runs the full execute path again: store, notify, update the time and
                // select.
                Execute();
            }
        }
    }
}
