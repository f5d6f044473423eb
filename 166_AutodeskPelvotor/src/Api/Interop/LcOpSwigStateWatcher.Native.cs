using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The notifications a state watcher written in managed code receives from the host's state,
  /// members of LcOpSwigStateWatcher that no file holds. Each does nothing here; the watchers of the
  /// API (EventStateWatcher, SavedItemEventStateWatcher, ...) override the ones they raise events for.
  /// </summary>
  public partial class LcOpSwigStateWatcher
  {
    /// <summary>
    /// A watcher written in managed code: the host makes its native watcher, which calls back into
    /// this wrapper, and the wrapper owns it.
    /// </summary>
    protected unsafe LcOpSwigStateWatcher()
      : this(new NativeHandleInit(NativeMethods.SwigStateWatcherNew(), NativeHandleOwnership.eWRAPPER, null))
    {
    }

    private LcOpSwigStateWatcher(NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// Ends the wrapper's hold on its native watcher (disposing is true when called from Dispose).
    /// </summary>
    protected void Dispose(bool disposing)
    {
      if (disposing)
      {
        Dispose();
      }
    }

    public virtual void Notify(LcOpStatePart parts, LcOpStateAccess access)
    {
    }

    public virtual void NotifyElement(LcOpElementClass element, LcOpStatePart undo_flags, LcOpStateAccess access)
    {
    }

    public virtual void NotifyEvent(LcOpStateEvent evnt, LcOpStateAccess access)
    {
    }

    /// <summary>
    /// Whether the watcher handled a typed delta of a change; false lets the host notify the element as a whole.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool TryNotifyDelta(LcOpElementClass element, LcOpDelta baseDelta, LcOpStatePart undo_flags, LcOpStateAccess access)
    {
      return false;
    }
  }
}
