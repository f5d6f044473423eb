/*
 * Wraps a native saved-item-types object. InternalCreator turns a raw pointer into a wrapper,
 * recording its ownership and parent, and returns null for a null pointer. InternalCleanup later
 * releases the native object according to that ownership and clears the handle. GetNativePtr reads
 * the same handle back as a typed pointer.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System.Runtime.InteropServices;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;

  public class LcOpSavedItemTypes : NativeHandle
  {
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected override unsafe void InternalCleanup([MarshalAs( UnmanagedType.U1 )] bool queue)
    {
        // Queued cleanup must never see external ownership; it throws before the handle is
        // touched.
        if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
        { throw new InvalidOperationException("Internal error: !Api::Interop::LcOpSavedItemTypes should be supressed for eEXTERNAL"); }

        var native = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);

        if (null != native)
        {
            var ownership = NativeHandleImpl.GetOwnership(this);
            // Wrapper and ref-counted ownership release native memory, either queued through a
            // native call or deleted at once. Weak references only give up the weak link. External
            // ownership does nothing here.
            switch(ownership)
            {
            case NativeHandleOwnership.eWRAPPER:
            case NativeHandleOwnership.eREF_COUNTED:
                if ( queue ) NativeFunctions.uod((global::LcOpSavedItemTypes*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this));
                else Module1.delete(native, 1ul);
                break;
            case NativeHandleOwnership.eWEAK_REFERENCE:
                if ( queue )
                {
                    // The weak reference is reset on the wrapper before it is handed on, so the
                    // wrapper keeps no pointer to it.
                    var weakref = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                    if (weakref != null)
                    { NativeHandleImpl.SetWeakRef(this, 0); NativeFunctions.ssz(weakref); }
                }
                else NativeHandleImpl.CleanupAnyWeakRef(this);
                break;
            }
        }

        // Runs after the switch whenever no exception was thrown, so later calls and a second
        // cleanup see a null handle.
        var handle = (IntPtr)0;
        NativeHandleImpl.SetHandle(this, handle); GC.KeepAlive(this);
    }

    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected LcOpSavedItemTypes(ref NativeHandleInit init) : base(ref init) { }

    /// <summary>
    /// Creates a new wrapper.
    /// </summary>
    /// <param name="reserved">Initialization data.</param>
    /// <returns>The new wrapper</returns>
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    new public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
        var retVal = new LcOpSavedItemTypes(ref reserved);
        NativeHandleImpl.GetOwnership(retVal);
        return  retVal;
    }

    public override bool IsReadOnly
    {
        [return: MarshalAs( UnmanagedType.U1 )]
        get
        { return false; }
    }

    [EditorBrowsable( EditorBrowsableState.Never )]
    new public static unsafe LcOpSavedItemTypes InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
        LcOpSavedItemTypes retVal;
        var handle_ = (global::LcOpSavedItemTypes*)(void*)handleIn;
        // A null native pointer gives a null wrapper rather than an empty one, so callers must
        // check the result.
        if (null == handle_)
        { return  null; }
        var init = new NativeHandleInit();
        init.NativePtr = handle_;
        init.Ownership = ownership;
        // The parent handle is stored as the source of the new wrapper.
        init.Source = parent;
        retVal = new LcOpSavedItemTypes(ref init);
        NativeHandleImpl.GetOwnership(retVal);
        return  retVal;
    }

    internal unsafe global::LcOpSavedItemTypes* GetNativePtr()
    {
        void* retVal = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        return  (global::LcOpSavedItemTypes*)retVal;
    }

  }	// class LcOpSavedItemTypes

}	// namespace Autodesk.Pelvotor.Api.Interop
