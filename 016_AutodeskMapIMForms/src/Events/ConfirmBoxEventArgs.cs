/*
 * Event data whose Ok flag is false until a handler sets it.
 */
using System;

namespace Autodesk.Map.IM.Forms.Events
{
    public class ConfirmBoxEventArgs : EventArgs
    {
        public bool Ok;
    }
}
