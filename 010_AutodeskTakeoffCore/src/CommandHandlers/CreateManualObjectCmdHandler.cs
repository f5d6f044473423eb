/*
 * Base for handlers that create a takeoff object drawn by hand with a takeoff tool. OnCommand
 * builds a manual entity of the type the subclass names and finds or creates a parent item for it.
 * It then links the new markup and lets the subclass fill in measured values through SetValues.
 * Everything is pushed as one undo block that starts with a design-review command.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    abstract class CreateManualObjectCmdHandler : CmdHandler
    {
        /// <summary>
        /// Called after the markup is attached and before Name and WBS are copied from the parent,
        /// so any Name or WBS set here is overwritten.
        /// </summary>
        protected abstract void SetValues(ITakeoffEntity newEntity, TakeoffToolCmdContext context);

        protected abstract TakeoffEntityType TakeoffEntityType
        {
            get;
        }

        public CreateManualObjectCmdHandler(ITakeoffInstance instance) : base(instance) { }

        public override void OnCommand(CmdContext context)
        {
            UndoableCommandBlock undoableCommandBlock = new UndoableCommandBlock(new DesignReviewCommand(
                this.TakeoffInstance, false, true, false));

            TakeoffToolCmdContext takeoffToolCmdContext = context as TakeoffToolCmdContext;
            // A context that is not a TakeoffToolCmdContext creates and pushes nothing.
            if (takeoffToolCmdContext != null)
            {
                TakeoffEntityType entityType = this.TakeoffEntityType;
                ITakeoffEntity newEntity = TakeoffEntityBuilder.CreateTakeoffObject(this.TakeoffInstance, entityType, EntitySource.Manual) as ITakeoffEntity;
                ITakeoffEntity parent = TakeoffEntityProcessor.GetParentFoNewEntity(newEntity as ITakeoffEntity);
                // Falls back first to the existing uncategorized item for this entity type and, if
                // there is none, to a new one created under the root entity.
                if (parent == null)
                {
                    parent = TakeoffEntityProcessor.UncategorizedEntityManager.GetUncategorizedItem(entityType);

                    if (parent == null)
                    {
                        parent = TakeoffEntityBuilder.CreateUncategorizedTakeoffItem(this.TakeoffInstance, entityType);

                        CreateTakeoffEntityCmd createCmd = new CreateTakeoffEntityCmd(this.TakeoffInstance, parent,
                            TakeoffEntityProcessor.RootEntity, true);

                        // Added before the entity's own create command, so the parent exists by
                        // the time the new entity is filed under it.
                        undoableCommandBlock.AddCommand(createCmd);
                    }
                }
                // The new object takes the parent's units for both quantities, so its values are
                // expressed in the same units as the item it belongs to.
                newEntity.Quantity1.UOM = parent.Quantity1.UOM;
                newEntity.Quantity2.UOM = parent.Quantity2.UOM;
                ITakeoffObject takeoffObject = newEntity as ITakeoffObject;
                Autodesk.Takeoff.Common.Data.Markup mib = null;
                if (takeoffObject != null)
                {
                    // The markup is built from the tool context's href and markup ID; a null
                    // result leaves the object with no markup in its broker list.
                    mib = TakeoffInstance.TakeoffCore.TakeoffInstanceEditor.CreateMarkup(takeoffObject, takeoffToolCmdContext.HREF,
                        takeoffToolCmdContext.MarkupID, 0L);
                    if (mib != null)
                    {
                        takeoffObject.MarkupInstanceBrokerList.Add(mib);
                    }
                }
                this.SetValues(newEntity as ITakeoffEntity, takeoffToolCmdContext);

                newEntity.Name = parent.Name; //set newly created object group's name same with its parent item' name
                newEntity.WBS = parent.WBS;

                CreateTakeoffEntityCmd createEntityCmd = new CreateTakeoffEntityCmd(this.TakeoffInstance, newEntity as ITakeoffEntity,
                    parent, false); // true:serialize the item and its obj to db, false: only serialize item to db
                undoableCommandBlock.AddCommand(createEntityCmd);

                PushCommand(undoableCommandBlock);
            }
        }
    }
}
