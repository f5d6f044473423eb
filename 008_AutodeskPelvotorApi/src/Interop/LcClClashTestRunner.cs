/*
 * Managed front for a native clash test runner. Each instance method checks itself with
 * NativeHandleImpl.RuntimeChecks, fetches its native pointer and converts any ClashTest or
 * LcClClashProgress argument to that object's native handle. It then calls one Module1 entry point
 * and keeps the wrappers reachable until that call returns. A disposed argument raises
 * ArgumentException, while a null argument goes on as a null pointer. The static Initialise,
 * Terminate and IsInitialised calls need no instance, and InternalCreator wraps an existing native
 * pointer by way of InternalFactory.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Api.Clash;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public partial class LcClClashTestRunner : NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcClClashTestRunner(ref NativeHandleInit init) : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcClClashTestRunner cl = new LcClClashTestRunner(ref reserved);
      NativeHandleImpl.GetOwnership((NativeHandle)cl);
      return (NativeHandle)cl;
    }

    public override bool IsReadOnly
    {
      // The bool is marshalled as a single byte. The wrapper always reports itself as writable.
      [return: MarshalAs(UnmanagedType.U1)] get
      {
        return false;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcClClashTestRunner InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcClClashTestRunner* ptr = (global::LcClClashTestRunner*)handleIn.ToPointer();
      if (ptr == null)
      {
        return null;
      }
      NativeHandleInit h = new NativeHandleInit((void*)ptr, ownership, parent);
      return (LcClClashTestRunner)InternalFactory(ref h);
    }

    internal unsafe global::LcClClashTestRunner* GetNativePtr()
    {
      // The wrapper is held reachable until its handle has been read, since the raw pointer does
      // not keep it alive.
      void* ptr = (void*)NativeHandleImpl.GetHandle((NativeHandle)this);
      GC.KeepAlive((object)this);
      return (global::LcClClashTestRunner*)ptr;
    }

    /// <summary>
    /// These three are static and take no handle, so they skip RuntimeChecks and can run before any
    /// runner wrapper exists.
    /// </summary>
    public static void Initialise()
    {
      Module1.bqh();
    }

    public static void Terminate()
    {
      Module1.bqg();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsInitialised()
    {
      return Module1.bqf();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool RunOneTest(ClashTest test)
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      global::LcClClashTestRunner* ptr = GetNativePtr();
      // A disposed test is rejected before conversion. A null test is allowed through and reaches
      // the native call as a null pointer.
      if (test != null && test.IsDisposed)
      {
        throw new ArgumentException("Argument 'test' has been Disposed", "test");
      }
      LcOclClashTest* testPtr = (LcOclClashTest*)null;
      if ((NativeHandle)test != (NativeHandle)null)
      {
        testPtr = (LcOclClashTest*)(void*)NativeHandleImpl.GetHandle((NativeHandle)test);
      }
      bool flag = Module1.bqb(ptr, testPtr);
      // Both wrappers stay reachable until the native call has returned, so neither can be
      // collected while its raw pointer is in use.
      GC.KeepAlive((object)test);
      GC.KeepAlive((object)this);
      return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool RunAllTests()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      // No test argument is involved here, so only the runner is checked and kept alive. The
      // native boolean is returned unchanged.
      bool flag = Module1.bqa(GetNativePtr());
      GC.KeepAlive((object)this);
      return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool CanRunTest(ClashTest test)
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      global::LcClClashTestRunner* ptr = GetNativePtr();
      if (test != null && test.IsDisposed)
      {
        throw new ArgumentException("Argument 'test' has been Disposed", "test");
      }
      LcOclClashTest* testPtr = (LcOclClashTest*)null;
      if ((NativeHandle)test != (NativeHandle)null)
      {
        testPtr = (LcOclClashTest*)(void*)NativeHandleImpl.GetHandle((NativeHandle)test);
      }
      bool canRun = Module1.bpz(ptr, testPtr);
      GC.KeepAlive((object)test);
      GC.KeepAlive((object)this);
      return canRun;
    }

    /// <summary>
    /// Uses the same disposed and null handling as RunOneTest. Nothing comes back to the caller.
    /// </summary>
    public unsafe void CompactOneTest(ClashTest test)
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      global::LcClClashTestRunner* ptr = GetNativePtr();
      if (test != null && test.IsDisposed)
      {
        throw new ArgumentException("Argument 'test' has been Disposed", "test");
      }
      LcOclClashTest* testPtr = (LcOclClashTest*)null;
      if ((NativeHandle)test != (NativeHandle)null)
      {
        testPtr = (LcOclClashTest*)(void*)NativeHandleImpl.GetHandle((NativeHandle)test);
      }
      Module1.bpy(ptr, testPtr);
      GC.KeepAlive((object)test);
      GC.KeepAlive((object)this);
    }

    public unsafe void CompactAllTests()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      // Takes only the runner pointer, with no per-test argument.
      Module1.bpx(GetNativePtr());
      GC.KeepAlive((object)this);
    }

    public unsafe void SetProgress(LcClClashProgress progress_controller)
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      global::LcClClashTestRunner* ptr = GetNativePtr();
      // The progress wrapper gets the same rule as tests: disposed raises ArgumentException, and
      // null hands the native runner a null progress pointer.
      if (progress_controller != null && progress_controller.IsDisposed)
      {
        throw new ArgumentException("Argument 'progress_controller' has been Disposed", "progress_controller");
      }
      global::LcClClashProgress* progressController = (global::LcClClashProgress*)null;
      if ((NativeHandle)progress_controller != (NativeHandle)null)
      {
        progressController = (global::LcClClashProgress*)(void*)NativeHandleImpl.GetHandle((NativeHandle)progress_controller);
      }
      Module1.bpw(ptr, progressController);
      // Keeps the progress wrapper alive through the native call, in the same way as the test
      // arguments above.
      GC.KeepAlive((object)progress_controller);
      GC.KeepAlive((object)this);
    }
  }
}
