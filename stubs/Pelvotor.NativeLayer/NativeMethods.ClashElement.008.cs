// Stands in for the host's clash element (LcOpClashElement) and the functions part 008's
// LcOpClashElement wrapper calls on it. The host's document cannot be had; what the API does to an
// element's tests is kept for real: each element keeps copies of the tests added to it, in order,
// hands them out by index, removes and clears them. Sorting needs the host's clash engine and
// leaves the order as it is; the element has no test folder, class or highlight colours.
using System;
using System.Collections.Generic;

internal sealed class ClashElementRecord
{
    internal static readonly List<ClashElementRecord> All = new List<ClashElementRecord>();
    internal readonly List<IntPtr> Tests = new List<IntPtr>();

    public ClashElementRecord()
    {
        lock (All) All.Add(this);
    }
}

public static unsafe partial class NativeFunctions
{
    private static ClashElementRecord ClashElementOf(LcOpClashElement* element) { return NativeRecordStore<ClashElementRecord>.Of(element); }

    public static LcOpElement* LcOpClashElement_Create() { return (LcOpElement*)NativeRecordStore<ClashElementRecord>.New(new ClashElementRecord()); }
    public static LcOpElementClass* LcOpClashElement_GetClass() { return default; }
    public static void* LcOpClashElement_GetNativeClassForName() { return default; }
    public static sbyte* LcOpClashElement_GetElementClassName(void* elementClass) { return default; }
    public static void* LcOpClashElement_GetNativeClassForUserName() { return default; }
    public static char* LcOpClashElement_GetClassUserName(void* elementClass) { return default; }
    public static int LcOpClashElement_GetNumTests(LcOpClashElement* element) { return ClashElementOf(element).Tests.Count; }
    public static LcOpGroupItem* LcOpClashElement_GetTestFolder(LcOpClashElement* element) { return default; }
    public static LcOpGroupItem* LcOpClashElement_EditTestFolder(LcOpClashElement* element) { return default; }
    public static LcOpGroupItem* LcOpClashElement_CreateTestFolderProxy() { return default; }

    /// <summary>Adds a copy of the test's values (its own selections and ignore rules are new); a null test adds nothing.</summary>
    public static void LcOpClashElement_AddTestCopy(LcOpClashElement* element, LcOclClashTest* test)
    {
        if (null == test) return;
        LcOclClashTest* copy = NativeMethods.ClashTestNew();
        ClashTestRecord from = NativeRecordStore<ClashTestRecord>.Of(test);
        ClashTestRecord to = NativeRecordStore<ClashTestRecord>.Of(copy);
        to.Status = from.Status;
        to.TestType = from.TestType;
        to.Priority = from.Priority;
        to.Tolerance = from.Tolerance;
        to.SimulationType = from.SimulationType;
        to.SimulationStep = from.SimulationStep;
        to.CustomTestName = from.CustomTestName;
        to.MergeComposites = from.MergeComposites;
        to.DefaultAssignee = from.DefaultAssignee;
        to.AnimatorSimulation = from.AnimatorSimulation;
        ClashElementOf(element).Tests.Add((IntPtr)copy);
    }

    /// <summary>Whether some clash element holds the test.</summary>
    internal static bool ClashElementHoldsTest(LcOclClashTest* test)
    {
        lock (ClashElementRecord.All)
            foreach (ClashElementRecord element in ClashElementRecord.All)
                if (element.Tests.Contains((IntPtr)test)) return true;
        return false;
    }

    public static void LcOpClashElement_ClearTests(LcOpClashElement* element) { ClashElementOf(element).Tests.Clear(); }

    /// <summary>The test at an index, or null outside the element's tests.</summary>
    public static LcOclClashTest* LcOpClashElement_GetTest(LcOpClashElement* element, int index)
    {
        List<IntPtr> tests = ClashElementOf(element).Tests;
        return index < 0 || index >= tests.Count ? null : (LcOclClashTest*)tests[index];
    }

    public static LcOclClashTest* LcOpClashElement_EditTest(LcOpClashElement* element, int index) { return LcOpClashElement_GetTest(element, index); }

    /// <summary>Takes the test at an index out of the element and hands it back, or null outside its tests.</summary>
    public static LcOclClashTest* LcOpClashElement_RemoveTest(LcOpClashElement* element, int index)
    {
        LcOclClashTest* test = LcOpClashElement_GetTest(element, index);
        if (null != test) ClashElementOf(element).Tests.RemoveAt(index);
        return test;
    }

    public static void LcOpClashElement_SortTests(LcOpClashElement* element, LcOclTestSortEnum.TestsSortBy sortBy, LcOclDirectionSortEnum.SortDirection direction) { }
    public static LcLColor3f* LcOpClashElement_GetCustomHighlightColor(int which) { return default; }
}
