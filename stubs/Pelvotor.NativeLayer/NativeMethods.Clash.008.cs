// Stands in for the host's native clash records (LcOclTestIssue and its result, group and external
// link kinds) and the functions the clash API (part 008) calls on them. The host's clash engine
// cannot be had: no test is run and no model path is found. What the API writes on a result, group
// or link (status, description, priority, distance, times, centre, box, link) is kept, for real,
// in a record per block of heap memory and read back. A group knows nothing of its children here,
// so none of its values varies.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public unsafe partial struct LcOclTestIssue { }
public unsafe partial struct LcOclTestResult { }
public unsafe partial struct LcOclTestResultGroup { }
public unsafe partial struct LcOclTestIssueExternalLink { }
public unsafe partial struct LcOaPath { }

public unsafe partial struct LcOclClashTest
{
    public enum TestType { }
}

internal sealed class ClashIssueRecord
{
    internal int Status;
    internal int TestType;
    internal string Description = string.Empty;
    internal string SimulationEventName = string.Empty;
    internal int Priority;
    internal double Distance;
    internal long? CreatedTime, ApprovedTime, ResolvedTime;
    internal int SimulationType;
    internal long SimulationStart, SimulationEnd;
    internal double[] Center = new double[3];
    internal double[] Box = new double[6];
    internal IntPtr Link;
    internal IntPtr PathSlot;
    internal string Label = string.Empty, Data = string.Empty, LinkType = string.Empty;
    internal double[] Colour = new double[3];

    internal ClashIssueRecord Copy()
    {
        var copy = (ClashIssueRecord)MemberwiseClone();
        copy.Center = (double[])Center.Clone();
        copy.Box = (double[])Box.Clone();
        copy.Colour = (double[])Colour.Clone();
        return copy;
    }
}

internal static unsafe class ClashStore
{
    private static readonly Dictionary<IntPtr, ClashIssueRecord> s_records = new Dictionary<IntPtr, ClashIssueRecord>();
    private static readonly Dictionary<string, IntPtr> s_strings = new Dictionary<string, IntPtr>();

    internal static void* New(ClashIssueRecord record)
    {
        IntPtr block = Marshal.AllocHGlobal(IntPtr.Size);
        *(IntPtr*)block = IntPtr.Zero;
        record.PathSlot = block;
        lock (s_records) s_records[block] = record;
        return (void*)block;
    }

    internal static ClashIssueRecord Get(void* block)
    {
        lock (s_records)
        {
            ClashIssueRecord record;
            if (!s_records.TryGetValue((IntPtr)block, out record))
            {
                record = new ClashIssueRecord { PathSlot = (IntPtr)block };
                s_records[(IntPtr)block] = record;
            }
            return record;
        }
    }

    /// <summary>A string's characters in memory that stays while the process runs, one block per text.</summary>
    internal static char* Chars(string text)
    {
        lock (s_strings)
        {
            IntPtr p;
            if (!s_strings.TryGetValue(text, out p))
            {
                p = Marshal.StringToHGlobalUni(text);
                s_strings[text] = p;
            }
            return (char*)p;
        }
    }
}

public static unsafe partial class NativeMethods
{
    public static LcOclTestResult* TestResultNew() { return (LcOclTestResult*)ClashStore.New(new ClashIssueRecord()); }
    public static LcOclTestResultGroup* TestResultGroupNew() { return (LcOclTestResultGroup*)ClashStore.New(new ClashIssueRecord()); }
    public static LcOclTestResult* TestResultCreateCopyWithoutChildren(LcOclTestResult* r) { return (LcOclTestResult*)ClashStore.New(ClashStore.Get(r).Copy()); }

