/*
 * Two NativeHandle wrappers. LcClCurrentIssueNotify is an opaque handle with no operations of its
 * own. LcClCurrentIssue forwards calls to Module1 entry points for the current issue, the current
 * clash test, notify registration, comment refresh and a PushDisable/PopDisable pair. Every
 * forwarding method runs RuntimeChecks first: the two getters and the internal Validate methods
 * pass true, and the rest pass false. A disposed SavedItem, ClashTest or notify argument raises
 * ArgumentException, while null becomes a null native pointer. Apart from the two getters, each
 * call ends with GC.KeepAlive so the wrappers outlive the native call.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Api.Clash;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public partial class LcClCurrentIssueNotify : NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcClCurrentIssueNotify(ref NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// LcClCurrentIssueNotify has no InternalCreator and a protected constructor, so this factory
    /// is its only public way to be built. It registers ownership before returning.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcClCurrentIssueNotify cl = new LcClCurrentIssueNotify(ref reserved);
      NativeHandleImpl.GetOwnership(cl);
      return cl;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    internal unsafe global::LcClCurrentIssueNotify* GetNativePtr()
    {
      // The wrapper is held until the handle is read, because the raw pointer alone does not keep
      // it reachable.
      void* ptr = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive((object)this);
      return (global::LcClCurrentIssueNotify*)ptr;
    }
  }

  public partial class LcClCurrentIssue : NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcClCurrentIssue(ref NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Builds and registers the wrapper through NativeHandleImpl.GetOwnership. InternalCreator
    /// casts the base-typed result back.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcClCurrentIssue cl = new LcClCurrentIssue(ref reserved);
      NativeHandleImpl.GetOwnership(cl);
      return cl;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcClCurrentIssue InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcClCurrentIssue* ptr = (global::LcClCurrentIssue*)handleIn.ToPointer();
      if (ptr == null)
      {
        return null;
      }
      NativeHandleInit h = new NativeHandleInit((void*)ptr, ownership, parent);
      return (LcClCurrentIssue)InternalFactory(ref h);
    }

    internal unsafe global::LcClCurrentIssue* GetNativePtr()
    {
      void* ptr = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive((object)this);
      return (global::LcClCurrentIssue*)ptr;
    }

    /// <summary>
    /// These three are static and take no handle, so they bypass RuntimeChecks and need no
    /// LcClCurrentIssue instance.
    /// </summary>
    public static void Initialise()
    {
      Module1.brg();
    }

    public static void Terminate()
    {
      Module1.brf();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsInitialised()
    {
      return Module1.bre();
    }

    /// <summary>
    /// Forwards only the instance pointer, and no value comes back.
    /// </summary>
    public unsafe void OnGotFocus()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      Module1.bra(GetNativePtr());
      GC.KeepAlive((object)this);
    }

    /// <summary>
    /// The native pointer goes to SavedItem.InternalCreator with ownership You and this object as
    /// parent, so how null and ownership are handled is decided there.
    /// </summary>
    public unsafe SavedItem GetCurrentIssueAsSavedItem()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
      return SavedItem.InternalCreator((IntPtr)(void*)Module1.bqz(GetNativePtr()), NativeHandleOwnership.You, (NativeHandle)this);
    }

    /// <summary>
    /// Only issue is checked. comment_index and both flags reach the native call as given, with no
    /// range check here, and each bool is marshalled as one byte.
    /// </summary>
    public unsafe void SetCurrentIssueFromSavedItem(SavedItem issue, int comment_index, [MarshalAs(UnmanagedType.U1)] bool force_take_comment_element, [MarshalAs(UnmanagedType.U1)] bool show_issue)
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      global::LcClCurrentIssue* ptr = GetNativePtr();
      if (issue != null && issue.IsDisposed)
      {
        throw new ArgumentException("Argument 'issue' has been Disposed", "issue");
      }
      global::LcOpSavedItem* issuePtr = (global::LcOpSavedItem*)null;
      if ((NativeHandle)issue != (NativeHandle)null)
      {
        issuePtr = (global::LcOpSavedItem*)(void*)NativeHandleImpl.GetHandle((NativeHandle)issue);
      }
      Module1.bqy(ptr, issuePtr, comment_index, force_take_comment_element, show_issue);
      GC.KeepAlive((object)issue);
      GC.KeepAlive((object)comment_index);
      GC.KeepAlive((object)force_take_comment_element);
      GC.KeepAlive((object)show_issue);
      GC.KeepAlive((object)this);
    }

    public unsafe void ClearCurrentIssue()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      // Clears through the instance pointer alone. ClearCurrentTest below does the same for the
      // current test.
      Module1.bmm(GetNativePtr());
      GC.KeepAlive((object)this);
    }

    /// <summary>
    /// Wraps the returned pointer with ClashTest.InternalCreator, using ownership You and this
    /// object as parent, in the same way as GetCurrentIssueAsSavedItem.
    /// </summary>
    public unsafe ClashTest GetCurrentTest()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
      return ClashTest.InternalCreator((IntPtr)(void*)Module1.bqx(GetNativePtr()), NativeHandleOwnership.You, (NativeHandle)this);
    }

    public unsafe void SetCurrentTest(ClashTest test)
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      global::LcClCurrentIssue* ptr = GetNativePtr();
      // A disposed test is rejected. A null test reaches the native call as a null pointer.
      if (test != null && test.IsDisposed)
      {
        throw new ArgumentException("Argument 'test' has been Disposed", "test");
      }
      LcOclClashTest* testPtr = (LcOclClashTest*)null;
      if ((NativeHandle)test != (NativeHandle)null)
      {
        testPtr = (LcOclClashTest*)(void*)NativeHandleImpl.GetHandle((NativeHandle)test);
      }
      Module1.buj(ptr, testPtr);
      GC.KeepAlive((object)test);
      GC.KeepAlive((object)this);
    }

    public unsafe void ClearCurrentTest()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      Module1.bmn(GetNativePtr());
      GC.KeepAlive((object)this);
    }

    /// <summary>
    /// Passes the notify wrapper's native handle, or null. DelNotify below applies identical checks
    /// before its own native call.
    /// </summary>
    public unsafe void AddNotify(LcClCurrentIssueNotify notify)
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      global::LcClCurrentIssue* ptr = GetNativePtr();
      if (notify != null && notify.IsDisposed)
      {
        throw new ArgumentException("Argument 'notify' has been Disposed", "notify");
      }
      global::LcClCurrentIssueNotify* notify1 = (global::LcClCurrentIssueNotify*)null;
      if ((NativeHandle)notify != (NativeHandle)null)
      {
        notify1 = (global::LcClCurrentIssueNotify*)(void*)NativeHandleImpl.GetHandle((NativeHandle)notify);
      }
      Module1.bqw(ptr, notify1);
      GC.KeepAlive((object)notify);
      GC.KeepAlive((object)this);
    }

    public unsafe void DelNotify(LcClCurrentIssueNotify notify)
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      global::LcClCurrentIssue* ptr = GetNativePtr();
      // The same disposed and null rule as AddNotify applies before the handle is passed on.
      if (notify != null && notify.IsDisposed)
      {
        throw new ArgumentException("Argument 'notify' has been Disposed", "notify");
      }
      global::LcClCurrentIssueNotify* notify1 = (global::LcClCurrentIssueNotify*)null;
      if ((NativeHandle)notify != (NativeHandle)null)
      {
        notify1 = (global::LcClCurrentIssueNotify*)(void*)NativeHandleImpl.GetHandle((NativeHandle)notify);
      }
      Module1.bqv(ptr, notify1);
      GC.KeepAlive((object)notify);
      GC.KeepAlive((object)this);
    }

    public unsafe void RefreshComment()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      Module1.bmo(GetNativePtr());
      GC.KeepAlive((object)this);
    }

    /// <summary>
    /// PushDisable and PopDisable each pass only the instance pointer. No count of pushes against
    /// pops is kept on the managed side.
    /// </summary>
    public unsafe void PushDisable()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      Module1.bqu(GetNativePtr());
      GC.KeepAlive((object)this);
    }

    public unsafe void PopDisable()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      Module1.bqt(GetNativePtr());
      GC.KeepAlive((object)this);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool ValidateCurrentIssue()
    {
      // Passes true to RuntimeChecks, like the getters, and returns the native boolean unchanged.
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
      bool isValid = Module1.bqs(GetNativePtr());
      GC.KeepAlive((object)this);
      return isValid;
    }

    internal unsafe ValidateIssueResult ValidateIssue(SavedItem Issue)
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
      global::LcClCurrentIssue* ptr = GetNativePtr();
      // A disposed issue raises ArgumentException. A null issue becomes a null LcOpSavedItem
      // pointer.
      if (Issue != null && Issue.IsDisposed)
      {
        throw new ArgumentException("Argument 'Issue' has been Disposed", "Issue");
      }
      global::LcOpSavedItem* issuePtr = (global::LcOpSavedItem*)null;
      if ((NativeHandle)Issue != (NativeHandle)null)
      {
        issuePtr = (global::LcOpSavedItem*)(void*)NativeHandleImpl.GetHandle((NativeHandle)Issue);
      }
      global::LcClCurrentIssue.ValidateIssueResult validateIssueResult = Module1.bqr(ptr, issuePtr);
      GC.KeepAlive((object)Issue);
      GC.KeepAlive((object)this);
      // This is a numeric cast from the native enum to the managed ValidateIssueResult, so the two
      // must keep matching values. For example, a native result of 2 becomes whichever managed
      // member has the value 2.
      return (ValidateIssueResult)validateIssueResult;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool ValidateCurrentTest()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
      bool isValid = Module1.bqq(GetNativePtr());
      GC.KeepAlive((object)this);
      return isValid;
    }

    /// <summary>
    /// Despite the parameter name Issue, this takes a ClashTest and converts it to a native clash
    /// test pointer under the same disposed and null rule.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool ValidateTest(ClashTest Issue)
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
      global::LcClCurrentIssue* ptr = GetNativePtr();
      if (Issue != null && Issue.IsDisposed)
      {
        throw new ArgumentException("Argument 'Issue' has been Disposed", "Issue");
      }
      LcOclClashTest* issuePtr = (LcOclClashTest*)null;
      if ((NativeHandle)Issue != (NativeHandle)null)
      {
        issuePtr = (LcOclClashTest*)(void*)NativeHandleImpl.GetHandle((NativeHandle)Issue);
      }
      bool isValid = Module1.bqp(ptr, issuePtr);
      GC.KeepAlive((object)Issue);
      GC.KeepAlive((object)this);
      return isValid;
    }
  }
}
