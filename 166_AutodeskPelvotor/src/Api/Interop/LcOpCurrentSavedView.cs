/*
 * Wraps a native object that holds the current saved view and lets managed code read or replace
 * it. Get and GetAnim wrap native pointers that the object exposes, marking them eEXTERNAL with
 * this instance as their source. Both Set overloads call the same native setter; the one-argument
 * form passes a null watcher. Every operation first runs RuntimeChecks, with true for reads and
 * false for writes, and InternalCleanup releases the handle according to its recorded ownership.
 */
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOpCurrentSavedView : Autodesk.Pelvotor.Api.NativeHandle
  {
    /// <summary>
    /// Releases the native object by ownership, then nulls the stored pointer on every path. A
    /// queued cleanup hands wrapper and ref-counted pointers to Lowlevel.Unreferenced and destroys
    /// any weak reference directly. An immediate cleanup frees the memory or calls
    /// CleanupAnyWeakRef.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected override void InternalCleanup(bool queue)
    {
      // An eEXTERNAL handle may only be cleaned up immediately, where it reaches the default case
      // and no native object is released; a queued request throws.
      if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
      {
        throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOpCurrentSavedView should be supressed for eEXTERNAL");
      }
      unsafe
      {
        global::LcOpCurrentSavedView* nativePtr = (global::LcOpCurrentSavedView*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
        System.GC.KeepAlive(this);
        // A null pointer means cleanup already ran, so only the final reset happens.
        if (nativePtr != null)
        {
          switch (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
          {
            default:
              break;
            case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER:
            case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED:
              if (queue)
              {
                global::LcOpCurrentSavedView* compatSafeData = (global::LcOpCurrentSavedView*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
                System.GC.KeepAlive(this);
                Autodesk.Pelvotor.Api.Interop.Lowlevel.Unreferenced(compatSafeData);
              }
              else
              {
                global::LcOpCurrentSavedView* compatSafeData = (global::LcOpCurrentSavedView*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
                System.GC.KeepAlive(this);
                LcMemory.Free(compatSafeData, 16ul);
              }
              break;
            case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE:
              if (queue)
              {
                LcUWeakReferenceHandle* compatSafeData = (LcUWeakReferenceHandle*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
                if (compatSafeData != null)
                {
                  // Clearing the stored weak reference first leaves no dangling pointer in the
                  // handle while InternalDtor runs.
                  Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0);
                  LcUWeakReferenceHandle.InternalDtor(compatSafeData);
                }
              }
              else
              {
                Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
              }
              break;
          }
        }
        // Nulling the pointer turns a second cleanup into a no-op and makes GetNativePtr return
        // null afterwards.
        global::LcOpCurrentSavedView* nullPtr = (global::LcOpCurrentSavedView*)0;
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, new System.IntPtr(nullPtr));
        System.GC.KeepAlive(this);
      }
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpCurrentSavedView(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      Autodesk.Pelvotor.Api.Interop.LcOpCurrentSavedView newMe = new Autodesk.Pelvotor.Api.Interop.LcOpCurrentSavedView(ref reserved);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(newMe);
      return newMe;
    }
    public override bool IsReadOnly
    {
      get
      {
        return false;
      }
    }
    /// <summary>
    /// A zero pointer returns null instead of an empty wrapper. Otherwise the pointer, ownership
    /// and parent are packed into a NativeHandleInit, with parent stored as Source.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe Autodesk.Pelvotor.Api.Interop.LcOpCurrentSavedView InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
    {
      global::LcOpCurrentSavedView* nativePtr = (global::LcOpCurrentSavedView*)handleIn.ToPointer();
      if (nativePtr == null)
      {
        return null;
      }
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit nhInit;
      nhInit.NativePtr = (void*)nativePtr;
      nhInit.Ownership = ownership;
      nhInit.Source = parent;
      Autodesk.Pelvotor.Api.Interop.LcOpCurrentSavedView newMe = new Autodesk.Pelvotor.Api.Interop.LcOpCurrentSavedView(ref nhInit);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership2 = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(newMe);
      return newMe;
    }
    internal unsafe global::LcOpCurrentSavedView* GetNativePtr()
    {
      global::LcOpCurrentSavedView* ret = (global::LcOpCurrentSavedView*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      return ret;
    }
    /// <summary>
    /// Reads the current view through the native getter and wraps it with eEXTERNAL ownership and
    /// this instance as source, so the returned wrapper is not marked as owning the item.
    /// </summary>
    public unsafe Autodesk.Pelvotor.Api.SavedItem Get()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcOpCurrentSavedView* compatSafeData = (global::LcOpCurrentSavedView*)
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      return Autodesk.Pelvotor.Api.SavedItem.InternalCreator(new System.IntPtr(Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpCurrentSavedViewGetPtrLcOpSavedItem(compatSafeData)), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// Follows the same pattern as Get but reads the viewpoint animation pointer, again wrapping it
    /// as eEXTERNAL with this as source.
    /// </summary>
    public unsafe Autodesk.Pelvotor.Api.SavedViewpointAnimation GetAnim()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcOpCurrentSavedView* compatSafeData = (global::LcOpCurrentSavedView*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      return Autodesk.Pelvotor.Api.SavedViewpointAnimation.InternalCreator(new System.IntPtr(Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpCurrentSavedViewGetPtrLcOpSavedViewpointAnimation(compatSafeData)), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// Replaces the current view without a state watcher by calling the same native setter as the
    /// two-argument overload with a null watcher pointer. A null view is allowed and is sent as a
    /// null pointer; a disposed view is rejected with ArgumentException.
    /// </summary>
    public unsafe void Set(Autodesk.Pelvotor.Api.SavedItem view)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcOpCurrentSavedView* compatSafeData = (global::LcOpCurrentSavedView*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      if ((object)view != null && view.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'view' has been Disposed", "view");
      }
      global::LcOpSavedItem* pview = (view == null
        ? (global::LcOpSavedItem*)0
        : (global::LcOpSavedItem*)
          Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(view));
      Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpCurrentSavedViewSet2LcOpSavedItemLcOpSavedItemLcOpStateWatcher(compatSafeData, pview, (global::LcOpStateWatcher*)0);
      // view stays reachable until the native setter returns, so it cannot be collected while its
      // pointer is in use.
      System.GC.KeepAlive(view);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Both arguments may be null and are then passed as null pointers. Each argument is checked
    /// for disposal before any pointer is read, so a disposed watcher throws even when view is
    /// valid. Example: Set(null, w) sends a null view together with w's native watcher.
    /// </summary>
    public unsafe void Set(Autodesk.Pelvotor.Api.SavedItem view, Autodesk.Pelvotor.Api.Interop.LcOpStateWatcher watcher)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcOpCurrentSavedView* compatSafeData = (global::LcOpCurrentSavedView*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      if ((object)view != null && view.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'view' has been Disposed", "view");
      }
      if ((object)watcher != null && watcher.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'watcher' has been Disposed", "watcher");
      }
      global::LcOpStateWatcher* pwatcher = (watcher == null
        ? (global::LcOpStateWatcher*)0
        : (global::LcOpStateWatcher*)
          Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(watcher));
      global::LcOpSavedItem* pview = (view == null
        ? (global::LcOpSavedItem*)0
        : (global::LcOpSavedItem*)
          Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(view));
      Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpCurrentSavedViewSet2LcOpSavedItemLcOpSavedItemLcOpStateWatcher(compatSafeData, pview, pwatcher);
      // view, watcher and this all stay reachable until the native call has returned.
      System.GC.KeepAlive(view);
      System.GC.KeepAlive(watcher);
      System.GC.KeepAlive(this);
    }
  }
}