    public static LcOclClashTest.TestType TestResultGetTestType(LcOclTestResult* r) { return (LcOclClashTest.TestType)ClashStore.Get(r).TestType; }
    public static LcOclClashTest.TestType TestResultGroupGetTestType(LcOclTestResultGroup* g) { return (LcOclClashTest.TestType)ClashStore.Get(g).TestType; }
    public static char* TestResultGetSimulationEventName(LcOclTestResult* r) { return ClashStore.Chars(ClashStore.Get(r).SimulationEventName); }
    public static char* TestResultGroupGetSimulationEventName(LcOclTestResultGroup* g) { return ClashStore.Chars(ClashStore.Get(g).SimulationEventName); }
    public static void* TestResultGetPath1(LcOclTestResult* r) { return (void*)ClashStore.Get(r).PathSlot; }
    public static void* TestResultGetPath2(LcOclTestResult* r) { return (void*)ClashStore.Get(r).PathSlot; }
    public static LcOaPath* TestResultGetCompositePath1(LcOclTestResult* r) { return null; }
    public static LcOaPath* TestResultGetCompositePath2(LcOclTestResult* r) { return null; }
    public static LcOaPathLink* CreatePathHandle(LcOaPath* path) { return (LcOaPathLink*)path; }
    public static LcOclTestIssueExternalLink* TestResultGetExternalLink(LcOclTestResult* r) { return (LcOclTestIssueExternalLink*)ClashStore.Get(r).Link; }
    public static void TestResultSetExternalLink(LcOclTestResult* r, LcOclTestIssueExternalLink* link) { ClashStore.Get(r).Link = (IntPtr)link; }
    public static LcOclTestIssueExternalLink* TestResultGroupGetExternalLink(LcOclTestResultGroup* g) { return (LcOclTestIssueExternalLink*)ClashStore.Get(g).Link; }
    public static void TestResultGroupSetExternalLink(LcOclTestResultGroup* g, LcOclTestIssueExternalLink* link) { ClashStore.Get(g).Link = (IntPtr)link; }

    public static bool TestResultGroupGetTestTypeVaries(LcOclTestResultGroup* g) { return false; }
    public static bool TestResultGroupGetApprovedByVaries(LcOclTestResultGroup* g) { return false; }
    public static bool TestResultGroupGetAssignedToVaries(LcOclTestResultGroup* g) { return false; }
    public static bool TestResultGroupGetResolvedByVaries(LcOclTestResultGroup* g) { return false; }
    public static bool TestResultGroupGetSimulationEventNameVaries(LcOclTestResultGroup* g) { return false; }
    public static bool TestResultGroupGetCreatedTimeVaries(LcOclTestResultGroup* g) { return false; }
    public static bool TestResultGroupGetApprovedTimeVaries(LcOclTestResultGroup* g) { return false; }
    public static bool TestResultGroupGetResolvedTimeVaries(LcOclTestResultGroup* g) { return false; }
    public static bool TestResultGroupGetSimulationTypeVaries(LcOclTestResultGroup* g) { return false; }

    // What results and groups share, on the issue that both are.
    public static int TestIssueGetStatus(LcOclTestIssue* i) { return ClashStore.Get(i).Status; }
    public static void TestIssueSetStatus(LcOclTestIssue* i, int status) { ClashStore.Get(i).Status = status; }
    public static char* TestIssueGetDescription(LcOclTestIssue* i) { return ClashStore.Chars(ClashStore.Get(i).Description); }
    public static void TestIssueSetDescription(LcOclTestIssue* i, char* text) { ClashStore.Get(i).Description = new string(text); }
    public static int TestIssueGetPriority(LcOclTestIssue* i) { return ClashStore.Get(i).Priority; }
    public static void TestIssueSetPriority(LcOclTestIssue* i, int priority) { ClashStore.Get(i).Priority = priority; }
    public static double TestIssueGetDistance(LcOclTestIssue* i) { return ClashStore.Get(i).Distance; }
    public static void TestIssueSetDistance(LcOclTestIssue* i, double distance) { ClashStore.Get(i).Distance = distance; }
    /// <summary>
    /// Assignees are not kept on an issue in this stub: a set assignee is ignored, and getting one
    /// gives null for every role, whereas the host's issue returns the assignee set for that role.
    /// </summary>
    public static LcOpAssignee* TestIssueGetAssignee(LcOclTestIssue* i, int role) { return null; }
    public static void TestIssueSetAssignee(LcOclTestIssue* i, int role, LcOpAssignee* assignee) { }

