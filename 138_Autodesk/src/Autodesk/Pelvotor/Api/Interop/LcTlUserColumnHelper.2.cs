/*
 * Wraps a native column helper and its callback type as managed handles. The helper is reached
 * through the static Instance property, which reads a native instance pointer every time it is
 * accessed. Callback wrappers are passed into RegisterDelegate or UnRegisterDelegate. Both methods
 * reject disposed callbacks, turn a null callback into a null native pointer, and keep the helper
 * wrapper alive across the native call. Terminate is a static native call that needs no instance.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class LcTlUserColumnHelperCallback : NativeHandle
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected LcTlUserColumnHelperCallback(ref NativeHandleInit init)
        : base(ref init)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
        // Builds the callback wrapper and then calls NativeHandleImpl.GetOwnership on it.
        LcTlUserColumnHelperCallback _LcTlUserColumnHelperCallback = new LcTlUserColumnHelperCallback(ref reserved);
        
        NativeHandleImpl.GetOwnership(_LcTlUserColumnHelperCallback);
        return _LcTlUserColumnHelperCallback;
    }

    public override bool IsReadOnly
    {
        [return : MarshalAs(UnmanagedType.U1)]
        get
        {
            return false;
        }
    }

    internal unsafe global::LcTlUserColumnHelperCallback *GetNativePtr()
    {
        // Undoes the wrapping so the callback can be handed to native code by pointer.
        return (global::LcTlUserColumnHelperCallback *)((IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
    }
}

[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public partial class LcTlUserColumnHelper : LcOpStateWatcher
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcTlUserColumnHelper(ref NativeHandleInit init)
        : base(ref init)
    {
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
        // Same two steps as the callback factory: construct, then call
        // NativeHandleImpl.GetOwnership.
        LcTlUserColumnHelper _LcTlUserColumnHelper = new LcTlUserColumnHelper(ref reserved);
        
        NativeHandleImpl.GetOwnership(_LcTlUserColumnHelper);
        return _LcTlUserColumnHelper;
    }

    public override bool IsReadOnly
    {
        [return : MarshalAs(UnmanagedType.U1)]
        get
        {
            return false;
        }
    }

    internal unsafe global::LcTlUserColumnHelper *GetNativePtr()
    {
        return (global::LcTlUserColumnHelper *)((IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
    }
    
    public static void Terminate()
    {
        // Goes straight to native code, with no instance and no RuntimeChecks.
        global::Module1.ahb();
    }
    
    private static unsafe LcTlUserColumnHelper GetInstance()
    {
        // The native instance pointer is read through a pointer-to-pointer cast. It is wrapped as
        // NativeHandleOwnership.Unowned with no parent, unlike the Owned wrappers that the
        // provider lookups create.
        global::LcTlUserColumnHelper* r = *(global::LcTlUserColumnHelper **) global::Module1.ss;
        return (LcTlUserColumnHelper) InternalCreator((IntPtr) r , NativeHandleOwnership.Unowned, null);
    }

    /// Gets LcTlUserColumnHelper instance.
    public static LcTlUserColumnHelper Instance
    {
        get
        {
            // Each read calls GetInstance again; no wrapper is cached on the managed side.
            return GetInstance();

        }
    }

    public unsafe void RegisterDelegate(LcTlUserColumnHelperCallback pDelegate)
    {
        // RuntimeChecks is called with false here, where the data source provider getters pass
        // true.
        NativeHandleImpl.RuntimeChecks(this, false);
        
        global::LcTlUserColumnHelper* native0 = GetNativePtr();
        // A disposed callback is rejected before its handle is read. A null callback is allowed
        // and is passed to native code as a null pointer.
        if (pDelegate != null && pDelegate.IsDisposed)
        {
            throw new ArgumentException("Argument 'pDelegate' has been Disposed", "pDelegate");
        }
        global::LcTlUserColumnHelperCallback* native1;
        if (pDelegate == null)
        {
            native1 = (global::LcTlUserColumnHelperCallback*) IntPtr.Zero;
        } else {
            native1 = (global::LcTlUserColumnHelperCallback*)((IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(pDelegate)).ToPointer();
        }
        global::Module1.aha(native0, native1);
        
        // Keeps this wrapper reachable until the native call returns, so it cannot be finalized
        // while native0 is still in use.
        GC.KeepAlive(this);
    }

    public unsafe void UnRegisterDelegate(LcTlUserColumnHelperCallback pDelegate)
    {
        NativeHandleImpl.RuntimeChecks(this, false);
        
        global::LcTlUserColumnHelper* native0 = GetNativePtr();
        if (pDelegate != null && pDelegate.IsDisposed)
        {
            throw new ArgumentException("Argument 'pDelegate' has been Disposed", "pDelegate");
        }
        global::LcTlUserColumnHelperCallback* native1;
        if (pDelegate == null)
        {
            native1 = (global::LcTlUserColumnHelperCallback*) IntPtr.Zero;
        } else {
            native1 = (global::LcTlUserColumnHelperCallback*)((IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(pDelegate)).ToPointer();
        }
        // The argument handling matches RegisterDelegate, so the same callback object turns into
        // the same native pointer in both methods.
        global::Module1.agz(native0, native1);
        
        GC.KeepAlive(this);
    }
}
}
