/*
 * Removes chosen components from an item's assembly as an undoable step and puts them back on
 * undo. Execute removes each component through the entity processor and detaches the assembly if
 * it ends up empty. It then deletes the components from the database and announces
 * DeleteComponent. Undo reattaches the assembly if needed, re-adds and remaps each component,
 * writes them back and announces AddComponent. Both directions refresh the item's modified time.
 */
using System;
using System.Collections.Generic;

using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperation()]
    public class TakeoffAssemblyDeleteComponentCmd : AChangeModifiedTimeCmd
    {
        private ITakeoffItem mTakeoffItem;
        private ITakeoffAssembly mTakeoffAssembly;
        private IList<ITakeoffComponent> mDeletedComponents = new List<ITakeoffComponent>();
        /// <summary>
        /// Holds the same assembly reference as mTakeoffAssembly, captured at construction, so that
        /// Undo can reattach it after DoExecute set the item's assembly to null.
        /// </summary>
        private ITakeoffAssembly mCloneAssembly;

        public TakeoffAssemblyDeleteComponentCmd(ITakeoffInstance takeoffInstance, ITakeoffItem item, IList<ITakeoffComponent> deletedComponents)
            : base(takeoffInstance)
        {
            mTakeoffItem = item;
            mTakeoffAssembly = mTakeoffItem.Assembly;
            mCloneAssembly = mTakeoffItem.Assembly;
            // The caller's list is kept as given and replaces the empty list from the field
            // initializer.
            mDeletedComponents = deletedComponents;
        }

        public override void Undo()
        {
            if (mTakeoffItem.Assembly == null)
            {
                mTakeoffItem.Assembly = mCloneAssembly;
            }
            if (mDeletedComponents.Count > 0)
            {
                foreach (ITakeoffComponent comp in mDeletedComponents)
                {
                    mTakeoffItem.Assembly.AddComponent(comp);
                    this.EntityProcessor.FillTakeoffComponentMap(comp);
                }
                foreach (ITakeoffComponent comp in mDeletedComponents)
                {
                    // Components are written back with ModifyInDatabase only after every one has
                    // been added and mapped.
                    comp.ModifyInDatabase();
                }

            }
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("AddComponent", new AddComponentEventArgs(mTakeoffItem, mDeletedComponents));
            UpdateLastModifiedTime(mTakeoffItem , DateTime.Now);
        }

        public override void DoExecute()
        {
            if (mDeletedComponents.Count > 0)
            {
                foreach (ITakeoffComponent comp in mDeletedComponents)
                {
                    this.EntityProcessor.RemoveComponent(mTakeoffItem, comp);
                }

                // The count is read after all removals. Deleting 2 of 2 components leaves 0, so
                // the item loses its assembly; deleting 2 of 3 leaves 1, so it keeps it.
                if (mTakeoffAssembly.ComponentCount == 0)
                {
                    mTakeoffItem.Assembly = null;
                }

                foreach (ITakeoffComponent comp in mDeletedComponents)
                {
                    comp.DeleteFromDatabase();
                }

                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("DeleteComponent", new DeleteComponentEventArgs(mTakeoffItem, mDeletedComponents));
                UpdateLastModifiedTime(mTakeoffItem , DateTime.Now);
            }
        }
    }
}
