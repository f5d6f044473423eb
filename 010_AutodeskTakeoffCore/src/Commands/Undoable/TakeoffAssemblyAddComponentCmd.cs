/*
 * Attaches a list of components to an item's assembly as an undoable data operation, creating the
 * assembly when the item has none, and takes them off again on undo. DoExecute and Redo handle
 * each non-null component the same way: attach it, register it through FillTakeoffComponentMap,
 * give it a new TakeoffComponentHelper, and store it. They then raise an AddComponent event and
 * stamp the item's modified time. Undo reverses this with RemoveComponent and DeleteFromDatabase
 * and raises DeleteComponent. The same component objects held in mComponents are reused on every
 * execute, undo and redo cycle.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.EntityHelper;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperation]
    public class TakeoffAssemblyAddComponentCmd : AChangeModifiedTimeCmd
    {
        private ITakeoffItem mTakeoffItem;
        /// <summary>
        /// Assembly the item held when the command was built; Redo creates a new assembly only when
        /// this was null.
        /// </summary>
        private ITakeoffAssembly mCloneAssembly;
        /// <summary>
        /// The constructor replaces this with the caller's list, and that same list instance is
        /// handed to both the add and delete event args.
        /// </summary>
        private IList<ITakeoffComponent> mComponents = new List<ITakeoffComponent>();

        public TakeoffAssemblyAddComponentCmd(ITakeoffInstance takeoffInstance,ITakeoffItem item, IList<ITakeoffComponent> dependedComponents)
            : base(takeoffInstance,false,true,false)
        {
            mTakeoffItem = item;
            mCloneAssembly = mTakeoffItem.Assembly;
            // The list is kept by reference, not copied. Undo accepts a null list, but DoExecute
            // and Redo read Count directly, so they expect a non-null list.
            mComponents = dependedComponents;
        }

        public override void Undo()
        {
            // The DeleteComponent event and the modified-time update below run even when the list
            // is null or empty.
            if(mComponents!=null && mComponents.Count!=0)
            {
                foreach(ITakeoffComponent takeoffComponent in mComponents)
                {
                    if (takeoffComponent == null)
                        continue;
                    // Each component is detached from the item before its row is deleted, the
                    // reverse of the attach-then-store order in DoExecute.
                    EntityProcessor.RemoveComponent(mTakeoffItem, takeoffComponent);
                    takeoffComponent.DeleteFromDatabase();
                }
            }
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<DeleteComponentEventArgs>("DeleteComponent", new DeleteComponentEventArgs(mTakeoffItem, mComponents));
            UpdateLastModifiedTime(mTakeoffItem, DateTime.Now);
        }

        public override void DoExecute()
        {
            if (mComponents.Count > 0)
            {
                if (mTakeoffItem.Assembly == null)
                {
                    // An item with no assembly gets one on first add; Undo does not remove that
                    // assembly again.
                    mTakeoffItem.Assembly = EntityProcessor.CreateAssembly();
                }
                foreach (ITakeoffComponent takeoffComponent in mComponents)
                {
                    // Null entries are skipped while attaching and by the save loop below.
                    if (takeoffComponent != null)
                    {
                        mTakeoffItem.Assembly.AddComponent(takeoffComponent);
                        EntityProcessor.FillTakeoffComponentMap(takeoffComponent);
                        // Each run assigns a new helper bound to this takeoff instance, which then
                        // receives the formula properties of both quantities.
                        takeoffComponent.EntityHelper = new TakeoffComponentHelper(mTakeoffInstance);
                        if (takeoffComponent.EntityHelper != null)
                        {
                            takeoffComponent.EntityHelper.SetFormulaObjectProperties(takeoffComponent, takeoffComponent.Quantity1.Formula, takeoffComponent.Quantity2.Formula);
                        }

                    }
                }
                // Storing happens in a second pass, only after every component has been attached
                // and mapped.
                foreach (ITakeoffComponent takeoffComponent in mComponents)
                {
                    if (takeoffComponent != null)
                    {
                        takeoffComponent.StoreInDatabase();
                    }
                }
                // Listeners receive the whole list, null entries included.
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<AddComponentEventArgs>("AddComponent", new AddComponentEventArgs(mTakeoffItem, mComponents));
                UpdateLastModifiedTime(mTakeoffItem, DateTime.Now);
            }
        }

        /// <summary>
        /// Redo reattaches the components removed by Undo and stores them again, as Undo deleted
        /// their rows; formula object properties are not reapplied here.
        /// </summary>
        public override void Redo()
        {
            if (mComponents.Count > 0)
            {
                // This checks the assembly captured at construction, not the item's current one,
                // so an item that started without an assembly gets a newly created one on each
                // Redo.
                if (mCloneAssembly == null)
                {
                    mTakeoffItem.Assembly = EntityProcessor.CreateAssembly();
                }
                foreach (ITakeoffComponent takeoffComponent in mComponents)
                {
                    if (takeoffComponent != null)
                    {
                        mTakeoffItem.Assembly.AddComponent(takeoffComponent);
                        EntityProcessor.FillTakeoffComponentMap(takeoffComponent);
                        takeoffComponent.EntityHelper = new TakeoffComponentHelper(mTakeoffInstance);
                    }
                }
                foreach (ITakeoffComponent takeoffComponent in mComponents)
                {
                    if (takeoffComponent != null)
                    {
                        takeoffComponent.StoreInDatabase();
                    }
                }
                mTakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<AddComponentEventArgs>("AddComponent", new AddComponentEventArgs(mTakeoffItem, mComponents));
                UpdateLastModifiedTime(mTakeoffItem, DateTime.Now);
            }
        }
    }
}
