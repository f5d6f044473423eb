/*
 * Wraps a native composite validator as an LcUOptionValidator, defining no cleanup of its own.
 * InternalFactory builds the wrapper from an init block, and GetNativePtr returns its pointer.
 * AddValidator passes another validator's native pointer to this one through vke.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcUOptCompositeValidator : LcUOptionValidator
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcUOptCompositeValidator (ref NativeHandleInit init): base  (ref init)
    {
    }
    
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static NativeHandle InternalFactory (ref NativeHandleInit reserved)
    {
      LcUOptCompositeValidator lcUOptCompositeValidator;
      lcUOptCompositeValidator = new LcUOptCompositeValidator (ref reserved);
      NativeHandleImpl.GetOwnership (lcUOptCompositeValidator);
      return lcUOptCompositeValidator;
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
    /// Returns the stored handle cast to the native composite type.
    /// </summary>
    internal unsafe global::LcUOptCompositeValidator* GetNativePtr ()
    {
      void* native;
      native = (void*)NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      return (global::LcUOptCompositeValidator*)native;
    }
    
    /// <summary>
    /// RuntimeChecks runs on this wrapper first. A disposed validator is rejected with
    /// ArgumentException. A null validator is allowed and is sent to vke as a zero pointer.
    /// </summary>
    public unsafe void AddValidator (LcUOptionValidator validator)
    {
      NativeHandleImpl.RuntimeChecks (this, false);
      void* thisPtr;
      thisPtr = (void*)NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      if (!ReferenceEquals (validator, null) && validator.IsDisposed)
      {
        throw new ArgumentException ("Argument 'validator' has been Disposed", "validator");
      }
      global::LcUOptionValidator* validatorPtr = default;
      if (validator != null)
      {
        validatorPtr = (global::LcUOptionValidator*)NativeHandleImpl.GetHandle (validator);
      }
      NativeFunctions.vke ((global::LcUOptCompositeValidator*)thisPtr, validatorPtr);
      // Both wrappers are kept reachable until vke returns, so neither can be finalized while its
      // pointer is in native use.
      GC.KeepAlive (validator);
      GC.KeepAlive (this);
    }
  }
}
