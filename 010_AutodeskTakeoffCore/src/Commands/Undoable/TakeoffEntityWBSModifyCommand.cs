/*
 * Changes the WBS text of a takeoff entity and of the entities linked to it, as an undoable
 * command. DoExecute and Undo both go through ModifyName, which uses GetUpdatedEntities to collect
 * the affected entities. ModifyName writes the WBS to each entity and to the database, raises one
 * WBSModify event and updates their modified time. The properties palette is refreshed afterwards.
 */
using System;
using System.Collections.Generic;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using System.Data.SqlClient;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// Modify takeoff entity work breakdown structure
    /// </summary>
    [DataOperationAttribute]
    public class TakeoffEntityWBSModifyCommand : AChangeModifiedTimeCmd
    {
        private string mOldName;
        private string mNewName;
        
        private ITakeoffEntity mTakeoffEntity;

        public TakeoffEntityWBSModifyCommand(ITakeoffInstance takeoffInstance, ITakeoffEntity takeoffEntity, string oldName, string newName)
            : base(takeoffInstance, false, true, false)
        {
            mOldName = oldName;
            mNewName = newName;

            mTakeoffEntity = takeoffEntity;
        }        

        public override void Undo()
        {
            if (mTakeoffEntity == null)
                return;

            // Undo has no equality check and rewrites the old name whenever an entity is set.
            ModifyName(mTakeoffEntity, mOldName);
            base.TakeoffInstance.TakeoffCore.PropertiesControl.RefreshUI();            
        }
               
        public override void DoExecute()
        {
            // Nothing happens for a missing entity or an unchanged name. mNewName must not be
            // null, because Equals is called on it.
            if (mTakeoffEntity == null || mNewName.Equals(mOldName))
                return;

            ModifyName(mTakeoffEntity, mNewName);
            base.TakeoffInstance.TakeoffCore.PropertiesControl.RefreshUI();
        }

        /// <summary>
        /// Modify the WBS of the entity and its related entities
        /// </summary>
        /// <param name="sourceEntity"></param>
        /// <param name="newName"></param>
        private void ModifyName(ITakeoffEntity sourceEntity, string newName)
        {
            if (sourceEntity == null)
                return;

            IList<ITakeoffEntity> entities = GetUpdatedEntities(sourceEntity);
            // Each entity is updated and saved in turn. The event carries the full list and fires
            // once after all database writes, followed by one modified-time update using the
            // current local time.
            foreach (ITakeoffEntity entity in entities)
            {
                entity.WBS = newName;
                entity.ModifyInDatabase();
            }
            
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<WBSModifyEventArgs>("WBSModify", new WBSModifyEventArgs(entities, newName));

            UpdateLastModifiedTime(entities, DateTime.Now);  
        }

        /// <summary>
        /// Get the updating entities
        /// If the input entity is a takeoff component, the reference item of this takeoff component will be updated too.
        /// Because the name (wbs) of takeoff component depend on the reference item.
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        private IList<ITakeoffEntity> GetUpdatedEntities(ITakeoffEntity entity)
        {
            List<ITakeoffEntity> entities = new List<ITakeoffEntity>();

            if (entity == null)
                return entities;

            // The source entity comes first. A component with a reference also brings in its
            // referenced item, and then that item's components are appended. For example,
            // component C referencing item I, whose components are D and E, gives [C, I, D, E]. An
            // item passed directly gives itself plus its components, and a component without a
            // reference gives only itself.
            entities.Add(entity);

            ITakeoffItem item = entity as ITakeoffItem;
            ITakeoffComponent component = entity as ITakeoffComponent;
            if (component != null && component.Reference != null)
            {
                entities.Add((ITakeoffEntity)component.Reference);
                item = component.Reference;
            }

            if (item != null)
            {
                ITakeoffEntityProcessor processor = EntityProcessor;
                // Without an entity processor, only the source and any referenced item are
                // updated.
                if (processor != null)
                {
                    IEnumerable<ITakeoffComponent> components = processor.GetCompnents(item);
                    foreach (ITakeoffComponent com in components)
                    {
                        entities.Add((ITakeoffEntity)com);
                    }
                }
            }

            return entities;
        }
    }
}
