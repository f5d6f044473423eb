using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Utilities.Types;
using Autodesk.Takeoff.Core.Commands.Resources;
using Autodesk.Takeoff.Common.Interfaces;
using System.Windows.Forms;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Utilities.Diagnostics;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// Command to move entity from one parent to another.
    /// </summary>
    [DataOperation()]
    class TakeoffEntityMoveCommand : AChangeModifiedTimeCmd
    {
        /// <summary>
        /// The entity to be moved.
        /// </summary>
        ITakeoffEntity mMovedEntity;

        /// <summary>
        /// The parent entity of entity to be moved.
        /// </summary>
        ITakeoffEntity mOldParent;

        /// <summary>
        /// The new parent entity of entity to be moved.
        /// </summary>
        ITakeoffEntity mNewParent;

        /// <summary>
        /// Creates an instance of TakeoffEntityMoveCommand.
        /// </summary>
        /// <param name="takeoffInstance">The related TakeoffInstance.</param>
        /// <param name="moveEntity">The entity to be moved.</param>
        /// <param name="oldParent">The parent entity of entity to be moved.</param>
        /// <param name="newParent">The entity's new parent.</param>
        public TakeoffEntityMoveCommand(ITakeoffInstance takeoffInstance, ITakeoffEntity moveEntity, 
            ITakeoffEntity oldParent, ITakeoffEntity newParent)
            : base(takeoffInstance)
        {
            this.mMovedEntity = moveEntity;
            this.mOldParent = oldParent;
            this.mNewParent = newParent;
        }

        /// <summary>
        /// Execute, this will move the entity.
        /// </summary>
        public override void DoExecute()
        {
            // The parent is read before RemoveEntity runs, so the event can report where the
            // entity came from even when that differs from mOldParent.
            ITakeoffEntity oldParent = mMovedEntity.Parent;

            IList<ITakeoffEntity> lstMovedEntities = new List<ITakeoffEntity>();
            lstMovedEntities.Add(mMovedEntity);
            this.mTakeoffInstance.ActiveProject.EntityProcessor.RemoveEntity(mMovedEntity);
            // Names are reset against the new parent's children before the entity joins it, so the
            // moved entity fits among its new siblings.
            this.EntityProcessor.ResetNameForChild(mMovedEntity, mNewParent);
            this.mTakeoffInstance.ActiveProject.EntityProcessor.AddEntity(mNewParent, mMovedEntity);
            mMovedEntity.StoreInDatabase();

            UpdateLastModifiedTime(mNewParent , DateTime.Now);
            // When the move stays under the same parent, that parent's time is updated once, not
            // twice.
            if (mOldParent != mNewParent)
            {
                UpdateLastModifiedTime(mOldParent, DateTime.Now);
            }

            // The map pairs each moved entity with the parent it had just before this step, which
            // lets listeners take it off the right node.
            Dictionary<ITakeoffEntity , ITakeoffEntity > dict = new Dictionary<ITakeoffEntity,ITakeoffEntity>();
            dict.Add(mMovedEntity , oldParent);
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("MoveEntity" , new MoveEntityEventArgs(lstMovedEntities , mNewParent, dict));
        }

        /// <summary>
        /// Undo the moving.
        /// </summary>
        public override void Undo()
        {
            // As in DoExecute, the current parent is captured before removal and reported as the
            // entity's former parent.
            ITakeoffEntity oldParent = mMovedEntity.Parent;

            IList<ITakeoffEntity> lstOldParent = new List<ITakeoffEntity>();
            lstOldParent.Add(mMovedEntity.Parent);
            IList<ITakeoffEntity> lstMovedEntities = new List<ITakeoffEntity>();
            lstMovedEntities.Add(mMovedEntity);
            this.mTakeoffInstance.ActiveProject.EntityProcessor.RemoveEntity(mMovedEntity);
            this.EntityProcessor.ResetNameForChild(mMovedEntity, mOldParent);
            this.mTakeoffInstance.ActiveProject.EntityProcessor.AddEntity(mOldParent, mMovedEntity);

            // The current parent and mOldParent are both stamped; the check keeps one entry when
            // they are the same entity.
            if (!lstOldParent.Contains(mOldParent))
            {
                lstOldParent.Add(mOldParent);
            }

            mMovedEntity.StoreInDatabase();

            UpdateLastModifiedTime(lstOldParent , DateTime.Now);

            Dictionary<ITakeoffEntity, ITakeoffEntity> dict = new Dictionary<ITakeoffEntity, ITakeoffEntity>();
            dict.Add(mMovedEntity, oldParent);
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("MoveEntity", new MoveEntityEventArgs(lstMovedEntities, mOldParent, dict));
        }

        /// <summary>
        /// Redo the moving.
        /// </summary>
        public override void Redo()
        {
            // Redo goes back through Execute instead of repeating the move here, so any work the
            // base class does around DoExecute also runs on redo.
            base.Execute();
        }
    }
}
