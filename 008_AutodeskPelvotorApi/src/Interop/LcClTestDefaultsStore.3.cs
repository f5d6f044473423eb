/*
 * Wraps the native clash test-defaults store in a managed handle class whose only public
 * operations are static lifetime calls. InternalCreator turns a native pointer into a wrapper, or
 * into null when the pointer is null, and InternalFactory passes each new wrapper to
 * NativeHandleImpl.GetOwnership before returning it. Initialise, Terminate and IsInitialised
 * forward to native functions, and IsInitialised reads any non-zero native int as true.
 */
using System;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcClTestDefaultsStore : NativeHandle
  {
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected LcClTestDefaultsStore(ref NativeHandleInit init) : base(ref init) { }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcClTestDefaultsStore result = new LcClTestDefaultsStore(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Fixed at false, as in the other wrapper classes.
        return false;
      }
    }
    #region internal native linkage

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe LcClTestDefaultsStore InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcClTestDefaultsStoreImpl* pNative = (LcClTestDefaultsStoreImpl*)handleIn.ToPointer();
      if( pNative == null )
        return null;
      NativeHandleInit init = new NativeHandleInit((void*)pNative, ownership, parent);
      return (LcClTestDefaultsStore)InternalFactory(ref init);
    }

    internal unsafe LcClTestDefaultsStoreImpl* GetNativePtr()
    {
      // Other code in the assembly can call this internal accessor to get the typed pointer stored
      // at construction.
      return (LcClTestDefaultsStoreImpl*)NativeHandleImpl.GetHandle(this).ToPointer();
    }
    #endregion
    public static void Initialise()
    {
      LcClTestDefaultsStoreImpl.LcClTestDefaultsStore_Initialise();
    }
    public static void Terminate()
    {
      LcClTestDefaultsStoreImpl.LcClTestDefaultsStore_Terminate();
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsInitialised()
    {
      bool result = ( LcClTestDefaultsStoreImpl.LcClTestDefaultsStore_IsInitialised() != 0 );
      return result;
    }
  }
}
