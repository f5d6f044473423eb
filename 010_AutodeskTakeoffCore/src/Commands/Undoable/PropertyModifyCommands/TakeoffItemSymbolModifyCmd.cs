/*
 * Undoable command that changes a takeoff item's symbol and the symbol drawn on its markups.
 * DoExecute applies the new value and Undo the old one, in the same order. Each sets the editor's
 * count symbol, assigns the item's Symbol and pushes it onto the markups of the item's takeoff
 * objects. Each then persists the item and sends a SymbolChanged notification with the value
 * applied.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces.Data;

namespace Autodesk.Takeoff.Core.Commands.Undoable.PropertyModifyCommands
{
    class TakeoffItemSymbolModifyCmd : AChangeModifiedTimeCmd
    {
        private int mOldSymbol;
        private int mNewSymbol;
        private ITakeoffItem mTakeoffItem;

        #region IUndoableCommand Members

        /// <summary>
        /// TakeoffItemSymbolModifyCmd constructor
        /// </summary>
        /// <param name="takeoffInstance">Takeoff Instance</param>
        /// <param name="takeoffItem">Modified TakeoffItem</param>
        public TakeoffItemSymbolModifyCmd(ITakeoffInstance takeoffInstance, ITakeoffItem takeoffItem, int oldSymbol, int newSymbol)
            : base (takeoffInstance, false, true, false)
        {
            mOldSymbol = oldSymbol;
            mNewSymbol = newSymbol;

            mTakeoffItem = takeoffItem;
        }

        /// <summary>
        /// Undo
        /// </summary>
        public override void Undo()
        {
            // Undo does not compare the two symbols, so after a DoExecute that skipped equal
            // values it still rewrites the same symbol and notifies.
            if (mTakeoffItem == null)
            {
                return;
            }

            mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetCountSymbol(mOldSymbol);
            mTakeoffItem.Symbol = mOldSymbol;

            UpdateDrawProperties(mTakeoffItem);
            mTakeoffItem.ModifyInDatabase();

            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("SymbolChanged", new SymbolModifiedEventArgs(mTakeoffItem, mOldSymbol));

        }

        public override void DoExecute()
        {
            // Equal symbols leave nothing to change; going from 3 to 3 skips the editor, the
            // database write and the event.
            if (mTakeoffItem == null || mNewSymbol.Equals(mOldSymbol))
            {
                return;
            }

            mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetCountSymbol(mNewSymbol);
            // Symbol has to be assigned before UpdateDrawProperties, which reads
            // takeoffItem.Symbol rather than taking the value as an argument.
            mTakeoffItem.Symbol = mNewSymbol;

            UpdateDrawProperties(mTakeoffItem);
            mTakeoffItem.ModifyInDatabase();

            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("SymbolChanged", new SymbolModifiedEventArgs(mTakeoffItem, mNewSymbol));
        }

        /// <summary>
        /// Stamps the item's current symbol and the changed flag on each markup of the item's
        /// takeoff objects. It then sends all of them to the geometry processor in one batch. With
        /// no objects or no markups the processor is not called.
        /// </summary>
        private void UpdateDrawProperties(ITakeoffItem takeoffItem)
        {
            List<IMarkup> markups = new List<IMarkup>();
            IList<ITakeoffObject> takeoffObjects = mTakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffObjects(takeoffItem);
            if (takeoffObjects != null)
            {
                foreach (ITakeoffObject takeoffObject in takeoffObjects)
                {
                    // The typed foreach casts every broker entry to Markup, so an entry of another
                    // type throws InvalidCastException.
                    foreach (Markup markup in takeoffObject.MarkupInstanceBrokerList)
                    {
                        markup.Property.SymbolType = takeoffItem.Symbol;
                        markup.Property.IsSymbolTypeChanged = true;
                        markups.Add(markup);
                    }
                }
            }
            if (markups.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.GeometryProcessor.UpdateGeometryDrawProperties(markups);
            }
        }

        #endregion
    }
}
