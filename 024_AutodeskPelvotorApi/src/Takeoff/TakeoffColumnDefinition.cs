using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Takeoff;

/// <summary>
/// Defines the properties of a conceptual column. A conceptual column is a
/// nominal column that you define as part of the logical database structure,
/// in which a column may hold a variable, a property or something else. This
/// is distinct from a physical column, which is where the conceptual columns
/// are mapped to in the takeoff sheets.
/// </summary>
public partial class TakeoffColumnDefinition : NativeHandle
{
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected TakeoffColumnDefinition(
        ref NativeHandleInit init)
        : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(
        ref NativeHandleInit reserved)
    {
        var instance = new TakeoffColumnDefinition(ref reserved);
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

    internal unsafe LcTkFixedColumnDef* GetNativePtr()
    {
        var result = (LcTkFixedColumnDef*)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        return result;
    }

    private unsafe bool GetIsPrimaryKey()
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        var result = NativeMethods.TkFixedColumnDefIsPrimaryKey(GetNativePtr());
        GC.KeepAlive(this);
        return result;
    }

    /// <summary>
    /// Determines whether this is the unique identifying column.
    /// </summary>
    public bool IsPrimaryKey => GetIsPrimaryKey();

    private unsafe bool GetIsNullable()
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        var result = NativeMethods.TkFixedColumnDefIsNullable(GetNativePtr());
        GC.KeepAlive(this);
        return result;
    }

    /// <summary>
    /// Indicates whether the column can hold a null value. It still
    /// may need configuring before use, as null indicates that it may
    /// contain a null value.
    /// </summary>
    public bool IsNullable => GetIsNullable();

    private unsafe string GetName()
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        // The native name is converted to a wide string and copied while this wrapper is still
        // kept alive, so later native changes do not alter the returned string.
        var result = new string(NativeMethods.GetWideString(NativeMethods.TkFixedColumnDefGetName(GetNativePtr())));
        GC.KeepAlive(this);
        return result;
    }

    /// <summary>
    /// The column name.
    /// </summary>
    public string Name { get { return GetName(); } set { SetName(value); } }

    /// <summary>
    /// The display name of the column.
    /// </summary>
    public string DisplayName { get { return GetDisplayName(); } }
}
