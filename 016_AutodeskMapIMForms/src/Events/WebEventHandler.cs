/*
 * Defines events that the Server can look up: WebEvent, raised with WebEventArgs and optionally
 * named or tied to a sending control, and WebCustomContentEvent, whose arguments hand handlers a
 * web Page. Every constructor registers the new instance with Server under its Guid, and the name
 * constructor also registers it under its name. Handlers attach to Execute through lock-free add
 * and remove, and OnExecute invokes the current handler list, doing nothing when it is empty.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.Events
{
    public class WebEvent : GuidBase
    {
        private string mName;
        private string mSenderGuid;

        private WebEventHandler ExecuteEvent;

            /// <summary>
            /// Unnamed events keep an empty Name rather than null; SenderGuid stays null unless the
            /// control constructor sets it.
            /// </summary>
            public WebEvent()
            {
                mName = "";
                Server.AddEvent(Guid, this);
            }

            /// <summary>
            /// Because : this() runs first, the instance is already registered with Server before
            /// the null check can throw.
            /// </summary>
            public WebEvent(Control control) : this()
            {
                if (control == null)
                {
                    throw new ArgumentNullException("control");
                }
                mSenderGuid = control.Guid;
            }

            /// <summary>
            /// This constructor does not chain to the default one, so it performs the Guid
            /// registration itself and leaves SenderGuid null.
            /// </summary>
            public WebEvent(string name)
            {
                mName = "";
                this.mName = name;
                Server.AddEvent(Guid, this);
                Server.AddNamedEvent(name, this);
            }

            public string Name
            {
                get
                {
                    string result = mName;
                    return result;
                }
            }

            public string SenderGuid
            {
                get
                {
                    string result = mSenderGuid;
                    return result;
                }
            }

            public event WebEventHandler Execute
            {
                add
                {
                    // Compare-and-swap loop: the combined list is stored only if ExecuteEvent
                    // still holds the list read at the top; otherwise the newer list is taken and
                    // the combine repeated, so concurrent subscriptions are not lost.
                    WebEventHandler current = ExecuteEvent;
                    WebEventHandler comparand;
                    do
                    {
                        comparand = current;
                        WebEventHandler combined = (WebEventHandler)Delegate.Combine(comparand, value);
                        current = Interlocked.CompareExchange(ref ExecuteEvent, combined, comparand);
                    }
                    while ((object)current != (object)comparand);
                }
                remove
                {
                    WebEventHandler current = ExecuteEvent;
                    WebEventHandler comparand;
                    do
                    {
                        comparand = current;
                        // Delegate.Remove drops the last matching occurrence of the handler;
                        // removing one that is not subscribed leaves the list unchanged.
                        WebEventHandler remaining = (WebEventHandler)Delegate.Remove(comparand, value);
                        current = Interlocked.CompareExchange(ref ExecuteEvent, remaining, comparand);
                    }
                    while ((object)current != (object)comparand);
                }
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public virtual void OnExecute(object sender, WebEventArgs e)
            {
                // The local copy keeps the null check and the call on the same list even if
                // another thread unsubscribes in between.
                WebEventHandler webEventHandler = ExecuteEvent;
                if (webEventHandler == null)
                {
                    return;
                }
                webEventHandler(RuntimeHelpers.GetObjectValue(sender), e);
            }
    }
}

namespace Autodesk.Map.IM.Forms.Events
{
    public class WebCustomContentEventArgs : EventArgs
    {
        public Autodesk.Map.IM.Forms.Web.Page page;

        public WebCustomContentEventArgs(Autodesk.Map.IM.Forms.Web.Page page)
        {
            this.page = page;
        }
    }

    public class WebCustomContentEvent : GuidBase
    {
        private EventHandler<WebCustomContentEventArgs> ExecuteEvent;

        public WebCustomContentEvent()
        {
            // Registered by Guid only; there is no named registration as with WebEvent.
            Autodesk.Map.IM.Forms.Server.AddEvent(Guid, this);
        }

        public event EventHandler<WebCustomContentEventArgs> Execute
        {
            add
            {
                EventHandler<WebCustomContentEventArgs> current = ExecuteEvent;
                EventHandler<WebCustomContentEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<WebCustomContentEventArgs> combined = (EventHandler<WebCustomContentEventArgs>)Delegate.Combine(comparand, value);
                    current = Interlocked.CompareExchange(ref ExecuteEvent, combined, comparand);
                }
                while ((object)current != (object)comparand);
            }
            remove
            {
                EventHandler<WebCustomContentEventArgs> current = ExecuteEvent;
                EventHandler<WebCustomContentEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<WebCustomContentEventArgs> remaining = (EventHandler<WebCustomContentEventArgs>)Delegate.Remove(comparand, value);
                    current = Interlocked.CompareExchange(ref ExecuteEvent, remaining, comparand);
                }
                while ((object)current != (object)comparand);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnExecute(object sender, WebCustomContentEventArgs e)
        {
            EventHandler<WebCustomContentEventArgs> inputBoxEventHandler = ExecuteEvent;
            if (inputBoxEventHandler == null)
            {
                return;
            }
            inputBoxEventHandler(RuntimeHelpers.GetObjectValue(sender), e);
        }
    }
}
