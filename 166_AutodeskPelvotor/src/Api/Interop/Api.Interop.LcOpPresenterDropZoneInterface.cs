/*
 * Wraps a native drop-zone interface pointer in a NativeHandle and adds a static availability
 * check. It has no InternalCleanup override or InternalCreator, so it keeps NativeHandle's own
 * cleanup, and within this class only InternalFactory builds instances.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOpPresenterDropZoneInterface:NativeHandle
  {
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpPresenterDropZoneInterface(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // The result of GetOwnership is discarded.
      LcOpPresenterDropZoneInterface res = new LcOpPresenterDropZoneInterface(ref reserved);
      NativeHandleImpl.GetOwnership(res);
      return res;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    internal unsafe global::LcOpPresenterDropZoneInterface* GetNativePtr()
    {
      // Returns the stored handle as a typed pointer without checks.
      return (global::LcOpPresenterDropZoneInterface*)((IntPtr)NativeHandleImpl.GetHandle(this));
    }

    /// <summary>
    /// Static, so it can be called before any wrapper exists; the native result is marshaled as a
    /// one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsPresenterInterfaceAvailable()
    {
      return NativeFunctions.ilp();
    }
  }
}