    /// <summary>Time 0 is created, 1 approved, 2 resolved; false where the issue has no such time.</summary>
    public static bool TestIssueGetTime(LcOclTestIssue* i, int which, long* ticks)
    {
        var r = ClashStore.Get(i);
        long? t = which == 0 ? r.CreatedTime : which == 1 ? r.ApprovedTime : r.ResolvedTime;
        *ticks = t ?? 0;
        return t.HasValue;
    }

    public static void TestIssueSetTime(LcOclTestIssue* i, int which, long ticks)
    {
        var r = ClashStore.Get(i);
        if (which == 0) r.CreatedTime = ticks;
        else if (which == 1) r.ApprovedTime = ticks;
        else r.ResolvedTime = ticks;
    }

    public static int TestIssueGetSimulation(LcOclTestIssue* i, long* start, long* end)
    {
        var r = ClashStore.Get(i);
        *start = r.SimulationStart;
        *end = r.SimulationEnd;
        return r.SimulationType;
    }

    public static LcLPos3f* TestIssueGetCenter(LcOclTestIssue* i) { var c = ClashStore.Get(i).Center; return Pos3fNew(c[0], c[1], c[2]); }
    public static void TestIssueSetCenter(LcOclTestIssue* i, LcLPos3f* p) { var c = ClashStore.Get(i).Center; double* q = (double*)p; c[0] = q[0]; c[1] = q[1]; c[2] = q[2]; }

    public static LcLBox3f* TestIssueGetBox(LcOclTestIssue* i)
    {
        var b = ClashStore.Get(i).Box;
        double* p = (double*)Marshal.AllocHGlobal(6 * sizeof(double));
        for (int k = 0; k < 6; k++) p[k] = b[k];
        return (LcLBox3f*)p;
    }

    public static void TestIssueSetBox(LcOclTestIssue* i, LcLBox3f* box) { var b = ClashStore.Get(i).Box; double* p = (double*)box; for (int k = 0; k < 6; k++) b[k] = p[k]; }
    public static bool TestIssueHasSavedViewpoint(LcOclTestIssue* i) { return false; }
    public static bool TestIssueHasRedlines(LcOclTestIssue* i) { return false; }
    public static LcOclTestResult* TestIssueGetRepresentativeResult(LcOclTestIssue* i) { return null; }

}

public static unsafe partial class NativeFunctions
{
    public static LcOpAssignee* LcOpAssignee_New() { return (LcOpAssignee*)NativeRecordStore<NativeFlagRecord>.New(new NativeFlagRecord()); }
    /// <summary>
    /// An assignee keeps nothing in this stub: setting its internal id or display name does
    /// nothing, and reading the display name gives null, whereas the host's assignee gives back the
    /// name it was given.
    /// </summary>
    public static void LcOpAssignee_SetInternalId(LcOpAssignee* a0, char* a1) { }
    public static char* LcOpAssignee_GetDisplayName(LcOpAssignee* a0) { return default; }
    public static void LcOpAssignee_SetDisplayName(LcOpAssignee* a0, char* a1) { }
}

public static unsafe partial class Module1
{
    public static void* @new(ulong size) { return (void*)Marshal.AllocHGlobal((IntPtr)(long)size); }
    public static void delete(void* p, ulong size) { Marshal.FreeHGlobal((IntPtr)p); }
}

public unsafe partial struct LcClTestFolder { }

/// <summary>A clash test folder made by the API (a new, empty one); it holds no tests of its own.</summary>
internal sealed class ClashTestFolderRecord
{
}

