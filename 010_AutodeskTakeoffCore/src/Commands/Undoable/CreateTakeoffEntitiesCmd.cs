/*
 * Undoable command that adds a list of new entities under one parent. DoExecute resets each
 * entity's WBS for the parent, adds it to the entity tree and stores it. It then refreshes the
 * parent's formula properties when the parent is an item, raises CreateEntity, stamps modified
 * times and can select the new entities. Undo removes them from the tree and the database, raises
 * DeleteEntity and stamps the parent with the current time.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Events;
using MM = Autodesk.Takeoff.Utilities.Diagnostics.MetricMonitor;
using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.Core.Properties;
using Markup5 = Autodesk.Takeoff.Common.Data.Markup;
using Autodesk.Takeoff.Utilities.Diagnostics;
using System.Runtime.CompilerServices;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperation]
    public class CreateTakeoffEntitiesCmd : Commands.Undoable.AChangeModifiedTimeCmd
    {
        private IList<ITakeoffEntity> mCreatedTakeoffEntities;
        private ITakeoffEntity mParentEntity;

        private bool mDoSelect;

        public CreateTakeoffEntitiesCmd(ITakeoffInstance takeoffInstance, IList<ITakeoffEntity> newEntities, ITakeoffEntity parent, bool doSelect, bool isChatter)
            : base(takeoffInstance, isChatter, true, false)
        {
            mCreatedTakeoffEntities = newEntities;
            mParentEntity = parent;
            mDoSelect = doSelect;

            // monitor item creation
            if(mCreatedTakeoffEntities != null)
                MM.Instance.WriteInfo("Create Entities:" + mCreatedTakeoffEntities.Count);

        }

        public override void DoExecute()
        {
            // A null instance, a null or empty list, or a null parent makes the command do
            // nothing; Undo uses the same guard.
            if (mTakeoffInstance == null || mCreatedTakeoffEntities == null || mCreatedTakeoffEntities.Count <= 0 || mParentEntity == null)
                return;

            foreach (ITakeoffEntity entity in mCreatedTakeoffEntities)
            {
                // Add Entity to Project explorer
                EntityProcessor.ResetWBSForChild(entity, mParentEntity);

                // For each entity the order is: reset its WBS against the parent, add it to the
                // parent, then store it.
                EntityProcessor.AddEntity(mParentEntity, entity);

                entity.StoreInDatabase();
            }

            // Only an ITakeoffItem parent with an entity helper has its formula object properties
            // set again, using its current Quantity1 and Quantity2 formulas.
            if (mParentEntity is ITakeoffItem && mParentEntity.EntityHelper != null)
            {
                string q1Formula = mParentEntity.Quantity1.Formula;
                string q2Formula = mParentEntity.Quantity2.Formula;
                mParentEntity.EntityHelper.SetFormulaObjectProperties(mParentEntity, q1Formula, q2Formula);
            }

            // send event out
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<CreateEntityEventArgs>("CreateEntity", new CreateEntityEventArgs(mCreatedTakeoffEntities));

            // Set the modified time to all created objects
            ITakeoffEntity objValue = mCreatedTakeoffEntities[0];
            // Every created entity gets the first entity's LastModifiedTime, so the whole batch
            // shares one time stamp.
            UpdateLastModifiedTime(mCreatedTakeoffEntities, objValue.LastModifiedTime.DateTime);

            if (mDoSelect)
            {
                mTakeoffInstance.TakeoffCore.SelectionSet.Select(mCreatedTakeoffEntities);
            }
        }

        public override void Undo()
        {
            if (mTakeoffInstance == null || mCreatedTakeoffEntities == null || mCreatedTakeoffEntities.Count <= 0 || mParentEntity == null)
                return;

            // Each entity is removed from the tree before it is deleted from the database.
            foreach (ITakeoffEntity entity in mCreatedTakeoffEntities)
            {
                // Delete Entity from ProjectExplorer
                EntityProcessor.RemoveEntity(entity);

                // Delete Entity from Database
                mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.Delete(entity);
            }

            // send event out
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<DeleteTakeoffEntityEventArgs>("DeleteEntity", new DeleteTakeoffEntityEventArgs(mCreatedTakeoffEntities));

            // set the modified time of the parent
            UpdateLastModifiedTime(mParentEntity, DateTime.Now);
        }
    }
}
