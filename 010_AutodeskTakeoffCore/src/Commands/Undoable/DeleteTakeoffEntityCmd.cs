using System;
using System.Collections.Generic;

using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// Delete a takeoff entity.
    /// <para><see cref="ITakeoffEntity"/></para>
    /// </summary>
    [DataOperation()]
    public class DeleteTakeoffEntityCmd : AChangeModifiedTimeCmd
    {
        IList<ITakeoffEntity> mDeletedEntities;
        IList<ITakeoffComponent> mDeletedComponent;
        /// <summary>
        /// Components that deleted entities own.
        /// We should reset these components, because they also deleted.
        /// </summary>
        IList<ITakeoffComponent> mOwnComponents;

        /// <summary>
        /// Delete entity cmd
        /// </summary>
        /// <param name="instance">TakeoffInstance</param>
        /// <param name="deletedEntities">The entity list of that you want to delete</param>
        public DeleteTakeoffEntityCmd(ITakeoffInstance instance, IList<ITakeoffEntity> deletedEntities)
            : base(instance)
        {
            Enabled = true;
            mDeletedEntities = deletedEntities;
            mDeletedComponent = new List<ITakeoffComponent>();
			mOwnComponents = new List<ITakeoffComponent>();
            if (deletedEntities != null)
            {
                MetricMonitor.Instance.WriteInfo("Delete Entities: " + deletedEntities.Count);
            }
        }

        /// <summary>
        /// Undo cmd
        /// </summary>
        public override void Undo()
        {
            // Modified times are stamped on the restored entities themselves, while DoExecute
            // stamps their parents.
            UpdateLastModifiedTime(mDeletedEntities , DateTime.Now);
            // The components filled by DeleteEntities are handed back here so the entities come
            // back with them.
            EntityUtil.AddEntities(mDeletedEntities, mDeletedComponent, TakeoffInstance, true);
            // reset components
            ResetComponents();
            mTakeoffInstance.TakeoffCore.SelectionSet.Select(mDeletedEntities);
        }

        /// <summary>
        /// Do cmd
        /// </summary>
        public override void DoExecute()
        {
            MetricMonitor.Instance.Push(new MonitorItemTimer("DeleteEntities: "));

            /// remember entity to select after delete complated
            ITakeoffEntity firstEntity = null;
            /// find entity to select after delete complated
            for (int i = mDeletedEntities.Count - 1; i >= 0; i--)
            {
                firstEntity = _getNextSelectedEntity(mDeletedEntities[i]);
                if (firstEntity != null)
                {
                    break;
                }
            }

			// Each distinct parent is stamped once, before the deletion changes any Parent links.
			IList<ITakeoffEntity> lstEntity = new List<ITakeoffEntity>();
			foreach (ITakeoffEntity entity in mDeletedEntities)
			{
				ITakeoffEntity parent = entity.Parent;
				if (!lstEntity.Contains(parent))
				{
					lstEntity.Add(parent);
				}
			}
			UpdateLastModifiedTime(lstEntity , DateTime.Now);

			/// handle assemblies first to be safe 
			/// and don't want to raise selection chnaged event twice
			HandleAssemblies();       

            // mDeletedComponent is passed by ref and filled here, so Undo has the components to
            // give back.
            EntityUtil.DeleteEntities(mDeletedEntities, ref mDeletedComponent, TakeoffInstance, true);
			mTakeoffInstance.TakeoffCore.SelectionSet.Select(firstEntity);

            MetricMonitor.Instance.Pop();
        }

        /// <summary>
        /// get the next entity, that will be selected after delete completed.
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        private ITakeoffEntity _getNextSelectedEntity(ITakeoffEntity entity)
        {
            ITakeoffEntity nextEntity = _getNextUnDeletedEntity(entity);
            if (nextEntity != null)
            {
                return nextEntity;
            }
            // no valid next entity, we should use previous.
            ITakeoffEntity previousEntity = _getPreviousUnDeletedEntity(entity);
            if (previousEntity != null)
            {
                return previousEntity;
            }
            // no valid previous entity, we should return to parent.
            if (entity.Parent == EntityProcessor.RootEntity)
            {
                return null;
            }

            return entity.Parent;
        }

        /// <summary>
        /// Get a next entity, that will not be deleted,  try it first.
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        private ITakeoffEntity _getNextUnDeletedEntity(ITakeoffEntity entity)
        {
            ITakeoffEntity nextEntity = entity.NextSibling;
            if (nextEntity == null)
            {
                return null;
            }
            // Siblings that are also being deleted are skipped one by one until one that stays is
            // found or the list ends.
            if (mDeletedEntities.Contains(nextEntity))
            {
                return _getNextUnDeletedEntity(nextEntity);
            }
            return nextEntity;
        }

        /// <summary>
        /// Get a previous entity, that will not be deleted, try it first.
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        private ITakeoffEntity _getPreviousUnDeletedEntity(ITakeoffEntity entity)
        {
            ITakeoffEntity previosEntity = entity.PreviousSibling;
            if (previosEntity == null)
            {
                return null;
            }
            // Works like the next-sibling search, only in the other direction.
            if (mDeletedEntities.Contains(previosEntity))
            {
                return _getPreviousUnDeletedEntity(previosEntity);
            }
            return previosEntity;
        }

        private void ResetComponents()
        {
            foreach (ITakeoffComponent comp in mOwnComponents)
            {
                // A deleted owner can come back from undo with no assembly, so a new one is made
                // before adding the component.
                if (comp.Owner.Assembly == null)
                {
                    comp.Owner.Assembly = EntityProcessor.CreateAssembly();
                }
                comp.Owner.Assembly.AddComponent(comp);
                this.EntityProcessor.FillTakeoffComponentMap(comp);
                comp.StoreInDatabase();
                IList<ITakeoffComponent> lstComponent = new List<ITakeoffComponent>();
                lstComponent.Add(comp);
                TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("AddComponent", new AddComponentEventArgs(comp.Owner, lstComponent));
            }
        }

        private void HandleAssemblies()
        {
            IList<ITakeoffItem> allAssemblies = new List<ITakeoffItem>();
            foreach (ITakeoffEntity entity in mDeletedEntities)
            {
                GetAssemblies(allAssemblies, entity);
            }
            foreach (ITakeoffItem item in allAssemblies)
            {
                // This reads all components of every assembly item found, not just those picked
                // directly, because nested group contents go too.
                foreach (ITakeoffComponent comp in item.Assembly.Components)
                {
                    mOwnComponents.Add(comp);
                }
            }

            /// delete assemblies from document, but not delete assemblies from template.
            foreach (ITakeoffComponent comp in mOwnComponents)
            {
                // Each component gets its own "DeleteComponent" event with a one-item list.
                EntityProcessor.RemoveComponent(comp.Owner, comp);
               comp.DeleteFromDatabase();
               IList<ITakeoffComponent> lstComponents = new List<ITakeoffComponent>();
               lstComponents.Add(comp);
               TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify("DeleteComponent", new DeleteComponentEventArgs(comp.Owner, lstComponents));
            }
        }

        /// <summary>
        /// Get all Assemblies in a given container.
        /// </summary>
        private void GetAssemblies(IList<ITakeoffItem> assemblies, ITakeoffEntity entity)
        {
            ITakeoffGroup group = entity as ITakeoffGroup;
            /// is group, GetAssemblies for all the children.
            if (group != null)
            {
                foreach (ITakeoffEntity childEntity in group.Children)
                {
                    GetAssemblies(assemblies, childEntity);
                }
            }

            ITakeoffItem item = entity as ITakeoffItem;
            if (item != null && item.IsAssembly)
            {
                assemblies.Add(item);
            }
        }
    }
}
