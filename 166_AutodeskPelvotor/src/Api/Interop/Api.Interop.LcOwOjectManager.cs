/*
 * Wraps a native object-manager pointer in a NativeHandle, exposing only construction, the
 * writable flag and the raw pointer. It has no InternalCleanup override or InternalCreator, so it
 * keeps NativeHandle's own cleanup and is built through InternalFactory.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOwOjectManager:NativeHandle
  {
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOwOjectManager(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // The result of GetOwnership is discarded, and the new wrapper is returned.
      LcOwOjectManager res = new LcOwOjectManager(ref reserved);
      NativeHandleImpl.GetOwnership(res);
      return res;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Always reports the wrapper as writable.
        return false;
      }
    }

    /// <summary>
    /// Returns the stored handle as a typed pointer with no check.
    /// </summary>
    internal unsafe global::LcOwOjectManager* GetNativePtr()
    {
      return (global::LcOwOjectManager*)((IntPtr)NativeHandleImpl.GetHandle(this));
    }
  }
}
