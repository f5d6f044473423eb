/*
 * Wraps a native LcOclResultSortEnum pointer in a managed handle that exposes only creation and
 * typed pointer access. A raw IntPtr passes through InternalCreator to InternalFactory, which
 * builds the wrapper, and GetNativePtr later casts the handle back.
 */
using System;
using System.ComponentModel;
using IntPtr = System.IntPtr;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop
{
/// <summary>
/// LcOclResultSortEnum
/// </summary>
public class LcOclResultSortEnum : NativeHandle
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected LcOclResultSortEnum(ref NativeHandleInit init) : base(ref init)
  {
  }

  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    LcOclResultSortEnum ret = new LcOclResultSortEnum(ref reserved);
    NativeHandleImpl.GetOwnership(ret);
    return ret;
  }

  public override bool IsReadOnly
  {
    get
    {
      // Always false: here read-only status is not tied to ownership.
      return false;
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  static unsafe public new LcOclResultSortEnum InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) 
  {unsafe{
    {
      global::LcOclResultSortEnum* handle = (global::LcOclResultSortEnum*) handleIn.ToPointer();
      // A zero handle gives null, so callers must check the result before using it.
      if(handle == null)
      {
        return null;
      }
      NativeHandleInit init = new NativeHandleInit((void*) handle, ownership, parent);
      return (LcOclResultSortEnum)InternalFactory(ref init);
    }
  }}

  internal unsafe global::LcOclResultSortEnum* GetNativePtr()
  {
    return  (global::LcOclResultSortEnum*)NativeHandleImpl.GetHandle(this);
  }
}


}
