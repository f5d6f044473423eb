/*
 * Forwards ModelRefreshStatus combinations to native functions. Each static method casts its
 * managed status values to the native Status enum, calls the matching native routine and casts the
 * result back. The combining methods are static and never read a handle, so they run no
 * RuntimeChecks and need no instance. The instance plumbing of InternalCreator, InternalFactory
 * and GetNativePtr wraps a native pointer the same way the formula cache wrapper does.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using ModelRefreshStatus = Autodesk.Pelvotor.Api.Takeoff.ModelRefreshStatus;

namespace Autodesk.Pelvotor.Api.Interop;

public class LcTkModelRefreshStatusUtility : NativeHandle
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcTkModelRefreshStatusUtility(
        ref NativeHandleInit init)
        : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(
        ref NativeHandleInit reserved)
    {
        var instance = new LcTkModelRefreshStatusUtility(ref reserved);
        NativeHandleImpl.GetOwnership(instance);
        return instance;
    }

    /// <summary>
    /// Indicates whether the instance has been marked read-only.
    /// Always returns false.
    /// </summary>
    public override bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcTkModelRefreshStatusUtility InternalCreator(
        IntPtr handleIn,
        NativeHandleOwnership ownership,
        NativeHandle parent)
    {
        // A null pointer yields null rather than a wrapper, and InternalFactory is not reached.
        var handle = (global::LcTkModelRefreshStatusUtility*)handleIn.ToPointer();
        if (handle == null)
        {
            return null;
        }

        var init = new NativeHandleInit(handle, ownership, parent);
        return (LcTkModelRefreshStatusUtility)InternalFactory(ref init);
    }

    internal unsafe global::LcTkModelRefreshStatusUtility* GetNativePtr()
    {
        var result = (global::LcTkModelRefreshStatusUtility*)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        return result;
    }

    /// <summary>
    /// The rule for folding the overridden flag into the status lives in native code. This method
    /// only converts the values in and out.
    /// </summary>
    public static ModelRefreshStatus CombineOverridden(ModelRefreshStatus current, bool overridden)
    {
        // The casts go by numeric value, so ModelRefreshStatus and the native Status enum must
        // keep the same underlying numbers. A member present on one side only would come back as
        // an unnamed value.
        var result = (ModelRefreshStatus)NativeMethods.TkModelRefreshStatusCombineOverridden((global::LcTkModelRefreshStatus.Status)current, overridden);
        GC.KeepAlive(current);
        GC.KeepAlive(overridden);
        return result;
    }

    public static ModelRefreshStatus CombineError(ModelRefreshStatus current, bool error)
    {
        var result = (ModelRefreshStatus)NativeMethods.TkModelRefreshStatusCombineError((global::LcTkModelRefreshStatus.Status)current, error);
        GC.KeepAlive(current);
        GC.KeepAlive(error);
        return result;
    }

    /// <summary>
    /// Unlike the two flag-based combiners, this one takes a second status instead of a bool, and
    /// both statuses are converted before the call.
    /// </summary>
    public static ModelRefreshStatus CombineChangedOrDeleted(ModelRefreshStatus current, ModelRefreshStatus changedOrDeleted)
    {
        var result = (ModelRefreshStatus)NativeMethods.TkModelRefreshStatusCombineChangedOrDeleted((global::LcTkModelRefreshStatus.Status)current, (global::LcTkModelRefreshStatus.Status)changedOrDeleted);
        GC.KeepAlive(current);
        GC.KeepAlive(changedOrDeleted);
        return result;
    }

    /// <summary>
    /// The sum is worked out in native code. The managed side converts first, second and the
    /// result.
    /// </summary>
    public static ModelRefreshStatus SumModelRefreshStatus(ModelRefreshStatus first, ModelRefreshStatus second)
    {
        var result = (ModelRefreshStatus)NativeMethods.TkModelRefreshStatusSum((global::LcTkModelRefreshStatus.Status)first, (global::LcTkModelRefreshStatus.Status)second);
        GC.KeepAlive(first);
        GC.KeepAlive(second);
        return result;
    }
}
