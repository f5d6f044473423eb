/*
 * Recalculates takeoff values after model, cost, mapping, visibility and workbook events, then
 * raises an "UpdateEntity" notification that lists the entities whose values were refreshed. Most
 * handlers build a WorkbookEngine from the workbook's SheetOnly flag and the active section's
 * Href. They reduce the changed entities to the items that need recomputing (an object's parent
 * item, or the item itself) and pass each one to TakeoffEntityValueUpdater, which adds results to
 * one shared updatedEntities list passed by ref. Broad changes such as visibility, filter,
 * section, unit and scale, assignment and time rate recompute from the root entity and report only
 * the root. Cost edits that change a value are applied as a difference through OverrideCost rather
 * than a full recalculation.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Calculate.Engine;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.Utilities.Common;
using System.Linq;

namespace Autodesk.Takeoff.Core
{
	/// <summary>
	/// CalculationProcessor class manages the calculate operations of entities 
	/// </summary>
	internal class CalculationProcessor
	{
		/// <summary>
		/// Handlers reach the event managers, active project, entity processor and workbook
		/// processor through this instance, and they read them at event time, so each recalculation
		/// uses whatever project and section are active when the event fires.
		/// </summary>
		private ITakeoffInstance mTakeoffInstance;

		/// <summary>
		/// Constructor of CalculationProcessor
		/// </summary>
		public CalculationProcessor(ITakeoffInstance takeoffInstance)
		{
			// The field must be assigned before InitEvent runs, because InitEvent dereferences it
			// to reach the event managers; a null instance makes the constructor throw.
			mTakeoffInstance = takeoffInstance;
			InitEvent();
		}

		/// <summary>
		/// Subscribes all 21 handlers, 20 on TakeoffEventManager and one on DocumentEventManager.
		/// The constructor is its only caller here; calling it a second time would subscribe every
		/// handler again, so each event would be recalculated and notified twice.
		/// </summary>
		private void InitEvent()
		{
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.OnEntityCreated += OnEntityCreated;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.OnEntityDeleted += OnEntityDeleted;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.OnEntityMoved += OnEntityMoved;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.OnCostModify += OnCostModified;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.MappingChanged += OnMappingChanged;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.DataChanged += OnDataChanged;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.OnEntitiesVisibleChanged += OnEntitiesVisibleChanged;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.OnDeleteComponent += OnDeleteComponent;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.OnAddComponent += OnAddComponent;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.OnModifyComponent += OnModifyComponent;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.OnQuantityModify += OnQuantityModify;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.AutoFillFormula += OnAutoFillFormula;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.ResetValue += OnResetValue;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.WorkbookFilterChanged += OnWorkbookFilterChanged;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.TimeChanged += OnTimeModified;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.TimeRateChanged += OnTimeRateModified;
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.OnObjectPropertyModify += OnObjectPropertyModify;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.UnitAndScaleChanged += OnUnitAndScaleChanged;
			// Section activation is raised by the document event manager, not by the takeoff event
			// manager like the other subscriptions.
			mTakeoffInstance.TakeoffCore.DocumentEventManager.SectionActivated += OnSectionActivated;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.EntitiesAssigned += OnEntitiesAssigned;
			mTakeoffInstance.TakeoffCore.TakeoffEventManager.EntitiesUnassigned += OnEntitiesUnassigned;
		}
		
		/// <summary>
		/// Performs a full cost recalculation of the whole entity tree, starting at the root
		/// entity. It is used by the assign and unassign handlers. If TakeoffCalculatorManager
		/// returns no calculator for the root and engine, nothing is recalculated and no error is
		/// raised.
		/// </summary>
		private void ReCalculateAll()
		{
			// The SheetOnly flag and the active section's Href are the two inputs that every
			// WorkbookEngine in this class is built from; only OnWorkbookFilterChanged takes
			// SheetOnly from elsewhere.
			bool sheetOnly = mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly;
			string link = mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href;
			Engine engine = new WorkbookEngine(sheetOnly, link);
			ITakeoffEntityProcessor entityProcessor = mTakeoffInstance.ActiveProject.EntityProcessor;
			// The calculator is chosen for the root entity and engine pair, and CalculateTotalCost
			// then walks from that root.
			var calculator = Autodesk.Takeoff.Calculate.TakeoffCalculatorManager.GetTakeoffCalculator(entityProcessor.RootEntity, engine);
            if (calculator != null)
                calculator.CalculateTotalCost(entityProcessor.RootEntity);
		}

		/// <summary>
		/// New objects are not recalculated directly: their parent item is recalculated, and each
		/// parent is collected only once. Non-object entities go through
		/// UpdateEntityValueForAddEntity. For example, three new objects under item A plus a new
		/// item B give addedItems [A] and addedEntities [B]. A is recalculated once with
		/// UpdateEntityValue, and B is handled with the add-specific updater.
		/// </summary>
		private void OnEntityCreated(object sender, CreateEntityEventArgs e)
		{
			if (e.NewTakeoffEntities == null || e.NewTakeoffEntities.Count == 0)
				return;

			// This is the only handler that checks the whole chain from instance to activated
			// section. If any link is missing, it returns before building the engine and sends no
			// notification.
			if (mTakeoffInstance == null || mTakeoffInstance.TakeoffForm == null ||
				mTakeoffInstance.TakeoffForm.WorkbookProcessor == null || mTakeoffInstance.ActiveProject == null ||
				mTakeoffInstance.ActiveProject.DocumentManager == null ||
				mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection == null)
				return;		//parameter is invalid
			Engine engine = new WorkbookEngine(mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly,
											   mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href);
			IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
			FastList<ITakeoffItem> addedItems = new FastList<ITakeoffItem>();
			FastList<ITakeoffEntity> addedEntities = new FastList<ITakeoffEntity>();

			foreach (ITakeoffEntity entity in e.NewTakeoffEntities)
			{
				// An object whose parent is not an ITakeoffItem is ignored. It lands in neither
				// list, because the else branch is reached only by non-objects.
				var takeoffObject = entity as ITakeoffObject;
				if (takeoffObject != null)
				{
					var takeoffItem = takeoffObject.Parent as ITakeoffItem;
					if (takeoffItem != null && !addedItems.Contains(takeoffItem))
						addedItems.Add(takeoffItem);
				}
				else if (!addedEntities.Contains(entity))
				{
					addedEntities.Add(entity);
				}
			}
			// Parent items are processed before the newly added non-object entities. Both loops
			// fill the same updatedEntities list, so the notification carries both kinds of
			// results.
			foreach (ITakeoffEntity ite in addedItems)
			{
				TakeoffEntityValueUpdater.UpdateEntityValue(ite, ref updatedEntities, mTakeoffInstance.ActiveProject.EntityProcessor, engine);
			}
			foreach (ITakeoffEntity te in addedEntities)
			{
				TakeoffEntityValueUpdater.UpdateEntityValueForAddEntity(te, ref updatedEntities, mTakeoffInstance.ActiveProject.EntityProcessor, engine);
			}
			((IEventNotifier) mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
													   new UpdateEntityEventArgs(updatedEntities));
		}

		/// <summary>
		/// Deleted objects cause their surviving parent item to be recalculated, while other
		/// deleted entities are handed to UpdateEntityValueForRemoveEntity right away, inside the
		/// first loop. itemSet is a dictionary used as a set, with key and value the same item, so
		/// each parent is recalculated once.
		/// </summary>
		private void OnEntityDeleted(object sender, DeleteTakeoffEntityEventArgs e)
		{
			if (e.DeletedEntities == null || e.DeletedEntities.Count == 0)
				return;		//parameter is invalid
			Engine engine = new WorkbookEngine(mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly,
											   mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href);
			// Keys and values are the same item, so only the keys are used later.
			IDictionary<ITakeoffEntity, ITakeoffEntity> itemSet = new Dictionary<ITakeoffEntity, ITakeoffEntity>();
			IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
			foreach (ITakeoffEntity entity in e.DeletedEntities)
			{
				var takeoffObject = entity as ITakeoffObject;
				if (takeoffObject != null)
				{
					// The parent is skipped when it is itself in DeletedEntities. Deleting an item
					// together with its objects therefore does not recalculate the item that is
					// being removed.
					var takeoffItem = takeoffObject.Parent as ITakeoffItem;
					//unlink case should ignore
					if (takeoffItem != null
						&& !itemSet.ContainsKey(takeoffItem) && !e.DeletedEntities.Contains(takeoffItem))
						itemSet.Add(takeoffItem, takeoffItem);
				}
				else
				{
                    // Non-object entities are processed during the scan, so their updates enter
                    // updatedEntities before any parent-item recalculation from the second loop.
                    TakeoffEntityValueUpdater.UpdateEntityValueForRemoveEntity(entity, ref updatedEntities,
                                                                    mTakeoffInstance.ActiveProject.EntityProcessor,
                                                                    engine);
				}
			}
			// Each distinct surviving parent item of a deleted object is recalculated once here.
			foreach (KeyValuePair<ITakeoffEntity, ITakeoffEntity> kvp in itemSet)
			{
				TakeoffEntityValueUpdater.UpdateEntityValue(kvp.Key, ref updatedEntities,
															mTakeoffInstance.ActiveProject.EntityProcessor, engine);
			}
			// Any deleted entity that the updaters put into updatedEntities is removed, so the
			// notification lists only entities outside this deletion set. Remove drops one
			// occurrence per deleted entity.
			foreach (ITakeoffEntity te in e.DeletedEntities)
			{
				if (updatedEntities.Contains(te))
					updatedEntities.Remove(te);
			}
			((IEventNotifier) mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
													   new UpdateEntityEventArgs(updatedEntities));
		}

		/// <summary>
		/// Every old parent recorded in e.OldParent is recalculated, and then the single new parent
		/// is recalculated. The dictionary values are not deduplicated, so a parent that lost
		/// several moved entities gets one UpdateEntityValue call per entry.
		/// </summary>
		private void OnEntityMoved(object sender, MoveEntityEventArgs e)
		{
			if (e.MovedEntities == null || e.MovedEntities.Count == 0)
				return;
			Engine engine = new WorkbookEngine(mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly,
			                                   mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href);
			IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
			foreach (KeyValuePair<ITakeoffEntity, ITakeoffEntity> oldParent in e.OldParent)
			{
				TakeoffEntityValueUpdater.UpdateEntityValue(oldParent.Value, ref updatedEntities,
				                                  mTakeoffInstance.ActiveProject.EntityProcessor,
				                                  engine);
			}
			TakeoffEntityValueUpdater.UpdateEntityValue(e.NewParent, ref updatedEntities,
			                                  mTakeoffInstance.ActiveProject.EntityProcessor,
			                                  engine);
			((IEventNotifier) mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
													   new UpdateEntityEventArgs(updatedEntities));
		}

		/// <summary>
		/// Each key pairs an item with a cost type, and the value is the cost before the edit. The
		/// current cost is read back through QuantityModifyHelper.GetCost. If the two agree at the
		/// cost's precision, the item is queued for a full recalculation in DataModified. Otherwise
		/// the difference is added through OverrideCost. Pairs where either cost is null are
		/// skipped entirely.
		/// </summary>
		private void OnCostModified(object sender, CostModifyEventArgs e)
		{
			if (e.TakeoffEntities == null)
				return;
			IList<ITakeoffEntity> modifiedEntities = new List<ITakeoffEntity>();
			IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
			foreach (KeyValuePair<KeyValuePair<ITakeoffItem, CostType>, ICost> kvp in e.TakeoffEntities)
			{
				// pair.Key and kvp.Key.Value read the same key pair; the item and the cost type
				// come from it.
				KeyValuePair<ITakeoffItem, CostType> pair = kvp.Key;
				ITakeoffItem entity = pair.Key;
				CostType costType = kvp.Key.Value;
				ICost cost = QuantityModifyHelper.GetCost(entity, costType);
				ICost oldCost = kvp.Value;
				if (cost != null && oldCost != null)
				{
					// Example: an old value of 100 and a new value of 120 give diffVal 20. That
					// amount is added to the item's total and to its parent's totals, instead of
					// recalculating the item.
					double diffVal = cost.Value - oldCost.Value;
					// A comparison result of 0 is taken as "no change at cost.Precision". In that
					// case the item is collected once for DataModified, and diffVal is not used.
					if (MathUtilities.CompareDoubleWithPrecision(cost.Value, oldCost.Value, cost.Precision) == 0)
					{
						if (!modifiedEntities.Contains(entity))
							modifiedEntities.Add(entity);
						continue;
					}
                    OverrideCost(entity, costType, diffVal, ref updatedEntities);
				}
			}
			// One cost event can produce two notifications: first for the entities changed by
			// OverrideCost, then one raised by DataModified for the items that need a full
			// recalculation.
			if (updatedEntities.Count > 0)
				((IEventNotifier) mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
														   new UpdateEntityEventArgs(updatedEntities));
			if (modifiedEntities.Count > 0)
				DataModified(modifiedEntities);
		}

		/// <summary>
		/// Time changes go straight to DataModified, which returns on a null list.
		/// </summary>
		private void OnTimeModified(object sender, TimeModifyEventArgs e)
		{
			DataModified(e.TakeoffItems);
		}

		/// <summary>
		/// Recalculates values for a mixed list of entities. For an object it recalculates the
		/// parent. For an item it recalculates the item itself. For a component with a Reference it
		/// also recalculates that Reference, so an entity that is both an item and such a component
		/// causes two recalculations. The notification is sent even when nothing was updated.
		/// </summary>
		private void DataModified(IList<ITakeoffEntity> entities)
		{
			if (entities == null)
				return;
			// Only the project is checked here; the workbook processor, document manager and
			// activated section are dereferenced without checks when the engine is built.
			ITakeoffProject project = mTakeoffInstance.ActiveProject;
			if (project == null)
				return;
			Engine engine = new WorkbookEngine(
				mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly,
				project.DocumentManager.ActivatedSection.Href);
			IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
			foreach (ITakeoffEntity entity in entities)
			{
				// The object's Parent is passed as is, without checking that it is an item, unlike
				// OnEntityCreated and OnDataChanged.
				var obj = entity as ITakeoffObject;
				if (obj != null)
					TakeoffEntityValueUpdater.UpdateEntityValue(entity.Parent, ref updatedEntities,
					                                  project.EntityProcessor, engine);
				else
				{
					var item = entity as ITakeoffItem;
					if (item != null)
						TakeoffEntityValueUpdater.UpdateEntityValue(entity, ref updatedEntities,
						                                  project.EntityProcessor, engine);
                    // This check is independent of the item check above, so both can apply to the
                    // same entity.
                    var component = entity as ITakeoffComponent;
                    if (component != null && component.Reference != null)
                    {
                        TakeoffEntityValueUpdater.UpdateEntityValue(component.Reference, ref updatedEntities,
                                                          project.EntityProcessor, engine);
                    }
				}
			}
			((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
													   new UpdateEntityEventArgs(updatedEntities));
		}
		/// <summary>
		/// Applies a cost difference to one item and rolls it into the parent. diffVal goes into
		/// exactly one of four slots: Subcontractor to sc, Material to me, Labor to lc, Equipment
		/// to oc. Any other cost type returns with nothing changed. Because only one slot is
		/// non-zero, totalCost equals diffVal. Example: Labor with diffVal -15 gives lc -15 and
		/// totalCost -15. The item's TotalCost goes from 200 to 185, and the parent is updated with
		/// (me 0, lc -15, oc 0, sc 0, total -15).
		/// </summary>
		private void OverrideCost(ITakeoffItem item, CostType costType, double diffVal, ref IList<ITakeoffEntity> updatedEntities)
		{
			if (item == null)
				return;
			double lc = 0, me = 0, sc = 0, oc = 0;
			if (costType == CostType.Subcontractor)
				sc = diffVal;
			else if (costType == CostType.Material)
				me = diffVal;
			else if (costType == CostType.Labor)
				lc = diffVal;
			else if (costType == CostType.Equipment)
				oc = diffVal;
			else
				return;
			double totalCost = lc + me + sc + oc;
            
			// The item's own total is adjusted before its parent, using the same difference.
			item.TotalCost = item.TotalCost + totalCost;

			// A component rolls its change into its parent item. Any other item rolls it into its
			// parent group. The parent updaters take the arguments in the order me, lc, oc, sc,
			// total, not in the order the slots are declared.
			if (item is ITakeoffComponent)
			{
				var updatedItem = TakeoffEntityValueUpdater.UpdateParentItemValue(item.Parent, me, lc,
				                                                        oc, sc, totalCost);
                // The returned parent is added only once, even when several cost pairs in one
                // event touch the same parent.
                if (!updatedEntities.Contains(updatedItem))
                    updatedEntities.Add(updatedItem);
			}
			else
			{
                var updatedGroup = TakeoffEntityValueUpdater.UpdateParentGroupValue(item.Parent, me,
				                                            lc, oc, sc, totalCost);
                if (!updatedEntities.Contains(updatedGroup))
                    updatedEntities.Add(updatedGroup);
			}
		}

		/// <summary>
		/// Time-rate changes recalculate from the root entity, and the nothing-is-checked chain is
		/// dereferenced directly here.
		/// </summary>
		private void OnTimeRateModified(object sender, TimeRateModifyEventArgs e)
		{
			var processor = mTakeoffInstance.ActiveProject.EntityProcessor;
			Engine engine = new WorkbookEngine(
				mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly,
				mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href);
			IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
			TakeoffEntityValueUpdater.UpdateEntityValue(processor.RootEntity, ref updatedEntities,
			                                  mTakeoffInstance.ActiveProject.EntityProcessor, engine);
			// The entities gathered by the recalculation are discarded, and only the root is
			// reported, so listeners receive a single entry for the whole tree.
			updatedEntities.Clear();
			updatedEntities.Add(processor.RootEntity);
			((IEventNotifier) mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
													   new UpdateEntityEventArgs(updatedEntities));
		}

        /// <summary>
        /// Handles the event of entities object property change(Tag, Memo, etc.)
        /// </summary>
        private void OnObjectPropertyModify(object sender, ObjectPropertyModifyEventArgs e)
        {
            // Each modified entity's parent is recalculated, and entities without a parent are
            // skipped. UpdateEntityValue is called once per entity, even when several entities
            // share one parent.
            if (e.TakeoffEntities == null)
                return;
			Engine engine = new WorkbookEngine(mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly,
											   mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href);
			IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
            foreach (var entity in e.TakeoffEntities)
            {
                if (entity.Parent != null)
                {
                    TakeoffEntityValueUpdater.UpdateEntityValue(entity.Parent, ref updatedEntities, 
                        mTakeoffInstance.ActiveProject.EntityProcessor, engine);
                }
            }
			((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
											   new UpdateEntityEventArgs(updatedEntities));

		}

        /// <summary>
        /// Handles the event of object-Cost-item-mapping change
        /// </summary>
        private void OnMappingChanged(object sender, MappingChangedEventArgs e)
        {
            // The keys are objects whose mapping changed; the TeltaTro lists themselves are not
            // read. Each object's parent is recalculated into its own changedEntities list, which
            // is then merged into updatedEntities, skipping nulls and entries that are already
            // present, so a parent shared by several objects is reported once.
            if (e.TeltaTroDictionary == null || e.TeltaTroDictionary.Count == 0)
                return;
            IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
            Engine engine = new WorkbookEngine(mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly,
                                               mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href);

            foreach (KeyValuePair<ITakeoffObject, IList<TeltaTro>> teltaTro in e.TeltaTroDictionary)
            {
                ITakeoffObject takeoffObject = teltaTro.Key;
                if (takeoffObject != null && takeoffObject.Parent != null)
                {
                    IList<ITakeoffEntity> changedEntities = new List<ITakeoffEntity>();
                    TakeoffEntityValueUpdater.UpdateEntityValue(takeoffObject.Parent, ref changedEntities, 
						mTakeoffInstance.ActiveProject.EntityProcessor, engine);
                    // Merging one list per object is what removes duplicates across objects here,
                    // unlike handlers that pass one shared list to every call.
                    if (changedEntities.Count > 0)
                    {
                        foreach (ITakeoffEntity changedEntity in changedEntities)
                        {
                            if (changedEntity != null && !updatedEntities.Contains(changedEntity))
                            {
                                updatedEntities.Add(changedEntity);
                            }
                        }
                    }
                }
            }

			((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
											   new UpdateEntityEventArgs(updatedEntities));
        }

        /// <summary>
        /// Records the changed dimension types of every non-null entity and recalculates each
        /// distinct affected item once. A null Href is allowed and gives an engine with a null
        /// link, while the project and document manager are dereferenced without checks. For
        /// example, objects O1 and O2 under item A plus item B give changedItems {O1, O2, B} and
        /// recalculate A and B once each.
        /// </summary>
        private void OnDataChanged(object sender, DataChangeEventArgs e)
        {
            if (e.ChangedEntities == null || e.ChangedEntities.Count == 0)
                return;
			string link = null;
			if (mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection != null &&
				mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href != null)
			{
				link = mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href;
			}
			Engine engine = new WorkbookEngine(mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly, link);
            IDictionary<ITakeoffEntity, ITakeoffEntity> updateItems = new Dictionary<ITakeoffEntity, ITakeoffEntity>();
            IDictionary<ITakeoffEntity, ICollection<TakeoffValueType>> changedItems =
                new Dictionary<ITakeoffEntity, ICollection<TakeoffValueType>>();
            IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
            foreach (ITakeoffEntity entity in e.ChangedEntities)
            {
                if (entity == null)
                    continue;
                // Types are read for every occurrence, but only the first occurrence of an entity
                // is stored, so a duplicated entity keeps the types from its first appearance.
                ICollection<TakeoffValueType> types = e.GetDimensionTypes(entity);
                if (!changedItems.ContainsKey(entity))
                    changedItems.Add(entity, types);
                // An object contributes its parent only if that parent is an ITakeoffItem. An
                // entity that is neither an object nor an item appears only in changedItems.
                var obj = entity as ITakeoffObject;
                if (obj != null)
                {
                    var item = obj.Parent as ITakeoffItem;
                    if (item != null && !updateItems.ContainsKey(obj.Parent))
                        updateItems.Add(obj.Parent, obj.Parent);
                }
                else
                {
                    var item = entity as ITakeoffItem;
                    if (item != null && !updateItems.ContainsKey(item))
                        updateItems.Add(item, item);
                }
            }
            // Each key is a distinct item, so no item is recalculated twice within one data-change
            // event.
            foreach (KeyValuePair<ITakeoffEntity, ITakeoffEntity> kvp in updateItems)
            {
				TakeoffEntityValueUpdater.UpdateEntityValue(kvp.Key, ref updatedEntities,
				                                  mTakeoffInstance.ActiveProject.EntityProcessor, engine);
            }

			UpdateEntityEventArgs args = new UpdateEntityEventArgs(updatedEntities);
			// ChangedItems is attached only when at least one non-null entity was seen; otherwise
			// the args keep their default value.
			if (changedItems != null && changedItems.Count > 0)
				args.ChangedItems = changedItems;
			((IEventNotifier) mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity", args);
        }

        /// <summary>
        /// Which entities changed visibility is not used beyond the null check; the whole tree is
        /// recalculated from the root entity, and only the root is reported.
        /// </summary>
        private void OnEntitiesVisibleChanged(object sender, StatesChangedEntitiesArgs e)
        {
            if (e.Entities == null)
                return;
            IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();

			bool sheetOnly = mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly;
			string link = mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href;
			Engine engine = new WorkbookEngine(sheetOnly, link);
			ITakeoffEntityProcessor entityProcessor = mTakeoffInstance.ActiveProject.EntityProcessor;
			// CalculateTotalCost is called directly on the returned calculator, unlike
			// ReCalculateAll, which skips a null calculator.
			var calculator = Autodesk.Takeoff.Calculate.TakeoffCalculatorManager.GetTakeoffCalculator(entityProcessor.RootEntity, engine);
			calculator.CalculateTotalCost(entityProcessor.RootEntity);
			updatedEntities.Add(entityProcessor.RootEntity);

			((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
			                                       new UpdateEntityEventArgs(updatedEntities));
        }

		/// <summary>
		/// Only the owning entity is recalculated; DeletedComponents is checked for null but not
		/// read otherwise.
		/// </summary>
		private void OnDeleteComponent(object sender, DeleteComponentEventArgs e)
		{
            if (e.TakeoffEntity == null || e.DeletedComponents == null)
				return;		//parameter is invalid
			Engine engine = new WorkbookEngine(mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly,
											   mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href);
			IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
            TakeoffEntityValueUpdater.UpdateEntityValue(e.TakeoffEntity, ref updatedEntities, mTakeoffInstance.ActiveProject.EntityProcessor, engine);
			((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
			                                                                          new UpdateEntityEventArgs(updatedEntities));
		}

		/// <summary>
		/// The owner of the added components is recalculated; the Components list is only checked
		/// for null.
		/// </summary>
		private void OnAddComponent(object sender, AddComponentEventArgs e)
		{
            if (e.Owner == null || e.Components == null)
				return;		//parameter is invalid
			Engine engine = new WorkbookEngine(mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly,
											   mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href);
			IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
            TakeoffEntityValueUpdater.UpdateEntityValue(e.Owner, ref updatedEntities, mTakeoffInstance.ActiveProject.EntityProcessor, engine);
			((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
			                                                                          new UpdateEntityEventArgs(updatedEntities));
		}

		/// <summary>
		/// Recalculates the entity whose component was modified, and reports whatever the updater
		/// collected.
		/// </summary>
		private void OnModifyComponent(object sender, ModifyComponentEventArgs e)
		{
			if (e.TakeoffEntity == null)
				return;
			Engine engine = new WorkbookEngine(mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly,
											   mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href);
			IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
            TakeoffEntityValueUpdater.UpdateEntityValue(e.TakeoffEntity, ref updatedEntities, mTakeoffInstance.ActiveProject.EntityProcessor, engine);
			((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
			                                                                          new UpdateEntityEventArgs(updatedEntities));
		}

        /// <summary>
        /// Each key is mapped to an item: the key itself if it is an item, or an object's parent if
        /// that parent is an item. Keys that map to no item are skipped. The TakeoffQuantityType
        /// values are not read, and an item reached through several keys is recalculated once per
        /// key.
        /// </summary>
        private void OnQuantityModify(object sender, QuantityModifyEventArgs e)
        {
            if (e.TakeoffEntities == null)
                return;
            Engine engine = new WorkbookEngine(mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly,
                                               mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href);
            IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
            foreach (KeyValuePair<ITakeoffEntity, TakeoffQuantityType> kvp in e.TakeoffEntities)
            {
                ITakeoffEntity tEntity = kvp.Key;
                ITakeoffItem tItem = tEntity as ITakeoffItem;
				if (tItem == null && tEntity is ITakeoffObject)
				{
					tItem = tEntity.Parent as ITakeoffItem;
				}
				if (tItem != null)
				{
					TakeoffEntityValueUpdater.UpdateEntityValue(tItem, ref updatedEntities, mTakeoffInstance.ActiveProject.EntityProcessor, engine);
				}	 
            }
			((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
			                                                                          new UpdateEntityEventArgs(updatedEntities));
		}

        /// <summary>
        /// Handles the AutoFillFormula event.
        /// </summary>
        private void OnAutoFillFormula(object sender, AutoFillFormulaEventArgs e)
        {
            // Uses the same mapping as DataModified without the component Reference step. An
            // object's Parent is passed without checking that it is an item, and entities that are
            // neither objects nor items are ignored.
            if (e.Entities == null || e.Entities.Count == 0)
                return;
            IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
            Engine engine = new WorkbookEngine(mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly,
                                               mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href);
			foreach (ITakeoffEntity ite in e.Entities)
			{
				ITakeoffObject takeoffObject = ite as ITakeoffObject;
				if (takeoffObject != null)
				{
					TakeoffEntityValueUpdater.UpdateEntityValue(ite.Parent, ref updatedEntities,
					                                  mTakeoffInstance.ActiveProject.EntityProcessor, engine);
				}
				else
				{
					ITakeoffItem takeoffItem = ite as ITakeoffItem;
					if (takeoffItem != null)
					{
						TakeoffEntityValueUpdater.UpdateEntityValue(ite, ref updatedEntities,
						                                  mTakeoffInstance.ActiveProject.EntityProcessor, engine);
					}
				}
			}
			((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
											   new UpdateEntityEventArgs(updatedEntities));
        }

        /// <summary>
        /// Handles the ResetValue event.
        /// </summary>
        private void OnResetValue(object sender, ResetValueEventArgs e)
        {
            // Follows the same object-to-parent and item-to-itself mapping as OnAutoFillFormula,
            // over every entity the reset touched.
            if (e.AllChangedEntities == null || e.AllChangedEntities.Count == 0)
                return;
            IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
            Engine engine = new WorkbookEngine(mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly,
                                               mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href);
            foreach (ITakeoffEntity ite in e.AllChangedEntities)
			{
				ITakeoffObject takeoffObject = ite as ITakeoffObject;
				if (takeoffObject != null)
				{
					TakeoffEntityValueUpdater.UpdateEntityValue(ite.Parent, ref updatedEntities,
					                                  mTakeoffInstance.ActiveProject.EntityProcessor, engine);
				}
				else
				{
					ITakeoffItem takeoffItem = ite as ITakeoffItem;
					if (takeoffItem != null)
					{
						TakeoffEntityValueUpdater.UpdateEntityValue(ite, ref updatedEntities,
						                                  mTakeoffInstance.ActiveProject.EntityProcessor, engine);
					}
				}
			}
			((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
											   new UpdateEntityEventArgs(updatedEntities));
        }

		/// <summary>
		/// Handles the WorkbookFilterChanged event.
		/// </summary>
		private void OnWorkbookFilterChanged(object sender, WorkbookFilterChangedEventArgs e)
		{
			// SheetOnly comes from the event args instead of WorkbookProcessor, so the
			// recalculation uses the filter value carried by this event; the whole tree is then
			// recalculated from the root.
			if (mTakeoffInstance.ActiveProject == null)
				return;
			IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
			Engine engine = new WorkbookEngine(e.SheetOnly, mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href);
			var entityProcessor = mTakeoffInstance.ActiveProject.EntityProcessor;
			var calculator = Autodesk.Takeoff.Calculate.TakeoffCalculatorManager.GetTakeoffCalculator(entityProcessor.RootEntity, engine);
			calculator.CalculateTotalCost(entityProcessor.RootEntity);
			updatedEntities.Add(entityProcessor.RootEntity);

			((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
			                                       new UpdateEntityEventArgs(updatedEntities));
		}

		/// <summary>
		/// Handles the SectionActivated event.
		/// </summary>
		private void OnSectionActivated(object sender, SectionEventArgs e)
		{
			// The event args are not read; the engine is bound to whatever section DocumentManager
			// reports as activated when the handler runs, and the whole tree is recalculated from
			// the root.
			if (mTakeoffInstance.ActiveProject == null)
				return;
			IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
			bool sheetOnly = mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly;
            string link = mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href;
			Engine engine = new WorkbookEngine(sheetOnly, link);
			ITakeoffEntityProcessor entityProcessor = mTakeoffInstance.ActiveProject.EntityProcessor;
			var calculator = Autodesk.Takeoff.Calculate.TakeoffCalculatorManager.GetTakeoffCalculator(entityProcessor.RootEntity, engine);
			calculator.CalculateTotalCost(entityProcessor.RootEntity);
			updatedEntities.Add(entityProcessor.RootEntity);

			((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
											   new UpdateEntityEventArgs(updatedEntities));
		}

		/// <summary>
		/// Handles the unit and scale changed event.
		/// </summary>
		private void OnUnitAndScaleChanged(object sender, EventArgs e)
		{
			// Checks the project and the entity processor before a full recalculation from the
			// root, because a unit or scale change can affect every measured value.
			if(mTakeoffInstance.ActiveProject == null)
				return;
			var entityProcessor = mTakeoffInstance.ActiveProject.EntityProcessor;
			if(entityProcessor == null)
				return;
			IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
			bool sheetOnly = mTakeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly;
			string link = mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection.Href;
			Engine engine = new WorkbookEngine(sheetOnly, link);
			var calculator = Autodesk.Takeoff.Calculate.TakeoffCalculatorManager.GetTakeoffCalculator(entityProcessor.RootEntity, engine);
			calculator.CalculateTotalCost(entityProcessor.RootEntity);
			updatedEntities.Add(entityProcessor.RootEntity);

			((IEventNotifier) mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
			                                                                          new UpdateEntityEventArgs(
			                                                                          	updatedEntities));
		}

		/// <summary>
		/// Listener for the EntitiesAssigned event
		/// </summary>
		private void OnEntitiesAssigned(object sender, EntityAssignedEventArgs e)
		{
			// Any non-null assignment list triggers a full recalculation through ReCalculateAll,
			// which builds its own engine. Only the root is reported afterwards, so no per-entity
			// list is collected.
			if (e.AssignedEntities == null)
				return;
			//Update takeoff entities' cost, and update view
			ReCalculateAll();
			// ActiveProject is read without a null check both here and inside ReCalculateAll.
			var entityProcessor = mTakeoffInstance.ActiveProject.EntityProcessor;
			IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
			updatedEntities.Add(entityProcessor.RootEntity);
			((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
													   new UpdateEntityEventArgs(updatedEntities));
		}

		/// <summary>
		/// Listener for the EntitiesUnassigned event
		/// </summary>
		private void OnEntitiesUnassigned(object sender, EntityUnassignedEventArgs e)
		{
			// This mirrors OnEntitiesAssigned: any non-null list triggers ReCalculateAll, and only
			// the root entity is reported.
			if (e.UnassignedEntities == null)
				return;
			//Update takeoff entities' cost, and update view
			ReCalculateAll();
			var entityProcessor = mTakeoffInstance.ActiveProject.EntityProcessor;
			IList<ITakeoffEntity> updatedEntities = new List<ITakeoffEntity>();
			updatedEntities.Add(entityProcessor.RootEntity);
			((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("UpdateEntity",
													   new UpdateEntityEventArgs(updatedEntities));
		}
	}
}
