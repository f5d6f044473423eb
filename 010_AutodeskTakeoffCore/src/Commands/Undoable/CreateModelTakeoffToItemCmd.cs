/*
 * Undoable command for model takeoff results that already exist when it runs, so executing only
 * selects them. Undo removes them in two steps: first the markups that are not on a model section,
 * then the result entities. Each step runs through a sub-command that is created on first use and
 * kept for later passes. Redo reverses those sub-commands, entities first and then markups, and
 * selects the results again.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.UOM;
using System.Data;
using ADODB;
using Autodesk.Takeoff.Common.Interfaces.Projects;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{    
    public class CreateModelTakeoffToItemCmd : AUndoableCommand
    {
        #region field
        /// <summary>
        /// Same instance as the one passed to the base; used to build both sub-commands.
        /// </summary>
        private ITakeoffInstance mApplicationInstance;
        private IList<ITakeoffEntity> mModelResultList;
        /// <summary>
        /// Null until the first Undo; Redo skips it while it is null.
        /// </summary>
        private DeleteTakeoffEntityCmd mDeleteEntityCmd;
        private DeleteTakeoffGeomCommand mDeleteGeometryCmd;
        private List<AssignmentCommand> mAssignmentCmds = new List<AssignmentCommand>();        
        #endregion

        #region construcuter 
        public CreateModelTakeoffToItemCmd(ITakeoffInstance takeoffInstance, IList<ITakeoffEntity> modelResults)
            : base(takeoffInstance)
        {
            mApplicationInstance = takeoffInstance;
            mModelResultList = modelResults;
        }
        #endregion

        #region public method

        /// <summary>
        /// execute the command
        /// </summary>
        public override void DoExecute()
        {
            // Nothing is created here; the entities in mModelResultList are only selected.
            mTakeoffInstance.TakeoffCore.SelectionSet.Select(mModelResultList);
        }

        public override void Undo()
        {
            // Markups are deleted before the entities that own them.
            DeleteGeometryData();

            DeleteGroup();
        }

        public override void Redo()
        {
            if (mDeleteEntityCmd != null)
            {
                // Entities come back before their markups, the reverse of Undo's order.
                mDeleteEntityCmd.Undo();
            }

            if (mDeleteGeometryCmd != null)
            {
                mDeleteGeometryCmd.Undo();
            }

            mTakeoffInstance.TakeoffCore.SelectionSet.Select(mModelResultList);
        }
        #endregion

        #region private method
        /// <summary>
        /// Gets all the model items recursively.
        /// </summary>        
        private List<ITakeoffItem> GetAllModelItems()
        {
            List<ITakeoffItem> items = new List<ITakeoffItem>();
            foreach (ITakeoffEntity entity in mModelResultList)
            {
                GetAllModelItems(entity, items);
            }
            return items;
        }

        private void GetAllModelItems(ITakeoffEntity entity, List<ITakeoffItem> items)
        {
            if (entity is ITakeoffItem)
            {
                items.Add(entity as ITakeoffItem);
            }
            else if (entity is ITakeoffGroup)
            {
                foreach (ITakeoffEntity lv_Child in entity.Children)
                {
                    GetAllModelItems(lv_Child, items);
                }
            }
        }

        private void DeleteGroup()
        {
            if (mDeleteEntityCmd == null)
            {
                // Built once over the whole result list, so later undos reuse the same command,
                // and its own Undo is what Redo calls.
                mDeleteEntityCmd = new DeleteTakeoffEntityCmd(mApplicationInstance, mModelResultList);
            }
            mDeleteEntityCmd.Execute();
        }

        /// <summary>
        /// deletes the geometry data.
        /// </summary>
        /// <returns></returns>
        private bool DeleteGeometryData()
        {
            if (mDeleteGeometryCmd == null)
            {
                // Markups are collected from every takeoff object under the results; null objects,
                // null markups and markups flagged as on a model section are left out.
                IList<ITakeoffObject> lstTakeoffObjects = mApplicationInstance.ActiveProject.EntityProcessor.GetTakeoffObjects(mModelResultList);
                IList<Autodesk.Takeoff.Common.Data.Markup> markups = new List<Autodesk.Takeoff.Common.Data.Markup>();
                foreach (ITakeoffObject takeoffObject in lstTakeoffObjects)
                {
                    if (takeoffObject != null)
                    {
                        foreach (Autodesk.Takeoff.Common.Data.Markup markup in takeoffObject.MarkupInstanceBrokerList)
                        {
                            if (markup != null && !markup.IsOnModelSection)
                            {
                                markups.Add(markup);
                            }
                        }
                    }
                }
                // With no qualifying markups the command stays null, so the next Undo scans again
                // and Redo has no markups to restore.
                if (markups.Count > 0)
                {
                    mDeleteGeometryCmd = new DeleteTakeoffGeomCommand(markups, mApplicationInstance.TakeoffCore.GeometryProcessor);
                }
            }
            if (mDeleteGeometryCmd != null)
            {
                mDeleteGeometryCmd.Execute();
            }
            return true;
        }
        #endregion
    }
}
