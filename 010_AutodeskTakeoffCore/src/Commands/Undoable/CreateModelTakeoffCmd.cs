/*
 * Post-processes a batch of model takeoff results once they exist in the project. DoExecute
 * flattens the result entities into their takeoff items. It moves each result object under the
 * project item whose "PayItemID" user field matches the object's first pay-item property, and it
 * duplicates the object for each further pay item that has a matching project item. It then
 * applies auto-assignment records whose model path equals an item's path. Each duplicate, move and
 * assignment runs as a sub-command kept in mUndoableCmds. Undo reverses those newest-first before
 * deleting the results' markups and the results, and Redo restores them in the opposite order.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Assign;
using Autodesk.Takeoff.Utilities.Common;
using System.Collections.ObjectModel;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// Knows how to post process model takeoff results (PayItemIDs, Assign).
    /// </summary>
    public class CreateModelTakeoffCmd : AUndoableCommand
    {
        /// <summary>
        /// The result list is stored as given; the same list is later selected, used to find
        /// markups and passed to the delete command.
        /// </summary>
        public CreateModelTakeoffCmd(ITakeoffInstance takeoffInstance, IList<ITakeoffEntity> modelResults)
            : base(takeoffInstance)
        {
            mApplicationInstance = takeoffInstance;
            mModelResultList = modelResults;
        }

        /// <summary>
        /// Execute to post process model takeoff results
        /// </summary>
        public override void DoExecute()
        {
            if (mApplicationInstance != null)
            {
                // The items are gathered once, before any moves, and both processing steps work
                // from this same list.
                List<ITakeoffItem> modelTakeoffItems = GetAllModelItems();
                try
                {
                    // Change cursor to wait
                    mApplicationInstance.TakeoffForm.Form.Cursor = Cursors.WaitCursor;
                    // Pay items are processed before assignment; DoAssign looks each item up again
                    // by DatabaseID, so it finds the entity wherever the moves left it.
                    DoProcessPayItems(ref modelTakeoffItems);
                    DoAssign(ref modelTakeoffItems);
                }
                finally
                {
                    // Reset cursor
                    mApplicationInstance.TakeoffForm.Form.Cursor = Cursors.Default;
                }

                // select the model result entities
                TakeoffInstance.TakeoffCore.SelectionSet.Select(mModelResultList);
            }
        }

        /// <summary>
        /// Steps run in the reverse of creation: sub-commands are undone first, while the results
        /// still exist, then markups go, then the result entities. The delete commands are built
        /// once and kept so Redo can call their Undo.
        /// </summary>
        public override void Undo()
        {
            // undo all sub-commands
            UndoSubCommands();

            // delete added markup
            if (mMarkups == null)
            {
                mMarkups = GetMarkupList();
            }
            // With no markups the geometry command is never created, so Redo skips that step.
            if (mMarkups.Count> 0)
            {
                if (mDeleteGeometryCmd == null)
                    mDeleteGeometryCmd = new DeleteTakeoffGeomCommand(mMarkups,
                                                mApplicationInstance.TakeoffCore.GeometryProcessor);
                mDeleteGeometryCmd.Execute();
            }

            // delete model results
            if (mDeleteEntityCmd == null)
                mDeleteEntityCmd = new DeleteTakeoffEntityCmd(mApplicationInstance, mModelResultList);

            mDeleteEntityCmd.Execute();
        }

        /// <summary>
        /// Restores the results before their markups, the reverse of Undo's deletion order, and
        /// only then replays the sub-commands, which act on those restored entities.
        /// </summary>
        public override void Redo()
        {
            // create the model takeoff result
            if (mDeleteEntityCmd != null)
            {
                mDeleteEntityCmd.Undo();
            }

            // create the model markup
            if (mDeleteGeometryCmd != null)
            {
                mDeleteGeometryCmd.Undo();
            }

            // re-run all sub-commands
            RedoSubCommands();

            // select the model result entities again
            TakeoffInstance.TakeoffCore.SelectionSet.Select(mModelResultList);
        }

        #region private api

        /// <summary>
        /// Depth-first flattening: groups are descended, items are collected without looking at
        /// their children, and any other entity kind is skipped.
        /// </summary>
        private List<ITakeoffItem> GetAllModelItems()
        {
            List<ITakeoffItem> results = new List<ITakeoffItem>();
            foreach (ITakeoffEntity entity in mModelResultList)
            {
                GetAllModelItems(entity, results);
            }
            return results;
        }

        private void GetAllModelItems(ITakeoffEntity entity, List<ITakeoffItem> items)
        {
            if (entity is ITakeoffItem)
            {
                items.Add(entity as ITakeoffItem);
            }
            else if (entity is ITakeoffGroup)
            {
                foreach (ITakeoffEntity child in entity.Children)
                {
                    GetAllModelItems(child, items);
                }
            }
        }

        /// <summary>
        /// Unodo all sub-commands
        /// </summary>
        private void UndoSubCommands()
        {
            // Newest first, so a later command such as moving a duplicate is undone before the
            // duplication it depends on.
            for (int i = mUndoableCmds.Count - 1; i >= 0; i--)
            {
                mUndoableCmds[i].Undo();
            }
        }

        /// <summary>
        /// Redo all sub-commands
        /// </summary>
        private void RedoSubCommands()
        {
            // Replays with Execute in the original order, the mirror of UndoSubCommands.
            for (int i = 0; i < mUndoableCmds.Count; i++)
            {
                mUndoableCmds[i].Execute();
            }
        }

        /// <summary>
        /// Get items with pay item IDs, it helps collect all takeoff items that contain the user defined data 'PayItemID'.
        /// </summary>
        /// <param name="items">Items wiith PayItemIDs.</param>
        /// <param name="entity">Traversed entity.</param>
        private void CollectItemsWithPayItemId(ref Dictionary<string, ITakeoffItem> items, ITakeoffEntity entity)
        {
            // Only the children are scanned, not the entity passed in; recursion continues into
            // groups only, so items nested under items are not searched.
            foreach (ITakeoffEntity child in entity.Children)
            {
                ITakeoffItem item = child as ITakeoffItem;
                if (item != null && item.UserDefinedList != null)
                {
                    foreach (UserDefinedField elem in item.UserDefinedList)
                    {
                        // The first item seen with a given ID wins; if two items both carry
                        // PayItemID "A", the later one is ignored.
                        if (elem.Key == "PayItemID" && !items.ContainsKey(elem.Value))
                        {
                            items[elem.Value] = item;
                        }
                    }
                }

                ITakeoffGroup group = child as ITakeoffGroup;
                if (group != null)
                {
                    CollectItemsWithPayItemId(ref items, child);
                }
            }
        }

        /// <summary>
        /// Do process PayItemIDs with model takeoff results items.
        /// </summary>
        /// <param name="items">Model resutls items.</param>
        private void DoProcessPayItems(ref List<ITakeoffItem> items)
        {
            // collect all current takeoff items with pay item ID.
            Dictionary<string, ITakeoffItem> rootItemsWithPayItemId =
                new Dictionary<string, ITakeoffItem>();
            // Searches the whole project tree from the root entity.
            CollectItemsWithPayItemId(ref rootItemsWithPayItemId, EntityProcessor.RootEntity);

            // If no project item carries a PayItemID, nothing is moved or duplicated.
            if (rootItemsWithPayItemId.Count > 0)
            {
                // this will have PayItemID to list of model results
                Dictionary<string, List<ITakeoffEntity>> tempDict =
                    new Dictionary<string, List<ITakeoffEntity>>();

                // list of all model results
                List<ITakeoffObject> modelTakeoffObjects = new List<ITakeoffObject>();
                // Only the objects directly under each result item are gathered for the property
                // lookup.
                foreach (ITakeoffItem item in items)
                {
                    if (item != null && item.Children != null)
                    {
                        foreach (ITakeoffEntity child in item.Children)
                        {
                            ITakeoffObject tempObj = child as ITakeoffObject;
                            if (tempObj != null)
                            {
                                modelTakeoffObjects.Add(tempObj);
                            }
                        }
                    }
                }

                // Fetches, for each object, its properties matching "PayItemID%"; the list order
                // decides which value places the original object.
                IDictionary<ITakeoffObject, List<InstanceDwfProperty>> properties =
                    mApplicationInstance.TakeoffCore.TakeoffEntityDbHelper.GetObjectProperty(modelTakeoffObjects,
                    "PayItemID%", 1);

                // iterate through the list
                foreach (KeyValuePair<ITakeoffObject, List<InstanceDwfProperty>> temp in properties)
                {
                    // reset the pay item, since the result probably should come with the first pay
                    // item
                    if (temp.Value.Count > 0)
                    {
                        // The first value decides where the original object goes; it is grouped
                        // even without a matching project item and filtered later when the moves
                        // run.
                        string payItemStr = temp.Value[0].Value;
                        if (payItemStr != null && payItemStr.Length > 0)
                        {
                            if (!tempDict.ContainsKey(payItemStr) ||
                                tempDict[payItemStr] == null)
                            {
                                tempDict[payItemStr] = new List<ITakeoffEntity>();
                            }
                            tempDict[payItemStr].Add(temp.Key);
                        }

                        // also we need to duplicate model result objects, one for each pay item
                        for (int i = 1; i < temp.Value.Count; i++)
                        {
                            // Each further value gets a duplicate only if a project item has that
                            // ID; for values "A","B","C" with items for A and C only, the original
                            // goes under A, one copy under C, and B is ignored.
                            payItemStr = temp.Value[i].Value;
                            if (payItemStr != null && payItemStr.Length > 0 &&
                                rootItemsWithPayItemId.ContainsKey(payItemStr))
                            {
                                TakeoffEntityDuplicateCommand dupCmd = new TakeoffEntityDuplicateCommand(
                                    mApplicationInstance, temp.Key, true);
                                // Kept in the sub-command list so Undo removes the copy and Redo
                                // recreates it.
                                mUndoableCmds.Add(dupCmd);
                                dupCmd.Execute();

                                ITakeoffEntity newEntity = dupCmd.NewEntity;
                                // When duplication yields no entity, no move is made for that pay
                                // item.
                                if (newEntity != null)
                                {
                                    IList<ITakeoffEntity> entities = new List<ITakeoffEntity>();
                                    entities.Add(newEntity);
                                    DragDropEntityCmd cmd = new DragDropEntityCmd(mApplicationInstance,
                                        entities, rootItemsWithPayItemId[payItemStr]);
                                    mUndoableCmds.Add(cmd);
                                    cmd.Execute();
                                }
                            }
                        }
                    }
                }

                // move the model objects to corresponding PayItemID items.
                if (tempDict.Count > 0)
                {
                    // One move command per pay item carries all objects grouped under that ID at
                    // once.
                    foreach (KeyValuePair<string, List<ITakeoffEntity>> payItemPair in tempDict)
                    {
                        // IDs with no matching project item are skipped, so those objects stay
                        // where they are.
                        if (rootItemsWithPayItemId.ContainsKey(payItemPair.Key))
                        {
                            DragDropEntityCmd cmd = new DragDropEntityCmd(mApplicationInstance,
                                payItemPair.Value, rootItemsWithPayItemId[payItemPair.Key]);
                            mUndoableCmds.Add(cmd);
                            cmd.Execute();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Do the auto assign with model results.
        /// </summary>
        /// <param name="items">Model results.</param>
        private void DoAssign(ref List<ITakeoffItem> items)
        {
            // Every result item is compared with every assignment record by exact path equality.
            ReadOnlyCollection<AssignmentRecord> recordList = AssignmentManager.Instance.AllRecords;
            Dictionary<ITakeoffItem, List<ITakeoffItem>> tempDict =
                new Dictionary<ITakeoffItem, List<ITakeoffItem>>();

            foreach (ITakeoffItem item in items)
            {
                foreach (AssignmentRecord record in recordList)
                {
                    if (item.AutoTakeoffPath == record.ModelItemPath)
                    {
                        ITakeoffItem tempItem = EntityProcessor.GetEntityByID(record.TemplateItemID) as ITakeoffItem;
                        if (tempItem != null && tempItem != null)
                        {
                            // The map is keyed by the entity fetched through its DatabaseID, and
                            // each template item is added at most once per key.
                            ITakeoffItem mTempItem = EntityProcessor.GetTakeoffEntity(item.DatabaseID) as ITakeoffItem;
                            if (mTempItem != null)
                            {
                                if (!tempDict.ContainsKey(mTempItem))
                                {
                                    tempDict.Add(mTempItem, new List<ITakeoffItem>());
                                }
                                if (!tempDict[mTempItem].Contains(tempItem))
                                {
                                    tempDict[mTempItem].Add(tempItem);
                                }
                            }
                        }
                    }
                }
            }

            // One assignment command per result item, with its collected template items and a
            // one-element list holding the result item.
            foreach (KeyValuePair<ITakeoffItem, List<ITakeoffItem>> temp in tempDict)
            {
                IList<ITakeoffItem> from = new List<ITakeoffItem>();
                from.Add(temp.Key);
                AssignmentCommand assignCmd = new AssignmentCommand(TakeoffInstance, temp.Value, from, false);
                mUndoableCmds.Add(assignCmd);
                assignCmd.Execute();
            }
        }

        /// <summary>
        /// Gathers the non-null markups of every object under the results; called on the first
        /// Undo, while the results still exist.
        /// </summary>
        private IList<Markup> GetMarkupList()
        {
            IList<ITakeoffObject> modelObjectList =
                mApplicationInstance.ActiveProject.EntityProcessor.GetTakeoffObjects(mModelResultList);
            IList<Markup> markupList = new List<Markup>();
            foreach (ITakeoffObject obj in modelObjectList)
            {
                if (obj != null)
                {
                    foreach (Markup markup in obj.MarkupInstanceBrokerList)
                    {
                        if (markup != null)
                        {
                            markupList.Add(markup);
                        }
                    }
                }
            }
            return markupList;
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// The same instance handed to the base constructor.
        /// </summary>
        private ITakeoffInstance mApplicationInstance;

        /// <summary>
        /// Selected after execute and redo, deleted by Undo.
        /// </summary>
        private IList<ITakeoffEntity> mModelResultList;

        /// <summary>
        /// Built on the first Undo and reused so Redo can reverse that same deletion.
        /// </summary>
        private DeleteTakeoffEntityCmd mDeleteEntityCmd;

        private DeleteTakeoffGeomCommand mDeleteGeometryCmd;

        /// <summary>
        /// Cached from the first Undo so later Undo calls reuse the same markup list.
        /// </summary>
        private IList<Markup> mMarkups;

        /// <summary>
        /// list to hold all sub-commands
        /// </summary>
        private List<AUndoableCommand> mUndoableCmds = new List<AUndoableCommand>();

        #endregion
    }
}
