/*
 * Wraps a native find-cache enumerator pointer in a managed handle and decides how that pointer is
 * released when the handle is cleaned up. Instances come from InternalFactory or InternalCreator,
 * which pass the pointer, ownership and parent through a NativeHandleInit to the base class.
 * InternalCleanup later reads that ownership back to choose between an immediate delete, a queued
 * delete or a weak-reference release. It then clears the stored handle in every case.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOpFindCacheEnum : NativeHandle
  {
    /// <summary>
    /// A true queue defers owned objects to QueueDelete and releases a weak reference directly,
    /// while the non-queued path deletes owned objects at once. Externally owned pointers are never
    /// freed here, only detached, and asking for queued cleanup of one throws.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup(
               [System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)] Boolean queue)
    {
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpFindCacheEnum should be supressed for eEXTERNAL");

      void* pInt = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
      // Keeps the wrapper reachable until the raw pointer has been read, so a finalizer cannot
      // release the native object in between.
      GC.KeepAlive(this);
      if (pInt != null)
      {
        NativeHandleOwnership own = NativeHandleImpl.GetOwnership(this);
        if (own == NativeHandleOwnership.eWRAPPER  || own == NativeHandleOwnership.eREF_COUNTED )
        {
          if (queue)
          {
            void* thisPtr = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
            GC.KeepAlive(this);
            global::LcOpFindCacheEnum.QueueDelete((global::LcOpFindCacheEnum*)thisPtr);
          }
          else
          {
            void* thisPtr = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
            GC.KeepAlive(this);

            global::LcOpFindCacheEnum.Delete(thisPtr, 1);
          }
        }
        else if (own == NativeHandleOwnership.eWEAK_REFERENCE)
        {
        if (queue)
        {
          LcUWeakReferenceHandle* refPtr =
         (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef( this);
          if (refPtr != null)
          {
            // The stored weak reference is cleared before it is released, so a second cleanup
            // finds null and does not release the same handle twice.
            NativeHandleImpl.SetWeakRef(this, (LcUWeakReferenceHandle*)null);
            LcUWeakReferenceHandle.Release(refPtr);
          }
        }
        else
          NativeHandleImpl.CleanupAnyWeakRef(this);

        }
      }

      IntPtr hostNull = ((IntPtr)(void*)null);
      // Runs for every ownership kind, including eEXTERNAL and a pointer that was already null, so
      // GetNativePtr returns null afterwards.
      NativeHandleImpl.SetHandle( this, hostNull);
      GC.KeepAlive(this);
    }
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    protected LcOpFindCacheEnum(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var result = new LcOpFindCacheEnum(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }
    public override Boolean IsReadOnly
    {
      [return: System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public static unsafe LcOpFindCacheEnum InternalCreator(
                            IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
            LcOpFindCacheEnum result;
      var handle = (global::LcOpFindCacheEnum*)handleIn.ToPointer();
      // A null native pointer yields null rather than a wrapper around nothing.
      if (handle == null)
      {
        return null;
      }
      else
      {
        NativeHandleInit init;
        init.NativePtr = (void*)handle;
        init.Ownership = ownership;
        init.Source = parent;
	    result = new LcOpFindCacheEnum(ref init);
        NativeHandleImpl.GetOwnership(result);
        return result;
      }
    }
    internal unsafe global::LcOpFindCacheEnum* GetNativePtr()
    {
      void* pInt = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
      GC.KeepAlive(this);
      return (global::LcOpFindCacheEnum*)pInt;
    }
  } //LcOpFindCacheEnum
} //Autodesk.Pelvotor.Api.Interop
