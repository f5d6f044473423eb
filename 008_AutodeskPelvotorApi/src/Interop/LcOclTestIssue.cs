/*
 * Minimal managed wrapper over a native test issue: it is built through InternalFactory, hands
 * back its raw pointer through GetNativePtr, and reports itself as never read-only.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOclTestIssue : Autodesk.Pelvotor.Api.NativeHandle
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOclTestIssue(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
      : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(
      ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      var result =
        new LcOclTestIssue(ref reserved);

      // The ownership step runs before the wrapper is returned.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
      return result;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Always writable whatever ownership the handle has, unlike wrappers that consult
        // InternalIsReadOnlyByOwnership.
        return false;
      }
    }

    internal unsafe global::LcOclTestIssue* GetNativePtr()
    {
      void* pvThis = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::LcOclTestIssue*)pvThis;
    }

  }
}
