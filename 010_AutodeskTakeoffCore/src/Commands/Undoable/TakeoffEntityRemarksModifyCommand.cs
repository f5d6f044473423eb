/*
 * Sets one remark text on one or more takeoff entities as an undoable command. Each constructor
 * records only entities whose current remarks differ from the new text, together with their old
 * text. DoExecute writes the new text and Undo writes back each old one. Every recorded entity is
 * widened by GetUpdatedEntities to linked components and referenced items, and each widened entity
 * is saved with ModifyInDatabase. One RemarksModify event then lists every touched entity once.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperationAttribute]
    public class TakeoffEntityRemarksModifyCommand : AUndoableCommand
    {
        private string mNewRemarks = null;
        private IDictionary<ITakeoffEntity, string> mTakeoffEntities = new Dictionary<ITakeoffEntity, string>();

        public TakeoffEntityRemarksModifyCommand(ITakeoffInstance takeoffInstance,
            ITakeoffEntity takeoffEntity, string newRemarks)
            : base(takeoffInstance, false, true, false)
        {
            mNewRemarks = newRemarks;
            // string.Equals compares ordinally and counts two nulls as equal. Old "a" with new "A"
            // is recorded, while "a" with "a" is not. When nothing is recorded, DoExecute still
            // raises the event, with an empty list.
            if (!string.Equals(takeoffEntity.Remarks, newRemarks))
            {
                mTakeoffEntities.Add(takeoffEntity, takeoffEntity.Remarks);
            }
        }

        public TakeoffEntityRemarksModifyCommand(ITakeoffInstance takeoffInstance,
            IList<ITakeoffEntity> takeoffEntities, string newRemarks)
            : base(takeoffInstance, false, true, false)
        {
            mNewRemarks = newRemarks;
            foreach (ITakeoffEntity entity in takeoffEntities)
            {
                if (!string.Equals(entity.Remarks, newRemarks))
                {
                    // An entity listed twice whose remarks differ from the new text makes
                    // Dictionary.Add throw an ArgumentException.
                    mTakeoffEntities.Add(entity, entity.Remarks);
                }
            }
        }

        public override void Undo()
        {
            if (mTakeoffEntities == null)
                return;
            IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
            IList<ITakeoffEntity> tmpEntities;
            foreach (KeyValuePair<ITakeoffEntity, string> takeoffEntity in mTakeoffEntities)
            {
                // Linked entities shared by two recorded entities are written once per recorded
                // entity, so the old value written last is the one they keep.
                tmpEntities = GetUpdatedEntities(takeoffEntity.Key);
                foreach (ITakeoffEntity entity in tmpEntities)
                {
                    entity.Remarks = takeoffEntity.Value;
                    entity.ModifyInDatabase();
                    // The Contains check keeps each entity once in the event list, even when it
                    // was written more than once.
                    if (!updatedEntities.Contains(entity))
                        updatedEntities.Add(entity);
                }
            }
            TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("RemarksModify", new RemarksModifyEventArgs(updatedEntities));
        }

        public override void DoExecute()
        {
            if (mTakeoffEntities == null)
                return;
            IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
            IList<ITakeoffEntity> tmpEntities;
            foreach (KeyValuePair<ITakeoffEntity, string> takeoffEntity in mTakeoffEntities)
            {
                tmpEntities = GetUpdatedEntities(takeoffEntity.Key);
                foreach (ITakeoffEntity entity in tmpEntities)
                {
                    entity.Remarks = mNewRemarks;
                    entity.ModifyInDatabase();
                    if (!updatedEntities.Contains(entity))
                        updatedEntities.Add(entity);
                }
            }
            TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("RemarksModify", new RemarksModifyEventArgs(updatedEntities));
        }

        private IList<ITakeoffEntity> GetUpdatedEntities(ITakeoffEntity entity)
        {
            List<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();

            if (entity == null)
                return updatedEntities;
            updatedEntities.Add(entity);
            ITakeoffItem item = entity as ITakeoffItem;
            ITakeoffComponent component = entity as ITakeoffComponent;
            if (component != null && component.Reference != null)
            {
                updatedEntities.Add(component.Reference);
                item = component.Reference;
            }
            if (item != null)
            {
                ITakeoffEntityProcessor processor = EntityProcessor;
                if (processor != null)
                {
                    IEnumerable<ITakeoffComponent> components = processor.GetCompnents(item);
                    foreach (ITakeoffComponent comp in components)
                        updatedEntities.Add(comp);
                }
            }
            return updatedEntities;
        }
    }
}
