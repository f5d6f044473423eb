/*
 * Keeps named core events in one string-keyed dictionary of combined delegates. Each event
 * accessor shares the same add and remove logic, and Notify can raise any event by name. Only the
 * names seeded in the constructor can ever hold subscribers. While Suspended is true, raising is
 * skipped entirely, so notifications sent then are dropped, not queued.
 */
using System;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.CoreEvents;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Core.Events
{
    internal class CoreEventManager : ICoreEventManager
    {
        private Dictionary<string, Delegate> mEventHandlers =
            new Dictionary<string, Delegate>();

        private bool mSuspended=false;

        #region ICoreEventManager Members

        public event EventHandler<EventArgs> PreferenceChanged
        {
            add { AddEventHandler<EventArgs>("PreferenceChanged", value); }
            remove { RemoveEventHandler<EventArgs>("PreferenceChanged", value); }
        }

        public event EventHandler<ChangingToolEventArgs> ToolChanging
        {
            add { AddEventHandler<ChangingToolEventArgs>("ToolChanging", value); }
            remove { RemoveEventHandler<ChangingToolEventArgs>("ToolChanging", value); }
        }

        public event EventHandler<EventArgs> MainMenuShown
        {
            add { AddEventHandler<EventArgs>("MainMenuShown", value); }
            remove { RemoveEventHandler<EventArgs>("MainMenuShown", value); }
        }

        #endregion

        #region IEventNotifier Members

        public void Notify<T>(string eventType, T e) where T : EventArgs
        {
            if (!Suspended)
            {
                // The indexer throws KeyNotFoundException for a name that was never seeded. If T
                // differs from the type the handlers were added with, the cast gives null and
                // nothing is raised.
                EventHandler<T> handler = mEventHandlers[eventType] as EventHandler<T>;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        public bool Suspended
        {
            get { return mSuspended; }
            set { mSuspended = value; }
        }

        #endregion

        public CoreEventManager()
        {
            IntialEvents();
        }

        protected void IntialEvents()
        {
            // Keys start as null, and delegate addition treats null as empty, so the first
            // subscriber becomes the whole chain.
            mEventHandlers.Add("PreferenceChanged", null);
            mEventHandlers.Add("ToolChanging", null);
            mEventHandlers.Add("MainMenuShown", null);
        }

        private void AddEventHandler<T>(string eventId, EventHandler<T> value) where T : EventArgs
        {
            lock (mEventHandlers)
            {
                // Subscribing to an unseeded name is ignored rather than creating a new key.
                if (!mEventHandlers.ContainsKey(eventId))
                {
                    return;
                }
                EventHandler<T> handler = mEventHandlers[eventId] as EventHandler<T>;
                mEventHandlers[eventId] = handler + value;
            }
        }

        private void RemoveEventHandler<T>(string eventId, EventHandler<T> value) where T : EventArgs
        {
            lock (mEventHandlers)
            {
                if (!mEventHandlers.ContainsKey(eventId))
                {
                    return;
                }
                EventHandler<T> handler = mEventHandlers[eventId] as EventHandler<T>;
                // Removing the last handler leaves null, which Notify's null check then skips.
                mEventHandlers[eventId] = handler - value;
            }
        }
    }
}
