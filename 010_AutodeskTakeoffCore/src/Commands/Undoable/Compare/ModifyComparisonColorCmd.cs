/*
 * Applies new colours to the differences of a comparison result, stores the result and announces
 * the change, and serves as its own undo and redo. Each DoExecute replaces mColors with the
 * colours it overwrote, so the next call puts them back.
 */
using System.Collections.Generic;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable.Compare
{
    [DataOperation]
    class ModifyComparisonColorCmd : AUndoableCommand
    {
        IComparisonResult mComparisonResult;
        IDocumentEventManager mDocumentEventManager;
        /// <summary>
        /// Holds the colours to apply next; after each run it holds the ones just replaced.
        /// </summary>
        Dictionary<DifferenceType, int> mColors;

        public ModifyComparisonColorCmd(ITakeoffInstance takeoffInstance, IComparisonResult comparison, Dictionary<DifferenceType, int> colors)
            :base(takeoffInstance,false,true,false)
        {
            mDocumentEventManager = takeoffInstance.TakeoffCore.DocumentEventManager;
            mComparisonResult = comparison;
            mColors = colors;
        }

        public override void DoExecute()
        {
            if (mColors != null) {
                Dictionary<DifferenceType, int> oldColors = new Dictionary<DifferenceType,int>();
                foreach (KeyValuePair<DifferenceType, int> pair in this.mColors) {
                    DifferenceType type = pair.Key;
                    int color = pair.Value;
                    DifferenceItem item;

                    // Types missing from the result, null items and items already at the target
                    // colour are skipped and drop out of the swap map, so later undo and redo
                    // never touch them.
                    if (this.mComparisonResult.Differences.TryGetValue(type, out item))
                    {
                        if (item != null && item.Property.Color != color)
                        {
                            oldColors.Add(type, item.Property.Color);
                            item.Property.Color = color;
                            item.Property.IsColorChanged = true;
                        }
                    }
                }

                // Example: mColors {T: red} with item T blue sets red and leaves {T: blue}; Undo
                // then sets blue and restores {T: red}.
                this.mColors = oldColors;
                // The database write and ComparisonResultModified event happen only when at least
                // one colour changed.
                if (oldColors.Count > 0) {
                    this.mComparisonResult.StoreInDatabase(this.TakeoffInstance.ActiveProject.ActiveDbConnection);
                    this.mDocumentEventManager.Notify<ComparisonResultEventArgs>("ComparisonResultModified",new ComparisonResultEventArgs(this.mComparisonResult));
                }
            }
        }
        
        /// <summary>
        /// Undo and Redo both rerun DoExecute, which reverses the last run because of the swap.
        /// </summary>
        public override void Undo()
        {
            this.DoExecute();
        }

        public override void Redo()
        {
            this.DoExecute();
        }
    }
}
