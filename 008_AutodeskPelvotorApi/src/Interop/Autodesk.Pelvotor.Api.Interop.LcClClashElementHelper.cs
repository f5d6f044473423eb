/*
 * Wraps a native clash element helper, derived from LcOpStateWatcher, and adds static lifecycle
 * calls that forward straight to native functions. Initialise, Terminate and IsInitialised need no
 * instance and run no runtime check. Instances are built through InternalFactory, which keeps the
 * ownership given with the native pointer.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop
{
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;

  using global::Autodesk.Pelvotor.Api;
  using global::Autodesk.Pelvotor.Internal.ApiImplementation;
  using ThisHandleType = global::LcClClashElementHelper;

  /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashElementHelper"]/docs/*' />
  public class LcClClashElementHelper : LcOpStateWatcher
  {

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashElementHelper"]/class/constructor1/*' />
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected LcClClashElementHelper(ref NativeHandleInit init) : base(ref init)
    {
    }


    /// <exclude />
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
        var  ret = new LcClClashElementHelper(ref reserved);
        NativeHandleImpl.GetOwnership(ret);
        return ret;
    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashElementHelper"]/class/method[@name="IsReadOnly"]/docs/*' />
    public override bool IsReadOnly
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        // Always false, so this helper is reported as writable whatever its native state.
        return false;
      }
    }

    internal unsafe ThisHandleType* GetNativePtr()
    {
      // Reinterprets the handle stored for this wrapper as a pointer to the native helper type.
      return (ThisHandleType*) NativeHandleImpl.GetHandle( this ).ToPointer();
    }


    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashElementHelper"]/class/method[@name="Initialise"]/docs/*' />
    public static void Initialise()
    {
      unsafe
      {
        // A static call with no wrapper and no RuntimeChecks, so whatever state it sets lives
        // entirely on the native side.
        global::Module1.aif();
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashElementHelper"]/class/method[@name="Terminate"]/docs/*' />
    public static void Terminate()
    {
      unsafe
      {
        global::Module1.aie();
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashElementHelper"]/class/method[@name="IsInitialised"]/docs/*' />
    [return: MarshalAs( UnmanagedType.U1 )]
    public static bool IsInitialised()
    {
      unsafe
      {
        int __result0;
        bool result;
        // The native result is an int: zero maps to false, and any other value, such as 1 or 5,
        // maps to true.
        __result0 = global::Module1.aid();
        if (__result0 == 0) {
          result = false;
        } else {
          result = true;
        }
        
        return (bool) result;
      }

    }

  }

}
