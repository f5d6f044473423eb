using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
#region class CurrentTaskNotify
/// <summary>
/// This bridges native current-task notifications to the managed task changed event.
/// </summary>
internal class TimelinerCurrentTaskNotify : LcTlCurrentTaskNotify
{
  /// <summary>Reacts on change of one of current tasks.</summary>
  /// <param name = "from_external">Set if change came from external application.</param>
  public sealed override void OnCurrentTaskChanged([MarshalAs(UnmanagedType.U1)] bool from_external)
  {
    // Without subscribers the notification is dropped silently. The event args carry whether the
    // change came from outside.
    if (m_task_changed_event != null)
       m_task_changed_event(this, new Autodesk.Pelvotor.Api.Interop.TimelinerCurrentTaskNotifyEventArgs(from_external));
  }
} // TimelinerCurrentTaskNotify
#endregion

} // end namespace Autodesk.Navisworks.Api.Interop
