// Stands in for the host's native timeliner records (LcTl*) and the native functions that the
// timeliner API's wrappers (part 179) import through their module class. The host cannot be had:
// memory asked for with @new is real (zeroed) heap memory, a task keeps the dates, flags, type and id
// set on it; every other function does nothing and returns the default value (no name, no tasks).
public unsafe partial struct LcTlExternalLink { }
public unsafe partial struct LcTlExternalLinksElement { }
public unsafe partial struct LcTlTabWindowHook { }
public unsafe partial struct LcTlTask { }
public unsafe partial struct LcTlTaskTypeDefinition { }
public unsafe partial struct LcTlTaskTypeDefinitionsElement { }
public unsafe partial struct LcTlTasksElement { }

public static unsafe class LcTlElementNative
{
    public static int LcTlExternalLinksElement_GetNumLinks(LcTlExternalLinksElement* element, LcOpState* state) { return default; }
    public static int LcTlTaskTypeDefinitionsElement_GetNumTaskDefs(LcTlTaskTypeDefinitionsElement* element, LcOpState* state) { return default; }
}

public static unsafe partial class Module1
{
    private static readonly System.Collections.Generic.HashSet<System.IntPtr> s_blocks = new System.Collections.Generic.HashSet<System.IntPtr>();

    public static void* @new(uint size)
    {
        System.IntPtr block = System.Runtime.InteropServices.Marshal.AllocHGlobal((int)size);
        for (uint i = 0; i < size; i++) ((byte*)block)[i] = 0;
        lock (s_blocks) s_blocks.Add(block);
        return (void*)block;
    }

    /// <summary>Frees only the blocks that @new handed out.</summary>
    public static void delete(void* p)
    {
        bool ours;
        lock (s_blocks) ours = s_blocks.Remove((System.IntPtr)p);
        if (ours) System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)p);
    }
    public static char* no(void* handle, sbyte* handleName, sbyte* wrapperNamespace) { return default; }
    public static void np(LcUBaseWeakReference* reference, LcUWeakReferenceTarget* target) { }
    public static long oe(long time) { return time; }
    public static long of(long time) { return time; }

    public static LcTlExternalLink* lw(LcTlExternalLink* link) { return link; }
    public static char* lx(LcTlExternalLink* link) { return default; }

    public static void ko(LcTlTabWindowHook* hook, int parent) { }
    public static int kp(LcTlTabWindowHook* hook) { return default; }

    public static char* kv(LcTlTask* task) { return default; }
    public static long kw(LcTlTask* task) { return NativeRecordStore<TaskRecord>.Of(task).ActualStart; }
    public static long kx(LcTlTask* task) { return NativeRecordStore<TaskRecord>.Of(task).ActualEnd; }
    public static long ky(LcTlTask* task) { return NativeRecordStore<TaskRecord>.Of(task).PlannedStart; }
    public static long kz(LcTlTask* task) { return NativeRecordStore<TaskRecord>.Of(task).PlannedEnd; }
    public static int la(LcTlTask* task) { return default; }
    public static int lb(LcTlTask* task) { return NativeRecordStore<TaskRecord>.Of(task).UniqueId; }
    public static int lc(LcTlTask* task) { return default; }
    public static int ld(LcTlTask* task) { return default; }
    public static int le(LcTlTask* task) { return default; }
    public static int lf(LcTlTask* task) { return NativeRecordStore<TaskRecord>.Of(task).Enabled ? 1 : 0; }
    public static int lg(LcTlTask* task) { return NativeRecordStore<TaskRecord>.Of(task).TypeIndex; }
    public static int lh(LcTlTask* task) { return default; }
    public static int li(LcTlTask* task) { return default; }
    public static ulong lj(LcTlTask* task) { return default; }
    public static ulong lk(LcTlTask* task) { return default; }
    public static void lm(LcTlTask* task, bool enabled) { NativeRecordStore<TaskRecord>.Of(task).Enabled = enabled; }
    public static void ln(LcTlTask* task, long time) { NativeRecordStore<TaskRecord>.Of(task).ActualStart = time; }
    public static void lo(LcTlTask* task, long time) { NativeRecordStore<TaskRecord>.Of(task).ActualEnd = time; }
    public static void lp(LcTlTask* task, long time) { NativeRecordStore<TaskRecord>.Of(task).PlannedStart = time; }
    public static void lq(LcTlTask* task, long time) { NativeRecordStore<TaskRecord>.Of(task).PlannedEnd = time; }
    public static void lr(LcTlTask* task, int index) { NativeRecordStore<TaskRecord>.Of(task).TypeIndex = index; }
    public static void ls(LcTlTask* task, int id) { NativeRecordStore<TaskRecord>.Of(task).UniqueId = id; }
    public static int oq(LcTlTask* task) { return default; }
    public static void ou(LcTlTask* task, LcOpState* state) { }
    public static void ov(LcTlTask* task, LcOpState* state) { }
    public static void ow(LcTlTask* task, LcOpState* state) { }
    public static void ox(LcTlTask* task, LcOpState* state) { }

    public static LcTlTaskTypeDefinition* lt(LcTlTaskTypeDefinition* definition) { return definition; }
    public static char* lu(LcTlTaskTypeDefinition* definition) { return default; }

    public static int ly(LcTlTasksElement* element, LcOpState* state) { return default; }
}

/// <summary>What the stand-in keeps for a timeliner task.</summary>
internal sealed class TaskRecord
{
    internal long ActualStart, ActualEnd, PlannedStart, PlannedEnd;
    internal int UniqueId, TypeIndex;
    internal bool Enabled;
}