/// <summary>
/// The per-state parts of the clash modules that the clash API starts for a document: the state's
/// clash element (made by the element helper), its test runner and its result highlighter. The
/// host's plug-ins register no custom tests, and no geometry is loaded, so no clearance is found.
/// </summary>
public static unsafe partial class NativeMethods
{
    private static readonly Dictionary<IntPtr, IntPtr> s_clashElements = new Dictionary<IntPtr, IntPtr>();
    private static readonly Dictionary<IntPtr, IntPtr> s_clashTestRunners = new Dictionary<IntPtr, IntPtr>();
    private static readonly Dictionary<IntPtr, IntPtr> s_clashHighlighters = new Dictionary<IntPtr, IntPtr>();

    public static LcClTestFolder* ClashTestFolderNew() { return (LcClTestFolder*)NativeRecordStore<ClashTestFolderRecord>.New(new ClashTestFolderRecord()); }

    private static void StartForState(Dictionary<IntPtr, IntPtr> parts, LcOpState* state, Func<IntPtr> make)
    {
        lock (parts) if (!parts.ContainsKey((IntPtr)state)) parts[(IntPtr)state] = make();
    }

    private static void EndForState(Dictionary<IntPtr, IntPtr> parts, LcOpState* state)
    {
        lock (parts) parts.Remove((IntPtr)state);
    }

    private static IntPtr PartOfState(Dictionary<IntPtr, IntPtr> parts, LcOpState* state)
    {
        IntPtr part;
        lock (parts) return parts.TryGetValue((IntPtr)state, out part) ? part : IntPtr.Zero;
    }

    public static void ClashElementHelperInitialiseForState(LcOpState* state) { StartForState(s_clashElements, state, () => (IntPtr)NativeFunctions.LcOpClashElement_Create()); }
    public static void ClashElementHelperTerminateForState(LcOpState* state) { EndForState(s_clashElements, state); }
    public static LcOpClashElement* ClashElementOfState(LcOpState* state) { return (LcOpClashElement*)PartOfState(s_clashElements, state); }
    public static void ClashTestRunnerInitialiseForState(LcOpState* state) { StartForState(s_clashTestRunners, state, () => (IntPtr)NativeRecordStore<NativeFlagRecord>.New(new NativeFlagRecord())); }
    public static void ClashTestRunnerTerminateForState(LcOpState* state) { EndForState(s_clashTestRunners, state); }
    public static LcClClashTestRunner* ClashTestRunnerOfState(LcOpState* state) { return (LcClClashTestRunner*)PartOfState(s_clashTestRunners, state); }
    public static void ClashResultHighlighterInitialiseForState(LcOpState* state) { StartForState(s_clashHighlighters, state, () => (IntPtr)NativeRecordStore<NativeFlagRecord>.New(new NativeFlagRecord())); }
    public static void ClashResultHighlighterTerminateForState(LcOpState* state) { EndForState(s_clashHighlighters, state); }
    public static void ClashCurrentIssueInitialiseForState(LcOpState* state) { ClashCurrentIssueGetInstance(state); }
    public static void ClashCurrentIssueTerminateForState(LcOpState* state) { lock (s_currentIssues) s_currentIssues.Remove((IntPtr)state); }
    public static void ClashUtilsInitializeCustomTests(LcOpState* state) { }
    /// <summary>A view of a result needs the host's viewer and an image its renderer: neither is here.</summary>
    public static LcOpAnonView* ClashResultHighlighterMakeView(LcOpState* state, LcOpSavedItem* issue) { return null; }
    public static LcOwDIB* ClashResultHighlighterMakeImage(LcOpState* state, LcOpSavedItem* issue, int width, int height, int purpose) { return null; }
    public static bool ClashUtilsCalculateMinimumClearance(LcOpState* state, LcOpSelection* selection1, LcOpSelection* selection2, bool useCenterlines, LcLPos3f* closest1, LcLPos3f* closest2, bool* point1OnCenterline, bool* point2OnCenterline) { return false; }
}
public unsafe partial struct LcOclClashSelection { }

