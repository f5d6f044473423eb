/*
 * Gives a GUI settings native object a managed LcOpElement wrapper. It offers a factory that
 * builds the wrapper and then calls GetOwnership on it, a fixed non-read-only flag, and a way to
 * get back the typed native pointer.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class LcTlGUISettingsElement : LcOpElement
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected LcTlGUISettingsElement(ref NativeHandleInit init)
        : base(ref init)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
        // The object is built before NativeHandleImpl.GetOwnership gets it. This is the same order
        // used by the other wrappers.
        LcTlGUISettingsElement _LcTlGUISettingsElement = new LcTlGUISettingsElement(ref reserved);
        
        NativeHandleImpl.GetOwnership(_LcTlGUISettingsElement);
        return _LcTlGUISettingsElement;
    }

    public override bool IsReadOnly
    {
        [return : MarshalAs(UnmanagedType.U1)]
        get
        {
            return false;
        }
    }

    internal unsafe global::LcTlGUISettingsElement *GetNativePtr()
    {
        // Casts the handle kept by NativeHandleImpl back to the native element type, for use by
        // native calls.
        return (global::LcTlGUISettingsElement *)((IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
    }
}
}
