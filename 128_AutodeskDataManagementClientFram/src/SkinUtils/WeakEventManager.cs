// Mono's WindowsBase holds only the non-generic System.Windows.WeakEventManager; this is the
// generic manager that themed forms (ThemedXtraForm) and 052's column image list subscribe to the
// theme through. Built here, it takes the place of the reference assemblies' one that this part
// compiles against, which Mono could not load.
namespace System.Windows
{
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Subscribes handlers to an event of a source without the source keeping the handlers'
    /// targets alive: a handler whose target has been collected is dropped at the next raise.
    /// </summary>
    public static class WeakEventManager<TEventSource, TEventArgs>
    {
        private static readonly ConditionalWeakTable<object, Dictionary<string, Listeners>> s_sources =
            new ConditionalWeakTable<object, Dictionary<string, Listeners>>();

        public static void AddHandler(TEventSource source, string eventName, EventHandler<TEventArgs> handler)
        {
            Dictionary<string, Listeners> events = s_sources.GetOrCreateValue(source);
            Listeners listeners;
            lock (events)
            {
                if (!events.TryGetValue(eventName, out listeners))
                {
                    listeners = new Listeners();
                    EventInfo info = source.GetType().GetEvent(eventName);
                    info.AddEventHandler(source, Delegate.CreateDelegate(info.EventHandlerType, listeners, "Raise"));
                    events.Add(eventName, listeners);
                }
            }
            listeners.Add(handler);
        }

        public static void RemoveHandler(TEventSource source, string eventName, EventHandler<TEventArgs> handler)
        {
            Dictionary<string, Listeners> events;
            Listeners listeners;
            if (s_sources.TryGetValue(source, out events) && events.TryGetValue(eventName, out listeners))
            {
                listeners.Remove(handler);
            }
        }

        /// <summary>The handlers of one event of one source, their targets held weakly.</summary>
        private sealed class Listeners
        {
            private readonly List<KeyValuePair<WeakReference, MethodInfo>> m_handlers =
                new List<KeyValuePair<WeakReference, MethodInfo>>();

            public void Add(EventHandler<TEventArgs> handler)
            {
                lock (m_handlers)
                {
                    m_handlers.Add(new KeyValuePair<WeakReference, MethodInfo>(
                        handler.Target == null ? null : new WeakReference(handler.Target), handler.Method));
                }
            }

            public void Remove(EventHandler<TEventArgs> handler)
            {
                lock (m_handlers)
                {
                    m_handlers.RemoveAll(h => h.Value == handler.Method &&
                        (h.Key == null ? handler.Target == null : ReferenceEquals(h.Key.Target, handler.Target)));
                }
            }

            public void Raise(object sender, TEventArgs e)
            {
                List<KeyValuePair<object, MethodInfo>> live = new List<KeyValuePair<object, MethodInfo>>();
                lock (m_handlers)
                {
                    m_handlers.RemoveAll(h => h.Key != null && !h.Key.IsAlive);
                    foreach (KeyValuePair<WeakReference, MethodInfo> h in m_handlers)
                    {
                        object target = h.Key == null ? null : h.Key.Target;
                        if (h.Key == null || target != null)
                        {
                            live.Add(new KeyValuePair<object, MethodInfo>(target, h.Value));
                        }
                    }
                }
                foreach (KeyValuePair<object, MethodInfo> h in live)
                {
                    h.Value.Invoke(h.Key, new object[] { sender, e });
                }
            }
        }
    }
}
