// Stands in for the host's document-state events behind part 166's state watchers: the active-sheet, update-files,
// save-file, scene-loaded and model-transform events that a state hands out. Kept for real: each
// state has one record per event, made on first use, and an event answers what is set on its record
// (its phase, the file saved, whether files were updated, the model loaded or moved and its
// transform, the identity until the host moves it). The host fires these events as it loads, saves
// and moves models; nothing here loads or moves a model, so a record keeps its first values.
using System;
using System.Runtime.InteropServices;

internal sealed unsafe class StateEventRecord
{
    internal int Phase;
    internal string Filename = string.Empty;
    internal char* FilenameText;
    internal bool SaveCompleted, Publish, FilesUpdated, TransformReverses, SourceIsUI, AllowChange = true;
    internal int LinearUnits;
    internal LcOpModel* LoadedModel;
    internal LcOaModel* MovedModel;
    internal LcLTransform3f* Transform;
}

internal sealed unsafe class StateEventsRecord
{
    internal void* ActiveSheet, UpdateFiles, SaveFile, SceneLoaded, ModelTransform;
}

public static unsafe partial class NativeMethods
{
    private static void* StateEvent(ref void* slot)
    {
        if (slot == null) slot = NativeRecordStore<StateEventRecord>.New(new StateEventRecord());
        return slot;
    }

    private static StateEventRecord EventOf(void* evnt) { return NativeRecordStore<StateEventRecord>.Of(evnt); }

    public static LcOpActiveSheetEvent* StateGetActiveSheetEvent(LcOpState* state) { return (LcOpActiveSheetEvent*)StateEvent(ref NativeRecordStore<StateEventsRecord>.Of(state).ActiveSheet); }

    public static LcOpUpdateFilesEvent* StateGetUpdateFilesEvent(LcOpState* state) { return (LcOpUpdateFilesEvent*)StateEvent(ref NativeRecordStore<StateEventsRecord>.Of(state).UpdateFiles); }

    public static LcOpSaveFileEvent* StateGetSaveFileEvent(LcOpState* state) { return (LcOpSaveFileEvent*)StateEvent(ref NativeRecordStore<StateEventsRecord>.Of(state).SaveFile); }

    public static LcOpSceneLoadedEvent* StateGetSceneLoadedEvent(LcOpState* state) { return (LcOpSceneLoadedEvent*)StateEvent(ref NativeRecordStore<StateEventsRecord>.Of(state).SceneLoaded); }

    public static LcOpModelTransformChangingEvent* StateGetModelTransformChangingEvent(LcOpState* state) { return (LcOpModelTransformChangingEvent*)StateEvent(ref NativeRecordStore<StateEventsRecord>.Of(state).ModelTransform); }

    /// <summary>The phase the event is in, as the number of its phase enum.</summary>
    public static int StateEventGetPhase(void* evnt) { return EventOf(evnt).Phase; }

    public static bool UpdateFilesEventAnyFilesUpdated(LcOpUpdateFilesEvent* evnt) { return EventOf(evnt).FilesUpdated; }

    public static char* SaveFileEventGetFilename(LcOpSaveFileEvent* evnt)
    {
        StateEventRecord record = EventOf(evnt);
        if (record.FilenameText == null) record.FilenameText = (char*)Marshal.StringToHGlobalUni(record.Filename);
        return record.FilenameText;
    }

    public static bool SaveFileEventHasSaveCompleted(LcOpSaveFileEvent* evnt) { return EventOf(evnt).SaveCompleted; }

    public static bool SaveFileEventIsPublish(LcOpSaveFileEvent* evnt) { return EventOf(evnt).Publish; }

    public static LcOpModel* SceneLoadedEventGetModel(LcOpSceneLoadedEvent* evnt) { return EventOf(evnt).LoadedModel; }

    /// <summary>The transform the model is moved to: type flags, then a 4x4 matrix row by row.</summary>
    public static LcLTransform3f* ModelTransformEventGetTransform(LcOpModelTransformChangingEvent* evnt)
    {
        StateEventRecord record = EventOf(evnt);
        if (record.Transform == null)
        {
            byte* block = (byte*)Marshal.AllocHGlobal(8 + 16 * sizeof(double));
            *(long*)block = 0;
            double* m = (double*)(block + 8);
            for (int i = 0; i < 16; i++) m[i] = i % 5 == 0 ? 1.0 : 0.0;
            record.Transform = (LcLTransform3f*)block;
        }
        return record.Transform;
    }

    public static bool ModelTransformEventGetTransformReverses(LcOpModelTransformChangingEvent* evnt) { return EventOf(evnt).TransformReverses; }

    public static int ModelTransformEventGetLinearUnits(LcOpModelTransformChangingEvent* evnt) { return EventOf(evnt).LinearUnits; }

    public static LcOaModel* ModelTransformEventGetModel(LcOpModelTransformChangingEvent* evnt) { return EventOf(evnt).MovedModel; }

    public static bool ModelTransformEventGetSourceIsUI(LcOpModelTransformChangingEvent* evnt) { return EventOf(evnt).SourceIsUI; }

    public static void ModelTransformEventSetAllowChange(LcOpModelTransformChangingEvent* evnt, bool allow) { EventOf(evnt).AllowChange = allow; }
}
