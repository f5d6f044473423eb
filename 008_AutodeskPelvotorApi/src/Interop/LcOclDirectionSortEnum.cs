/*
 * Wraps a native pointer of type LcOclDirectionSortEnum as a managed handle that has no operations
 * of its own. InternalCreator turns a raw IntPtr into a wrapper through InternalFactory, and
 * GetNativePtr casts the stored handle back to the native type. Unlike ClashSelection, it never
 * reports itself read-only, whatever its ownership.
 */
using System;
using System.ComponentModel;
using IntPtr = System.IntPtr;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop
{
/// <summary>
/// LcOclDirectionSortEnum
/// </summary>
public class LcOclDirectionSortEnum : NativeHandle
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected LcOclDirectionSortEnum(ref NativeHandleInit init) : base(ref init)
  {
  }

  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    // Every call creates a new wrapper, so two wrappers over one native pointer are different
    // objects.
    LcOclDirectionSortEnum ret = new LcOclDirectionSortEnum(ref reserved);
    NativeHandleImpl.GetOwnership(ret);
    return ret;
  }

  public override bool IsReadOnly
  {
    get
    {
      return false;
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  static unsafe public new LcOclDirectionSortEnum InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) 
  {unsafe{
    {
      global::LcOclDirectionSortEnum* handle = (global::LcOclDirectionSortEnum*) handleIn.ToPointer();
      // IntPtr.Zero gives null instead of a wrapper around a null pointer.
      if(handle == null)
      {
        return null;
      }
      NativeHandleInit init = new NativeHandleInit((void*) handle, ownership, parent);
      return (LcOclDirectionSortEnum)InternalFactory(ref init);
    }
  }}

  internal unsafe global::LcOclDirectionSortEnum* GetNativePtr()
  {
    return  (global::LcOclDirectionSortEnum*)NativeHandleImpl.GetHandle(this);
  }
}


}
