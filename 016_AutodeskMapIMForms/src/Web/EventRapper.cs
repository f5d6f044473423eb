/*
 * Calls an event handler late-bound with a stored sender and event argument, keeps any values the
 * handler writes back to them, then ends the interaction thread.
 */
using System;
using Autodesk.Map.IM.Forms;
using System.Security.Principal;
using Autodesk.Map.IM.Forms.Interaction;
using Autodesk.Map.IM.Forms.WebClient;
using System.Web;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.Web
{
    internal class EventRapper
    {
        public object Sender;
        public string SenderFormGuid;
        public object EventHandler;
        public object e;

        public EventRapper()
        {
        }

        public void Run()
        {
            object[] args = new object[]
                {
                    Sender, e
                };
            // Both flags are true so LateCall may copy by-ref changes to the sender and argument
            // back into args.
            bool[] copyBack = new bool[]
                {
                    true,
                    true
                };
            NewLateBinding.LateCall(EventHandler, null, "Invoke", args, null, null, copyBack, true);
            if (copyBack[0])
                Sender = RuntimeHelpers.GetObjectValue(args[0]);
            if (copyBack[1])
                e = RuntimeHelpers.GetObjectValue(args[1]);
            // Runs only after the write-backs, so the updated Sender and e are already stored.
            Server.EndInteractionThread();
        }
    }

}
