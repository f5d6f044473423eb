/*
 * Managed base wrapper for native database transaction events, derived from LcOpStateEvent. Its
 * begin, beginning, commit and rollback event subclasses shown here hide its factory with their
 * own and add typed native pointer access.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public class LcOpDatabaseTransactionEvent : LcOpStateEvent
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpDatabaseTransactionEvent(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpDatabaseTransactionEvent wrapper = new LcOpDatabaseTransactionEvent(ref reserved);
      NativeHandleImpl.GetOwnership(wrapper);
      return wrapper;
    }

    public override unsafe bool IsReadOnly => false;

    internal unsafe global::LcOpDatabaseTransactionEvent* GetNativePtr()
    {
      // Reads the handle, then keeps the wrapper reachable up to that point.
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::LcOpDatabaseTransactionEvent*) nativeThis;
    }
  }
}
