/*
 * Changes a takeoff item's line width as an undoable step. DoExecute applies the new width and
 * Undo the old one, through the same sequence: set the width in the instance editor, set it on the
 * item, apply it to each markup drawn for the item, save the item, then raise LineWidthChanged
 * with the item and the width. Both steps do nothing when the item is null.
 */
using System.Collections.Generic;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces.Data;


namespace Autodesk.Takeoff.Core.Commands.Undoable.PropertyModifyCommands
{
    /// <summary>
    /// Takeoff layer item's LineWidth modify command
    /// </summary>
    class TakeoffLineWidthModifyCmd : AChangeModifiedTimeCmd
    {
        /// <summary>
        /// Both widths are captured at construction, so undo restores the value the caller
        /// supplied, not one read back from the item.
        /// </summary>
        private double mOldLineWidth;
        private double mNewLineWidth;
        private ITakeoffItem mTakeoffItem;

        /// <summary>
        /// Constructor function
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>
        /// <param name="oldLineWidth">old line width</param>
        /// <param name="newLineWidth">new line width</param>
        /// <param name="takeoffItem">concerned takeoff object</param>
        public TakeoffLineWidthModifyCmd(ITakeoffInstance takeoffInstance , ITakeoffItem takeoffItem, double oldLineWidth, double newLineWidth)
            : base(takeoffInstance, false, true, false)
        {
          
			mOldLineWidth = oldLineWidth;
            mNewLineWidth = newLineWidth;
            mTakeoffItem = takeoffItem;
        }

        /// <summary>
        /// Undo
        /// </summary>
        public override void Undo()
        {
            if (mTakeoffItem == null)
            {
                return;
            }
			//update the LineWidth
			mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineWidth(mOldLineWidth);
            // The item is updated before its markups and before ModifyInDatabase, so the saved
            // item holds the restored width.
            mTakeoffItem.LineWidth = mOldLineWidth;
            //update UI property
            UpdateDrawProperties(mTakeoffItem, mOldLineWidth);
            //update the database
            mTakeoffItem.ModifyInDatabase();
            // Listeners receive the old width here, which is the value just applied.
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("LineWidthChanged",
                new LineWidthModifiedEventArgs(mTakeoffItem, mOldLineWidth));
        }

        /// <summary>
        /// DoExecute
        /// </summary>
        public override void DoExecute()
        {
            if (mTakeoffItem == null)
            {
                return;
            }
            //update the LineWidth
            mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineWidth(mNewLineWidth);
            // DoExecute follows the same order as Undo, using the new width.
            mTakeoffItem.LineWidth = mNewLineWidth;
            //update UI property
            UpdateDrawProperties(mTakeoffItem, mNewLineWidth);
            //update the database
            mTakeoffItem.ModifyInDatabase();
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("LineWidthChanged",
                new LineWidthModifiedEventArgs(mTakeoffItem, mNewLineWidth));
        }

        /// <summary>
        /// Update draw properties
        /// </summary>
        /// <param name="takeoffItem">takeoff item</param>
        private void UpdateDrawProperties(ITakeoffItem takeoffItem, double lineWidth)
        {
            List<IMarkup> markupLst = new List<IMarkup>();

            // The markups to redraw come from the item's takeoff objects in the active project,
            // and a null list is treated as no objects.
            IList<ITakeoffObject> takeoffObjectLst = mTakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffObjects(takeoffItem);

            if (takeoffObjectLst != null)
            {
                foreach (ITakeoffObject takeoffObject in takeoffObjectLst)
                {
                    foreach (Markup markup in takeoffObject.MarkupInstanceBrokerList)
                    {
                        // Each markup gets the width and has IsLineWidthChanged set. For an item
                        // with two objects of three markups each, six markups are updated and
                        // collected.
                        markup.Property.LineWidth = lineWidth;
                        markup.Property.IsLineWidthChanged = true;
                        markupLst.Add(markup);
                    }
                }
            }

            // All collected markups are redrawn in a single GeometryProcessor call, which is
            // skipped when no markups were found.
            if (markupLst.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(markupLst);
            }
        }


    }
}
