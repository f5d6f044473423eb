using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The member of the file-database element that no file holds: the element of a document state,
  /// which the database watcher asks for the change its listeners must make.
  /// </summary>
  public partial class LcOpFileDatabaseElement
  {
    /// <summary>
    /// The file-database element of a document state, or null where the state has none.
    /// </summary>
    public static unsafe LcOpFileDatabaseElement Get(LcOpState state)
    {
      if (state == null)
      {
        throw new ArgumentNullException("state");
      }
      global::LcOpFileDatabaseElement* element = NativeMethods.FileDatabaseElementOfState(state.GetNativePtr());
      GC.KeepAlive(state);
      if (null == element)
      {
        return null;
      }
      NativeHandleInit init = new NativeHandleInit((void*)element, NativeHandleOwnership.eEXTERNAL, state);
      return (LcOpFileDatabaseElement)InternalFactory(ref init);
    }
  }

  public partial class LcOpDatabaseBeginningTransactionEvent
  {
    /// <summary>
    /// Wraps a native event of this kind, or gives null for a null pointer.
    /// </summary>
    public static unsafe LcOpDatabaseBeginningTransactionEvent InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (handleIn == IntPtr.Zero)
      {
        return null;
      }
      NativeHandleInit init = new NativeHandleInit((void*)handleIn, ownership, parent);
      return (LcOpDatabaseBeginningTransactionEvent)InternalFactory(ref init);
    }
  }

  public partial class LcOpDatabaseBeginTransactionEvent
  {
    /// <summary>
    /// Wraps a native event of this kind, or gives null for a null pointer.
    /// </summary>
    public static unsafe LcOpDatabaseBeginTransactionEvent InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (handleIn == IntPtr.Zero)
      {
        return null;
      }
      NativeHandleInit init = new NativeHandleInit((void*)handleIn, ownership, parent);
      return (LcOpDatabaseBeginTransactionEvent)InternalFactory(ref init);
    }
  }

  public partial class LcOpDatabaseCommitTransactionEvent
  {
    /// <summary>
    /// Wraps a native event of this kind, or gives null for a null pointer.
    /// </summary>
    public static unsafe LcOpDatabaseCommitTransactionEvent InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (handleIn == IntPtr.Zero)
      {
        return null;
      }
      NativeHandleInit init = new NativeHandleInit((void*)handleIn, ownership, parent);
      return (LcOpDatabaseCommitTransactionEvent)InternalFactory(ref init);
    }
  }

  public partial class LcOpDatabaseRollbackTransactionEvent
  {
    /// <summary>
    /// Wraps a native event of this kind, or gives null for a null pointer.
    /// </summary>
    public static unsafe LcOpDatabaseRollbackTransactionEvent InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (handleIn == IntPtr.Zero)
      {
        return null;
      }
      NativeHandleInit init = new NativeHandleInit((void*)handleIn, ownership, parent);
      return (LcOpDatabaseRollbackTransactionEvent)InternalFactory(ref init);
    }
  }
}
