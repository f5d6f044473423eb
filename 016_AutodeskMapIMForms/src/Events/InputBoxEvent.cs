/*
 * Registers each instance with Server by its Guid at construction and exposes an Execute event
 * that OnExecute raises with InputBoxEventArgs; subscribers can be added and removed from any
 * thread without a lock.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.Events
{
    public class InputBoxEvent : GuidBase
    {
        private InputBoxEventHandler ExecuteEvent;

        public InputBoxEvent()
        {
            Server.AddEvent(Guid, this);
        }

        public event InputBoxEventHandler Execute
        {
            add
            {
                // Optimistic update: the new list is written only if ExecuteEvent still equals the
                // snapshot, otherwise the loop retries from the value another thread stored, so no
                // subscription is lost.
                InputBoxEventHandler current = ExecuteEvent;
                InputBoxEventHandler comparand;
                do
                {
                    comparand = current;
                    InputBoxEventHandler combined = (InputBoxEventHandler)Delegate.Combine(comparand, value);
                    current = Interlocked.CompareExchange(ref ExecuteEvent, combined, comparand);
                }
                while ((object)current != (object)comparand);
            }
            remove
            {
                InputBoxEventHandler current = ExecuteEvent;
                InputBoxEventHandler comparand;
                do
                {
                    comparand = current;
                    InputBoxEventHandler remaining = (InputBoxEventHandler)Delegate.Remove(comparand, value);
                    current = Interlocked.CompareExchange(ref ExecuteEvent, remaining, comparand);
                }
                while ((object)current != (object)comparand);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnExecute(object sender, InputBoxEventArgs e)
        {
            // Reading the field once keeps the null check and the call on the same list; when
            // nothing is subscribed the raise does nothing.
            InputBoxEventHandler inputBoxEventHandler = ExecuteEvent;
            if (inputBoxEventHandler == null)
            {
                return;
            }
            inputBoxEventHandler(RuntimeHelpers.GetObjectValue(sender), e);
        }
    }
}
