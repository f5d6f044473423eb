/*
 * Turns a native current-task-changed notification into a managed event that carries whether the
 * change came from outside.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    class TimelinerCurrentTaskNotify : LcTlCurrentTaskNotify
    {
        /// <summary>
        /// Handles the current task change notification.
        /// </summary>
        public sealed override void OnCurrentTaskChanged([MarshalAs(UnmanagedType.U1)]bool from_external)
        {
            // With no subscribers the notification is silently dropped.
            if (m_task_changed_event != null)
            {
                m_task_changed_event(this, new TimelinerCurrentTaskNotifyEventArgs(from_external));
            }
        }
    };
}
