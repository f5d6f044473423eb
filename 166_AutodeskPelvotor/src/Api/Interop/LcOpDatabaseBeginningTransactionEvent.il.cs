/*
 * Managed wrapper for the native beginning-transaction event, derived from
 * LcOpDatabaseTransactionEvent. LcOpFileDatabaseElement.GetBeginningTransactionEvent produces it,
 * and GetNativePtr returns the typed native pointer for interop calls.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public partial class LcOpDatabaseBeginningTransactionEvent : LcOpDatabaseTransactionEvent
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpDatabaseBeginningTransactionEvent(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpDatabaseBeginningTransactionEvent wrapper = new LcOpDatabaseBeginningTransactionEvent(ref reserved);
      NativeHandleImpl.GetOwnership(wrapper);
      return wrapper;
    }

    public override unsafe bool IsReadOnly => false;

    internal unsafe global::LcOpDatabaseBeginningTransactionEvent* GetNativePtr()
    {
      // The handle is read first; KeepAlive holds the wrapper reachable until then.
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::LcOpDatabaseBeginningTransactionEvent*) nativeThis;
    }
  }
}
