/*
 * Acts as a central registry of change notifications for takeoff data. Every public event keeps
 * its subscribers in one string-keyed dictionary instead of a field of its own, and publishers
 * raise an event by calling Notify with the same string key and an argument object. The
 * constructor must seed every key before anyone subscribes, because the add and remove helpers
 * ignore keys that are not already present. Subscriptions are merged into multicast delegates
 * under a lock, while Notify looks up the key and invokes the delegate synchronously on the
 * caller's thread. A single Suspended flag silences all notifications at once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Events;


namespace Autodesk.Takeoff.Core.Events
{
    /// <summary>
    /// Each event here is backed by a key string rather than its own delegate field, so three
    /// places must agree on a key: the event's accessors, IntialEvents, and whoever calls Notify. A
    /// key that appears in the accessors but not in IntialEvents makes subscriptions vanish
    /// silently. A key passed to Notify that was never seeded makes Notify throw.
    /// </summary>
    public class TakeoffEventManager : ITakeoffEventManager, IEventNotifier
    {
        ITakeoffInstance mApplicationInstance;

        
        #region Public events

        /// <summary>
        /// Notify must receive the key string passed to the accessors. That key need not match the
        /// event's member name, as with EntitiesAssimilated below, which is stored under
        /// "Assimilated".
        /// </summary>
        public event EventHandler<EntityExpandedEventArgs> EntityExpanded
        {
            add { AddEventHandler("EntityExpanded", value); }
            remove { RemoveEventHandler("EntityExpanded", value); }
        }
        public event EventHandler<EntityEditingEventArgs> EntityEditing
        {
            add { AddEventHandler("EntityEditing", value); }
            remove { RemoveEventHandler("EntityEditing", value); }
        }
        public event EventHandler<EntityAssimilatedEventArgs> EntitiesAssimilated
        {
            // Publishers raise this event with Notify("Assimilated", args), not with the member
            // name; passing "EntitiesAssimilated" would throw because that key is never seeded.
            add { AddEventHandler("Assimilated", value); }
            remove { RemoveEventHandler("Assimilated", value); }
        }

        public event EventHandler<EntityAssignedEventArgs> EntitiesAssigned
        {
            add { AddEventHandler("EntitiesAssigned", value); }   
            remove { RemoveEventHandler("EntitiesAssigned", value); }
        }
        public event EventHandler<EntityUnassignedEventArgs> EntitiesUnassigned
        {
            add { AddEventHandler("EntitiesUnassigned", value); }
            remove { RemoveEventHandler("EntitiesUnassigned", value); }
        }
        public event EventHandler<SetLastModifiedTimeEventArgs> LastModifiedTimeChanged
        {
            add { AddEventHandler("SetLastModifiedTime", value); }
            remove { RemoveEventHandler("SetLastModifiedTime", value); }
        }
        public event EventHandler<MoveEntityEventArgs> OnEntityMoved
        {
            add { AddEventHandler("MoveEntity", value); }
            remove { RemoveEventHandler("MoveEntity", value); }
        }
        public event EventHandler<CreateEntityEventArgs> OnEntityCreated
        {
            add { AddEventHandler("CreateEntity", value); }
            remove { RemoveEventHandler("CreateEntity", value); }
        }
        public event EventHandler<DataReplaceEventArgs> OnDataReplace
        {
            add { AddEventHandler("DataReplace", value); }
            remove { RemoveEventHandler("DataReplace", value); }
        }
        public event EventHandler<DeleteTakeoffEntityEventArgs> OnEntityDeleted
        {
            add { AddEventHandler("DeleteEntity", value); }
            remove { RemoveEventHandler("DeleteEntity", value); }
        }
        public event EventHandler<WBSModifyEventArgs> OnWBSModify
        {
            add { AddEventHandler("WBSModify", value); }
            remove { RemoveEventHandler("WBSModify", value); }
        }
        public event EventHandler<NameModifyEventArgs> OnNameModify
        {
            add { AddEventHandler("NameModify", value); }
            remove { RemoveEventHandler("NameModify", value); }
        }
        public event EventHandler<ComplexityModifyEventArgs> OnComplexityModify
        {
            add { AddEventHandler("ComplexityModify", value); }
            remove { RemoveEventHandler("ComplexityModify", value); }
        }
        public event EventHandler<AutoFillFormulaEventArgs> AutoFillFormula
        {
            add { AddEventHandler("AutoFillFormula", value); }
            remove { RemoveEventHandler("AutoFillFormula", value); }
        }
        public event EventHandler<ResetValueEventArgs> ResetValue
        {
            add { AddEventHandler("ResetValue", value); }
            remove { RemoveEventHandler("ResetValue", value); }
        }
        public event EventHandler<WorkbookFilterChangedEventArgs> WorkbookFilterChanged
        {
            add { AddEventHandler("WorkbookFilterChanged", value); }
            remove { RemoveEventHandler("WorkbookFilterChanged", value); }
        }
        public event EventHandler<CostModifyEventArgs> OnCostModify
        {
            add { AddEventHandler("CostModify", value); }
            remove { RemoveEventHandler("CostModify", value); }
        }
        public event EventHandler<QuantityModifyEventArgs> OnQuantityModify
        {
            add { AddEventHandler("QuantityModify", value); }
            remove { RemoveEventHandler("QuantityModify", value); }
        }
        public event EventHandler<TakeoffValueModifyEventArgs> OnTakeoffValueModify
        {
            add { AddEventHandler("TakeoffValueModify", value); }
            remove { RemoveEventHandler("TakeoffValueModify", value); }
        }
        public event EventHandler<ObjectPropertyModifyEventArgs> OnObjectPropertyModify
        {
            add { AddEventHandler("ObjectPropertyModify", value); }
            remove { RemoveEventHandler("ObjectPropertyModify", value); }
        }
        public event EventHandler<RemarksModifyEventArgs> OnRemarksModify
        {
            add { AddEventHandler("RemarksModify", value); }
            remove { RemoveEventHandler("RemarksModify", value); }
        }
		public event EventHandler<AddComponentEventArgs> OnAddComponent
        {
            add { AddEventHandler("AddComponent", value); }
            remove { RemoveEventHandler("AddComponent", value); }
        }
        public event EventHandler<DeleteComponentEventArgs> OnDeleteComponent
        {
            add { AddEventHandler("DeleteComponent", value); }
            remove { RemoveEventHandler("DeleteComponent", value); }
        }
        public event EventHandler<ModifyComponentEventArgs> OnModifyComponent
        {
            add { AddEventHandler("ModifyComponent", value); }
            remove { RemoveEventHandler("ModifyComponent", value); }
        }
        public event EventHandler<UpdateComponentEventArgs> OnUpdateComponent
        {
            add { AddEventHandler("UpdateComponent", value); }
            remove { RemoveEventHandler("UpdateComponent", value); }
        }
        
        public event EventHandler<UpdateEntityEventArgs> OnEntityUpdated
        {
            add { AddEventHandler("UpdateEntity", value); }
            remove { RemoveEventHandler("UpdateEntity", value); }
        }
        public event EventHandler<StatesChangedEntitiesArgs> OnEntitiesVisibleChanged
        {
            add { AddEventHandler("EntitiesVisibilityChanged", value); }
            remove { RemoveEventHandler("EntitiesVisibilityChanged", value); }
        }
        public event EventHandler<StatesChangedEntitiesArgs> OnEntitiesLockedChanged
        {
            add { AddEventHandler("EntitiesLockedChanged", value); }
            remove { RemoveEventHandler("EntitiesLockedChanged", value); }
        }
        public event EventHandler<LocateObjectEventArgs> OnLocateObject
        {
            add { AddEventHandler("LocateObject", value); }
            remove { RemoveEventHandler("LocateObject", value); }
        }
        public event EventHandler<MappingChangedEventArgs> MappingChanged
        {
            add { AddEventHandler("MappingChanged", value); }
            remove { RemoveEventHandler("MappingChanged", value); }
        }
        public event EventHandler<ColorModifiedEventArgs> ColorChanged
        {
            add { AddEventHandler("ColorChanged", value); }
            remove { RemoveEventHandler("ColorChanged", value); }
        }
        public event EventHandler<LineWidthModifiedEventArgs> LineWidthChanged
        {
            add { AddEventHandler("LineWidthChanged", value); }
            remove { RemoveEventHandler("LineWidthChanged", value); }
        }

        public event EventHandler<DefaultLineWeightChangedEventArgs> DefaultLineWidthChanged
        {
            add { AddEventHandler("DefaultLineWidthChanged", value); }
            remove { RemoveEventHandler("DefaultLineWidthChanged", value); }
        }

        public event EventHandler<SymbolModifiedEventArgs> SymbolChanged
        {
            add { AddEventHandler("SymbolChanged", value); }
            remove { RemoveEventHandler("SymbolChanged", value); }
        }
        public event EventHandler<SymbolSizeModifiedEventArgs> SymbolSizeChanged
        {
            // Dictionary lookups use the default ordinal, case-sensitive string comparison, so
            // this key only matches Notify calls that pass it in exactly this uppercase spelling;
            // "SymbolSizeChanged" would not find it.
            add { AddEventHandler("SYMBOLSIZECHANGED", value); }
            remove { RemoveEventHandler("SYMBOLSIZECHANGED", value); }
        }
        public event EventHandler<DataChangeEventArgs> DataChanged
        {
            // The key is matched literally as written here, in IntialEvents and by publishers, so
            // changing its spelling in only one of those places breaks the link between
            // subscribers and notifications.
            add { AddEventHandler("DataChangeed", value); }
            remove { RemoveEventHandler("DataChangeed", value); }
        }
        public event EventHandler<LegendVisibilityChangedEventArgs> LegendVisibilityChanged
        {
            add { AddEventHandler("LegendVisibilityChanged", value); }
            remove { RemoveEventHandler("LegendVisibilityChanged", value); }
        }
        public event EventHandler<TimeModifyEventArgs> TimeChanged
        {
            add { AddEventHandler("TimeModify", value); }
            remove { RemoveEventHandler("TimeModify", value); }
        }
        public event EventHandler<TimeRateModifyEventArgs> TimeRateChanged
        {
            add { AddEventHandler("TimeRateModifyEvent", value); }
            remove { RemoveEventHandler("TimeRateModifyEvent", value); }
        }
        public event EventHandler<EntitiesCopiedEventArgs> EntitiesCopied
        {
            add { AddEventHandler("EntitiesCopied", value); }
            remove { RemoveEventHandler("EntitiesCopied", value); }
        }
        public event EventHandler<EntitiesChangedEventArgs> EntitiesChanged
        {
            add { AddEventHandler("EntityChanged", value); }
            remove { RemoveEventHandler("EntityChanged", value); }
        }
        public event EventHandler<EntityEventArgs> HatchPatternChanged
        {
            add { AddEventHandler("HatchPattern", value); }
            remove { RemoveEventHandler("HatchPattern", value); }
        }
        public event EventHandler<MarkupViewsEventArgs> EntitiesViewsAdded
        {
            add { AddEventHandler("EntitiesViewsAdded", value); }
            remove { RemoveEventHandler("EntitiesViewsAdded", value); }
        }
        /// <summary>
        /// Stored under "EntitiesViewsDelete", so publishers must notify with that key rather than
        /// the event name.
        /// </summary>
        public event EventHandler<MarkupViewsEventArgs> EntitiesViewsRemoved
        {
            add { AddEventHandler("EntitiesViewsDelete", value); }
            remove { RemoveEventHandler("EntitiesViewsDelete", value); }
        }
        /// <summary>
        /// Subscribers of this event are EventHandler&lt;EventArgs&gt;, so Notify must be called
        /// with T inferred as EventArgs, for example Notify("UnitAndScaleChanged",
        /// EventArgs.Empty).
        /// </summary>
        public event EventHandler<EventArgs> UnitAndScaleChanged
        {
            add { AddEventHandler("UnitAndScaleChanged", value); }
            remove { RemoveEventHandler("UnitAndScaleChanged", value); }
        }
        public event EventHandler<PasteEntityEventArgs> EntityPasting
        {
            add { AddEventHandler("EntityPasting", value); }
            remove { RemoveEventHandler("EntityPasting", value); }
        }
        public event EventHandler<UpdateSheetLegendEventArgs> UpdateSheetLegend
        {
            add { AddEventHandler("UpdateSheetLegend", value); }
            remove { RemoveEventHandler("UpdateSheetLegend", value); }
        }
        public event EventHandler<PropertyValueChangedEventAgrs> DesignPropertyValueChanged
        {
            add { AddEventHandler("DesignPropertyValueChanged", value); }
            remove { RemoveEventHandler("DesignPropertyValueChanged", value); }
        }
        public event EventHandler<PropertyValueChangedEventAgrs> TakeoffPropertyValueChanged
        {
            add { AddEventHandler("TakeoffPropertyValueChanged", value); }
            remove { RemoveEventHandler("TakeoffPropertyValueChanged", value); }
        }
        public event EventHandler<ZoneEventArgs> ZoneCreated
        {
            add { AddEventHandler("CreateZone", value); }
            remove { RemoveEventHandler("CreateZone", value); }
        }
        public event EventHandler<ZoneEventArgs> ZoneDeleted
        {
            add { AddEventHandler("DeleteZone", value); }
            remove { RemoveEventHandler("DeleteZone", value); }
        }
        public event EventHandler<ZoneEventArgs> ZoneModified
        {
            add { AddEventHandler("ModifyZone", value); }
            remove { RemoveEventHandler("ModifyZone", value); }
        }
        public event EventHandler<EntitiesChangedEventArgs> LabelPropertyChanged
        {
            add { AddEventHandler("LabelPropertyChanged", value); }
            remove { RemoveEventHandler("LabelPropertyChanged", value); }
        }
        #endregion

        /// <summary>
        /// Maps each key to the combined delegate of all its subscribers, or to null when it has
        /// none. Keys are added only by IntialEvents. Subscribing and unsubscribing replace the
        /// value but never add or remove keys, so a key whose last handler is removed stays present
        /// with a null value.
        /// </summary>
        private Dictionary<string, Delegate> mEventHandlers = new Dictionary<string, Delegate>();

        /// <summary>
        /// When true, Notify drops every notification without queuing it, so events raised during
        /// suspension are not replayed when the flag is cleared.
        /// </summary>
        private bool mSuspended = false;
        /// <summary>
        /// Is all events suspended.
        /// </summary>
        public bool Suspended
        {
            get { return mSuspended; }
            set { mSuspended = value; }
        }
        #region Constructor

        public TakeoffEventManager(ITakeoffInstance instance)
        {
            mApplicationInstance = instance;
            // Keys must exist before any subscriber attaches, since AddEventHandler silently
            // ignores unknown keys. Calling this a second time would throw, because Dictionary.Add
            // rejects a key that is already present.
            IntialEvents();
        }

        #endregion
        #region Notification method

        /// <summary>
        /// Notifies user controls for an event.
        /// </summary>
        /// <typeparam name="T">argument type</typeparam>
        /// <param name="eventType">event type</param>
        /// <param name="e">event argument</param>
        public void Notify<T>(string eventType, T e) where T : EventArgs
        {
            // Suspension is checked before the lookup, so while suspended even an unknown key
            // returns quietly instead of throwing.
            if (!Suspended)
            {
                // The indexer throws KeyNotFoundException for a key never seeded by IntialEvents.
                // The as cast yields null both when there are no subscribers and when the stored
                // delegate is not an EventHandler<T>. For example, Notify("CreateEntity", new
                // EventArgs()) finds an EventHandler<CreateEntityEventArgs> and so calls nobody.
                EventHandler<T> handler = mEventHandlers[eventType] as EventHandler<T>;
                if (handler != null)
                {
                    // Handlers run synchronously in subscription order, with this manager as
                    // sender. If one throws, the exception reaches the caller of Notify and the
                    // handlers after it in the list are not called. Because delegates are
                    // immutable, the local copy keeps the invoked list fixed even if the
                    // dictionary entry is replaced meanwhile.
                    handler(this, e);
                }
            }
        }

        #endregion
        /// <summary>
        /// Seeds every key that the events above use, each with no subscribers. The list must stay
        /// in step with the accessors: each event key needs exactly one entry here, and the order
        /// of entries does not matter. A duplicate key throws ArgumentException from Dictionary.Add
        /// during construction.
        /// </summary>
        protected void IntialEvents()
        {
            mEventHandlers.Add("DataReplace", null);
            mEventHandlers.Add("CreateEntity", null);
            mEventHandlers.Add("DeleteEntity", null);
            mEventHandlers.Add("WBSModify", null);
            mEventHandlers.Add("NameModify", null);
            mEventHandlers.Add("ComplexityModify", null);
            mEventHandlers.Add("CostModify", null);
            mEventHandlers.Add("QuantityModify", null);
            mEventHandlers.Add("TakeoffValueModify", null);
            mEventHandlers.Add("AutoFillFormula", null);
            mEventHandlers.Add("ResetValue", null);
            mEventHandlers.Add("WorkbookFilterChanged", null);
            mEventHandlers.Add("ObjectPropertyModify", null);
            mEventHandlers.Add("RemarksModify", null);  
            mEventHandlers.Add("AddComponent", null);
            mEventHandlers.Add("DeleteComponent", null);
            mEventHandlers.Add("ModifyComponent", null);
            mEventHandlers.Add("UpdateComponent", null);
            mEventHandlers.Add("UpdateEntity", null);
            mEventHandlers.Add("EntitiesVisibilityChanged", null);
            mEventHandlers.Add("EntitiesLockedChanged", null);
            mEventHandlers.Add("MoveEntity", null);
            mEventHandlers.Add("LocateObject", null);
            mEventHandlers.Add("SetLastModifiedTime", null);
            mEventHandlers.Add("MappingChanged", null);
            mEventHandlers.Add("ColorChanged", null);
            mEventHandlers.Add("LineWidthChanged", null);
            mEventHandlers.Add("DefaultLineWidthChanged", null);
            mEventHandlers.Add("SymbolChanged", null);
            mEventHandlers.Add("SYMBOLSIZECHANGED", null);
            mEventHandlers.Add("DataChangeed", null);
            mEventHandlers.Add("LegendVisibilityChanged", null);
            mEventHandlers.Add("EntitiesAssigned", null);
            mEventHandlers.Add("EntitiesUnassigned", null);
            mEventHandlers.Add("TimeModify", null);
            mEventHandlers.Add("Assimilated", null);
            mEventHandlers.Add("TimeRateModifyEvent", null);
            mEventHandlers.Add("EntitiesCopied", null);
            mEventHandlers.Add("HatchPattern", null);
            mEventHandlers.Add("EntitiesViewsAdded", null);
            mEventHandlers.Add("EntitiesViewsDelete", null);
            mEventHandlers.Add("UnitAndScaleChanged", null);
            mEventHandlers.Add("EntityEditing", null);
            mEventHandlers.Add("EntityExpanded", null);    
            mEventHandlers.Add("EntityPasting", null);
            mEventHandlers.Add("EntityChanged", null);
            mEventHandlers.Add("UpdateSheetLegend", null);
            mEventHandlers.Add("DesignPropertyValueChanged", null);
            mEventHandlers.Add("TakeoffPropertyValueChanged", null);
            mEventHandlers.Add("CreateZone", null);
            mEventHandlers.Add("DeleteZone", null);
            mEventHandlers.Add("ModifyZone", null);
            mEventHandlers.Add("LabelPropertyChanged", null);
        }

        /// <summary>
        /// Adds a subscriber to the key's multicast delegate. Delegate.Combine treats a null
        /// existing value as empty, so the first subscriber becomes the stored delegate itself, and
        /// a null value leaves the list unchanged. Subscribing the same handler twice puts it in
        /// the list twice, so it runs twice per notification. Example: subscribe A then B to
        /// OnEntityCreated, and "CreateEntity" goes from null to A to the list [A, B].
        /// </summary>
        private void AddEventHandler<T>(string eventId, EventHandler<T> value) where T: EventArgs
        {
            lock (mEventHandlers)
            {
                // With an unseeded key, the subscription does nothing: the caller's += appears to
                // succeed, but the handler is never stored or called.
                if (!mEventHandlers.ContainsKey(eventId))
                {
                    return;
                }
                // If the stored delegate were of another EventHandler type, as would give null and
                // the Combine below would replace it rather than extend it. Keeping each key bound
                // to exactly one argument type avoids that.
                EventHandler<T> handler = mEventHandlers[eventId] as EventHandler<T>;
                // Combine builds a new delegate and the entry is overwritten. The lock keeps two
                // concurrent subscribers from both reading the old value, which would let one
                // overwrite the other's addition.
                mEventHandlers[eventId] = (EventHandler<T>)Delegate.Combine(handler, value);
            }
        }

        /// <summary>
        /// Removes a subscriber from the key's delegate list. Delegate.Remove drops only the last
        /// occurrence of value, so a handler added twice needs two removals. Removing a handler
        /// that is not present, or a null value, leaves the list as it was. Continuing the example,
        /// removing A from [A, B] leaves B, and removing B leaves null with the key still present.
        /// </summary>
        private void RemoveEventHandler<T>(string eventId, EventHandler<T> value) where T: EventArgs
        {
            lock (mEventHandlers)
            {
                // As with adding, an unseeded key is ignored rather than reported.
                if (!mEventHandlers.ContainsKey(eventId))
                {
                    return;
                }
                EventHandler<T> handler = mEventHandlers[eventId] as EventHandler<T>;
                mEventHandlers[eventId] = (EventHandler<T>)Delegate.Remove(handler, value);
            }
        }

    }
}
