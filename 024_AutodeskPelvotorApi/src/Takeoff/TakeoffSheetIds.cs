using System;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api.Takeoff;

/// <summary>
/// Defines the globally unique identifier of a takeoff sheet.
/// </summary>
public class TakeoffSheetIds : NativeHandle
{
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected TakeoffSheetIds(
        ref NativeHandleInit init)
        : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(
        ref NativeHandleInit reserved)
    {
        var instance = new TakeoffSheetIds(ref reserved);
        NativeHandleImpl.GetOwnership(instance);
        return instance;
    }

    /// <summary>
    /// Indicates whether the instance has been marked read-only.
    /// - Returns false if the instance has local ownership.
    /// - Returns the const status of the deriving object if it has borrowed ownership
    /// - Returns the const status of the owning object if it has adopted ownership
    /// </summary>
    public override bool IsReadOnly
    {
        get
        {
            return InternalIsReadOnlyByOwnership();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe TakeoffSheetIds InternalCreator(
        IntPtr handleIn,
        NativeHandleOwnership ownership,
        NativeHandle parent)
    {
        // The native type is a single sheet id even though this class name is plural.
        var handle = (LcTkSheetId*)handleIn.ToPointer();
        if (handle == null)
        {
            return null;
        }

        var init = new NativeHandleInit(handle, ownership, parent);
        return (TakeoffSheetIds)InternalFactory(ref init);
    }

    /// <summary>
    /// The returned pointer is valid only as long as this wrapper or its owning parent keeps the
    /// handle.
    /// </summary>
    internal unsafe LcTkSheetId* GetNativePtr()
    {
        var result = (LcTkSheetId*)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        return result;
    }
}
