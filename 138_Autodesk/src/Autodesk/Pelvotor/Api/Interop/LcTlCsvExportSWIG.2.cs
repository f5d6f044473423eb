/*
 * Wraps a native CSV export object in a managed NativeHandle and adds one static check of whether
 * export is available. InternalCreator turns a raw native pointer into a wrapper by way of
 * InternalFactory, and returns null for a null pointer. GetNativePtr reads the pointer back out of
 * the handle. IsExportAvailable needs no instance.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class LcTlCsvExportSWIG : NativeHandle
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected LcTlCsvExportSWIG(ref NativeHandleInit init)
        : base(ref init)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
        // The wrapper is fully built before NativeHandleImpl.GetOwnership sees it; InternalCreator
        // sends every pointer-based creation through this factory.
        LcTlCsvExportSWIG _LcTlCsvExportSWIG = new LcTlCsvExportSWIG(ref reserved);
        
        NativeHandleImpl.GetOwnership(_LcTlCsvExportSWIG);
        return _LcTlCsvExportSWIG;
    }

    public override bool IsReadOnly
    {
        [return : MarshalAs(UnmanagedType.U1)]
        get
        {
            // The value is fixed at false, so this wrapper never reports itself as read-only.
            return false;
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe LcTlCsvExportSWIG InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
        global::LcTlCsvExportSWIG* handle = (global::LcTlCsvExportSWIG*)handleIn.ToPointer();
        // A null native pointer gives a null wrapper rather than a wrapper around an empty handle,
        // so callers must check for null.
        if (handle == null)
        {
            return null;
        }
        
        NativeHandleInit init = new NativeHandleInit(handle, ownership, parent);
        return (LcTlCsvExportSWIG)LcTlCsvExportSWIG.InternalFactory(ref init);
    }

    internal unsafe global::LcTlCsvExportSWIG *GetNativePtr()
    {
        // Gets the typed native pointer back from the handle kept by NativeHandleImpl; it undoes
        // the cast made in InternalCreator.
        return (global::LcTlCsvExportSWIG *)((IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsExportAvailable()
    {
        // The call is static and uses no handle, so it can be made before any export wrapper
        // exists.
        bool ret = global::Module1.agx();
        return ret;
    }
}
}
