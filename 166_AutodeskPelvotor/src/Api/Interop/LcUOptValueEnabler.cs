/*
 * Wraps a native LcUOptValueEnabler pointer as an LcUOptionValidator. It adds only construction, a
 * read-only flag and typed access to the pointer, and defines no cleanup of its own.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcUOptValueEnabler : LcUOptionValidator
  {
    /// <summary>
    /// Protected, so instances come from InternalFactory or from subclasses.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcUOptValueEnabler (ref NativeHandleInit init): base  (ref init)
    {
    }
    
    /// <summary>
    /// Builds the wrapper from a prepared init block and returns it as the base NativeHandle.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static NativeHandle InternalFactory (ref NativeHandleInit reserved)
    {
      LcUOptValueEnabler lcUOptValueEnabler;
      lcUOptValueEnabler = new LcUOptValueEnabler (ref reserved);
      NativeHandleImpl.GetOwnership (lcUOptValueEnabler);
      return lcUOptValueEnabler;
    }
    
    /// <summary>
    /// Always false: this wrapper is never read-only.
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
    /// Reads the stored handle and returns it cast to the native enabler type.
    /// </summary>
    internal unsafe global::LcUOptValueEnabler* GetNativePtr ()
    {
      void* native;
      native = (void*)NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      return (global::LcUOptValueEnabler*)native;
    }
  }
}