public unsafe partial struct LcLPrimitiveTypes
{
    public enum Enum { }
}

internal sealed unsafe class ClashSelectionRecord
{
    internal IntPtr Selection = (IntPtr)NativeMethods.SelectionNew();
    internal bool SelfIntersect;
    internal int PrimitiveTypes;
}

// The native records of the clash element's helpers (part 008's Interop wrappers): the wrappers hold
// their pointers; no clash engine stands behind them.
public unsafe partial struct LcClClashElementHelper { }
public unsafe partial struct LcClClashGUIProxy { }
public unsafe partial struct LcClClashProgress { }
public unsafe partial struct LcClClashReport { }
public unsafe partial struct LcClClashResultHighlighter { }
public unsafe partial struct LcClClashRules { }
public unsafe partial struct LcClClashTestRunner { }
public unsafe partial struct LcClClashUtils { }
public unsafe partial struct LcClCurrentIssue { }
public unsafe partial struct LcClCurrentIssueNotify { }
public unsafe partial struct LcClCustomClashTests { }
public unsafe partial struct LcClReportField { }
public unsafe partial struct LcClStatusFlag { }
public unsafe partial struct LcClTestDefaultsStore { }
public unsafe partial struct LcClashReportResultSelector { }
public unsafe partial struct LcOclClashUtils { }
public unsafe partial struct LcClClashDisplaySettings
{
    public enum SelectionFilteringMode { }
    public enum ViewInContextMode { }
}

/// <summary>A flag the stand-in keeps for a native record (a report field's enabled state).</summary>
internal sealed class NativeFlagRecord
{
    internal bool Value;
}

/// <summary>
/// The clash rules and clash utils subsystems, report fields and the report's result selector (part
/// 008's Interop wrappers). The subsystems know whether they are started; the unit-test plug-ins
/// of the host register nothing; a report field keeps its enabled flag; the selector holds no
/// results, so clearing it changes nothing.
/// </summary>
public static unsafe partial class NativeFunctions
{
    private static bool s_clashRulesInitialised, s_clashUtilsInitialised;

    public static void LcClClashRules_Initialise() { s_clashRulesInitialised = true; }
    public static void LcClClashRules_Terminate() { s_clashRulesInitialised = false; }
    public static bool LcClClashRules_IsInitialised() { return s_clashRulesInitialised; }
    public static void LcClClashUtils_Initialise() { s_clashUtilsInitialised = true; }
    public static void LcClClashUtils_Terminate() { s_clashUtilsInitialised = false; }
    public static bool LcClClashUtils_IsInitialised() { return s_clashUtilsInitialised; }
    public static void LcClClashUtils_AddFakeIgnorePluginForUnitTest(int version) { }
    public static void LcClClashUtils_RegisterPluginsForUnitTest() { }
    public static bool LcClReportField_GetEnabled(LcClReportField* field) { return NativeRecordStore<NativeFlagRecord>.Of(field).Value; }
    public static void LcClReportField_SetEnabled(LcClReportField* field, bool enabled) { NativeRecordStore<NativeFlagRecord>.Of(field).Value = enabled; }
    public static void LcClashReportResultSelector_Clear(LcClashReportResultSelector* selector) { }
}

/// <summary>A status flag's enabled state and whether the clash test defaults store is started.</summary>
public static unsafe partial class Module1
{
    private static bool s_testDefaultsStoreInitialised;

    public static bool bri(LcClStatusFlag* flag) { return NativeRecordStore<NativeFlagRecord>.Of(flag).Value; }
    public static void brh(LcClStatusFlag* flag, bool enabled) { NativeRecordStore<NativeFlagRecord>.Of(flag).Value = enabled; }
    public static void bqo() { s_testDefaultsStoreInitialised = true; }
    public static void bqn() { s_testDefaultsStoreInitialised = false; }
    public static bool bqm() { return s_testDefaultsStoreInitialised; }
}

