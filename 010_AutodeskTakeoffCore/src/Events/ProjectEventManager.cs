/*
 * Keeps one multicast delegate per named project event in a string-keyed dictionary, so each
 * custom event accessor only stores or removes its handler under that event's name. The
 * constructor seeds the dictionary with the known names, and the add and remove helpers ignore any
 * name that was not seeded. Notify finds the delegate by name, casts it to the handler type for
 * its arguments, and invokes it with this manager as sender unless Suspended is set. Add and
 * remove lock the dictionary, while Notify reads it without locking.
 */
using System;
using System.Collections.Generic;

using Autodesk.Takeoff.Common.Events.Projects;

namespace Autodesk.Takeoff.Core.Events
{
    internal class ProjectEventManager : IProjectEventManager
    {
        /// <summary>
        /// Each value starts as null and later holds the combined handlers for one event. The key
        /// must match the string that callers pass to Notify.
        /// </summary>
        private Dictionary<string, Delegate> mEventHandlers = new Dictionary<string, Delegate>();

        /// <summary>
        /// While true, Notify drops every event it is given, and nothing is queued for later.
        /// </summary>
        private Boolean mSuspended = false;

        #region IProjectEventManager Members

        /// <summary>
        /// Each accessor passes a literal name to the helpers, and that literal must match a key
        /// seeded in IntialEvents, or the subscription is ignored.
        /// </summary>
        public event EventHandler<PasswordCancelEventArgs> PasswordChanging
        {
            add
            {
                AddEventHandler<PasswordCancelEventArgs>("PasswordChanging", value);
            }
            remove
            {
                RemoveEventHandler<PasswordCancelEventArgs>("PasswordChanging", value);
            }
        }

        public event EventHandler<PasswordEventArgs> PasswordChanged
        {
            add
            {
                AddEventHandler<PasswordEventArgs>("PasswordChanged", value);
            }
            remove
            {
                RemoveEventHandler<PasswordEventArgs>("PasswordChanged", value);
            }
        }

        public event EventHandler<ProjectCancelEventArgs> Loading
        {
            add
            {
                AddEventHandler<ProjectCancelEventArgs>("Loading", value);
            }
            remove
            {
                RemoveEventHandler<ProjectCancelEventArgs>("Loading", value);
            }
        }

        public event EventHandler<ProjectEventArgs> Loaded
        {
            add
            {
                AddEventHandler<ProjectEventArgs>("Loaded", value);
            }
            remove
            {
                RemoveEventHandler<ProjectEventArgs>("Loaded", value);
            }
        }

        public event EventHandler<ProjectCancelEventArgs> Saving
        {
            add
            {
                AddEventHandler<ProjectCancelEventArgs>("Saving", value);
            }
            remove
            {
                RemoveEventHandler<ProjectCancelEventArgs>("Saving", value);
            }
        }

        public event EventHandler<ProjectSavedEventArgs> Saved
        {
            add
            {
                AddEventHandler<ProjectSavedEventArgs>("Saved", value);
            }
            remove
            {
                RemoveEventHandler<ProjectSavedEventArgs>("Saved", value);
            }
        }

        public event EventHandler<ProjectCancelEventArgs> Closing
        {
            add
            {
                AddEventHandler<ProjectCancelEventArgs>("Closing", value);
            }
            remove
            {
                RemoveEventHandler<ProjectCancelEventArgs>("Closing", value);
            }
        }

        public event EventHandler<ProjectEventArgs> Closed
        {
            add
            {
                AddEventHandler<ProjectEventArgs>("Closed", value);
            }
            remove
            {
                RemoveEventHandler<ProjectEventArgs>("Closed", value);
            }
        }

        public event EventHandler<ProjectEventArgs> Dirtying
        {
            add
            {
                AddEventHandler<ProjectEventArgs>("Dirtying", value);
            }
            remove
            {
                RemoveEventHandler<ProjectEventArgs>("Dirtying", value);
            }
        }

        #endregion

        #region IEventNotifier Members
        public event EventHandler<EventArgs> CurrencyFormatChanged
        {
            add
            {
                AddEventHandler<EventArgs>("CurrencyFormatChanged", value);
            }
            remove
            {
                RemoveEventHandler<EventArgs>("CurrencyFormatChanged", value);
            }
        }

        /// <summary>
        /// The dictionary is indexed directly, so an eventType that was never seeded throws
        /// KeyNotFoundException instead of being ignored.
        /// </summary>
        public void Notify<T>(String eventType, T e) where T : EventArgs
        {
            if (!Suspended)
            {
                // The cast gives null when nobody has subscribed, since the entry still holds its
                // seeded null. It also gives null when T doesn't fit the handler type stored under
                // that name, and then no handler runs.
                EventHandler<T> eventHandler = mEventHandlers[eventType] as EventHandler<T>;
                if (eventHandler != null)
                {
                    eventHandler(this, e);
                }
            }
        }

        /// <summary>
        /// A plain unsynchronized flag, checked on every Notify call.
        /// </summary>
        public Boolean Suspended
        {
            get
            {
                return mSuspended;
            }
            set
            {
                mSuspended = value;
            }
        }
        #endregion

        public ProjectEventManager()
        {
            IntialEvents();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key, so this may run only once on
        /// a fresh instance.
        /// </summary>
        protected void IntialEvents()
        {
            mEventHandlers.Add("Closed", null);
            mEventHandlers.Add("Closing", null);
            mEventHandlers.Add("Dirtying", null);
            mEventHandlers.Add("Loaded", null);
            mEventHandlers.Add("Loading", null);
            mEventHandlers.Add("PasswordChanged", null);
            mEventHandlers.Add("PasswordChanging", null);
            mEventHandlers.Add("Saved", null);
            mEventHandlers.Add("Saving", null);
            mEventHandlers.Add("CurrencyFormatChanged", null);
        }

        private void AddEventHandler<T>(String eventId, EventHandler<T> value) where T : EventArgs
        {
            Delegate evtDelegate = null;
            lock (mEventHandlers)
            {
                // Names that were never seeded are skipped without error.
                if (!mEventHandlers.ContainsKey(eventId)) return;

                evtDelegate = mEventHandlers[eventId];

                EventHandler<T> eventHandler = evtDelegate as EventHandler<T>;

                // Delegate.Combine with a null first argument returns value itself. The first
                // subscriber is stored as is, and a second subscriber gives a two-entry invocation
                // list.
                mEventHandlers[eventId] = (EventHandler<T>)Delegate.Combine(eventHandler, value);
            }
        }

        private void RemoveEventHandler<T>(String eventId, EventHandler<T> value) where T : EventArgs
        {
            Delegate evtDelegate = null;
            lock (mEventHandlers)
            {
                if (!mEventHandlers.ContainsKey(eventId)) return;

                evtDelegate = mEventHandlers[eventId];

                EventHandler<T> eventHandler = evtDelegate as EventHandler<T>;

                // Delegate.Remove drops the last matching occurrence of value. Removing the only
                // handler returns null, which puts the entry back to its unsubscribed state.
                // Removing a handler that isn't there leaves the entry unchanged.
                mEventHandlers[eventId] = (EventHandler<T>)Delegate.Remove(eventHandler, value);
            }
        }
    }
}
