/*
 * Wraps a native clash test runner. Static Initialise, Terminate and IsInitialised forward to
 * native functions without an instance. Instance methods run or compact either one clash test or
 * all of them. Each instance method first runs NativeHandleImpl.RuntimeChecks, then passes the
 * runner's pointer to one native function. The single-test variants also pass the raw handle of
 * the managed ClashTest. A disposed test is rejected before any native call, and a null test is
 * passed on as a null pointer.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;

  using global::Autodesk.Pelvotor.Api;
  using global::Autodesk.Pelvotor.Internal.ApiImplementation;
  using ThisHandleType = global::LcClClashTestRunner;

  /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashTestRunner"]/docs/*' />
  public class LcClClashTestRunner : NativeHandle
  {

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashTestRunner"]/class/constructor1/*' />
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected LcClClashTestRunner(ref NativeHandleInit init) : base(ref init)
    {
    }


    /// <exclude />
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
        var  ret = new LcClClashTestRunner(ref reserved);
        NativeHandleImpl.GetOwnership(ret);
        return ret;
    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashTestRunner"]/class/method[@name="IsReadOnly"]/docs/*' />
    public override bool IsReadOnly
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        // Always false, so the runner is reported as writable.
        return false;
      }
    }

    /// <exclude />
    [EditorBrowsable( EditorBrowsableState.Never )]
    public static LcClClashTestRunner InternalCreator(global::System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      unsafe
      {
        // Convert native pointer to safe
        ThisHandleType* handle = (ThisHandleType*) handleIn.ToPointer();
        // A null native pointer produces null rather than an empty wrapper.
        if ( handle == null )
          return null;

        NativeHandleInit init = new NativeHandleInit( handle, ownership, parent );
        return InternalFactory( ref init ) as LcClClashTestRunner;
      }
    }


    internal unsafe ThisHandleType* GetNativePtr()
    {
      return (ThisHandleType*) NativeHandleImpl.GetHandle( this ).ToPointer();
    }


    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashTestRunner"]/class/method[@name="Initialise"]/docs/*' />
    public static void Initialise()
    {
      unsafe
      {
        // A static forwarding call: no instance, handle or runtime check is involved.
        global::Module1.aip();
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashTestRunner"]/class/method[@name="Terminate"]/docs/*' />
    public static void Terminate()
    {
      unsafe
      {
        global::Module1.aio();
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashTestRunner"]/class/method[@name="IsInitialised"]/docs/*' />
    [return: MarshalAs( UnmanagedType.U1 )]
    public static bool IsInitialised()
    {
      unsafe
      {
        int __result0;
        bool result;
        // Zero maps to false and any nonzero value maps to true.
        __result0 = global::Module1.ain();
        if (__result0 == 0) {
          result = false;
        } else {
          result = true;
        }
        
        return (bool) result;
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashTestRunner"]/class/method[@name="RunOneTest"]/docs/*' />
    [return: MarshalAs( UnmanagedType.U1 )]
    public bool RunOneTest(global::Autodesk.Pelvotor.Api.Clash.ClashTest test)
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, false );
        ThisHandleType* __this0 = GetNativePtr();;
        // A disposed ClashTest is refused with an ArgumentException naming test, before its handle
        // is read on the next lines.
        if (test != null && test.IsDisposed)
          throw new System.ArgumentException("Argument 'test' has been Disposed", "test");
        // Starts as null so that a null test reaches the native call as a null pointer instead of
        // failing here.
        global::LcOclClashTest* __arg0_1 = null;
        if (test != null)
          __arg0_1 = (global::LcOclClashTest*) NativeHandleImpl.GetHandle( test ).ToPointer();
        bool __result0;
        // The native function returns a bool directly, so no integer decoding is needed, unlike
        // IsInitialised.
        __result0 = global::Module1.aij(__this0, __arg0_1);
        
        return (bool) __result0;
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashTestRunner"]/class/method[@name="RunAllTests"]/docs/*' />
    [return: MarshalAs( UnmanagedType.U1 )]
    public bool RunAllTests()
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, false );
        bool __result0;
        // Runs every test through one native call and returns its bool unchanged.
        __result0 = global::Module1.aii(GetNativePtr());
        
        return (bool) __result0;
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashTestRunner"]/class/method[@name="CompactOneTest"]/docs/*' />
    public void CompactOneTest(global::Autodesk.Pelvotor.Api.Clash.ClashTest test)
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, false );
        ThisHandleType* __this0 = GetNativePtr();;
        // Same disposal check as RunOneTest; a null test is again passed through as a null
        // pointer.
        if (test != null && test.IsDisposed)
          throw new System.ArgumentException("Argument 'test' has been Disposed", "test");
        global::LcOclClashTest* __arg0_1 = null;
        if (test != null)
          __arg0_1 = (global::LcOclClashTest*) NativeHandleImpl.GetHandle( test ).ToPointer();
        // Compacting returns nothing, so this method gives the caller no result about the outcome.
        global::Module1.aih(__this0, __arg0_1);
        // Keeps the runner reachable until the native compaction call has returned.
        GC.KeepAlive( this );
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashTestRunner"]/class/method[@name="CompactAllTests"]/docs/*' />
    public void CompactAllTests()
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, false );
        // Compacts all tests in one native call, followed by the same keep-alive.
        global::Module1.aig(GetNativePtr());
        GC.KeepAlive( this );
      }

    }

  }

}
