/*
 * Wraps a native formula cache pointer as a NativeHandle so managed code can read the cache's
 * entry count and empty it. Wrappers come from InternalCreator, which turns a raw pointer into an
 * instance through InternalFactory. Each instance method runs NativeHandleImpl.RuntimeChecks, gets
 * the pointer from GetNativePtr and calls the matching native function.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop;

public class LcTkFormulaCache : NativeHandle
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcTkFormulaCache(
        ref NativeHandleInit init)
        : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(
        ref NativeHandleInit reserved)
    {
        // Every instance built here goes through GetOwnership before it is returned, so a wrapper
        // never reaches a caller without that step.
        var instance = new LcTkFormulaCache(ref reserved);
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
    public static unsafe LcTkFormulaCache InternalCreator(
        IntPtr handleIn,
        NativeHandleOwnership ownership,
        NativeHandle parent)
    {
        var handle = (global::LcTkFormulaCache*)handleIn.ToPointer();
        // A null pointer gives back null instead of a wrapper around nothing, so callers must
        // check the result.
        if (handle == null)
        {
            return null;
        }

        var init = new NativeHandleInit(handle, ownership, parent);
        return (LcTkFormulaCache)InternalFactory(ref init);
    }

    internal unsafe global::LcTkFormulaCache* GetNativePtr()
    {
        var result = (global::LcTkFormulaCache*)NativeHandleImpl.GetHandle(this);
        // KeepAlive keeps the wrapper reachable until the pointer has been read from it.
        GC.KeepAlive(this);
        return result;
    }

    /// <summary>
    /// Returns the size of the formula cache.
    /// </summary>
    /// <returns></returns>
    public unsafe int Size()
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        var result = NativeMethods.TkFormulaCacheSize(GetNativePtr());
        // Holding the wrapper alive past the native call stops it from being collected while the
        // native code still uses the pointer.
        GC.KeepAlive(this);
        return result;
    }

    /// <summary>
    /// Clears all the entries from the cache.
    /// </summary>
    public unsafe void Clear()
    {
        // Clear passes false to RuntimeChecks where Size passes true; this flag is the only
        // difference in how the two calls are checked.
        NativeHandleImpl.RuntimeChecks(this, false);
        NativeMethods.TkFormulaCacheClear(GetNativePtr());
        GC.KeepAlive(this);
    }
}