/// <summary>The clash element helper's start and end: it knows whether it is started.</summary>
public static class LcClClashElementHelperManaged
{
    private static bool s_initialised;

    public static void LcClClashElementHelper_Initialise() { s_initialised = true; }
    public static void LcClClashElementHelper_Terminate() { s_initialised = false; }
    public static bool LcClClashElementHelper_IsInitialised() { return s_initialised; }
}

/// <summary>
/// The clash test runner. The host's clash engine cannot be had: the runner knows whether it is
/// started, but it can run no test (each run reports failure, and no test can run), compacting
/// finds no results to drop, and a progress controller handed to it is kept only.
/// </summary>
public static unsafe partial class Module1
{
    private static bool s_clashTestRunnerInitialised;
    private static LcClClashProgress* s_clashTestRunnerProgress;

    public static void bqh() { s_clashTestRunnerInitialised = true; }
    public static void bqg() { s_clashTestRunnerInitialised = false; }
    public static bool bqf() { return s_clashTestRunnerInitialised; }
    public static bool bqb(LcClClashTestRunner* runner, LcOclClashTest* test) { return false; }
    public static bool bqa(LcClClashTestRunner* runner) { return false; }
    public static bool bpz(LcClClashTestRunner* runner, LcOclClashTest* test) { return false; }
    public static void bpy(LcClClashTestRunner* runner, LcOclClashTest* test) { }
    public static void bpx(LcClClashTestRunner* runner) { }
    public static void bpw(LcClClashTestRunner* runner, LcClClashProgress* progress) { s_clashTestRunnerProgress = progress; }
}

/// <summary>
/// The clash tool's display settings: each flag and mode written is kept, for real, per record.
/// </summary>
internal sealed class ClashDisplaySettingsRecord
{
    internal readonly System.Collections.Generic.Dictionary<string, bool> Flags = new System.Collections.Generic.Dictionary<string, bool>();
    internal LcClClashDisplaySettings.SelectionFilteringMode SelectFilter;
    internal LcClClashDisplaySettings.ViewInContextMode ViewInContextMode;

    internal bool Flag(string name) { bool value; return Flags.TryGetValue(name, out value) && value; }
}

