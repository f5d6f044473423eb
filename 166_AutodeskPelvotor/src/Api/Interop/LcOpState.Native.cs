/*
 * Wraps native document states, writes a model cache file, and hands out the state's event
 * records. Each event getter builds its start with EventInitOf, giving eEXTERNAL ownership and the
 * state as source, then passes it to the event type's InternalFactory. The wrappers it returns
 * therefore never own the native event records.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpState
  {
    /// <summary>
    /// Wraps a native document state, or gives null for a null pointer.
    /// </summary>
    public static unsafe LcOpState InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // A null pointer gives null, so callers must test the result before using it.
      if (IntPtr.Zero == handleIn)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = handleIn.ToPointer();
      init.Ownership = ownership;
      init.Source = parent;
      // InternalFactory builds the wrapper from the start, and the result is cast to LcOpState.
      return (LcOpState)InternalFactory(ref init);
    }
  
    /// <summary>
    /// Writes the cache file of the state's model to the path; false where none could be written.
    /// </summary>
    public unsafe bool CreateCache(string fileName)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool created;
      // fixed pins the string and yields a pointer to its null-terminated characters; a null
      // fileName gives a null pointer.
      fixed (char* path = fileName)
      {
        // The native call runs inside the fixed block, so the path stays pinned while native code
        // reads it.
        created = NativeMethods.StateCreateCache(GetNativePtr(), path);
      }
      GC.KeepAlive(this);
      return created;
    }

    /// <summary>
    /// A wrapper's start for a native record that its source owns, such as the state's own event
    /// records that its watchers add.
    /// </summary>
    internal static unsafe NativeHandleInit EventInitOf(void* evnt, NativeHandle source)
    {
      NativeHandleInit init;
      init.NativePtr = evnt;
      // eEXTERNAL keeps the native record with its source; the wrapper holds only a reference to
      // it.
      init.Ownership = NativeHandleOwnership.eEXTERNAL;
      init.Source = source;
      return init;
    }

    /// <summary>
    /// Each of the five event getters below has this shape, and only the native call and the
    /// wrapper type differ.
    /// </summary>
    public unsafe LcOpActiveSheetEvent GetActiveSheetEvent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      NativeHandleInit init = EventInitOf(NativeMethods.StateGetActiveSheetEvent(GetNativePtr()), this);
      GC.KeepAlive(this);
      return (LcOpActiveSheetEvent)LcOpActiveSheetEvent.InternalFactory(ref init);
    }

    public unsafe LcOpUpdateFilesEvent GetUpdateFilesEvent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      NativeHandleInit init = EventInitOf(NativeMethods.StateGetUpdateFilesEvent(GetNativePtr()), this);
      GC.KeepAlive(this);
      return (LcOpUpdateFilesEvent)LcOpUpdateFilesEvent.InternalFactory(ref init);
    }

    public unsafe LcOpSaveFileEvent GetSaveFileEvent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      NativeHandleInit init = EventInitOf(NativeMethods.StateGetSaveFileEvent(GetNativePtr()), this);
      GC.KeepAlive(this);
      return (LcOpSaveFileEvent)LcOpSaveFileEvent.InternalFactory(ref init);
    }

    public unsafe LcOpSceneLoadedEvent GetSceneLoadedEvent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      NativeHandleInit init = EventInitOf(NativeMethods.StateGetSceneLoadedEvent(GetNativePtr()), this);
      GC.KeepAlive(this);
      return (LcOpSceneLoadedEvent)LcOpSceneLoadedEvent.InternalFactory(ref init);
    }

    public unsafe LcOpModelTransformChangingEvent GetModelTransformChangingEvent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      NativeHandleInit init = EventInitOf(NativeMethods.StateGetModelTransformChangingEvent(GetNativePtr()), this);
      GC.KeepAlive(this);
      return (LcOpModelTransformChangingEvent)LcOpModelTransformChangingEvent.InternalFactory(ref init);
    }
  }
}
