/*
 * Wraps a native file-database element and exposes its SQLite connection, transactions, last-error
 * state and the transaction event objects. Instance methods run NativeHandleImpl.RuntimeChecks,
 * read the native handle, call the native static with that pointer, and wrap any returned
 * connection with this element as parent. BeginTransaction overloads return a connection wrapper.
 * EndTransaction overloads return the native bool result. Error code and message can be read and
 * cleared on their own.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Api.Data;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public partial class LcOpFileDatabaseElement : LcOpElement
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpFileDatabaseElement(ref NativeHandleInit init) : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpFileDatabaseElement wrapper = new LcOpFileDatabaseElement(ref reserved);
      NativeHandleImpl.GetOwnership(wrapper);
      return wrapper;
    }

    public override unsafe bool IsReadOnly => false;

    internal unsafe global::LcOpFileDatabaseElement* GetNativePtr()
    {
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::LcOpFileDatabaseElement*) nativeThis;
    }

    public static unsafe new LcOpElement Create()
    {
      // Returned as the base LcOpElement type, wrapping the new native element with eEXTERNAL
      // ownership and no parent.
      return LcOpElement.InternalCreator(new IntPtr(global::LcOpFileDatabaseElement.Create()),
          NativeHandleOwnership.eEXTERNAL, null);
    }

    public static unsafe new LcOpElementClass GetClass()
    {
      return LcOpElementClass.InternalCreator(new IntPtr(global::LcOpFileDatabaseElement.GetClass()),
          NativeHandleOwnership.eEXTERNAL, null);
    }

    public static unsafe new string GetElementClassName()
    {
      // The native name comes back as an ASCII char pointer and is marshalled through
      // NativeHandleImpl.MarshalFromAscii.
      sbyte* native = global::LcOpFileDatabaseElement.GetElementClassName();
      return NativeHandleImpl.MarshalFromAscii((IntPtr) native);
    }

    public unsafe LcUSQLiteConnection GetConnection()
    {
      // Passes true to RuntimeChecks, as GetRequiredAction does; the transaction and error methods
      // pass false.
      NativeHandleImpl.RuntimeChecks(this, true);
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      // This element is given as the parent of the connection wrapper, unlike the static creators,
      // which pass null.
      return LcUSQLiteConnection.InternalCreator(new IntPtr(global::LcOpFileDatabaseElement.GetConnection
          ((global::LcOpFileDatabaseElement*)nativeThis)), NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// Same native call as the action overload with NoAction and no state.
    /// </summary>
    public unsafe LcUSQLiteConnection BeginTransaction()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      // The managed enum is cast to the native RequiredChangedAction by its underlying value, so
      // both enums must keep matching values.
      return LcUSQLiteConnection.InternalCreator(new IntPtr(global::LcOpFileDatabaseElement
          .BeginTransaction((global::LcOpFileDatabaseElement*) nativeThis, (global::LcOpFileDatabaseElement.RequiredChangedAction)Autodesk.Pelvotor.Api.Data.DatabaseChangedAction.NoAction, null)),
          NativeHandleOwnership.eEXTERNAL, this);
    }

    public unsafe LcUSQLiteConnection BeginTransaction(Autodesk.Pelvotor.Api.Data.DatabaseChangedAction action)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      // The action is passed by the same numeric cast, with a null state pointer.
      global::LcUSQLiteConnection* retval = global::LcOpFileDatabaseElement.BeginTransaction
          ((global::LcOpFileDatabaseElement*) nativeThis, (global::LcOpFileDatabaseElement.RequiredChangedAction)action, null);
      GC.KeepAlive(action);
      return LcUSQLiteConnection.InternalCreator(new IntPtr(retval), NativeHandleOwnership.eEXTERNAL, this);
    }

    public unsafe LcUSQLiteConnection BeginTransaction(Autodesk.Pelvotor.Api.Data.DatabaseChangedAction action, LcOpState state)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      // A disposed state is rejected before any native call; a null state is allowed.
      if (state != null && state.IsDisposed)
      {
        throw new ArgumentException("Argument 'state' has been Disposed", "state");
      }

      // A null state becomes a null native pointer; otherwise the state's own handle is cast to
      // the native state type.
      global::LcOpState* arg1Rt = null;
      if (state != (NativeHandle)null)
      {
        arg1Rt = ((global::LcOpState*)NativeHandleImpl.GetHandle(state).ToPointer());
      }
      global::LcUSQLiteConnection* retval = global::LcOpFileDatabaseElement.BeginTransaction
          ((global::LcOpFileDatabaseElement*) nativeThis, (global::LcOpFileDatabaseElement.RequiredChangedAction)action, arg1Rt);
      GC.KeepAlive(action);
      // Keeps the state wrapper reachable until the native call that uses its pointer has
      // returned.
      GC.KeepAlive(state);
      return LcUSQLiteConnection.InternalCreator(new IntPtr(retval), NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// Shorthand for EndTransaction(true) with no state: the call always commits.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool EndTransaction()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      bool retval = global::LcOpFileDatabaseElement.EndTransaction
          ((global::LcOpFileDatabaseElement*) nativeThis, true, null);
      // The second KeepAlive holds the element reachable until the native call has returned.
      GC.KeepAlive(this);
      return retval;
    }

    /// <summary>
    /// Like the full overload, but with a null state pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool EndTransaction([MarshalAs(UnmanagedType.U1)] bool commit)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      bool retval = global::LcOpFileDatabaseElement.EndTransaction
          ((global::LcOpFileDatabaseElement*) nativeThis, commit, null);
      GC.KeepAlive(commit);
      GC.KeepAlive(this);
      return retval;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool EndTransaction([MarshalAs(UnmanagedType.U1)] bool commit,
        LcOpState state)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      // Same disposed-state guard as BeginTransaction: a disposed state throws ArgumentException,
      // and null goes through as a null pointer.
      if (state != null && state.IsDisposed)
      {
        throw new ArgumentException("Argument 'state' has been Disposed", "state");
      }

      global::LcOpState* arg1Rt = null;
      if (state != (NativeHandle)null)
      {
        arg1Rt = ((global::LcOpState*)NativeHandleImpl.GetHandle(state).ToPointer());
      }
      bool retval = global::LcOpFileDatabaseElement.EndTransaction
          ((global::LcOpFileDatabaseElement*) nativeThis, commit, arg1Rt);
      GC.KeepAlive(commit);
      GC.KeepAlive(state);
      GC.KeepAlive(this);
      return retval;
    }

    /// <summary>
    /// Returns the native error code unchanged; no mapping is applied.
    /// </summary>
    public unsafe int GetLastError()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      int retval = global::LcOpFileDatabaseElement.GetLastError((global::LcOpFileDatabaseElement*) nativeThis);
      GC.KeepAlive(this);
      return retval;
    }

    public unsafe string GetLastErrorMessage()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      // Copies the native null-terminated text into a managed string; GetElementClassName uses
      // MarshalFromAscii instead.
      string retval = new string(global::LcOpFileDatabaseElement.GetLastErrorMessage
          ((global::LcOpFileDatabaseElement*) nativeThis));
      GC.KeepAlive(this);
      return retval;
    }

    /// <summary>
    /// Clears the native error state, so later GetLastError and GetLastErrorMessage calls read
    /// whatever the native side reports once cleared.
    /// </summary>
    public unsafe void ClearLastError()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      global::LcOpFileDatabaseElement.ClearLastError((global::LcOpFileDatabaseElement*) nativeThis);
      GC.KeepAlive(this);
    }

    public unsafe DatabaseChangedAction GetRequiredAction()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      global::LcOpFileDatabaseElement.RequiredChangedAction retval =
          global::LcOpFileDatabaseElement.GetRequiredAction((global::LcOpFileDatabaseElement*) nativeThis);
      GC.KeepAlive(this);
      // The native value is cast back to DatabaseChangedAction by number, the reverse of the cast
      // in BeginTransaction.
      return (DatabaseChangedAction)retval;
    }

    public static unsafe LcOpDatabaseBeginningTransactionEvent GetBeginningTransactionEvent()
    {
      // Each event getter is static and wraps the native event object with eEXTERNAL ownership and
      // no parent, so no element instance is needed.
      return LcOpDatabaseBeginningTransactionEvent.InternalCreator(new IntPtr(global::LcOpFileDatabaseElement
          .GetBeginningTransactionEvent()), NativeHandleOwnership.eEXTERNAL, null);
    }

    public static unsafe LcOpDatabaseBeginTransactionEvent GetBegunTransactionEvent()
    {
      // Returns the begin-transaction event type, although the method name says begun.
      return LcOpDatabaseBeginTransactionEvent.InternalCreator(new IntPtr(global::LcOpFileDatabaseElement
          .GetBegunTransactionEvent()), NativeHandleOwnership.eEXTERNAL, null);
    }

    public static unsafe LcOpDatabaseCommitTransactionEvent GetCommittingTransactionEvent()
    {
      // Wraps the committing event as LcOpDatabaseCommitTransactionEvent.
      return LcOpDatabaseCommitTransactionEvent.InternalCreator(new IntPtr(global::LcOpFileDatabaseElement
          .GetCommittingTransactionEvent()), NativeHandleOwnership.eEXTERNAL, null);
    }

    public static unsafe LcOpDatabaseRollbackTransactionEvent GetRollbackingTransactionEvent()
    {
      // Wraps the rollbacking event as LcOpDatabaseRollbackTransactionEvent.
      return LcOpDatabaseRollbackTransactionEvent.InternalCreator(new IntPtr(global::LcOpFileDatabaseElement
          .GetRollbackingTransactionEvent()), NativeHandleOwnership.eEXTERNAL, null);
    }
  }
}