public static unsafe class LcClClashDisplaySettingsManaged
{
    private static ClashDisplaySettingsRecord Of(LcClClashDisplaySettings* s) { return NativeRecordStore<ClashDisplaySettingsRecord>.Of(s); }
    public static bool LcClClashDisplaySettings_getAnimateTransitions(LcClClashDisplaySettings* s) { return Of(s).Flag("AnimateTransitions"); }
    public static void LcClClashDisplaySettings_setAnimateTransitions(LcClClashDisplaySettings* s, bool value) { Of(s).Flags["AnimateTransitions"] = value; }
    public static bool LcClClashDisplaySettings_getAutoLoad(LcClClashDisplaySettings* s) { return Of(s).Flag("AutoLoad"); }
    public static void LcClClashDisplaySettings_setAutoLoad(LcClClashDisplaySettings* s, bool value) { Of(s).Flags["AutoLoad"] = value; }
    public static bool LcClClashDisplaySettings_getAutoSave(LcClClashDisplaySettings* s) { return Of(s).Flag("AutoSave"); }
    public static void LcClClashDisplaySettings_setAutoSave(LcClClashDisplaySettings* s, bool value) { Of(s).Flags["AutoSave"] = value; }
    public static bool LcClClashDisplaySettings_getAutoSimulate(LcClClashDisplaySettings* s) { return Of(s).Flag("AutoSimulate"); }
    public static void LcClClashDisplaySettings_setAutoSimulate(LcClClashDisplaySettings* s, bool value) { Of(s).Flags["AutoSimulate"] = value; }
    public static bool LcClClashDisplaySettings_getAutoZoom(LcClClashDisplaySettings* s) { return Of(s).Flag("AutoZoom"); }
    public static void LcClClashDisplaySettings_setAutoZoom(LcClClashDisplaySettings* s, bool value) { Of(s).Flags["AutoZoom"] = value; }
    public static bool LcClClashDisplaySettings_getCustomHighlightColors(LcClClashDisplaySettings* s) { return Of(s).Flag("CustomHighlightColors"); }
    public static void LcClClashDisplaySettings_setCustomHighlightColors(LcClClashDisplaySettings* s, bool value) { Of(s).Flags["CustomHighlightColors"] = value; }
    public static bool LcClClashDisplaySettings_getDimOther(LcClClashDisplaySettings* s) { return Of(s).Flag("DimOther"); }
    public static void LcClClashDisplaySettings_setDimOther(LcClClashDisplaySettings* s, bool value) { Of(s).Flags["DimOther"] = value; }
    public static bool LcClClashDisplaySettings_getHideOther(LcClClashDisplaySettings* s) { return Of(s).Flag("HideOther"); }
    public static void LcClClashDisplaySettings_setHideOther(LcClClashDisplaySettings* s, bool value) { Of(s).Flags["HideOther"] = value; }
    public static bool LcClClashDisplaySettings_getHighlightAll(LcClClashDisplaySettings* s) { return Of(s).Flag("HighlightAll"); }
    public static void LcClClashDisplaySettings_setHighlightAll(LcClClashDisplaySettings* s, bool value) { Of(s).Flags["HighlightAll"] = value; }
    public static bool LcClClashDisplaySettings_getLockPivot(LcClClashDisplaySettings* s) { return Of(s).Flag("LockPivot"); }
    public static void LcClClashDisplaySettings_setLockPivot(LcClClashDisplaySettings* s, bool value) { Of(s).Flags["LockPivot"] = value; }
    public static bool LcClClashDisplaySettings_getObject1Highlight(LcClClashDisplaySettings* s) { return Of(s).Flag("Object1Highlight"); }
    public static void LcClClashDisplaySettings_setObject1Highlight(LcClClashDisplaySettings* s, bool value) { Of(s).Flags["Object1Highlight"] = value; }
    public static bool LcClClashDisplaySettings_getObject2Highlight(LcClClashDisplaySettings* s) { return Of(s).Flag("Object2Highlight"); }
    public static void LcClClashDisplaySettings_setObject2Highlight(LcClClashDisplaySettings* s, bool value) { Of(s).Flags["Object2Highlight"] = value; }
    public static bool LcClClashDisplaySettings_getReveal(LcClClashDisplaySettings* s) { return Of(s).Flag("Reveal"); }
    public static void LcClClashDisplaySettings_setReveal(LcClClashDisplaySettings* s, bool value) { Of(s).Flags["Reveal"] = value; }
    public static bool LcClClashDisplaySettings_getTransparentDimming(LcClClashDisplaySettings* s) { return Of(s).Flag("TransparentDimming"); }
    public static void LcClClashDisplaySettings_setTransparentDimming(LcClClashDisplaySettings* s, bool value) { Of(s).Flags["TransparentDimming"] = value; }
    public static LcClClashDisplaySettings.SelectionFilteringMode LcClClashDisplaySettings_getSelectFilter(LcClClashDisplaySettings* s) { return Of(s).SelectFilter; }
    public static void LcClClashDisplaySettings_setSelectFilter(LcClClashDisplaySettings* s, LcClClashDisplaySettings.SelectionFilteringMode value) { Of(s).SelectFilter = value; }
    public static LcClClashDisplaySettings.ViewInContextMode LcClClashDisplaySettings_getViewInContextMode(LcClClashDisplaySettings* s) { return Of(s).ViewInContextMode; }
    public static void LcClClashDisplaySettings_setViewInContextMode(LcClClashDisplaySettings* s, LcClClashDisplaySettings.ViewInContextMode value) { Of(s).ViewInContextMode = value; }
}

