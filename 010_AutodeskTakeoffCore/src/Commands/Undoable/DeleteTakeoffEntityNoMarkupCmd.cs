using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// DeleteTakeoffEntityNoMarkupCmd is an undoable command which can be used to
    /// undo deletions of TakeoffEntities.
    /// </summary>
    [DataOperation()]
    public class DeleteTakeoffEntityNoMarkupCmd : AUndoableCommand
    {
        private IList<ITakeoffEntity> mDeletedEntities;
        private IList<ITakeoffComponent> mDeletedComponent;
        /// <summary>
        /// Only this constructor is provided for this command.
        /// </summary>
        /// <param name="instance">current takeoff instance</param>
        /// <param name="deletedEntities">a list of TakeoffEntities to be deleted</param>
        public DeleteTakeoffEntityNoMarkupCmd(ITakeoffInstance instance, IList<ITakeoffEntity> deletedEntities)
            : base(instance, false, true, false)
        {
            // The command is enabled from construction so it can run as soon as it is pushed.
            base.Enabled = true;
            mDeletedEntities = deletedEntities;
            mDeletedComponent = new List<ITakeoffComponent>();
            // A null list is still stored; only the metric entry is skipped for it.
            if (deletedEntities != null)
            {
                Autodesk.Takeoff.Utilities.Diagnostics.MetricMonitor.Instance.WriteInfo("Delete Entities without markup: " + deletedEntities.Count);
            }


        }

        /// <summary>
        /// Undo deletion
        /// </summary>
        public override void Undo()
        {
            // Each entity is reattached to the parent it still references and then stored again,
            // so undo restores both the tree and the database rows.
            foreach(ITakeoffEntity entity in mDeletedEntities)
            {
                EntityProcessor.AddEntity(entity.Parent, entity);
                entity.StoreInDatabase();
            }
            // One notification carries the whole restored list, mirroring the single delete
            // notification in DoExecute.
            TakeoffEventManager.Notify<CreateEntityEventArgs>("CreateEntity", new CreateEntityEventArgs(mDeletedEntities));
            Observable observable = null;
            TakeoffInstance.TakeoffCore.SelectionSet.Select(observable);
        }

        /// <summary>
        /// DoExecute is the method controls the entire deletion process.
        /// </summary>
        public override void DoExecute()
        {
            // Removal from the in-memory tree comes before the database delete and the event, so
            // listeners already see the final state.
            EntityProcessor.RemoveEntity(mDeletedEntities);
            TakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.Delete(mDeletedEntities);
            TakeoffEventManager.Notify<DeleteTakeoffEntityEventArgs>("DeleteEntity",new DeleteTakeoffEntityEventArgs(mDeletedEntities));
            // Selecting a null observable clears the selection, so nothing stays selected that
            // refers to removed entities.
            Observable observable = null;
            TakeoffInstance.TakeoffCore.SelectionSet.Select(observable);
        }

    
    }
}
