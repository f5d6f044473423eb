/*
 * Keeps one shared delegate per named document event in a string-keyed dictionary and hands them
 * out through the public event accessors. The constructor pre-registers every known key, and that
 * matters: add and remove ignore any key that is missing, so subscribing to an unregistered name
 * does nothing and raises no error. Subscriptions are merged into the stored delegate under a lock
 * on the dictionary. Callers raise an event by passing the same string key and event-args type to
 * Notify, and nothing is dispatched while Suspended is true.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;



namespace Autodesk.Takeoff.Core.Document
{
    using EventArgsT = Autodesk.Takeoff.Common.Events.Documents.DocumentEventArgs;

    internal class DocumentEventManager : IDocumentEventManager, IEventNotifier
    {
        #region Constructor
        public DocumentEventManager()
        {            
            // Must run before any subscription. AddEventHandler silently drops handlers for keys
            // that are not yet in the dictionary.
            IntialEvents();
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Each accessor passes a fixed key and an args type. Notify must be called with that same
        /// key and type, for example Notify&lt;SectionsEventArgs&gt;("SectionsAdded", args), or the
        /// stored delegate is not found.
        /// </summary>
        public event EventHandler<SectionsEventArgs> SectionsAdded
        {
            add { AddEventHandler<SectionsEventArgs>("SectionsAdded", value); }
            remove { RemoveEventHandler<SectionsEventArgs>("SectionsAdded", value); }
        }

        public event EventHandler<SectionsDeletingEventArgs> SectionsDeleting
        {
            add { AddEventHandler<SectionsDeletingEventArgs>("SectionsDeleting", value); }
            remove { RemoveEventHandler<SectionsDeletingEventArgs>("SectionsDeleting", value); }
        }

        public event EventHandler<SectionsEventArgs> SectionsDeleted
        {
            add { AddEventHandler<SectionsEventArgs>("SectionsDeleted", value); }
            remove { RemoveEventHandler<SectionsEventArgs>("SectionsDeleted", value); }
        }

        public event EventHandler<SectionsEventArgs> SectionsReplace
        {
            add { AddEventHandler<SectionsEventArgs>("SectionsReplace", value); }
            remove { RemoveEventHandler<SectionsEventArgs>("SectionsReplace", value); }
        }

        public event EventHandler<SectionsEventArgs> SelectionChanged
        {
            add { AddEventHandler<SectionsEventArgs>("SelectionChanged", value); }
            remove { RemoveEventHandler<SectionsEventArgs>("SelectionChanged", value); }
        }

        public event EventHandler<SectionEventArgs> FocusedElementChanged
        {
            add { AddEventHandler<SectionEventArgs>("FocusedElementChanged", value); }
            remove { RemoveEventHandler<SectionEventArgs>("FocusedElementChanged", value); }
        }

        public event EventHandler<SectionEventArgs> SectionActivated
        {
            add { AddEventHandler<SectionEventArgs>("SectionActivated", value); }
            remove { RemoveEventHandler<SectionEventArgs>("SectionActivated", value); }
        }

        public event EventHandler<SectionCancelEventArgs> SectionActivating
        {
            add { AddEventHandler<SectionCancelEventArgs>("SectionActivating", value); }
            remove { RemoveEventHandler<SectionCancelEventArgs>("SectionActivating", value); }
        }

        public event EventHandler<SectionEventArgs> FolderActivated
        {
            add { AddEventHandler<SectionEventArgs>("FolderActivated", value); }
            remove { RemoveEventHandler<SectionEventArgs>("FolderActivated", value); }
        }

        public event EventHandler<SectionCancelEventArgs> FolderActivating
        {
            add { AddEventHandler<SectionCancelEventArgs>("FolderActivating", value); }
            remove { RemoveEventHandler<SectionCancelEventArgs>("FolderActivating", value); }
        }

        public event EventHandler<EventArgsT> Updating
        {
            add { AddEventHandler<EventArgsT>("Updating", value); }
            remove { RemoveEventHandler<EventArgsT>("Updating", value); }
        }

        public event EventHandler<EventArgsT> Updated
        {
            add { AddEventHandler<EventArgsT>("Updated", value); }
            remove { RemoveEventHandler<EventArgsT>("Updated", value); }
        }

        public event EventHandler<SectionPropertyChangedEventArgs> PropertiesChanged
        {
            add { AddEventHandler<SectionPropertyChangedEventArgs>("PropertiesChanged", value); }
            remove { RemoveEventHandler<SectionPropertyChangedEventArgs>("PropertiesChanged", value); }
        }

        public event EventHandler<SectionsEventArgs> Reordered
        {
            add { AddEventHandler<SectionsEventArgs>("Reordered", value); }
            remove { RemoveEventHandler<SectionsEventArgs>("Reordered", value); }
        }

        public event EventHandler<SectionEventArgs> FolderCreated
        {
            add { AddEventHandler<SectionEventArgs>("FolderCreated", value); }
            remove { RemoveEventHandler<SectionEventArgs>("FolderCreated", value); }
        }

        /// <summary>
        /// The four SheetComparison events are stored under "ComparisonResult..." keys rather than
        /// their own names. Code that raises them must pass those keys, such as
        /// "ComparisonResultCreated", to Notify.
        /// </summary>
        public event EventHandler<ComparisonResultEventArgs> SheetComparisonCreated
        {
            add { AddEventHandler<ComparisonResultEventArgs>("ComparisonResultCreated", value); }
            remove { RemoveEventHandler<ComparisonResultEventArgs>("ComparisonResultCreated", value); }
        }
        
        public event EventHandler<ComparisonResultEventArgs> SheetComparisonDeleted
        {
            add { AddEventHandler<ComparisonResultEventArgs>("ComparisonResultDeleted", value); }
            remove { RemoveEventHandler<ComparisonResultEventArgs>("ComparisonResultDeleted", value); }
        }
        
        public event EventHandler<ComparisonResultEventArgs> SheetComparisonModified
        {
            add { AddEventHandler<ComparisonResultEventArgs>("ComparisonResultModified", value); }
            remove { RemoveEventHandler<ComparisonResultEventArgs>("ComparisonResultModified", value); }
        }

        public event EventHandler<ComparisonResultEventArgs> SheetComparisonSelected
        {
            add { AddEventHandler<ComparisonResultEventArgs>("ComparisonResultSelected", value); }
            remove { RemoveEventHandler<ComparisonResultEventArgs>("ComparisonResultSelected", value); }
        }

        public event EventHandler<SectionNamesChangedEventArgs> SectionNamesChanged
        {
            add { AddEventHandler<SectionNamesChangedEventArgs>("SectionNamesChanged", value); }
            remove { RemoveEventHandler<SectionNamesChangedEventArgs>("SectionNamesChanged", value); }
        }

        public event EventHandler<SectionsEventArgs> SectionsImported
        {
              add { AddEventHandler<SectionsEventArgs>("SectionsImported", value); }
              remove { RemoveEventHandler<SectionsEventArgs>("SectionsImported", value); }
        }
        #endregion
        
        #region Public Methods
        /// <summary>
        /// Looks up the delegate for eventType, casts it to EventHandler&lt;T&gt; and invokes it
        /// with this manager as sender.
        /// </summary>
        public void Notify<T>(string eventType, T e) where T : EventArgs
        {
            // A suspended manager drops the notification outright; nothing is queued for later.
            if (!Suspended)
            {
                // The dictionary indexer throws KeyNotFoundException for a key that IntialEvents
                // did not register. The 'as' cast yields null when nobody has subscribed or when T
                // differs from the subscribed args type, and in both cases the call quietly does
                // nothing.
                EventHandler<T> eventHandler = mEventHandlers[eventType] as EventHandler<T>;
                if (eventHandler != null)
                {
                    // Handlers in the multicast delegate run synchronously in subscription order.
                    // An exception from one of them stops the rest and propagates to the caller of
                    // Notify.
                    eventHandler(this, e);
                }
            }
        }
        #endregion   
        
        #region Private Field
        bool mSuspended = false;
        /// <summary>
        /// Maps each event key to a combined EventHandler&lt;T&gt;, or to null when there are no
        /// subscribers. The keys are fixed at construction.
        /// </summary>
        Dictionary<string, Delegate> mEventHandlers = new Dictionary<string, Delegate>();
        #endregion

        #region Public Properities
        /// <summary>
        /// A plain flag read by Notify. Turning it back off does not replay notifications that were
        /// dropped.
        /// </summary>
        public bool Suspended
        {
            get { return mSuspended; }
            set { mSuspended = value; }
        }
        #endregion
    

        #region Private Methods  
        /// <summary>
        /// Seeds every supported key with a null delegate. Dictionary.Add throws ArgumentException
        /// on a duplicate key, so a second call on the same instance fails.
        /// </summary>
        protected  void IntialEvents()
        {   
            mEventHandlers.Add("SectionsAdded", null);
            mEventHandlers.Add("SectionsDeleting", null);
            mEventHandlers.Add("SectionsDeleted", null);
            mEventHandlers.Add("SectionsReplace", null);
            mEventHandlers.Add("SectionActivated", null);
            mEventHandlers.Add("SectionActivating", null);
            mEventHandlers.Add("FolderActivated", null);
            mEventHandlers.Add("FolderActivating", null);
            mEventHandlers.Add("FocusedElementChanged", null);
            mEventHandlers.Add("SelectionChanged", null);
            mEventHandlers.Add("Updating", null);
            mEventHandlers.Add("Updated", null);
            mEventHandlers.Add("PropertiesChanged", null);
            mEventHandlers.Add("Reordered", null);
            mEventHandlers.Add("FolderCreated", null);
            mEventHandlers.Add("ComparisonResultCreated", null);
            mEventHandlers.Add("ComparisonResultDeleted", null);
            mEventHandlers.Add("ComparisonResultModified", null);
            mEventHandlers.Add("ComparisonResultSelected", null);
            mEventHandlers.Add("SectionNamesChanged", null);
            mEventHandlers.Add("SectionsImported", null);
        }

        /// <summary>
        /// Unknown keys return without effect. A known key gets the new handler appended to its
        /// existing invocation list.
        /// </summary>
        private void AddEventHandler<T>(string eventId, EventHandler<T> value) where T : EventArgs
        {
            lock (mEventHandlers)
            {
                if (!mEventHandlers.ContainsKey(eventId))
                {
                    return;
                }
                EventHandler<T> eventHandler = mEventHandlers[eventId] as EventHandler<T>;
                // Delegate.Combine(null, value) returns value itself, so the first subscriber
                // simply becomes the stored delegate. Subscribing the same handler twice makes it
                // run twice.
                mEventHandlers[eventId] = (EventHandler<T>)Delegate.Combine(eventHandler, value);
            }
        }

        /// <summary>
        /// Mirrors AddEventHandler under the same lock, and unknown keys are ignored here too.
        /// </summary>
        private void RemoveEventHandler<T>(string eventId, EventHandler<T> value) where T : EventArgs
        {
            lock (mEventHandlers)
            {
                if (!mEventHandlers.ContainsKey(eventId))
                {
                    return;
                }
                EventHandler<T> eventHandler = mEventHandlers[eventId] as EventHandler<T>;
                // Delegate.Remove takes off the last matching occurrence. It leaves the list
                // unchanged when the handler is absent, and it yields null once the final handler
                // is removed, which Notify then treats as having no subscribers.
                mEventHandlers[eventId] = (EventHandler<T>)Delegate.Remove(eventHandler, value);
            }
        }
        #endregion
    }
}
