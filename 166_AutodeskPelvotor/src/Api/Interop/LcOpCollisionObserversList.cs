/*
 * Wraps a native LcOpCollisionObserversList pointer in a managed NativeHandle and frees it
 * according to how the handle is owned. InternalCreator and InternalFactory build instances from a
 * NativeHandleInit that carries the pointer, the ownership and the parent, and GetNativePtr hands
 * the raw pointer back for native calls. InternalCleanup undoes this work. Its queue flag chooses
 * between dropping a reference and destructing the object directly, and it nulls the stored handle
 * at the end, so a second cleanup finds nothing to free.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
#pragma warning restore 1591



  public class LcOpCollisionObserversList
    : NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InternalCleanup(bool queue)
    {
      // On the queued path an externally owned handle is an internal error, as the exception
      // message states, so it throws before any native call.
      if (queue == true && NativeHandleOwnership.eEXTERNAL == this.GetOwnership())
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpCollisionObserversList should be supressed for eEXTERNAL");
      }
      unsafe
      {
        IntPtr handle = this.GetHandle();
        // Keeping this reachable until the handle has been read stops the collector from
        // finalizing the wrapper while its pointer is still in use.
        GC.KeepAlive(this);

        void* p = (void*)handle.ToPointer();
        // A null pointer skips all release work but still falls through to the final SetHandle.
        if (p != null)
        {
          switch (this.GetOwnership())      
          {
          // Ref-counted and wrapper handles share one path. Queued cleanup drops a reference
          // through Release, while non-queued cleanup destructs the object directly, passing 1 as
          // the second argument.
          case NativeHandleOwnership.eREF_COUNTED:
          case NativeHandleOwnership.eWRAPPER:
            {
              if (queue == true)
              {
                void* hdl = (void*)this.GetHandle().ToPointer();
                GC.KeepAlive(this);
                Marshal.MarshalLcOpCollisionObserversList_Release((global::LcOpCollisionObserversList*)hdl);
              }
              else
              {
                global::LcOpCollisionObserversList* hdl = (global::LcOpCollisionObserversList*)this.GetHandle().ToPointer();
                GC.KeepAlive(this);
                if (hdl != null)
                {
                Marshal.MarshalLcOpCollisionObserversList_Destruct(hdl, 1);
                }
              }
              break;
            }
            // For a weak reference only the weak-reference handle is released, never the object
            // itself. The field is zeroed before Release so a later cleanup cannot release it
            // again.
            case NativeHandleOwnership.eWEAK_REFERENCE:
            {
              if (queue == true)
              {
                LcUWeakReferenceHandle* wr = (LcUWeakReferenceHandle*)this.GetWeakRef().ToPointer();
                if (wr != null)
                {
                  this.SetWeakRef(new IntPtr(0));
                  Marshal.MarshalLcUWeakReferenceHandle_Release(wr);
                }
              }
              else
              {
                // The non-queued path leaves any held weak reference to the base class helper.
                this.CleanupAnyWeakRef();
              }
              break;
            }
          // default: NativeHandleOwnership.eEXTERNAL, NativeHandleOwnership.eMANAGED -- do nothing
          }
        }
        // mark handle as null to ensure cleanup is only done once
        this.SetHandle(new IntPtr(0));
        GC.KeepAlive(this);

      }
    }

#pragma warning disable 1591 // disable warning info for undocumented API

    [SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpCollisionObserversList(ref NativeHandleInit init)
    : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved) 
    {
      LcOpCollisionObserversList instance = new LcOpCollisionObserversList(ref reserved);
      instance.GetOwnership();
      return (NativeHandle)instance;
    }

    /// <summary>
    /// Always false, so writes through this wrapper are never blocked by ownership.
    /// </summary>
    public override bool IsReadOnly 
    { get { return false;
      
    } }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOpCollisionObserversList InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) 
    {
      unsafe
      { 
        global::LcOpCollisionObserversList* p = (global::LcOpCollisionObserversList*)handleIn.ToPointer();
        // A null native pointer gives null rather than an empty wrapper, so callers must check the
        // result.
        if (p == null) 
        {
          return null;
        }
        NativeHandleInit init;
        init.NativePtr = p;
        init.Ownership = ownership;
        init.Source = parent;

        LcOpCollisionObserversList instance = new LcOpCollisionObserversList(ref init);
        instance.GetOwnership();
        return instance;
      }
    }

    /// <summary>
    /// Returns the handle typed as the native struct; after InternalCleanup this is null.
    /// </summary>
    internal unsafe global::LcOpCollisionObserversList* GetNativePtr()
    {
        IntPtr hdl = this.GetHandle();
        GC.KeepAlive(this);
        return (global::LcOpCollisionObserversList*)hdl.ToPointer();
    }
 #pragma warning restore 1591
  }
}
