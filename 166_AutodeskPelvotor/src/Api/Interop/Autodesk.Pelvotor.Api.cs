/*
 * Wraps a native dynamic-select event pointer in a managed object derived from LcOpStateEvent.
 * InternalFactory builds the wrapper from a NativeHandleInit passed by reference, and GetNativePtr
 * reads the stored handle back as a typed native pointer.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop;

public class LcOpDynamicSelectEvent : LcOpStateEvent
{
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected LcOpDynamicSelectEvent(ref NativeHandleInit init)
    : base(ref init)
  {
  }

  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    LcOpDynamicSelectEvent wrapper = new LcOpDynamicSelectEvent(ref reserved);
    NativeHandleImpl.GetOwnership(wrapper);
    return wrapper;
  }

  /// <summary>
  /// The getter returns false, marshalled as a single byte.
  /// </summary>
  public override bool IsReadOnly
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get => false;
  }

  internal unsafe global::LcOpDynamicSelectEvent* GetNativePtr()
  {
    return (global::LcOpDynamicSelectEvent*) NativeHandleImpl.GetHandle(this).ToPointer();
  }
}
