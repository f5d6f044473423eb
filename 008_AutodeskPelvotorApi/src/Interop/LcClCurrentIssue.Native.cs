using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Members of the current-issue notify that no file holds: a notify written in managed code,
  /// whose native notify calls these two methods back.
  /// </summary>
  public partial class LcClCurrentIssueNotify
  {
    protected unsafe LcClCurrentIssueNotify()
      : base(new NativeHandleInit(null, NativeHandleOwnership.eWRAPPER, null))
    {
      NativeHandleImpl.SetHandle(this, (IntPtr)NativeMethods.ClashCurrentIssueNotifyNew(show => OnCurrentIssueChanged(show), () => OnCurrentTestChanged()));
    }

    public virtual void OnCurrentIssueChanged(bool show)
    {
    }

    public virtual void OnCurrentTestChanged()
    {
    }
  }

  /// <summary>
  /// The tracker of one document state, which no file holds.
  /// </summary>
  public partial class LcClCurrentIssue
  {
    public static unsafe LcClCurrentIssue GetInstance(LcOpState state)
    {
      if (state == null)
      {
        throw new ArgumentNullException("state");
      }
      global::LcOpState* native_state = (global::LcOpState*)NativeHandleImpl.GetHandle(state);
      LcClCurrentIssue result = InternalCreator((IntPtr)NativeMethods.ClashCurrentIssueGetInstance(native_state), NativeHandleOwnership.eEXTERNAL, state);
      GC.KeepAlive(state);
      return result;
    }
  }
}
