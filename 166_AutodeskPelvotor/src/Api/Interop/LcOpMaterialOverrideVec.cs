/*
 * Wraps a native blr_op_materialoverride_vec pointer in a managed NativeHandle and releases it
 * according to the ownership kind recorded for that handle. InternalCreator and InternalFactory
 * build instances from a NativeHandleInit record carrying the pointer, the ownership and the
 * source parent, and GetNativePtr reads the stored pointer back for interop calls. InternalCleanup
 * chooses a native release call from the ownership kind and from whether cleanup is queued, then
 * zeroes the stored handle. Defining CODE_ANALYSIS keeps the SuppressMessage attributes below in
 * effect, since that attribute is conditional on this symbol.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop;

public partial class LcOpMaterialOverrideVec : NativeHandle
{
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    protected unsafe override void InternalCleanup([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
    {
        // Queued cleanup is not expected for eEXTERNAL handles, so arriving here with one is
        // reported as an internal error rather than ignored.
        if (queue && global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
        {
            throw new global::System.InvalidOperationException("Internal error: !Api::Interop::LcOpMaterialOverrideVec should be supressed for eEXTERNAL");
        }
        System.IntPtr handle = global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
        // Keeps the wrapper reachable until the handle has been read, so it cannot be finalized in
        // the middle of the read.
        global::System.GC.KeepAlive((object)this);
        // A zero handle skips every release step, and only the reset to zero at the end runs.
        if ((System.IntPtr)0 != handle)
        {
            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership = global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
            // eWRAPPER and eREF_COUNTED drop a native reference in the else branches; every other
            // kind frees nothing for the vector itself, and only eWEAK_REFERENCE frees its
            // weak-reference record.
            if ((ownership != global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER) && (ownership != global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED))
            {
                if (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE == ownership)
                {
                    if (queue)
                    {
                        LcUWeakReferenceHandle* native_weak_ref = (LcUWeakReferenceHandle*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
                        if (null != native_weak_ref)
                        {
                            // The stored weak reference is cleared before it is freed, so a later
                            // cleanup sees null and does not free the same record twice.
                            global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0L);
                            global::Autodesk.Internal.InteropServices.ExternalInterop.FreeLcOpObject(native_weak_ref);
                        }
                    }
                    else
                    {
                        // Non-queued weak-reference cleanup is passed entirely to NativeHandleImpl
                        // instead of freeing the record here.
                        global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }
            else if (queue)
            {
                // The queued path releases through InteropDelReference instead of the direct
                // DelReference call used below.
                System.IntPtr handleIn = global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
                global::System.GC.KeepAlive((object)this);
                global::Autodesk.Internal.InteropServices.ExternalInterop.InteropDelReference((blr_op_materialoverride_vec*)handleIn.ToPointer());
            }
            else
            {
                System.IntPtr handleIn2 = global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
                blr_op_materialoverride_vec* ptr = (blr_op_materialoverride_vec*)handleIn2.ToPointer();
                global::System.GC.KeepAlive((object)this);
                if (ptr != null)
                {
                    // Drops exactly one reference count on the native vector.
                    global::Autodesk.Internal.InteropServices.ExternalInterop.DelReference(ptr, 1u);
                }
            }
        }
        // The handle is reset on every path, including the zero-handle path, so GetNativePtr
        // returns null afterwards and a repeated cleanup takes the zero-handle branch.
        global::System.IntPtr intPtr = (global::System.IntPtr)0;
        global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, intPtr);
        global::System.GC.KeepAlive((object)this);
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpMaterialOverrideVec(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
        : base(ref init)
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
        // The init record is passed straight to the protected constructor, so the caller fills in
        // the pointer, ownership and source.
        LcOpMaterialOverrideVec result = new LcOpMaterialOverrideVec(ref reserved);
        global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
        return result;
    }

    public override global::System.Boolean IsReadOnly
    {
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        get
        {
            // Always reports the vector as writable, whatever its ownership kind.
            return false;
        }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public unsafe static global::Autodesk.Pelvotor.Api.Interop.LcOpMaterialOverrideVec InternalCreator(global::System.IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, global::Autodesk.Pelvotor.Api.NativeHandle parent)
    {
        blr_op_materialoverride_vec* ptr = (blr_op_materialoverride_vec*)handleIn.ToPointer();
        // A null native pointer gives a null wrapper rather than an empty one, so callers must
        // check for null.
        if (null == ptr)
        {
            return null;
        }
        global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init;
        init.NativePtr = (void*)ptr;
        init.Ownership = ownership;
        // The parent handle is stored as the source of the new wrapper together with the given
        // ownership kind.
        init.Source = parent;
        LcOpMaterialOverrideVec result = new LcOpMaterialOverrideVec(ref init);
        global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
        return result;
    }

    /// <summary>
    /// Returns a null pointer once InternalCleanup has zeroed the handle, so callers must not
    /// dereference the result without checking it.
    /// </summary>
    internal unsafe blr_op_materialoverride_vec* GetNativePtr()
    {
        System.IntPtr handle = global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
        global::System.GC.KeepAlive((object)this);
        return (blr_op_materialoverride_vec*)handle.ToPointer();
    }
}
