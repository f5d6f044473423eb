/*
 * Merges the selected sibling groups into the focused group. It makes no change unless at least
 * two entities are selected, the focused entity is a group, and every selected entity is a group
 * with the same parent as that group. Children of the other selected groups are moved into the
 * focused group, and then those groups are deleted. Both steps are pushed as one block, and the
 * focused group is selected afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Handles merging the selected takeoff groups into the focused group.
    /// </summary>
    internal class TakeoffEntityMergeCmdHandler : CmdHandler
    {
        public TakeoffEntityMergeCmdHandler(Common.Interfaces.ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void OnCommand(CmdContext context)
        {
            IList<ITakeoffEntity> mergedGroups = new List<ITakeoffEntity>();
            ITakeoffEntity destGroup = null;
            ReadOnlyCollection<ITakeoffEntity> cur = SelectionSet.SelectedEntity;

            // Fewer than two selected entities leaves nothing to merge.
            if (cur.Count < 2)
                return;

            ITakeoffEntity lastSelectedEntity = SelectionSet.FocusedEntity;

            if (lastSelectedEntity != null && lastSelectedEntity is ITakeoffGroup)
            {
                destGroup = lastSelectedEntity;
            }
            else
            {
                // A focused entity that is missing or is not a group aborts the merge.
                return;
            }

            UndoableCommandBlock undoableCmdBlock = new UndoableCommandBlock();
            IList<ITakeoffEntity> toGroupEntityList = new List<ITakeoffEntity>();

            for (int i = 0; i <= cur.Count - 1; i++)
            {
                // ensure all selections are groups, excluding the destroup
                ITakeoffEntity entity = cur[i];
                // One non-group, or one group under a different parent, aborts the whole merge.
                // Nothing has been pushed yet, so nothing is partly merged.
                if (!(entity is ITakeoffGroup) || entity.Parent != destGroup.Parent)
                {
                    // can not do merge operation if the selected groups' parent group is different
                    return;
                }
                else if (entity != destGroup)
                {
                    mergedGroups.Add(cur[i]);
                    if (entity.Children != null) // if there are takeoffitems under this group, they should be move to destgroup
                    {
                        foreach (ITakeoffEntity subEntity in entity.Children)
                        {
                            toGroupEntityList.Add(subEntity);
                        }
                    }
                }
            }

            if (toGroupEntityList.Count > 0)
            {
                // The move is added before the delete, so the children are moved into the
                // destination before their old groups are removed. For example, with A, B and C
                // selected and C focused, the children of A and B move into C, then A and B are
                // deleted.
                DragDropEntityCmd dropCmd = new DragDropEntityCmd(TakeoffInstance, toGroupEntityList, destGroup);
                undoableCmdBlock.AddCommand(dropCmd);
            }

            DeleteTakeoffEntityCmd delCmd = new DeleteTakeoffEntityCmd(TakeoffInstance, mergedGroups);
            undoableCmdBlock.AddCommand(delCmd);

            PushCommand(undoableCmdBlock);
            TakeoffInstance.TakeoffCore.SelectionSet.Select(destGroup);
        }
    }
}
