namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    using System;
    using System.Collections.Generic;

    // Autodesk.Takeoff.Common
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Common.Events;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Core.Properties;

    // Autodesk.Takeoff.Utilities
    using Autodesk.Takeoff.Utilities;
    using Autodesk.Takeoff.Utilities.Attributes;
    using Autodesk.Takeoff.Utilities.Diagnostics;
    using Autodesk.Takeoff.Utilities.Types;

    /// <summary>
    /// Undo able command for creating tool and  takeoff Objects/components.
    /// </summary>
    [DataOperationAttribute]
    public class CreateTakeoffItemCmd : AChangeModifiedTimeCmd
    {
        #region Instance Variables
        /// <summary>
        /// Represents the newly created takeoff entity.
        /// </summary>
        private ITakeoffEntity mCreatedTakeoffEntity;

        /// <summary>
        /// Represents the parent entity.
        /// </summary>
        private ITakeoffEntity mParentEntity;
        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CreateTakeoffItemCmd class.
        /// </summary>
        /// <param name="takeoffInstance">ITakeoffInstance</param>
        /// <param name="newEntity">Newly created ITakeoffEntity instance</param>
        /// <param name="parent">Parent ITakeoffEntity</param>
        /// <param name="isChatter">Specifies whether this command was executed by chatterbox</param>
        public CreateTakeoffItemCmd(ITakeoffInstance takeoffInstance, ITakeoffEntity newEntity, ITakeoffEntity parent, bool isChatter)
            : base(takeoffInstance, isChatter, true, false)
        {    
            // Both entities are kept for the life of the command so that Undo and Redo act on the
            // same instances.
            this.mCreatedTakeoffEntity = newEntity;
            this.mParentEntity = parent;
            this.Enabled = true;
            // The metric is written when the command is built, not when it runs, so it is logged
            // even if the command is never executed.
            MetricMonitor.Instance.WriteInfo("Create Item:");
        }
        #endregion
        #region Command Methods

        /// <summary>
        /// Creates a new Takeoff Entity
        /// </summary>
        public override void DoExecute()
        {
            if (this.mTakeoffInstance != null)
            {
                // The WBS is reset against the intended parent before the entity is attached to
                // that parent.
                this.EntityProcessor.ResetWBSForChild(mCreatedTakeoffEntity, mParentEntity);
                // The entity is attached in memory before it is stored, so StoreInDatabase and the
                // CreateEntity listeners see it already placed under its parent.
                this.mTakeoffInstance.ActiveProject.EntityProcessor.AddEntity(this.mParentEntity, this.mCreatedTakeoffEntity);

                // to avoid problems with unit modes, first store the entity in the active  unit mode database 
                // Create a new row in takeoff item db table

                this.mCreatedTakeoffEntity.StoreInDatabase();
                IList<ITakeoffEntity> entityList = new List<ITakeoffEntity>();
                entityList.Add(this.mCreatedTakeoffEntity);
                this.mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<CreateEntityEventArgs>("CreateEntity", new CreateEntityEventArgs(entityList));

                // The entity's own stored time is passed, so this step does not stamp a new time
                // on it.
                this.UpdateLastModifiedTime(this.mCreatedTakeoffEntity, this.mCreatedTakeoffEntity.LastModifiedTime.DateTime);

                this.mTakeoffInstance.TakeoffCore.SelectionSet.Select(this.mCreatedTakeoffEntity);
            }
        }

        /// <summary>
        /// Un-does the Create New Takeoff Item Operation
        /// </summary>
        public override void Undo()
        {
            if (this.mTakeoffInstance != null)
            {
                // The parent is read before RemoveEntity, since that call changes the entity's
                // Parent and the parent time must be updated on the old one.
                ITakeoffEntity parentEntity = this.mCreatedTakeoffEntity.Parent;        // get the parentEntity now, because it will be changed in the LivingEntityProcessor.RemoveEntity
                this.mTakeoffInstance.ActiveProject.EntityProcessor.RemoveEntity(this.mCreatedTakeoffEntity);
                List<ITakeoffEntity> entityList = new List<ITakeoffEntity>();

                // The row is deleted after the in-memory removal and before listeners are told
                // about the delete.
                this.mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.Delete(this.mCreatedTakeoffEntity);
                entityList.Add(this.mCreatedTakeoffEntity);

                this.mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<DeleteTakeoffEntityEventArgs>("DeleteEntity",
                            new DeleteTakeoffEntityEventArgs(entityList));

                // Undo stamps the parent with the current time, while Do and Redo reuse the
                // entity's own stored time.
                this.UpdateLastModifiedTime(parentEntity, DateTime.Now);

                this.mTakeoffInstance.TakeoffCore.SelectionSet.ClearSelection();
            }
        }

        /// <summary>
        /// Re-does the Create New Takeoff Item Operation
        /// </summary>
        public override void Redo()
        {
            if (this.mTakeoffInstance != null)
            {
                this.EntityProcessor.ResetWBSForChild(mCreatedTakeoffEntity, mParentEntity);
                this.mTakeoffInstance.ActiveProject.EntityProcessor.AddEntity(this.mParentEntity, this.mCreatedTakeoffEntity);

                // store the entity in database
                if (this.mCreatedTakeoffEntity.EntityHelper != null)
                {
                    this.mCreatedTakeoffEntity.StoreInDatabase();
                }

                IList<ITakeoffEntity> entityList = new List<ITakeoffEntity>();
                entityList.Add(this.mCreatedTakeoffEntity);
                this.mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<CreateEntityEventArgs>("CreateEntity", new CreateEntityEventArgs(entityList));

                this.UpdateLastModifiedTime(mCreatedTakeoffEntity, this.mCreatedTakeoffEntity.LastModifiedTime.DateTime);

                this.mTakeoffInstance.TakeoffCore.SelectionSet.Select(this.mCreatedTakeoffEntity);
            }
        }
        #endregion
    }
}
