/*
 * Wraps a native LcUFileProtocol pointer in a NativeHandle. Instances are built only by
 * InternalFactory, which forwards the NativeHandleInit to the base constructor, and GetNativePtr
 * casts the stored handle back to the native type for interop callers.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System.ComponentModel;

  /// <summary>
  /// Protocol for interacting with a alien file.
  /// </summary>
  public class LcUFileProtocol : NativeHandle
  {
    /// <summary>
    /// Hidden
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcUFileProtocol(ref NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Hidden
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
      return new LcUFileProtocol(ref reserved);
    }

    public override bool IsReadOnly {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        // Always writable, however the handle is owned.
        return false;
      }
    }

    internal unsafe global::LcUFileProtocol *GetNativePtr() {
      void *handle=InternalPtr;
      // Keeps this wrapper reachable until the raw pointer has been read, so finalization cannot
      // run while the pointer is being taken.
      GC.KeepAlive(this);
      return (global::LcUFileProtocol *)handle;
    }
  }
}
