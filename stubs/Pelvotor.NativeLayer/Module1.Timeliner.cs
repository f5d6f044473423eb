// Stands in for the host's native timeliner records (LcTl*) and the native functions that the
// timeliner API's wrappers (part 179) import through their module class. The host cannot be had:
// no record is made, every function does nothing and returns the default value (no name, no tasks,
// no time).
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
    public static void* @new(uint size) { return default; }
    public static void delete(void* p) { }
    public static char* no(void* handle, sbyte* handleName, sbyte* wrapperNamespace) { return default; }
    public static void np(LcUBaseWeakReference* reference, LcUWeakReferenceTarget* target) { }
    public static long oe(long time) { return time; }
    public static long of(long time) { return time; }

    public static LcTlExternalLink* lw(LcTlExternalLink* link) { return link; }
    public static char* lx(LcTlExternalLink* link) { return default; }

    public static void ko(LcTlTabWindowHook* hook, int parent) { }
    public static int kp(LcTlTabWindowHook* hook) { return default; }

    public static char* kv(LcTlTask* task) { return default; }
    public static long kw(LcTlTask* task) { return default; }
    public static long kx(LcTlTask* task) { return default; }
    public static long ky(LcTlTask* task) { return default; }
    public static long kz(LcTlTask* task) { return default; }
    public static int la(LcTlTask* task) { return default; }
    public static int lb(LcTlTask* task) { return default; }
    public static int lc(LcTlTask* task) { return default; }
    public static int ld(LcTlTask* task) { return default; }
    public static int le(LcTlTask* task) { return default; }
    public static int lf(LcTlTask* task) { return default; }
    public static int lg(LcTlTask* task) { return default; }
    public static int lh(LcTlTask* task) { return default; }
    public static int li(LcTlTask* task) { return default; }
    public static ulong lj(LcTlTask* task) { return default; }
    public static ulong lk(LcTlTask* task) { return default; }
    public static void lm(LcTlTask* task, bool enabled) { }
    public static void ln(LcTlTask* task, long time) { }
    public static void lo(LcTlTask* task, long time) { }
    public static void lp(LcTlTask* task, long time) { }
    public static void lq(LcTlTask* task, long time) { }
    public static void lr(LcTlTask* task, int index) { }
    public static void ls(LcTlTask* task, int id) { }
    public static int oq(LcTlTask* task) { return default; }
    public static void ou(LcTlTask* task, LcOpState* state) { }
    public static void ov(LcTlTask* task, LcOpState* state) { }
    public static void ow(LcTlTask* task, LcOpState* state) { }
    public static void ox(LcTlTask* task, LcOpState* state) { }

    public static LcTlTaskTypeDefinition* lt(LcTlTaskTypeDefinition* definition) { return definition; }
    public static char* lu(LcTlTaskTypeDefinition* definition) { return default; }

    public static int ly(LcTlTasksElement* element, LcOpState* state) { return default; }
}
