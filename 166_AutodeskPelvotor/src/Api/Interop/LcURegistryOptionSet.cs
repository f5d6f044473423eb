/*
 * Wraps a native registry option set as an LcUOptionSet. It adds only construction, a read-only
 * flag and typed access to the native pointer, and defines no cleanup of its own.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcURegistryOptionSet : LcUOptionSet
  {
    /// <summary>
    /// Protected, so instances come from InternalFactory or from subclasses.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcURegistryOptionSet (ref NativeHandleInit init): base  (ref init)
    {
    }
    
    /// <summary>
    /// Builds the wrapper from a prepared init block and returns it as the base NativeHandle.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static NativeHandle InternalFactory (ref NativeHandleInit reserved)
    {
      LcURegistryOptionSet lcURegistryOptionSet;
      lcURegistryOptionSet = new LcURegistryOptionSet (ref reserved);
      NativeHandleImpl.GetOwnership (lcURegistryOptionSet);
      return lcURegistryOptionSet;
    }
    
    /// <summary>
    /// Always false: this option set wrapper is never read-only.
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
    /// Reads the stored handle and returns it cast to the native option set type.
    /// </summary>
    internal unsafe global::LcURegistryOptionSet* GetNativePtr ()
    {
      void* native;
      native = (void*)NativeHandleImpl.GetHandle (this);
      GC.KeepAlive (this);
      return (global::LcURegistryOptionSet*)native;
    }
  }
}
