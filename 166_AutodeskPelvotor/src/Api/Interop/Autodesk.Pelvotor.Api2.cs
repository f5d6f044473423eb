/*
 * Wraps a native element item selection, a set of saved-item paths, and forwards queries, edits
 * and set operations on it to NativeFunctions. Every public method follows the same steps: it
 * calls NativeHandleImpl.RuntimeChecks on this wrapper, reads the native pointer, validates its
 * arguments and makes one native call. It then calls GC.KeepAlive so the wrappers involved stay
 * reachable until that call has returned. Wrappers are made by InternalFactory or InternalCreator,
 * and InternalCleanup releases the native side according to the ownership recorded at creation.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop;

public class LcOpElementItemSelection : NativeHandle
{
  /// <summary>
  /// Releases the native side of this wrapper; queue selects between two release paths for each
  /// ownership kind. A queued cleanup of an eEXTERNAL wrapper throws before anything is touched.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
  {
    if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership((NativeHandle) this))
      throw new InvalidOperationException("Internal error: !Api::Interop::LcOpElementItemSelection should be supressed for eEXTERNAL");
    // With a zero handle no native call is made, but the handle is still reset below.
    if (NativeHandleImpl.GetHandle((NativeHandle) this).ToPointer() != null)
    {
      switch (NativeHandleImpl.GetOwnership((NativeHandle) this))
      {
        // Wrapper-owned and reference-counted handles share this branch. With queue, the pointer
        // goes to one native call; without it, the pointer goes to another call that also takes
        // the constant 1. The inner null test re-reads the handle first.
        case NativeHandleOwnership.eWRAPPER:
        case NativeHandleOwnership.eREF_COUNTED:
          if (queue)
          {
            NativeFunctions.rcr((global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) this).ToPointer());
            break;
          }
          global::LcOpElementItemSelection* handle = (global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) this).ToPointer();
          if (handle != null)
          {
            NativeFunctions.rcq(handle, 1U);
            break;
          }
          break;
        // For a weak reference, an unqueued cleanup is handed to
        // NativeHandleImpl.CleanupAnyWeakRef. A queued cleanup sets the stored weak reference to 0
        // on the wrapper before passing it to the native call, and does nothing if none is stored.
        case NativeHandleOwnership.eWEAK_REFERENCE:
          if (!queue)
          {
            NativeHandleImpl.CleanupAnyWeakRef((NativeHandle) this);
            break;
          }
          LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef((NativeHandle) this);
          if (weakRef != null)
          {
            NativeHandleImpl.SetWeakRef((NativeHandle) this, 0L);
            NativeFunctions.qmn(weakRef);
            break;
          }
          break;
      }
    }
    // Reached for every ownership kind, including eEXTERNAL and any kind without a case. As a
    // result, a cleanup that does not throw always leaves the wrapper holding a zero handle.
    NativeHandleImpl.SetHandle((NativeHandle) this, IntPtr.Zero);
    GC.KeepAlive((object) this);
  }

  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected LcOpElementItemSelection(ref NativeHandleInit init)
    : base(ref init)
  {
  }

  /// <summary>
  /// Used where only a NativeHandleInit is available; InternalCreator below builds the same init
  /// itself from a raw pointer.
  /// </summary>
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    LcOpElementItemSelection obj = new LcOpElementItemSelection(ref reserved);
    NativeHandleImpl.GetOwnership(obj);
    return obj;
  }

  public override bool IsReadOnly
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get => false;
  }

  /// <summary>
  /// Returns null rather than a wrapper for a zero pointer, so callers must check the result.
  /// Otherwise it records the pointer, the requested ownership and the parent as Source.
  /// InternalCleanup later reads that ownership to choose its release path.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static unsafe LcOpElementItemSelection InternalCreator(
    IntPtr handleIn,
    NativeHandleOwnership ownership,
    NativeHandle parent)
  {
    global::LcOpElementItemSelection* voidPointer = (global::LcOpElementItemSelection*) handleIn.ToPointer();
    if (voidPointer == null)
      return (LcOpElementItemSelection) null;
    NativeHandleInit init = new NativeHandleInit();
    init.NativePtr = (void*) voidPointer;
    init.Ownership = ownership;
    init.Source = parent;
    LcOpElementItemSelection obj = new LcOpElementItemSelection(ref init);
    NativeHandleImpl.GetOwnership(obj);
    return obj;
  }

  internal unsafe global::LcOpElementItemSelection* GetNativePtr()
  {
    return (global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle(this).ToPointer();
  }

  /// <summary>
  /// Unlike the SavedItemReference overload, this one allows a null item and sends it as a null
  /// native pointer; only a disposed item is rejected. The true passed to RuntimeChecks is shared
  /// by every query method here. AddPath, RemovePath, TogglePath, SelectNone and the three set
  /// operations pass false instead.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool IsSelected(SavedItem item)
  {
    NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
    global::LcOpElementItemSelection* handle = (global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) this).ToPointer();
    if ((object) item != null && item.IsDisposed)
      throw new ArgumentException("Argument 'item' has been Disposed", nameof (item));
    global::LcOpSavedItem* pPart = (global::LcOpSavedItem*) 0;
    if ((NativeHandle) item != (NativeHandle) null)
      pPart = (global::LcOpSavedItem*) NativeHandleImpl.GetHandle((NativeHandle) item).ToPointer();
    bool flag = NativeFunctions.rco(handle, pPart);
    GC.KeepAlive((object) item);
    GC.KeepAlive((object) this);
    return flag;
  }

  /// <summary>
  /// Uses the same native query as the SavedItem overload, but path must be non-null and
  /// undisposed; its handle is passed as an LcOpElementItemPath pointer.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool IsSelected(SavedItemReference path)
  {
    NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
    global::LcOpElementItemSelection* handle = (global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) this).ToPointer();
    if ((NativeHandle) null == (NativeHandle) path)
      throw new ArgumentNullException(nameof (path), "Argument 'path' is null");
    if ((object) path != null && path.IsDisposed)
      throw new ArgumentException("Argument 'path' has been Disposed", nameof (path));
    LcOpElementItemPath* pPart = (LcOpElementItemPath*) NativeHandleImpl.GetHandle((NativeHandle) path).ToPointer();
    bool flag = NativeFunctions.rco(handle, pPart);
    GC.KeepAlive((object) path);
    GC.KeepAlive((object) this);
    return flag;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool IsEmpty()
  {
    NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
    bool flag = NativeFunctions.rcn((global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) this).ToPointer());
    GC.KeepAlive((object) this);
    return flag;
  }

  /// <summary>
  /// Both selections must be live. Because sel is checked for null before disposal, a null sel
  /// gives ArgumentNullException rather than ArgumentException.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool IsEqual(LcOpElementItemSelection sel)
  {
    NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
    global::LcOpElementItemSelection* handle1 = (global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) this).ToPointer();
    if ((NativeHandle) null == (NativeHandle) sel)
      throw new ArgumentNullException(nameof (sel), "Argument 'sel' is null");
    if ((object) sel != null && sel.IsDisposed)
      throw new ArgumentException("Argument 'sel' has been Disposed", nameof (sel));
    global::LcOpElementItemSelection* handle2 = (global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) sel).ToPointer();
    bool flag = NativeFunctions.rcm(handle1, handle2);
    GC.KeepAlive((object) sel);
    GC.KeepAlive((object) this);
    return flag;
  }

  /// <summary>
  /// Builds the vector from this selection's own native pointer rather than from a separate native
  /// result. The vector gets eEXTERNAL ownership and this selection as its parent.
  /// </summary>
  public unsafe LcOpElementItemPathVector GetPaths()
  {
    NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
    LcOpElementItemPathVector elementItemPathVector = LcOpElementItemPathVector.InternalCreator(NativeHandleImpl.GetHandle((NativeHandle) this), NativeHandleOwnership.eEXTERNAL, (NativeHandle) this);
    GC.KeepAlive((object) this);
    return elementItemPathVector;
  }

  /// <summary>
  /// i is not range-checked here; it goes straight to the native lookup. The returned pointer is
  /// wrapped with eEXTERNAL ownership and this selection as its parent.
  /// </summary>
  public unsafe SavedItemReference GetPath(int i)
  {
    NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
    LcOpElementItemPath* handleIn = NativeFunctions.rcl((global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) this).ToPointer(), i);
    GC.KeepAlive((object) i);
    SavedItemReference path = SavedItemReference.InternalCreator((IntPtr) (void*) handleIn, NativeHandleOwnership.eEXTERNAL, (NativeHandle) this);
    GC.KeepAlive((object) this);
    return path;
  }

  /// <summary>
  /// This and the following mutating methods pass false to RuntimeChecks. Each rejects a null or
  /// disposed path before passing its handle to native code.
  /// </summary>
  public unsafe void AddPath(SavedItemReference path)
  {
    NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
    global::LcOpElementItemSelection* handle1 = (global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) this).ToPointer();
    if ((NativeHandle) null == (NativeHandle) path)
      throw new ArgumentNullException(nameof (path), "Argument 'path' is null");
    if ((object) path != null && path.IsDisposed)
      throw new ArgumentException("Argument 'path' has been Disposed", nameof (path));
    LcOpElementItemPath* handle2 = (LcOpElementItemPath*) NativeHandleImpl.GetHandle((NativeHandle) path).ToPointer();
    NativeFunctions.rck(handle1, handle2);
    GC.KeepAlive((object) path);
    GC.KeepAlive((object) this);
    GC.KeepAlive((object) this);
  }

  /// <summary>
  /// The method returns the native call's bool result unchanged.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool RemovePath(SavedItemReference path)
  {
    NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
    global::LcOpElementItemSelection* handle = (global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) this).ToPointer();
    if ((NativeHandle) null == (NativeHandle) path)
      throw new ArgumentNullException(nameof (path), "Argument 'path' is null");
    if ((object) path != null && path.IsDisposed)
      throw new ArgumentException("Argument 'path' has been Disposed", nameof (path));
    LcOpElementItemPath* pPart = (LcOpElementItemPath*) NativeHandleImpl.GetHandle((NativeHandle) path).ToPointer();
    bool flag = NativeFunctions.rcj(handle, pPart);
    GC.KeepAlive((object) path);
    GC.KeepAlive((object) this);
    return flag;
  }

  public unsafe void TogglePath(SavedItemReference path)
  {
    NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
    global::LcOpElementItemSelection* handle = (global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) this).ToPointer();
    if ((NativeHandle) null == (NativeHandle) path)
      throw new ArgumentNullException(nameof (path), "Argument 'path' is null");
    if ((object) path != null && path.IsDisposed)
      throw new ArgumentException("Argument 'path' has been Disposed", nameof (path));
    LcOpElementItemPath* pPart = (LcOpElementItemPath*) NativeHandleImpl.GetHandle((NativeHandle) path).ToPointer();
    NativeFunctions.rci(handle, pPart);
    GC.KeepAlive((object) path);
    GC.KeepAlive((object) this);
    GC.KeepAlive((object) this);
  }

  public unsafe void SelectNone()
  {
    NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
    NativeFunctions.rch((global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) this).ToPointer());
    GC.KeepAlive((object) this);
    GC.KeepAlive((object) this);
  }

  /// <summary>
  /// Combines sel into this selection through native code, and sel must be non-null and undisposed.
  /// IntersectSelection and SubtractSelection below check sel the same way before calling their own
  /// native entry.
  /// </summary>
  public unsafe void UniteSelection(LcOpElementItemSelection sel)
  {
    NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
    global::LcOpElementItemSelection* handle1 = (global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) this).ToPointer();
    if ((NativeHandle) null == (NativeHandle) sel)
      throw new ArgumentNullException(nameof (sel), "Argument 'sel' is null");
    if ((object) sel != null && sel.IsDisposed)
      throw new ArgumentException("Argument 'sel' has been Disposed", nameof (sel));
    global::LcOpElementItemSelection* handle2 = (global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) sel).ToPointer();
    NativeFunctions.rcg(handle1, handle2);
    GC.KeepAlive((object) sel);
    GC.KeepAlive((object) this);
    GC.KeepAlive((object) this);
  }

  public unsafe void IntersectSelection(LcOpElementItemSelection sel)
  {
    NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
    global::LcOpElementItemSelection* handle1 = (global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) this).ToPointer();
    if ((NativeHandle) null == (NativeHandle) sel)
      throw new ArgumentNullException(nameof (sel), "Argument 'sel' is null");
    if ((object) sel != null && sel.IsDisposed)
      throw new ArgumentException("Argument 'sel' has been Disposed", nameof (sel));
    global::LcOpElementItemSelection* handle2 = (global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) sel).ToPointer();
    NativeFunctions.rcf(handle1, handle2);
    GC.KeepAlive((object) sel);
    GC.KeepAlive((object) this);
    GC.KeepAlive((object) this);
  }

  public unsafe void SubtractSelection(LcOpElementItemSelection sel)
  {
    NativeHandleImpl.RuntimeChecks((NativeHandle) this, false);
    global::LcOpElementItemSelection* handle1 = (global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) this).ToPointer();
    if ((NativeHandle) null == (NativeHandle) sel)
      throw new ArgumentNullException(nameof (sel), "Argument 'sel' is null");
    if ((object) sel != null && sel.IsDisposed)
      throw new ArgumentException("Argument 'sel' has been Disposed", nameof (sel));
    global::LcOpElementItemSelection* handle2 = (global::LcOpElementItemSelection*) NativeHandleImpl.GetHandle((NativeHandle) sel).ToPointer();
    NativeFunctions.rce(handle1, handle2);
    GC.KeepAlive((object) sel);
    GC.KeepAlive((object) this);
    GC.KeepAlive((object) this);
  }
}
