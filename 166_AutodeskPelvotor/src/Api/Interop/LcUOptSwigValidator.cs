/*
 * Wraps a native LcUOptSwigValidator pointer as an LcUOptionValidator. It adds only construction,
 * a read-only flag and typed access to the pointer, with no cleanup of its own.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcUOptSwigValidator : LcUOptionValidator
  {
    /// <summary>
    /// Protected, so instances come from InternalFactory or from subclasses.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcUOptSwigValidator (ref NativeHandleInit init): base  (ref init)
    {
    }
    
    /// <summary>
    /// Builds the wrapper from a prepared init block and returns it as the base NativeHandle.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static NativeHandle InternalFactory (ref NativeHandleInit reserved)
    {
      LcUOptSwigValidator lcUOptSwigValidator;
      lcUOptSwigValidator = new LcUOptSwigValidator (ref reserved);
      NativeHandleImpl.GetOwnership (lcUOptSwigValidator);
      return lcUOptSwigValidator;
    }
    
    /// <summary>
    /// Always false: this validator wrapper is never read-only.
    /// </summary>
    public override unsafe bool IsReadOnly
    {
      [return: MarshalAs (UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Reads the stored handle and returns it as the native validator pointer type.
    /// </summary>
    internal unsafe global::LcUOptSwigValidator* GetNativePtr ()
    {
      void* native;
      native = (void*)NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      return (global::LcUOptSwigValidator*)native;
    }
  }
}
