/*
 * Wraps a native custom clash tests object in a managed handle. InternalCreator turns a raw
 * pointer into a wrapper: a null pointer gives null, and any other pointer is packed with its
 * ownership and parent into an init record and passed through InternalFactory, which constructs
 * the wrapper and calls GetOwnership on it. GetNativePtr reads the stored handle back as a typed
 * pointer. The static Count asks the native side for the number of custom test issues.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.ConstrainedExecution;
  using System.Runtime.InteropServices;
  using System.Security;
  using System.Security.Permissions;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  // Represents a LcClCustomClashTests
  public unsafe class LcClCustomClashTests
    : NativeHandle
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcClCustomClashTests(ref NativeHandleInit init)
      : base(ref init)
    { }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var instance = new LcClCustomClashTests(ref reserved);
      NativeHandleImpl.GetOwnership(instance);
      return instance;
    }

    // Specify whether the handle is read-only
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Always false, so the wrapper is never treated as read-only.
        return false;
      }
    }

    // Create instances of the native class from a native handle 
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static LcClCustomClashTests InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcClCustomClashTests* ptr0 = (global::LcClCustomClashTests*)handleIn.ToPointer();
      if (ptr0 == null)
      {
        return null;
      }

      NativeHandleInit init0 = new NativeHandleInit((void*)ptr0, ownership, parent);
      // InternalFactory is typed to return NativeHandle, so the as cast narrows the result back to
      // this class.
      return InternalFactory(ref init0) as LcClCustomClashTests;
    }

    // Gets a typed reference to the native handle
    internal global::LcClCustomClashTests* GetNativePtr()
    {
      return (global::LcClCustomClashTests*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
    }

    // Return the number of custom test issues
    public static int Count()
    {
      // Count is static, so it works without an instance and makes no RuntimeChecks call.
      var ret = Module1.axc();
      return ret;
    }
  } // LcClCustomClashTests
} // Autodesk.Navisworks.Api.Interop
