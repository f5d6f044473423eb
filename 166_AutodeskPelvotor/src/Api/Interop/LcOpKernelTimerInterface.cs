/*
 * Wraps a native LcOpKernelTimerInterface pointer as a NativeHandle with no operations of its own.
 * It offers only construction through InternalFactory, an IsReadOnly that is always false, and
 * GetNativePtr, which returns the held handle typed for native calls. No cleanup override is
 * declared, so releasing the native object follows the NativeHandle base class.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
#pragma warning restore 1591



  public class LcOpKernelTimerInterface
    : NativeHandle
  {
#pragma warning disable 1591 // disable warning info for undocumented API

    [SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpKernelTimerInterface(ref NativeHandleInit init)
    : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved) 
    {
      LcOpKernelTimerInterface instance = new LcOpKernelTimerInterface(ref reserved);
      instance.GetOwnership();
      return (NativeHandle)instance;
    }

    public override bool IsReadOnly 
    { get { return false;
      
    } }

    /// <summary>
    /// After cleanup of the base handle this returns null, so native callers receive a null
    /// pointer.
    /// </summary>
    internal unsafe global::LcOpKernelTimerInterface* GetNativePtr()
    {
        IntPtr hdl = this.GetHandle();
        GC.KeepAlive(this);
        return (global::LcOpKernelTimerInterface*)hdl.ToPointer();
    }
 #pragma warning restore 1591
  }
}