public unsafe partial struct LcOclDirectionSortEnum { public enum SortDirection { } }
public unsafe partial struct LcOclTestSortEnum { public enum TestsSortBy { } }
public unsafe partial struct LcOpClashElement { }
public unsafe partial struct LcOclResultSortEnum { }

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>The native fields of a clash issue's external link: label, data, kind and colour.</summary>
    public static unsafe class ApiOclTestIssueExternalLink
    {
        public static char* GetLabel(LcOclTestIssueExternalLink* l) { return ClashStore.Chars(ClashStore.Get(l).Label); }
        public static void SetLabel(LcOclTestIssueExternalLink* l, char* text) { ClashStore.Get(l).Label = new string(text); }
        public static char* GetData(LcOclTestIssueExternalLink* l) { return ClashStore.Chars(ClashStore.Get(l).Data); }
        public static void SetData(LcOclTestIssueExternalLink* l, char* text) { ClashStore.Get(l).Data = new string(text); }
        public static char* GetLinkType(LcOclTestIssueExternalLink* l) { return ClashStore.Chars(ClashStore.Get(l).LinkType); }
        public static void SetLinkType(LcOclTestIssueExternalLink* l, char* text) { ClashStore.Get(l).LinkType = new string(text); }
        public static LcLColor3f* GetColour(LcOclTestIssueExternalLink* l) { var c = ClashStore.Get(l).Colour; return NativeMethods.ColorNew(c[0], c[1], c[2]); }
        public static void SetColour(LcOclTestIssueExternalLink* l, LcLColor3f* colour) { var c = ClashStore.Get(l).Colour; double* p = (double*)colour; c[0] = p[0]; c[1] = p[1]; c[2] = p[2]; }
    }
}

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// The native fields of a clash selection: the item selection, self-intersection and the
    /// primitive types tested. Any types but none are taken as valid here.
    /// </summary>
    public static unsafe class ApiOclClashSelection
    {
        private static readonly Dictionary<IntPtr, ClashSelectionRecord> s_records = new Dictionary<IntPtr, ClashSelectionRecord>();

        private static ClashSelectionRecord Get(LcOclClashSelection* s)
        {
            lock (s_records)
            {
                ClashSelectionRecord record;
                if (!s_records.TryGetValue((IntPtr)s, out record))
                {
                    record = new ClashSelectionRecord();
                    s_records[(IntPtr)s] = record;
                }
                return record;
            }
        }

        public static LcOpSelection* GetSelection(LcOclClashSelection* s) { return (LcOpSelection*)Get(s).Selection; }
        public static bool GetSelfIntersect(LcOclClashSelection* s) { return Get(s).SelfIntersect; }
        public static void SetSelfIntersect(LcOclClashSelection* s, bool value) { Get(s).SelfIntersect = value; }
        public static LcLPrimitiveTypes.Enum GetPrimitiveTypes(LcOclClashSelection* s) { return (LcLPrimitiveTypes.Enum)Get(s).PrimitiveTypes; }
        public static void SetPrimitiveTypes(LcOclClashSelection* s, LcLPrimitiveTypes.Enum value) { Get(s).PrimitiveTypes = (int)value; }
        public static bool IsValidPrimitiveTypes(LcOclClashSelection* s, LcLPrimitiveTypes.Enum value) { return 0 != (int)value; }

        public static void CopyFrom(LcOclClashSelection* s, LcOclClashSelection* other)
        {
            var to = Get(s);
            var from = Get(other);
            SelectionStore.Copy((void*)to.Selection, (void*)from.Selection);
            to.SelfIntersect = from.SelfIntersect;
            to.PrimitiveTypes = from.PrimitiveTypes;
        }

        public static bool IsEqual(LcOclClashSelection* a, LcOclClashSelection* b)
        {
            var x = Get(a);
            var y = Get(b);
            return x.SelfIntersect == y.SelfIntersect && x.PrimitiveTypes == y.PrimitiveTypes
                && SelectionStore.Contains((void*)x.Selection, (void*)y.Selection) && SelectionStore.Contains((void*)y.Selection, (void*)x.Selection);
        }
    }
}
