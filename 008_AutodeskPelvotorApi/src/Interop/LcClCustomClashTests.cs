/*
 * Wraps a native LcClCustomClashTests pointer as a NativeHandle, and adds a notifier subclass that
 * overrides two notification methods to raise .NET events. InternalCreator turns a raw IntPtr into
 * a wrapper, returning null for a null pointer and otherwise building it through InternalFactory
 * so the new object passes through NativeHandleImpl.GetOwnership. Count is static and returns a
 * value from Module1 without needing any wrapper.
 */
#define CODE_ANALYSIS
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcClCustomClashTests : NativeHandle
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcClCustomClashTests(ref NativeHandleInit init) : base(ref init) { } 

#pragma warning disable CS1591
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcClCustomClashTests result = new LcClCustomClashTests(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }


    public override bool IsReadOnly
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        // This getter always returns false, as in the highlighter wrapper.
        return false;
      }
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe new LcClCustomClashTests InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcClCustomClashTests* context = (global::LcClCustomClashTests*)handleIn.ToPointer();
      // A null native pointer gives null rather than an empty wrapper, so callers must null-check
      // the result.
      if (context == null)
      {
        return null;
      }
      NativeHandleInit init = new NativeHandleInit(context, ownership, parent);
      // Going through InternalFactory instead of the constructor is what adds the GetOwnership
      // step.
      return (LcClCustomClashTests)(LcClCustomClashTests.InternalFactory(ref init));
    }
    internal unsafe global::LcClCustomClashTests* GetNativePtr()
    {
      void* result = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (global::LcClCustomClashTests*)result;
    }
#pragma warning restore CS1591

    public static int Count()
    {
      return Module1.bov();
    }
  }

  internal partial class ClashCurrentIssueNotify : LcClCurrentIssueNotify
  {
    public sealed override void OnCurrentIssueChanged([MarshalAs(UnmanagedType.U1)]bool show)
    {
      // With no subscriber nothing happens; otherwise the handler is copied to a local and called
      // with this as sender and show carried in the event arguments.
      if (m_issue_changed_event != null)
      {
        EventHandler<CurrentIssueChangedEventArgs> this_handler = m_issue_changed_event;
        CurrentIssueChangedEventArgs ev_args = new CurrentIssueChangedEventArgs(show); 
        this_handler(this, ev_args);
      }
    }
    public sealed override void OnCurrentTestChanged()
    {
      // This follows the same pattern for test changes, but sends plain EventArgs because no data
      // is passed.
      if (m_test_changed_event != null)
      {
        EventHandler<EventArgs> this_handler = m_test_changed_event;
        EventArgs ev_args = new EventArgs(); 
        this_handler(this, ev_args);
      }
    }
  }
}
