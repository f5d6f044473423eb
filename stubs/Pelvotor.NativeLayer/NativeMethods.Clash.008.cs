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
    public static void LcOpAssignee_SetInternalId(LcOpAssignee* a0, char* a1) { }
    public static char* LcOpAssignee_GetDisplayName(LcOpAssignee* a0) { return default; }
    public static void LcOpAssignee_SetDisplayName(LcOpAssignee* a0, char* a1) { }
}

public static unsafe partial class Module1
{
    public static void* @new(ulong size) { return (void*)Marshal.AllocHGlobal((IntPtr)(long)size); }
    public static void delete(void* p, ulong size) { Marshal.FreeHGlobal((IntPtr)p); }
}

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

public unsafe partial struct LcClTestFolder { }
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
