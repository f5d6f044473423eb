/*
 * Forwards each message posted to the interop message center to Application.RaiseUserMessage,
 * passing all six arguments through unchanged, and keeps this handler reachable until that call
 * returns.
 */
using System;
namespace Autodesk.Pelvotor.Api {
    using Autodesk.Pelvotor.Api.Interop;
    internal class MessageCenterHandler : LcUMessageCenterHandler {
        public override void Post(string internal_id, string source, MessageCenterCategory category, string message, string extended_message, int flags) {
            Application.RaiseUserMessage(new UserMessageEventArgs(internal_id, source, category, message, extended_message, flags));
            GC.KeepAlive(this);
        }
    }
}
