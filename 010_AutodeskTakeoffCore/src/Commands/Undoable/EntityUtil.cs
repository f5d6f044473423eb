/*
 * Shared helpers that add or delete takeoff entities together with their components. Each helper
 * updates the project's entity processor and the database and then, if asked, raises events.
 * AddEntities registers and stores entities first, then attaches each component to its owner's
 * assembly and stores it. DeleteEntities gathers and deletes the components of any takeoff items,
 * then removes the entities. Both send one event for all entities and a separate event for each
 * component.
 */
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    [DataOperation]
    internal class EntityUtil
    {
        public static void AddEntities(IList<ITakeoffEntity> entities, IList<ITakeoffComponent> components, ITakeoffInstance takeoffInstance, bool sendEvent = true)
        {
            foreach (ITakeoffEntity entity in entities)
            {
                // The entity's name is reset against its parent before the entity is added to the
                // processor under that parent.
                takeoffInstance.ActiveProject.EntityProcessor.ResetNameForChild(entity, entity.Parent);
                takeoffInstance.ActiveProject.EntityProcessor.AddEntity(entity.Parent, entity);
                takeoffInstance.TakeoffCore.TakeoffEntityDbHelper.Store(entity, true);
            }

            // Add the Components to the Processor
            if (components != null)
            {
                foreach (ITakeoffComponent component in components)
                {
                    if (component.Owner != null)
                    {
                        ITakeoffAssembly assembly = component.Owner.Assembly;
                        // An owner without an assembly gets a new one from the entity processor,
                        // and the component is added to it.
                        if (assembly == null)
                        {
                            // Usually takeoff item does not contain an assembly object. Just create it.
                            assembly = takeoffInstance.ActiveProject.EntityProcessor.CreateAssembly();
                            component.Owner.Assembly = assembly;
                        }

                        if (assembly != null)
                        {
                            assembly.AddComponent(component);
                        }
                    }
                    // Every component is stored and added to the processor's component map,
                    // including one with no owner, which is not attached to any assembly.
                    component.StoreInDatabase();
                    takeoffInstance.ActiveProject.EntityProcessor.FillTakeoffComponentMap(component);
                }
            }
            if (sendEvent)
            {
                //send event
                takeoffInstance.TakeoffCore.TakeoffEventManager.Notify<CreateEntityEventArgs>("CreateEntity",
                    new CreateEntityEventArgs(entities));

                if (components != null)
                {
                    foreach (ITakeoffComponent component in components)
                    {
                        // Each component gets its own AddComponent event with a one-item list,
                        // because the event args carry that single component's owner.
                        IList<ITakeoffComponent> sendComponents = new List<ITakeoffComponent>();
                        sendComponents.Add(component);
                        takeoffInstance.TakeoffCore.TakeoffEventManager.Notify<AddComponentEventArgs>(
                            "AddComponent", new AddComponentEventArgs(component.Owner, sendComponents));
                    }
                }
            }
        }
        /// <summary>
        /// deletedComponent must be a non-null list supplied by the caller. Components are appended
        /// to it rather than replacing its contents, and the per-component DeleteComponent events
        /// cover everything in it.
        /// </summary>
        public static void DeleteEntities(IList<ITakeoffEntity> deletedEntities, ref IList<ITakeoffComponent> deletedComponent,
            ITakeoffInstance takeoffInstance, bool notifyUI)
        {
            foreach (ITakeoffEntity entity in deletedEntities)
            {
                // move components from takeoff item to the list
                ITakeoffItem item = entity as ITakeoffItem;
                if (item != null)
                {
                    // Only entities that are ITakeoffItem have components. They are looked up
                    // through the entity processor, so the lookup runs before RemoveEntity takes
                    // the entities out of it.
                    foreach (ITakeoffComponent component in
                        takeoffInstance.ActiveProject.EntityProcessor.GetCompnents(item))
                    {
                        deletedComponent.Add(component);
                        component.DeleteFromDatabase();
                    }
                }
            }

            takeoffInstance.ActiveProject.EntityProcessor.RemoveEntity(deletedEntities);
            takeoffInstance.TakeoffCore.TakeoffEntityDbHelper.Delete(deletedEntities);

            if (notifyUI)
            {

                // send event
                takeoffInstance.TakeoffCore.TakeoffEventManager.Notify<DeleteTakeoffEntityEventArgs>("DeleteEntity",
                    new DeleteTakeoffEntityEventArgs(deletedEntities));
                // As with adding, each deleted component is announced on its own, with its owner.
                foreach (ITakeoffComponent component in deletedComponent)
                {
                    IList<ITakeoffComponent> sendComponents = new List<ITakeoffComponent>();
                    sendComponents.Add(component);
                    takeoffInstance.TakeoffCore.TakeoffEventManager.Notify<DeleteComponentEventArgs>(
                        "DeleteComponent",
                        new DeleteComponentEventArgs(component.Owner, sendComponents));
                }
            }
        }
    }
}
