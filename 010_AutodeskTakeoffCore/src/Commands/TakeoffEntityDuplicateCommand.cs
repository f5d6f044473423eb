/*
 * Duplicates a takeoff entity as an undoable command. The constructor clones the entity once,
 * prefixes the clone's name and gathers the markups found on the clone and its descendants.
 * Execute and Redo both run DoAction. It registers the clone under the original's parent, writes
 * it and its descendants to the database, copies geometry for the gathered markups, raises
 * CreateEntity and selects the clone. Undo deletes that geometry, removes and deletes the clone
 * and its assembly components, raises DeleteEntity and selects the original again. The same clone
 * and markup list are reused for every execute, undo and redo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Properties;


namespace Autodesk.Takeoff.Core.Commands
{
	#region TakeoffEntityDuplicateCommand Class
	[DataOperation]
	internal class TakeoffEntityDuplicateCommand : AChangeModifiedTimeCmd
	{
		#region Private Fields
		private ITakeoffEntity mDuplicateTakeOffEntity = null;
		private ITakeoffEntity mNewTakeoffEntity = null;
        /// <summary>
        /// Filled once in the constructor from the clone tree; the same list drives
        /// DuplicateGeometryData on execute and redo and DeleteGeometryData on undo.
        /// </summary>
        private IList<Markup> mNewDuplicatingMarkups = new List<Markup>();
		#endregion	// Private Fields
		

		/// <summary>
		/// Creates new instance of TakeoffEntityDuplicateCommand class.
		/// </summary>
		/// <param name="takeoffInstance">Instance of TakeoffInstance.</param>
		/// <param name="duplicateTakeOffEntity">An entity to duplicate.</param>
		/// <param name="bCloneObjects">Flag so the objects on sheets don't need to be cloned.</param>
		public TakeoffEntityDuplicateCommand(ITakeoffInstance takeoffInstance, ITakeoffEntity duplicateTakeOffEntity, bool bCloneObjects = true) : base(takeoffInstance, false, true, false)
		{
			mDuplicateTakeOffEntity = duplicateTakeOffEntity;
			mNewTakeoffEntity = mDuplicateTakeOffEntity.Clone(bCloneObjects);
			// The clone gets the localized prefix and a space in front of its name; DoAction later
			// passes that name through ResetNameForChild against the original's parent.
			mNewTakeoffEntity.Name = Properties.Resources.STR_COPYOF + " " + mNewTakeoffEntity.Name;
            GetDuplicatingMarkups(mNewTakeoffEntity);
		}

		#region Overide Methods
		/// <summary>
		/// Executes TakeoffEntityDuplicateCommand.
		/// </summary>
		public override void DoExecute()
		{
			DoAction(false);
		}

		/// <summary>
		/// Undoes TakeoffEntityDuplicateCommand.
		/// </summary>
		public override void Undo()
		{
            if (mNewDuplicatingMarkups.Count > 0)
            {
                mTakeoffInstance.TakeoffCore.GeometryProcessor.DeleteGeometryData(mNewDuplicatingMarkups, true);
            }
			// The parent is read before the entity is removed, so the parent's modified time can
			// still be updated further down.
			ITakeoffEntity oldParent = mNewTakeoffEntity.Parent;

			EntityProcessor.RemoveEntity(mNewTakeoffEntity);
			mTakeoffInstance.TakeoffCore.TakeoffEntityDbHelper.Delete(mNewTakeoffEntity);

			// Removes the clone's assembly components from the entity maps and the database;
			// nothing happens when the clone is not an item or has no assembly.
			DeleteComponentsFromAssembly(mNewTakeoffEntity as ITakeoffItem);

			List<ITakeoffEntity> thelist = new List<ITakeoffEntity> {mNewTakeoffEntity};
            ((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("DeleteEntity", new DeleteTakeoffEntityEventArgs(thelist));
			UpdateLastModifiedTime(oldParent, DateTime.Now);
			mTakeoffInstance.TakeoffCore.SelectionSet.Select(mDuplicateTakeOffEntity);
		}

		/// <summary>
		/// Redoes TakeoffEntityDuplicateCommand.
		/// </summary>
		public override void Redo()
		{
			DoAction(true);
		}

		/// <summary>
		/// Gets new TakeoffEntity.
		/// </summary>
		public ITakeoffEntity NewEntity
		{
			get
			{
				return mNewTakeoffEntity;
			}
		}

        /// <summary>
        /// Gets duplicating Markups
        /// </summary>
        private void GetDuplicatingMarkups(ITakeoffEntity duplicateEn)
        {
            // Entities that are not takeoff objects add no markups, but their children are still
            // walked, so markups at any depth are collected.
            ITakeoffObject takeoffObj = duplicateEn as ITakeoffObject;
            if (takeoffObj != null)
            {
                foreach (Markup markup in takeoffObj.MarkupInstanceBrokerList)
                {
                    mNewDuplicatingMarkups.Add(markup);
                }
            }


            foreach (ITakeoffEntity childEntity in duplicateEn.Children)
            {
                GetDuplicatingMarkups(childEntity);
            }
        }
		
		#endregion // IUndoableCommand Interface Implementation Methods

		#region Implementation

		private void StoreTakeoffEntities(ITakeoffEntity entity, bool isRedo)
		{
			// The entity row is written first, and DatabaseID is read after that to link the
			// user-defined fields and catalog parameters. With no active connection those two
			// lists are skipped while the entity itself is still stored.
			entity.StoreInDatabase();
			IDbConnection dbConnection = mTakeoffInstance.ActiveProject.ActiveDbConnection;

			if (entity.UserDefinedList != null && dbConnection != null)
			{
				foreach (UserDefinedField udField in entity.UserDefinedList)
				{
					udField.DbEntityId = entity.DatabaseID;
					NativeEntityInterface.AddUserDefinedField(dbConnection, udField);
				}
			}

			if (entity.CatalogParameters != null && dbConnection != null)
			{
				foreach (CatalogParameter param in entity.CatalogParameters)
				{
					param.DbEntityId = entity.DatabaseID;
					NativeEntityInterface.AddCatalogParameter(dbConnection, param);
				}
			}
            // Parents are stored before their children, in a depth-first pass over the whole clone
            // tree.
            foreach (ITakeoffEntity takeoffEntity in entity.Children)
			{
				StoreTakeoffEntities(takeoffEntity, isRedo);
			}

			//stor assembly components as well
			ITakeoffItem item = entity as ITakeoffItem;
			if (item != null && item.Assembly != null)
			{
				foreach (ITakeoffComponent component in item.Assembly.Components)
				{
					EntityProcessor.FillTakeoffComponentMap(component);
					// On redo the components' database rows were removed by undo, so they are
					// stored again.
					component.StoreInDatabase();
				}
			}
		}

		private void DeleteComponentsFromAssembly(ITakeoffItem item)
		{
			if (item != null && item.Assembly != null)
			{
				foreach (ITakeoffComponent component in item.Assembly.Components)
				{
					EntityProcessor.RemoveComponentFromMap(component.Owner, component);
					component.DeleteFromDatabase();
				}
			}
		}

        private void DoAction(bool isRedo)
        {
            MetricMonitor.Instance.Push(new MonitorItemTimer("DuplicateEntities: "));

            EntityProcessor.FillTakeoffEntityMaps(mNewTakeoffEntity);
            // The clone is placed beside the original under the same parent, and its name is
            // adjusted for that parent before it is added.
            EntityProcessor.ResetNameForChild(mNewTakeoffEntity, mDuplicateTakeOffEntity.Parent);
            EntityProcessor.AddEntity(mDuplicateTakeOffEntity.Parent, mNewTakeoffEntity);
			
			StoreTakeoffEntities(mNewTakeoffEntity, isRedo);
            if (mNewDuplicatingMarkups.Count > 0)
            {
                // isRedo is passed through, so the geometry processor receives whether this is a
                // first duplicate or a redo.
                mTakeoffInstance.TakeoffCore.GeometryProcessor.DuplicateGeometryData(mNewDuplicatingMarkups, isRedo);
            }
			IList<ITakeoffEntity> entities = new List<ITakeoffEntity> { mNewTakeoffEntity };

            ((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("CreateEntity", new CreateEntityEventArgs(entities));

            // The clone's own LastModifiedTime is used here, whereas Undo stamps the parent with
            // the current time.
            UpdateLastModifiedTime(mNewTakeoffEntity, mNewTakeoffEntity.LastModifiedTime.DateTime);
            mTakeoffInstance.TakeoffCore.SelectionSet.Select(mNewTakeoffEntity);
            MetricMonitor.Instance.Pop();
        }

        #endregion // Implementation
    }
	#endregion	// TakeoffEntityDuplicateCommand Class
}
