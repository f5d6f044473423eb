/*
 * Wraps a native LcOpOptValidFindSelValidator as an LcUOptionValidator. InternalFactory builds an
 * instance from an init record, and GetNativePtr returns the stored handle as a typed pointer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpOptValidFindSelValidator : LcUOptionValidator
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpOptValidFindSelValidator(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var handle = new LcOpOptValidFindSelValidator(ref reserved);
      NativeHandleImpl.GetOwnership(handle);
      return handle;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
  }

  unsafe public partial class LcOpOptValidFindSelValidator
  {
    /// <summary>
    /// Returns null when no native object is stored. KeepAlive keeps the wrapper reachable until
    /// the handle has been read.
    /// </summary>
    internal global::LcOpOptValidFindSelValidator* GetNativePtr()
    {
      var pointer = (void*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (global::LcOpOptValidFindSelValidator*) pointer;
    }
  }
}
