/*
 * Wraps a native LcOclTestIssue pointer as a managed handle. InternalFactory builds a wrapper from
 * a prepared NativeHandleInit, and GetNativePtr casts the stored handle back to the native type.
 * It never reports itself read-only.
 */
using System;
using System.ComponentModel;
using Autodesk.Pelvotor.Api.Runtime;
using IntPtr = System.IntPtr;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop
{
/// <summary>
/// LcOclTestIssue
/// </summary>
public class LcOclTestIssue : NativeHandle
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected LcOclTestIssue(ref NativeHandleInit init) : base(ref init)
  {
  }

  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    // Each call creates a new wrapper and passes it to NativeHandleImpl.GetOwnership before
    // returning it.
    LcOclTestIssue ret = new LcOclTestIssue(ref reserved);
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

  internal unsafe global::LcOclTestIssue* GetNativePtr()
  {
    return  (global::LcOclTestIssue*)NativeHandleImpl.GetHandle(this);
  }
}


}
