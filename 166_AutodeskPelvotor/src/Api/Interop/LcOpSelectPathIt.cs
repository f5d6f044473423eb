/*
 * Wraps a native LcOpSelectPathIt pointer in a NativeHandle so managed code can hold it and
 * release it according to its ownership. InternalCreator and InternalFactory build wrappers from a
 * raw pointer or a prepared NativeHandleInit, and GetNativePtr hands the pointer back to interop
 * code. InternalCleanup frees or detaches the native object and then zeroes the handle. The
 * wrapper always reports itself as writable.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Api.Interop {

  #pragma warning disable 1591
  #pragma warning disable 1573
  #pragma warning disable 1572

  public partial class LcOpSelectPathIt : NativeHandle {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue) {
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)) {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpSelectPathIt should be supressed for eEXTERNAL");
      }
      var __inner = (System.IntPtr) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (__inner != System.IntPtr.Zero) {
        NativeHandleOwnership owner = NativeHandleImpl.GetOwnership(this);
        switch (owner) {
          case NativeHandleOwnership.eWRAPPER: {
            if (queue) {
                var __ptr = (global::LcOpSelectPathIt*) NativeHandleImpl.GetHandle(this);
                GC.KeepAlive(this);
                NativeFunctions.uys(__ptr);
            } else {
              var __ptr = (global::LcOpSelectPathIt*) NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              if (__ptr != null) {
                NativeFunctions.uyr(__ptr, 1);
              }
            }
            break;
          }
          case NativeHandleOwnership.eWEAK_REFERENCE: {
            if (queue) {
              // The weak-reference slot is cleared before ssz is called, so a repeated cleanup
              // cannot release the same weak reference twice.
              var weakRef = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
              if (weakRef != null) {
                NativeHandleImpl.SetWeakRef(this, 0);
                NativeFunctions.ssz(weakRef);
              }
            } else {
              NativeHandleImpl.CleanupAnyWeakRef(this);
            }
            break;
          }
          case NativeHandleOwnership.eREF_COUNTED: {
            if (queue) {
                var __ptr = (global::LcOpSelectPathIt*) NativeHandleImpl.GetHandle(this);
                GC.KeepAlive(this);
                NativeFunctions.uys(__ptr);
            } else {
              var __ptr = (global::LcOpSelectPathIt*) NativeHandleImpl.GetHandle(this);
              GC.KeepAlive(this);
              if (__ptr != null) {
                NativeFunctions.uyr(__ptr, 1);
              }
            }
            break;
          }
          default: {
            break;
          }
        }
      }
      // Zeroing happens on every path, so after cleanup the wrapper no longer refers to the native
      // object.
      var __last = System.IntPtr.Zero;
      NativeHandleImpl.SetHandle(this, __last);
      GC.KeepAlive(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpSelectPathIt(ref NativeHandleInit init) : base(ref init) {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
      var __this = new LcOpSelectPathIt(ref reserved);
      NativeHandleOwnership tmpOwn = NativeHandleImpl.GetOwnership(__this);
      return __this;
    }

    /// <summary>
    /// Read-only state here does not depend on ownership; it is always false.
    /// </summary>
    public override bool IsReadOnly {
      [return: MarshalAs(UnmanagedType.U1)]
      get {
        return false;
      }
    }


    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOpSelectPathIt InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) {
      var ptr = (global::LcOpSelectPathIt*) handleIn.ToPointer();
      if (ptr == null) {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = (void*) ptr;
      init.Ownership = ownership;
      init.Source = parent;
      var __retVal = new LcOpSelectPathIt(ref init);
      NativeHandleOwnership tmpOwn = NativeHandleImpl.GetOwnership(__retVal);
      return __retVal;
    }

    internal unsafe global::LcOpSelectPathIt* GetNativePtr() {
      // GC.KeepAlive keeps the wrapper from being collected before the handle has been read.
      var __o2n = (global::LcOpSelectPathIt*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return __o2n;
    }

  }

  #pragma warning restore 1591
  #pragma warning restore 1573
  #pragma warning restore 1572

}
