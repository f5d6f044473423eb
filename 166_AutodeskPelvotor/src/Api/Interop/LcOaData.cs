/*
 * Wraps a native LcOaData pointer in a managed NativeHandle. InternalCreator and InternalFactory
 * build the wrapper from a pointer, an ownership kind and a parent. GetNativePtr reads the stored
 * pointer back. InternalCleanup detaches or frees the native side according to the ownership kind,
 * then clears the stored handle. IsReadOnly is fixed at false for this type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// General Purpose data structure.
  /// </summary>
  /// <exclude/>
  public class LcOaData : NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected unsafe override void InternalCleanup(
     [MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // A queued cleanup of an eEXTERNAL handle is an internal error and throws. A non-queued
      // cleanup of an eEXTERNAL handle matches no switch case, so nothing native is freed and only
      // the handle is cleared.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOaData should be supressed for eEXTERNAL");
      }

      global::LcOaData* ptr = (global::LcOaData*)(IntPtr)NativeHandleImpl.GetHandle(this);
      // KeepAlive keeps this wrapper reachable until the handle has been read, so it cannot be
      // collected while the raw pointer is in use.
      GC.KeepAlive(this);
      if (ptr != null) {
        NativeHandleOwnership own = NativeHandleImpl.GetOwnership(this);
        switch (own) {
          case NativeHandleOwnership.eWEAK_REFERENCE:
            if (queue) {
              LcUWeakReferenceHandle* pWeakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
              if (pWeakRef != null) {
              // The weak-reference slot is zeroed before the native call, so the wrapper no longer
              // holds a handle it has already passed on.
              NativeHandleImpl.SetWeakRef(this, 0);
                NativeFunctions.ssz(pWeakRef);
              }
            }
            else {
              // Outside the queue, weak-reference teardown is left entirely to CleanupAnyWeakRef.
              NativeHandleImpl.CleanupAnyWeakRef(this);
            }
            break;
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
            // As in Model and ModelGeometry, both paths free the native data: the queued path
            // calls a native release, and the non-queued path deletes the object directly.
            if (queue)
            {
              var __self_ptr = ((System.IntPtr)NativeHandleImpl
                                         .GetHandle(this));
              GC.KeepAlive(this);
              NativeFunctions.szx(((global::LcOaData*)__self_ptr));
            }
            else
            {
              var __self_ptr = ((System.IntPtr)NativeHandleImpl.GetHandle(this));
              GC.KeepAlive(this);
              Module1.delete(
                  ((void*)__self_ptr), 1ul);
            }
            break;
        }
      }

      // Set the cached native pointer  to nullptr.
      IntPtr ptr_null = (System.IntPtr)0;
      // Clearing the handle on every path means a repeated cleanup finds ptr null and skips the
      // switch, and GetNativePtr afterwards returns null.
      NativeHandleImpl.SetHandle(this, ptr_null);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Internal constructor wraps an existing native handle.
    /// </summary>
    /// <param name="init">The transport argument.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOaData(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
    : base(ref init)
    {
    }
    
    /// <exclude />
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      var result = new LcOaData(ref reserved);
      var __dummy = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl
                              .GetOwnership(result);
      return result;
    }

    /// <summary>
    /// Gets a value indicating if a public method can be invoked.
    /// </summary>
    /// <returns><c>true</c> if can InvokeMethod false otherwise</returns>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]get
      {
        // Unlike Model and ModelGeometry, which derive this from ownership, this wrapper reports
        // false regardless of ownership.
        return false;
      }
    }

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static LcOaData InternalCreator(
        IntPtr handleIn,
        NativeHandleOwnership ownership,
        NativeHandle parent)
    {
      global::LcOaData* value = (global::LcOaData*)handleIn.ToPointer();
      // A null native pointer yields a null wrapper rather than an empty one.
      if (value == null)
      {
        return null;
      }
    
      // The init struct carries the pointer, the ownership kind and the parent as Source into the
      // base constructor, which stores them for later lookups by NativeHandleImpl.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit __args;
      __args.NativePtr = ((global::LcOaData*)value);
      __args.Ownership = ownership;
      __args.Source = parent;

      LcOaData result = new LcOaData(ref __args);

      var __dummy = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl
                                .GetOwnership(result);
      return result;
    }

    /// <summary>
    /// Performs no runtime checks, unlike the Model getters, so it simply returns whatever handle
    /// is stored, null after cleanup.
    /// </summary>
    internal unsafe global::LcOaData* GetNativePtr()
    {
      void* thisPtr = ((System.IntPtr)NativeHandleImpl.GetHandle(this))
                                           .ToPointer();
      GC.KeepAlive(this);
      return ((global::LcOaData*)thisPtr);
    }
  }
}
