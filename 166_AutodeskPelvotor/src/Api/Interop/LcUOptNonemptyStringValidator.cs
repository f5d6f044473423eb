/*
 * Wraps a native nonempty-string validator as an LcUOptionValidator. It adds only construction, a
 * read-only flag and typed access to the pointer, with no cleanup of its own.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcUOptNonemptyStringValidator : LcUOptionValidator
  {
    /// <summary>
    /// Protected, so instances come from InternalFactory or from subclasses.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcUOptNonemptyStringValidator (ref NativeHandleInit init): base  (ref init)
    {
    }
    
    /// <summary>
    /// Builds the wrapper straight from a filled init block and returns it as the base
    /// NativeHandle.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static NativeHandle InternalFactory (ref NativeHandleInit reserved)
    {
      LcUOptNonemptyStringValidator lcUOptNonemptyStringValidator;
      lcUOptNonemptyStringValidator = new LcUOptNonemptyStringValidator (ref reserved);
      NativeHandleImpl.GetOwnership (lcUOptNonemptyStringValidator);
      return lcUOptNonemptyStringValidator;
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
    /// Reads the stored handle and returns it cast to the native validator type.
    /// </summary>
    internal unsafe global::LcUOptNonemptyStringValidator* GetNativePtr ()
    {
      void* native;
      native = (void*)NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      return (global::LcUOptNonemptyStringValidator*)native;
    }
  }
}
