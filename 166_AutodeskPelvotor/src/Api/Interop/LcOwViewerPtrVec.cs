/*
 * Wraps a native vector of viewer pointers in two layers. LcOwViewerPtrVecBase holds the element
 * operations, and LcOwViewerPtrVec adds only its own cleanup, factory, creator and typed pointer.
 * PushBack, Find and Reserve cast this handle to LcUVoidPtrVector, call Module1 helpers, and pass
 * an LcOwViewer argument as an untyped pointer. InternalCreator builds a wrapper from a raw
 * pointer, an ownership kind and a parent. InternalCleanup later uses that ownership kind to
 * decide whether the native vector is released, its weak reference dropped, or only the handle
 * cleared.
 */
namespace Autodesk.Pelvotor.Api.Interop {
  using System;
  using System.Runtime.InteropServices;
  using System.Diagnostics.CodeAnalysis;
  using System.ComponentModel;
  using Autodesk.Pelvotor.Internal.ApiImplementation;


[Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Sealed, "LcOwViewerPtrVecBase")]
public class LcOwViewerPtrVecBase : NativeHandle {
  [EditorBrowsable(EditorBrowsableState.Never)]
  unsafe protected override void
  InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue) {
    // With queue true, an eEXTERNAL wrapper throws before anything is touched; with queue false,
    // an eEXTERNAL handle falls through every branch and is only cleared.
    if (queue)
       if (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership (this))
         throw new InvalidOperationException ("Internal error: !Api::Interop::LcOwViewerPtrVecBase should be supressed for eEXTERNAL");
    var handle = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
    if (null != handle) {
      var currOwnership = NativeHandleImpl.GetOwnership (this);
      // Counted and wrapper ownership share one release path; any other ownership apart from weak
      // reference releases nothing here.
      if (currOwnership == NativeHandleOwnership.eREF_COUNTED || currOwnership == NativeHandleOwnership.eWRAPPER) {
        if (queue) {
          var native = (jd *)(void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
          NativeFunctions.ths ( 
            native
          );
          ;
        } else {
          var native = (jd *)(void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
          // The pointer is read again from the handle, and on this path thr is only called when it
          // is non-null.
          if (null != native) NativeFunctions.thr (native, 1);
        }
      }
      else if (currOwnership == NativeHandleOwnership.eWEAK_REFERENCE) {
        if (queue) {
          var weakRef = (LcUWeakReferenceHandle *)NativeHandleImpl.GetWeakRef (this);
          if (null != weakRef) {
            // The stored weak reference is set to zero before ssz releases it, so a later cleanup
            // pass finds nothing and does not release it a second time.
            NativeHandleImpl.SetWeakRef (this, 0);
            NativeFunctions.ssz (weakRef);
          }
        } else {
          // With queue false, the weak reference is left to NativeHandleImpl.CleanupAnyWeakRef
          // instead of ssz.
          NativeHandleImpl.CleanupAnyWeakRef (this);
        }
      }
    }
    // Runs on every path, so the wrapper holds no pointer once cleanup has finished.
    NativeHandleImpl.SetHandle (this, System.IntPtr.Zero);
          GC.KeepAlive(this);
  }

  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected LcOwViewerPtrVecBase(ref NativeHandleInit init) : base (ref init) {

  }



  /// <summary>
  /// Builds a base-typed wrapper from an init record; the result of the ownership query is
  /// discarded.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  public static new NativeHandle InternalFactory(ref NativeHandleInit reserved) {
    var instance = new LcOwViewerPtrVecBase(ref reserved);
    NativeHandleImpl.GetOwnership(instance);
    return instance;
  }

  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Sealed)]
  public override bool IsReadOnly {[return: MarshalAs(UnmanagedType.U1)] get { return false; }}
  [EditorBrowsable(EditorBrowsableState.Never)]
  unsafe public static new LcOwViewerPtrVecBase
  InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) {
    LcOwViewerPtrVecBase wrapper;
    {
      var native = (jd *)handleIn.ToPointer ();
      if (null == native) return null;
      NativeHandleInit init;
      init.NativePtr = (void*)native;
      init.Ownership = ownership;
      init.Source = parent;
      wrapper = new LcOwViewerPtrVecBase (ref init);
      NativeHandleImpl.GetOwnership (wrapper);
    }
    return wrapper;
  }

  /// <summary>
  /// Returns the stored handle cast to jd, without calling RuntimeChecks.
  /// </summary>
  unsafe internal jd *
  GetNativePtr() {
    void* native;
native = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
     return (jd *)native;
  }
  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Sealed)]
  unsafe public void 
  PushBack(LcOwViewer x) {
    // A disposed element is rejected, but null reaches Module1.snt as a null pointer. This wrapper
    // keeps no reference to x, so keeping x's managed wrapper alive after the call is up to the
    // caller.
    NativeHandleImpl.RuntimeChecks (this);
    void* native;
    if (null != (object)x && x.IsDisposed)
      throw new ArgumentException ("Argument 'x' has been Disposed", "x");
    global::LcOwViewer * x_;
    x_ = null;
    if (x != (NativeHandle)null)
    x_ = (global::LcOwViewer *)(void *)(System.IntPtr)NativeHandleImpl.GetHandle(x);
    
    native = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
    
      Module1.snt (
        (LcUVoidPtrVector *)native
        , 
        (void *)x_
      );
    
    GC.KeepAlive(x);
    GC.KeepAlive(this);
  }
  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Sealed)]
  unsafe public int 
  Find(LcOwViewer to_find) {
    // Unlike the other methods, this one calls RuntimeChecks with a second argument of true.
    // Elements are matched by native pointer, a null to_find is searched for as a null pointer,
    // and the int from Module1.tdx is returned as it is.
    NativeHandleImpl.RuntimeChecks (this, true);
    void* native;
    if (null != (object)to_find && to_find.IsDisposed)
      throw new ArgumentException ("Argument 'to_find' has been Disposed", "to_find");
    global::LcOwViewer * to_find_;
    to_find_ = null;
    if (to_find != (NativeHandle)null)
    to_find_ = (global::LcOwViewer *)(void *)(System.IntPtr)NativeHandleImpl.GetHandle(to_find);
    
    native = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
    int index = Module1.tdx (
        (LcUVoidPtrVector *)native
        , 
        (void *)to_find_
      );
    
    GC.KeepAlive(to_find);
    GC.KeepAlive(this);
    return index;
  }
  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Other, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Sealed)]
  unsafe public void 
  Reserve(int n) {
    // n goes to Module1.szh unchanged; a zero or negative count is not checked on the managed
    // side.
    NativeHandleImpl.RuntimeChecks (this);
    void* native;
    {}
    native = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
    
      Module1.szh (
        (LcUVoidPtrVector *)native
        , 
        n
      );
    
    GC.KeepAlive(n);
    GC.KeepAlive(this);
  }
}

[Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Encapsulated, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Sealed, "LcOwViewerPtrVec")]
public class LcOwViewerPtrVec : LcOwViewerPtrVecBase {
  [EditorBrowsable(EditorBrowsableState.Never)]
  unsafe protected override void
  InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue) {
    if (queue)
       if (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership (this))
         throw new InvalidOperationException ("Internal error: !Api::Interop::LcOwViewerPtrVec should be supressed for eEXTERNAL");
    var handle = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
    if (null != handle) {
      var currOwnership = NativeHandleImpl.GetOwnership (this);
      if (currOwnership == NativeHandleOwnership.eREF_COUNTED || currOwnership == NativeHandleOwnership.eWRAPPER) {
        if (queue) {
          var native = (global::LcOwViewerPtrVec *)(void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
          NativeFunctions.thq ( 
            native
          );
          ;
        } else {
          var native = (global::LcOwViewerPtrVec *)(void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
          // thp receives the typed vector pointer and 1, just as thr does in the base.
          if (null != native) NativeFunctions.thp (native, 1);
        }
      }
      else if (currOwnership == NativeHandleOwnership.eWEAK_REFERENCE) {
        if (queue) {
          var weakRef = (LcUWeakReferenceHandle *)NativeHandleImpl.GetWeakRef (this);
          if (null != weakRef) {
            NativeHandleImpl.SetWeakRef (this, 0);
            NativeFunctions.ssz (weakRef);
          }
        } else {
          NativeHandleImpl.CleanupAnyWeakRef (this);
        }
      }
    }
    NativeHandleImpl.SetHandle (this, System.IntPtr.Zero);
          GC.KeepAlive(this);
  }

  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected LcOwViewerPtrVec(ref NativeHandleInit init) : base (ref init) {

  }



  /// <summary>
  /// Hides the base factory, so the factory on this type yields the derived wrapper with its own
  /// cleanup.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  public static new NativeHandle InternalFactory(ref NativeHandleInit reserved) {
    var instance = new LcOwViewerPtrVec(ref reserved);
    NativeHandleImpl.GetOwnership(instance);
    return instance;
  }

  [Autodesk.Pelvotor.Internal.ApiImplementation.Api(Autodesk.Pelvotor.Internal.ApiImplementation.ApiProductLine.Navisworks, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaGroup.Kernel, Autodesk.Pelvotor.Internal.ApiImplementation.ApiAreaSubGroup.Encapsulated, Autodesk.Pelvotor.Internal.ApiImplementation.ApiStatus.Sealed)]
  public override bool IsReadOnly {[return: MarshalAs(UnmanagedType.U1)] get { return false; }}
  /// <summary>
  /// Uses the same null check and init record as the base InternalCreator, but builds an
  /// LcOwViewerPtrVec, so the derived cleanup applies.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  unsafe public static new LcOwViewerPtrVec
  InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) {
    LcOwViewerPtrVec wrapper;
    {
      var native = (global::LcOwViewerPtrVec *)handleIn.ToPointer ();
      if (null == native) return null;
      NativeHandleInit init;
      init.NativePtr = (void*)native;
      init.Ownership = ownership;
      init.Source = parent;
      wrapper = new LcOwViewerPtrVec (ref init);
      NativeHandleImpl.GetOwnership (wrapper);
    }
    return wrapper;
  }

  /// <summary>
  /// Hides the base GetNativePtr and returns the same handle typed as the derived native vector.
  /// </summary>
  unsafe internal new global::LcOwViewerPtrVec *
  GetNativePtr() {
    void* native;
native = (void *)(System.IntPtr)NativeHandleImpl.GetHandle(this);
          GC.KeepAlive(this);
     return (global::LcOwViewerPtrVec *)native;
  }

}
}
