/*
 * Wraps native data source provider entries as managed NativeHandle objects. Each instance getter
 * follows the same steps: run RuntimeChecks, take the native pointer, call one native accessor and
 * convert the result. The static members list and look up entries. FindByProvider and GetEntry
 * both wrap native results through InternalCreator as Owned wrappers with no parent. Because of
 * that, they return null when native code returns a null pointer.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class LcTlDataSourceProviderV8 : NativeHandle
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected LcTlDataSourceProviderV8(ref NativeHandleInit init)
        : base(ref init)
    {
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
        // Construction comes first, then NativeHandleImpl.GetOwnership runs on the finished
        // object.
        LcTlDataSourceProviderV8 _LcTlDataSourceProviderV8 = new LcTlDataSourceProviderV8(ref reserved);
        
        NativeHandleImpl.GetOwnership(_LcTlDataSourceProviderV8);
        return _LcTlDataSourceProviderV8;
    }

    public override bool IsReadOnly
    {
        [return : MarshalAs(UnmanagedType.U1)]
        get
        {
            // The value is fixed at false for every provider wrapper.
            return false;
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe LcTlDataSourceProviderV8 InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
        global::LcTlDataSourceProviderV8* handle = (global::LcTlDataSourceProviderV8*)handleIn.ToPointer();
        // A null pointer returns null before the factory runs, so no wrapper around an empty
        // handle is created.
        if (handle == null)
        {
            return null;
        }
        
        NativeHandleInit init = new NativeHandleInit(handle, ownership, parent);
        return (LcTlDataSourceProviderV8)LcTlDataSourceProviderV8.InternalFactory(ref init);
    }

    internal unsafe global::LcTlDataSourceProviderV8 *GetNativePtr()
    {
        // Undoes the pointer-to-handle step in InternalCreator. Every native call below depends on
        // it.
        return (global::LcTlDataSourceProviderV8 *)((IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
    }

    public unsafe LcTlDataSourceProviderV8Provider GetProvider()
    {
        // Every instance getter calls RuntimeChecks with true before it touches the native
        // pointer.
        NativeHandleImpl.RuntimeChecks(this, true);
        
        global::LcTlDataSourceProviderV8* native0 = GetNativePtr();
        var ret = global::Module1.aft(native0);
        
        // The native result is converted with an explicit cast, with no null or range check on the
        // managed side.
        return (LcTlDataSourceProviderV8Provider)ret;
    }

    public unsafe string GetV8Id()
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        
        global::LcTlDataSourceProviderV8* native0 = GetNativePtr();
        char * ret = global::Module1.afu(native0);
        
        // new string(char*) copies the null-terminated UTF-16 text into a new managed string, so
        // the result does not depend on the native buffer afterwards. GetProgId, GetId and GetName
        // use the same pattern.
        return new string(ret);
    }

    public unsafe string GetProgId()
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        
        global::LcTlDataSourceProviderV8* native0 = GetNativePtr();
        char * ret = global::Module1.afv(native0);
        
        return new string(ret);
    }

    public unsafe string GetId()
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        
        global::LcTlDataSourceProviderV8* native0 = GetNativePtr();
        char * ret = global::Module1.afw(native0);
        
        return new string(ret);
    }

    public unsafe string GetName()
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        
        global::LcTlDataSourceProviderV8* native0 = GetNativePtr();
        char * ret = global::Module1.afx(native0);
        
        return new string(ret);
    }

    /// <summary>
    /// The return is marshalled as a one-byte boolean (UnmanagedType.U1).
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool GetRequiresNow64Surrogate()
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        
        global::LcTlDataSourceProviderV8* native0 = GetNativePtr();
        bool ret = global::Module1.afy(native0);
        
        return ret;
    }

    public static unsafe LcTlDataSourceProviderV8 FindByProvider(LcTlDataSourceProviderV8Provider provider)
    {
        // A null provider is not rejected; it goes to native code as a null pointer. Otherwise the
        // provider's handle is unwrapped to its native pointer.
        global::LcTlDataSourceProviderV8* r = global::Module1.ahh( provider == null ? (global::LcTlDataSourceProviderV8.Provider*) IntPtr.Zero : (global::LcTlDataSourceProviderV8.Provider*) ((IntPtr)NativeHandleImpl.GetHandle(provider)).ToPointer());
        // The result is wrapped as Owned with no parent. A null native result makes
        // InternalCreator return null.
        return (LcTlDataSourceProviderV8) InternalCreator((IntPtr) r , NativeHandleOwnership.Owned, null);
    }

    public static int GetEntryCount()
    {
        // Static, with no instance or RuntimeChecks needed.
        int ret = global::Module1.xp();
        return ret;
    }
    
    public static unsafe LcTlDataSourceProviderV8 GetEntry(int ndx)
    {
        // ndx goes to native code with no range check here. Each non-null result is wrapped by a
        // new InternalFactory call, so two calls with the same index give two separate managed
        // objects.
        global::LcTlDataSourceProviderV8* ret = global::Module1.afz(ndx);
        return (LcTlDataSourceProviderV8)InternalCreator((IntPtr) ret, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.Owned, null);
    }
}
}
