/*
 * Forwards change notifications from a native state watcher for one element class of a Document to
 * a managed EventHandler of SavedItemChangedEventArgs. Callers hold the watcher in their own field
 * and pass it by ref. Add creates the watcher on the first subscription. Remove disposes it and
 * clears the field once the last handler is gone. Whole-state and per-element notifications raise
 * a reset event, while delta notifications pass the delta on in the event arguments.
 */
using System;
using Autodesk.Pelvotor.Api;
namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    using Autodesk.Pelvotor.Api.Interop;

    public class SavedItemEventStateWatcher : LcOpSwigStateWatcher
    {
        /// <summary>
        /// The doc and element_class arguments are used only when the watcher does not exist yet;
        /// later calls just add the handler to the existing one.
        /// </summary>
        public static void Add(ref SavedItemEventStateWatcher watcher, EventHandler<SavedItemChangedEventArgs> handler, Document doc, LcOpElementClass element_class)
        {
            if (watcher == null)
            {
                watcher = new SavedItemEventStateWatcher(doc, element_class);
            }
            SavedItemEventStateWatcher savedItemEventStateWatcher = watcher;
            savedItemEventStateWatcher.m_changed_event = (EventHandler<SavedItemChangedEventArgs>)Delegate.Combine(savedItemEventStateWatcher.m_changed_event, handler);
        }

        /// <summary>
        /// A null watcher is ignored, so Remove can be called even if Add never ran.
        /// </summary>
        public static void Remove(ref SavedItemEventStateWatcher watcher, EventHandler<SavedItemChangedEventArgs> handler)
        {
            if (watcher != null)
            {
                SavedItemEventStateWatcher savedItemEventStateWatcher;
                watcher.m_changed_event = (EventHandler<SavedItemChangedEventArgs>)Delegate.Remove(watcher.m_changed_event, handler);
                if (watcher.m_changed_event == null)
                {
                    savedItemEventStateWatcher = watcher;
                    savedItemEventStateWatcher?.Dispose();
                    watcher = null;
                }
            }
        }

        public override void Notify(LcOpStatePart parts, LcOpStateAccess access)
        {
            RaiseResetEvent();
        }

        public override void NotifyElement(LcOpElementClass element, LcOpStatePart undo_flags, LcOpStateAccess access)
        {
            RaiseResetEvent();
        }

        public void RaiseResetEvent()
        {
            m_changed_event(m_doc, SavedItemChangedEventArgs.Reset);
            // GC.KeepAlive keeps this watcher reachable until the handler call has returned, so it
            // cannot be collected while the call is in progress.
            GC.KeepAlive(this);
        }

        public override bool TryNotifyDelta(LcOpElementClass element, LcOpDelta baseDelta, LcOpStatePart undo_flags, LcOpStateAccess access)
        {
            // The as cast yields null for a delta of any other type; the event still fires with
            // that null, and the method always reports the delta as handled.
            LcOpSavedItemsDelta deltaValue = baseDelta as LcOpSavedItemsDelta;
            m_changed_event(m_doc, new SavedItemChangedEventArgs(m_doc.State, element, deltaValue));
            GC.KeepAlive(this);
            return true;
        }

        private SavedItemEventStateWatcher(Document doc, LcOpElementClass elemclass)
        {
            m_doc = doc;
            // If BeginWatch or AddWatch throws, the finally block disposes the partly set-up
            // watcher before the exception leaves the constructor.
            bool success = false;
            try
            {
                BeginWatch(doc.State, LcOpStatePart.ePART_NONE);
                AddWatch(elemclass);
                success = true;
            }
            finally
            {
                if (!success)
                {
                    Dispose(true);
                }
            }
        }

        private Document m_doc;
        private EventHandler<SavedItemChangedEventArgs> m_changed_event;
    }
}
