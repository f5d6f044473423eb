/*
 * Each instance registers itself with Server under its Guid, and OnExecute raises its Execute
 * event with ConfirmBoxEventArgs for whatever handlers are attached.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.Events
{
    public class ConfirmBoxEvent : GuidBase
    {
        private ConfirmBoxEventHandler ExecuteEvent;

        public ConfirmBoxEvent()
        {
            Server.AddEvent(Guid, this);
        }

        public event ConfirmBoxEventHandler Execute
        {
            add
            {
                // Compare-and-swap loop: a combined list is built from the current one and stored
                // only if the field has not changed since it was read; otherwise the loop retries,
                // so handlers added concurrently from different threads are all kept.
                ConfirmBoxEventHandler current = ExecuteEvent;
                ConfirmBoxEventHandler comparand;
                do
                {
                    comparand = current;
                    ConfirmBoxEventHandler combined = (ConfirmBoxEventHandler)Delegate.Combine(comparand, value);
                    current = Interlocked.CompareExchange(ref ExecuteEvent, combined, comparand);
                }
                while ((object)current != (object)comparand);
            }
            remove
            {
                ConfirmBoxEventHandler current = ExecuteEvent;
                ConfirmBoxEventHandler comparand;
                do
                {
                    comparand = current;
                    ConfirmBoxEventHandler remaining = (ConfirmBoxEventHandler)Delegate.Remove(comparand, value);
                    current = Interlocked.CompareExchange(ref ExecuteEvent, remaining, comparand);
                }
                while ((object)current != (object)comparand);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnExecute(object sender, ConfirmBoxEventArgs e)
        {
            // The local copy keeps a handler removed on another thread between check and call from
            // causing a null invocation; with no subscribers the method returns at once.
            ConfirmBoxEventHandler confirmBoxEventHandler = ExecuteEvent;
            if (confirmBoxEventHandler == null)
            {
                return;
            }
            confirmBoxEventHandler(RuntimeHelpers.GetObjectValue(sender), e);
        }
    }
}
