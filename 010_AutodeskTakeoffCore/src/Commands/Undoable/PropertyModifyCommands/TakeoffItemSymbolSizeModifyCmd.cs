/*
 * Undoable change of one takeoff item's symbol size. DoExecute and Undo follow the same steps with
 * the new or the old size: they set the instance editor's count symbol size, set the item's
 * SymbolSize, copy that size onto every markup of the item's takeoff objects, save the item and
 * raise SYMBOLSIZECHANGED with the applied size. Redo is not overridden here.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Events;

namespace Autodesk.Takeoff.Core.Commands.Undoable.PropertyModifyCommands
{
    internal class TakeoffItemSymbolSizeModifyCmd : AChangeModifiedTimeCmd
    {
        /// <summary>
        /// Both sizes are captured when the command is built; the command never reads the item's
        /// current size.
        /// </summary>
        private int mOldSymbolSize;
        private int mNewSymbolSize;
        private ITakeoffItem mTakeoffItem;

        public TakeoffItemSymbolSizeModifyCmd(
            ITakeoffInstance takeoffInstance, ITakeoffItem takeoffItem, int oldSymbolSize, int newSymbolSize)
            : base(takeoffInstance, false, true, false)
        {
            this.mOldSymbolSize = oldSymbolSize;
            this.mNewSymbolSize = newSymbolSize;
            this.mTakeoffItem = takeoffItem;
        }

        /// <summary>
        /// Unlike DoExecute, this has no equal-size check, so Undo with identical sizes still
        /// writes to the database and raises the event.
        /// </summary>
        public override void Undo()
        {
            if (this.mTakeoffItem == null)
            {   
                return;
            }
            mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetCountSymbolSize(mOldSymbolSize);
            // The item's SymbolSize must be set before UpdateDrawProperties runs, because that
            // method reads takeoffItem.SymbolSize; reversing the order would push the previous
            // size to the markups.
            mTakeoffItem.SymbolSize = mOldSymbolSize;
            this.UpdateDrawProperties(this.mTakeoffItem);
            mTakeoffItem.ModifyInDatabase();
            this.mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify(
                "SYMBOLSIZECHANGED",
                new SymbolSizeModifiedEventArgs(mTakeoffItem, mOldSymbolSize));
        }

        public override void DoExecute()
        {
            // A null item or an unchanged size returns early, before any editor call, database
            // write or event.
            if (this.mTakeoffItem == null || mNewSymbolSize.Equals(mOldSymbolSize))
            {   
                return;
            }
            mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetCountSymbolSize(mNewSymbolSize);
            mTakeoffItem.SymbolSize = mNewSymbolSize;
            this.UpdateDrawProperties(this.mTakeoffItem);
            mTakeoffItem.ModifyInDatabase();
            this.mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify(
                "SYMBOLSIZECHANGED",
                new SymbolSizeModifiedEventArgs(mTakeoffItem, mNewSymbolSize));
            
        }

        /// <summary>
        ///Apply the item's symbol size to its markups and update their draw properties.
        /// </summary>
        private void UpdateDrawProperties(ITakeoffItem takeoffItem)
        {   
            
            List<IMarkup> markupInfoList = new List<IMarkup>();
            // GetTakeoffObjects may return null, which the check below treats as having no
            // markups.
            IList<ITakeoffObject> takeoffObjList = mTakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffObjects(takeoffItem);
            //foreach item, save markup's Symbol size and set .IsSymbolSizeChanged = true ,then record the drawcycle.
            if (takeoffObjList != null)
            {
                foreach (ITakeoffObject takeoffObj in takeoffObjList)
                {
                    // Each list entry is cast to Markup in the foreach. Setting
                    // IsSymbolSizeChanged flags the markup for the geometry update that follows.
                    foreach (Markup markup in takeoffObj.MarkupInstanceBrokerList)
                    {
                        markup.Property.SymbolSize = takeoffItem.SymbolSize;
                        markup.Property.IsSymbolSizeChanged = true;
                        markupInfoList.Add(markup);
                    }
                }
            }
            // The geometry processor is called only when at least one markup was collected.
            if (markupInfoList.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(markupInfoList);
            }
        }
    }
}
