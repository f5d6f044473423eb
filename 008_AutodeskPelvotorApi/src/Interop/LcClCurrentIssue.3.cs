/*
 * Wraps the native current-issue object for clash detection, which holds a current issue as a
 * SavedItem and a current ClashTest, along with a notify object that can be attached to it. Static
 * Initialise, Terminate and IsInitialised forward to native code. Each instance method runs
 * NativeHandleImpl.RuntimeChecks, gets its own native pointer, turns any wrapper argument into a
 * native pointer and makes one native call. A null argument goes through as a null pointer, but a
 * disposed wrapper is rejected with ArgumentException before native code sees it. Returned items
 * and tests are wrapped with Referenced ownership and this object as parent.
 */
using System;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Calls no native functions of its own; in this code its instances appear only as the argument
  /// of AddNotify and DelNotify, which pass its pointer on.
  /// </summary>
  public class LcClCurrentIssueNotify : NativeHandle
  {
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected LcClCurrentIssueNotify(ref NativeHandleInit init) : base(ref init) { }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcClCurrentIssueNotify result = new LcClCurrentIssueNotify(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    #region internal native linkage

    internal unsafe LcClCurrentIssueNotifyImpl* GetNativePtr()
    {
      return (LcClCurrentIssueNotifyImpl*)NativeHandleImpl.GetHandle(this).ToPointer();
    }
    #endregion
  }
  public class LcClCurrentIssue : NativeHandle
  {
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected LcClCurrentIssue(ref NativeHandleInit init) : base(ref init) { }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcClCurrentIssue result = new LcClCurrentIssue(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    #region internal native linkage

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe LcClCurrentIssue InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcClCurrentIssueImpl* pNative = (LcClCurrentIssueImpl*)handleIn.ToPointer();
      if( pNative == null )
        return null;
      NativeHandleInit init = new NativeHandleInit((void*)pNative, ownership, parent);
      return (LcClCurrentIssue)InternalFactory(ref init);
    }

    internal unsafe LcClCurrentIssueImpl* GetNativePtr()
    {
      return (LcClCurrentIssueImpl*)NativeHandleImpl.GetHandle(this).ToPointer();
    }
    #endregion
    /// <summary>
    /// These static lifetime calls forward to native functions and keep no managed state;
    /// IsInitialised treats any non-zero native int as true.
    /// </summary>
    public static void Initialise()
    {
      LcClCurrentIssueImpl.LcClCurrentIssue_Initialise();
    }
    public static void Terminate()
    {
      LcClCurrentIssueImpl.LcClCurrentIssue_Terminate();
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsInitialised()
    {
      bool result = ( LcClCurrentIssueImpl.LcClCurrentIssue_IsInitialised() != 0 );
      return result;
    }
    public unsafe void OnGotFocus()
    {
      // Void methods in this class pass false to RuntimeChecks; methods that return a value built
      // from native data pass true.
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClCurrentIssueImpl.LcClCurrentIssue_OnGotFocus(GetNativePtr());
      System.GC.KeepAlive(this);
    }
    public unsafe SavedItem GetCurrentIssueAsSavedItem()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // Unlike the static getters of the report classes, this wrapper is set as parent; a null
      // native pointer gives a null SavedItem.
      return SavedItem.InternalCreator((System.IntPtr)LcClCurrentIssueImpl.LcClCurrentIssue_GetCurrentIssueAsSavedItem(GetNativePtr()), NativeHandleOwnership.Referenced, this);
    }
    public unsafe void SetCurrentIssueFromSavedItem(SavedItem issue, int comment_index)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // The native pointer of this object is fetched before the argument is checked, so
      // RuntimeChecks and GetNativePtr have already run when a disposed issue throws.
      LcClCurrentIssueImpl* pThis = GetNativePtr();
      // Rejecting a disposed wrapper here keeps its handle from reaching native code; a null issue
      // is allowed and sent as a null pointer.
      if (issue != null && issue.IsDisposed)
        throw new ArgumentException("Argument 'issue' has been Disposed", "issue");
      LcOpSavedItemImpl* pIssue = null;
      if (issue != null)
        pIssue = (LcOpSavedItemImpl*)NativeHandleImpl.GetHandle(issue).ToPointer();
      // comment_index is passed through unchanged, with no range check on the managed side.
      LcClCurrentIssueImpl.LcClCurrentIssue_SetCurrentIssueFromSavedItem(pThis, pIssue, comment_index);
      // Keeps this wrapper reachable until the native call returns; the issue argument gets no
      // KeepAlive.
      System.GC.KeepAlive(this);
    }
    public unsafe void ClearCurrentIssue()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClCurrentIssueImpl.LcClCurrentIssue_ClearCurrentIssue(GetNativePtr());
      System.GC.KeepAlive(this);
    }
    public unsafe ClashTest GetCurrentTest()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // Same wrapping as GetCurrentIssueAsSavedItem: Referenced ownership, this as parent, and
      // null when native returns null.
      return ClashTest.InternalCreator((System.IntPtr)LcClCurrentIssueImpl.LcClCurrentIssue_GetCurrentTest(GetNativePtr()), NativeHandleOwnership.Referenced, this);
    }
    public unsafe void SetCurrentTest(ClashTest test)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClCurrentIssueImpl* pThis = GetNativePtr();
      // Same argument handling as SetCurrentIssueFromSavedItem: a disposed test throws, and a null
      // test becomes a null pointer.
      if (test != null && test.IsDisposed)
        throw new ArgumentException("Argument 'test' has been Disposed", "test");
      LcOclClashTestImpl* pTest = null;
      if (test != null)
        pTest = (LcOclClashTestImpl*)NativeHandleImpl.GetHandle(test).ToPointer();
      LcClCurrentIssueImpl.LcClCurrentIssue_SetCurrentTest(pThis, pTest);
      System.GC.KeepAlive(this);
    }
    public unsafe void ClearCurrentTest()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClCurrentIssueImpl.LcClCurrentIssue_ClearCurrentTest(GetNativePtr());
      System.GC.KeepAlive(this);
    }
    /// <summary>
    /// AddNotify and DelNotify convert their argument identically, so a null notify reaches native
    /// code as a null pointer instead of being rejected.
    /// </summary>
    public unsafe void AddNotify(LcClCurrentIssueNotify notify)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClCurrentIssueImpl* pThat = GetNativePtr();
      if (notify != null && notify.IsDisposed)
        throw new ArgumentException("Argument 'notify' has been Disposed", "notify");
      LcClCurrentIssueNotifyImpl* pNotify = null;
      if (notify != null)
        pNotify = (LcClCurrentIssueNotifyImpl*)NativeHandleImpl.GetHandle(notify).ToPointer();
      LcClCurrentIssueImpl.LcClCurrentIssue_AddNotify(pThat, pNotify);
      System.GC.KeepAlive(this);
    }
    public unsafe void DelNotify(LcClCurrentIssueNotify notify)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClCurrentIssueImpl* pThat = GetNativePtr();
      if (notify != null && notify.IsDisposed)
        throw new ArgumentException("Argument 'notify' has been Disposed", "notify");
      LcClCurrentIssueNotifyImpl* pNotify = null;
      if (notify != null)
        pNotify = (LcClCurrentIssueNotifyImpl*)NativeHandleImpl.GetHandle(notify).ToPointer();
      LcClCurrentIssueImpl.LcClCurrentIssue_DelNotify(pThat, pNotify);
      System.GC.KeepAlive(this);
    }
    public unsafe void RefreshComment()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // Takes no arguments; only the native object's own state is involved.
      LcClCurrentIssueImpl.LcClCurrentIssue_RefreshComment(GetNativePtr());
      System.GC.KeepAlive(this);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool ValidateCurrentIssue()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // The native result is used directly as a bool here, whereas IsInitialised compares an int
      // with zero.
      bool result = LcClCurrentIssueImpl.LcClCurrentIssue_ValidateCurrentIssue(GetNativePtr());
      return result;
    }
    internal unsafe ValidateIssueResult ValidateIssue(SavedItem Issue)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcClCurrentIssueImpl* pThat = GetNativePtr();
      if (Issue != null && Issue.IsDisposed)
        throw new ArgumentException("Argument 'Issue' has been Disposed", "Issue");
      LcOpSavedItemImpl* pIssue = null;
      if (Issue != null)
        pIssue = (LcOpSavedItemImpl*)NativeHandleImpl.GetHandle(Issue).ToPointer();
      // The native int is cast straight to ValidateIssueResult; a C# enum cast never throws, so a
      // native code with no named member still yields a value.
      return (ValidateIssueResult)LcClCurrentIssueImpl.LcClCurrentIssue_ValidateIssue(pThat, pIssue);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool ValidateCurrentTest()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool result = LcClCurrentIssueImpl.LcClCurrentIssue_ValidateCurrentTest(GetNativePtr());
      return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool ValidateTest(ClashTest Issue)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcClCurrentIssueImpl* pThat = GetNativePtr();
      if (Issue != null && Issue.IsDisposed)
        throw new ArgumentException("Argument 'Issue' has been Disposed", "Issue");
      LcOclClashTestImpl* pIssue = null;
      if (Issue != null)
        pIssue = (LcOclClashTestImpl*)NativeHandleImpl.GetHandle(Issue).ToPointer();
      // Follows the same path as ValidateIssue, but the native result is taken as a bool rather
      // than cast to an enum.
      bool result = LcClCurrentIssueImpl.LcClCurrentIssue_ValidateTest(pThat, pIssue);
      return result;
    }
  }
}
