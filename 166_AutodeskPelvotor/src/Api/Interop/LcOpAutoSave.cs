/*
 * Wraps a native auto-save object in a managed handle and exposes static calls that drive
 * auto-save through the Lowlevel interop layer. The instance side only manages the native pointer.
 * InternalFactory and InternalCreator build the wrapper from a NativeHandleInit, GetNativePtr
 * reads the pointer back, and InternalCleanup releases it according to the ownership recorded for
 * the handle. The static members keep no managed state; each one forwards directly to a single
 * Lowlevel entry, so nothing here tracks how Begin and End calls pair up.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOpAutoSave : Autodesk.Pelvotor.Api.NativeHandle
  {
    /// <summary>
    /// Releases the native object and then clears the stored pointer. When queue is true, wrapper
    /// and ref-counted handles go to Lowlevel.Unreferenced instead of being freed, and a weak
    /// reference is destroyed directly. When queue is false, the memory is freed or
    /// CleanupAnyWeakRef runs. A queued cleanup of an eEXTERNAL handle is rejected; a non-queued
    /// one reaches the default case and frees nothing.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected override void InternalCleanup(bool queue)
    {
      // Example: queue true with eEXTERNAL ownership throws before anything is touched, while
      // queue false with the same ownership passes this check and only has its pointer cleared at
      // the end.
      if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
      {
        throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOpAutoSave should be supressed for eEXTERNAL");
      }
      unsafe
      {
        global::LcOpAutoSave* nativePtr = (global::LcOpAutoSave*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
        // KeepAlive keeps this wrapper reachable until the pointer has been read, so the collector
        // cannot reclaim it in the middle of the read.
        System.GC.KeepAlive(this);
        // A handle already cleared by an earlier cleanup skips every release branch, so a second
        // cleanup does not release the native object again.
        if (nativePtr != null)
        {
          switch (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
          {
            // Ownership values not listed here, such as eEXTERNAL, are not released by this
            // wrapper.
            default:
              break;
            case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER:
            case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED:
              if (queue)
              {
                global::LcOpAutoSave* compatSafeData = (global::LcOpAutoSave*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
                System.GC.KeepAlive(this);
                Autodesk.Pelvotor.Api.Interop.Lowlevel.Unreferenced(compatSafeData);
              }
              else
              {
                global::LcOpAutoSave* compatSafeData = (global::LcOpAutoSave*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
                System.GC.KeepAlive(this);
                LcMemory.Free(compatSafeData, 1ul);
              }
              break;
            case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE:
              if (queue)
              {
                LcUWeakReferenceHandle* compatSafeData = (LcUWeakReferenceHandle*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
                if (compatSafeData != null)
                {
                  // The stored weak reference is cleared before its destructor runs, so the handle
                  // no longer records a pointer that is being destroyed.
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
        // The handle is nulled on every path, including the default case, so later GetNativePtr
        // calls return null.
        global::LcOpAutoSave* nullPtr = (global::LcOpAutoSave*)0;
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, new System.IntPtr(nullPtr));
        System.GC.KeepAlive(this);
      }
    }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected LcOpAutoSave(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }
    /// <summary>
    /// Builds the wrapper through the protected constructor from a prepared NativeHandleInit and
    /// returns it typed as the base NativeHandle.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      Autodesk.Pelvotor.Api.Interop.LcOpAutoSave newMe = new Autodesk.Pelvotor.Api.Interop.LcOpAutoSave(ref reserved);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(newMe);
      return newMe;
    }
    /// <summary>
    /// Reports the wrapper as writable whatever its ownership.
    /// </summary>
    public override bool IsReadOnly
    {
      get
      {
        return false;
      }
    }
    /// <summary>
    /// Wraps an existing native pointer, recording the given ownership and storing parent as
    /// Source. A zero handle yields null instead of a wrapper, so callers must check the result.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe Autodesk.Pelvotor.Api.Interop.LcOpAutoSave InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
    {
      global::LcOpAutoSave* nativePtr = (global::LcOpAutoSave*)handleIn.ToPointer();
      if (nativePtr == null)
      {
        return null;
      }
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit nhInit;
      nhInit.NativePtr = (void*)nativePtr;
      nhInit.Ownership = ownership;
      nhInit.Source = parent;
      Autodesk.Pelvotor.Api.Interop.LcOpAutoSave newMe = new Autodesk.Pelvotor.Api.Interop.LcOpAutoSave(ref nhInit);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership2 = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(newMe);
      return newMe;
    }
    /// <summary>
    /// Returns the raw pointer without running RuntimeChecks; it is null once cleanup has run.
    /// </summary>
    internal unsafe global::LcOpAutoSave* GetNativePtr()
    {
      global::LcOpAutoSave* ret = (global::LcOpAutoSave*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      return ret;
    }
    /// <summary>
    /// The native result crosses the boundary as a one-byte boolean, as U1 marshalling specifies.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static bool RequestAutoSave()
    {
      return Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpAutoSaveStaticRequestAutoSave();
    }
    /// <summary>
    /// Each Begin and End method forwards to its own Lowlevel entry with no managed counter, so
    /// nothing here checks that an End follows its Begin.
    /// </summary>
    public static void BeginDisableAutoSave()
    {
      Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpAutoSaveStaticBeginDisableAutoSave();
    }
    public static void EndDisableAutoSave()
    {
      Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpAutoSaveStaticEndDisableAutoSave();
    }
    public static void BeginIgnoreSaves()
    {
      Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpAutoSaveStaticBeginIgnoreSaves();
    }
    public static void EndIgnoreSaves()
    {
      Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpAutoSaveStaticEndIgnoreSaves();
    }
    /// <summary>
    /// Returns the native result unchanged, marshalled as a one-byte boolean.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static bool NotifyAutoSaveBegin()
    {
      return Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpAutoSaveStaticNotifyAutoSaveBegin();
    }
    /// <summary>
    /// successful is passed unchanged to the native completion notification;
    /// NotifyAutoRecoverComplete below follows the same pattern.
    /// </summary>
    public static void NotifyAutoSaveComplete([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool successful)
    {
      Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpAutoSaveStaticNotifyAutoSaveComplete(successful);
      System.GC.KeepAlive(successful);
    }
    public static void NotifyAutoRecoverComplete([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool successful)
    {
      Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpAutoSaveStaticNotifyAutoRecoverComplete(successful);
      System.GC.KeepAlive(successful);
    }
    /// <summary>
    /// Forwards straight to the native reset; this class holds no managed state of its own to
    /// clear.
    /// </summary>
    public static void ResetAutoSaveState()
    {
      Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpAutoSaveStaticResetAutoSaveState();
    }
  }
}
