/*
 * Changes a takeoff item's colour and brings every dependent view in line: the editor's line
 * colour, the markups of the item's objects, the stored record and the sheet legend, then raises
 * ColorChanged with the colour just applied. DoExecute applies the new colour and Undo the old
 * one, in the same order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable.PropertyModifyCommands
{
    class TakeoffItemColorModifyCmd : AChangeModifiedTimeCmd
    {
        /// <summary>
        /// Both colours come from the caller; the command never reads the item's current colour to
        /// decide what to restore.
        /// </summary>
        ITakeoffItem mTakeoffItem = null;
        Color mOldColor = Color.Empty;
        Color mNewColor = Color.Empty;

        public TakeoffItemColorModifyCmd(ITakeoffInstance takeoffInstance, ITakeoffItem takeoffItem, Color oldColor, Color newColor)
            :base(takeoffInstance,false,true,false)
        {
            mOldColor = oldColor;
            mNewColor = newColor;
            mTakeoffItem = takeoffItem;
        }

        public override void Undo() 
        {
            // Unlike DoExecute, Undo has no equal-colour check, so it reapplies the old colour
            // even if execution changed nothing.
            if (mTakeoffItem == null)
            {
                return;
            }
            mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineColorWithAlpha(mOldColor);
            mTakeoffItem.Color = mOldColor;

            UpdateDrawProperties(mTakeoffItem);

            mTakeoffItem.ModifyInDatabase();

            // update sheet legend
            IList<ITakeoffEntity> takeoffEntities = new List<ITakeoffEntity>();
            takeoffEntities.Add(mTakeoffItem);
            mTakeoffInstance.TakeoffCore.SheetLegendProcessor.UpdateSheetLegend(takeoffEntities, "MODIFYLEGENDITEM");

            this.mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<ColorModifiedEventArgs>("ColorChanged",new ColorModifiedEventArgs(mTakeoffItem,mOldColor));
        }

        public override void DoExecute() 
        {
            // A null item or a new colour equal to the old one makes execution a no-op, with no
            // database write or event.
            if (mTakeoffItem == null || mNewColor.Equals(mOldColor))
            {
                return;
            }

            mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineColorWithAlpha(mNewColor);
            // Must be set before UpdateDrawProperties, which reads the item's colour to recolour
            // the markups.
            mTakeoffItem.Color = mNewColor;

            UpdateDrawProperties(mTakeoffItem);

            // Stored after the markups are recoloured; the legend is then refreshed for this one
            // item.
            mTakeoffItem.ModifyInDatabase();

            // update sheet legend
            IList<ITakeoffEntity> takeoffEntities = new List<ITakeoffEntity>();
            takeoffEntities.Add(mTakeoffItem);
            mTakeoffInstance.TakeoffCore.SheetLegendProcessor.UpdateSheetLegend(takeoffEntities, "MODIFYLEGENDITEM");

            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<ColorModifiedEventArgs>("ColorChanged",new ColorModifiedEventArgs(mTakeoffItem,mNewColor));
        }

        /// <summary>
        /// Copies the item's ARGB colour onto every markup of every object of the item and flags
        /// each as colour-changed; the geometry processor is called once with all of them, and not
        /// at all when there are none.
        /// </summary>
        private void UpdateDrawProperties(ITakeoffItem takeoffItem)
        {
            List<IMarkup> modifiedMarkups = new List<IMarkup>();
            var takeoffObjects = this.mTakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffObjects(takeoffItem);
            if (takeoffObjects != null)
            {
                foreach (ITakeoffObject item in takeoffObjects)
                {
                    foreach (Markup markup in item.MarkupInstanceBrokerList)
                    {
                        markup.Property.Color = takeoffItem.Color.ToArgb();
                        markup.Property.IsColorChanged = true;
                        modifiedMarkups.Add(markup);
                    }
                }
            }

            if (modifiedMarkups.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(modifiedMarkups);
            }
        }
            
    }
}
