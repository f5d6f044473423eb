/*
 * Wraps a native test defaults store as a NativeHandle with no instance operations beyond
 * GetNativePtr. Apart from construction, its behavior is the static Initialise, Terminate and
 * IsInitialised trio, each forwarding to one Module1 entry point without touching any instance.
 * InternalCreator turns existing native pointers into wrappers, returning null for a null pointer,
 * and InternalFactory registers ownership with NativeHandleImpl. IsReadOnly is always false.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  public class LcClTestDefaultsStore : NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcClTestDefaultsStore(ref NativeHandleInit init) : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcClTestDefaultsStore cl = new LcClTestDefaultsStore(ref reserved);
      NativeHandleImpl.GetOwnership(cl);
      return cl;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcClTestDefaultsStore InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcClTestDefaultsStore* ptr = (global::LcClTestDefaultsStore*)handleIn.ToPointer();
      if (ptr == null)
      {
        return null;
      }
      NativeHandleInit h = new NativeHandleInit((void*)ptr, ownership, parent);
      return (LcClTestDefaultsStore)InternalFactory(ref h);
    }

    internal unsafe global::LcClTestDefaultsStore* GetNativePtr()
    {
      // Holds the wrapper until the handle has been read, because the returned raw pointer does
      // not keep it reachable.
      void* ptr = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive((object)this);
      return (global::LcClTestDefaultsStore*)ptr;
    }

    /// <summary>
    /// These static calls take no handle, so they skip RuntimeChecks and can run with no store
    /// wrapper in existence.
    /// </summary>
    public static void Initialise()
    {
      Module1.bqo();
    }

    public static void Terminate()
    {
      Module1.bqn();
    }

    /// <summary>
    /// The native result comes back as a one-byte bool and is returned unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsInitialised()
    {
      return Module1.bqm();
    }
  }
}
