// Stands in for the host's clash element (LcOpClashElement) and the functions part 008's
// LcOpClashElement wrapper calls on it. The host's document cannot be had; what the API does to an
// element's tests is kept for real: each element keeps copies of the tests added to it, in order,
// hands them out by index, inserts, replaces, moves and removes them, and shows them as the
// children of its test folder; each document state the clash API starts for gets one. Sorting
// needs the host's clash engine and leaves the order as it is; the element has no class or
// highlight colours.
using System;
using System.Collections.Generic;

internal sealed unsafe class ClashElementRecord
{
    internal static readonly List<ClashElementRecord> All = new List<ClashElementRecord>();
    internal readonly List<IntPtr> Tests = new List<IntPtr>();
    internal readonly IntPtr Folder = (IntPtr)NativeMethods.ClashTestFolderNew();

    public ClashElementRecord()
    {
        lock (All) All.Add(this);
    }
}

public static unsafe partial class NativeFunctions
{
    private static ClashElementRecord ClashElementOf(LcOpClashElement* element) { return NativeRecordStore<ClashElementRecord>.Of(element); }

    /// <summary>
    /// The tests of the clash element whose test folder the group is, or null for any other group:
    /// the folder's children are the element's top-level tests, and it takes tests.
    /// </summary>
    internal static List<IntPtr> ClashFolderTests(void* group)
    {
        lock (ClashElementRecord.All)
            foreach (ClashElementRecord element in ClashElementRecord.All)
                if (element.Folder == (IntPtr)group) return element.Tests;
        return null;
    }

    public static LcOpElement* LcOpClashElement_Create() { return (LcOpElement*)NativeRecordStore<ClashElementRecord>.New(new ClashElementRecord()); }
    public static LcOpElementClass* LcOpClashElement_GetClass() { return default; }
    public static void* LcOpClashElement_GetNativeClassForName() { return default; }
    public static sbyte* LcOpClashElement_GetElementClassName(void* elementClass) { return default; }
    public static void* LcOpClashElement_GetNativeClassForUserName() { return default; }
    public static char* LcOpClashElement_GetClassUserName(void* elementClass) { return default; }
    public static int LcOpClashElement_GetNumTests(LcOpClashElement* element) { return ClashElementOf(element).Tests.Count; }
    public static LcOpGroupItem* LcOpClashElement_GetTestFolder(LcOpClashElement* element) { return (LcOpGroupItem*)ClashElementOf(element).Folder; }
    public static LcOpGroupItem* LcOpClashElement_EditTestFolder(LcOpClashElement* element) { return (LcOpGroupItem*)ClashElementOf(element).Folder; }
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

    private static void CopyTestValues(ClashTestRecord from, ClashTestRecord to)
    {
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
    }

    private static LcOclClashTest* TestCopy(LcOpSavedItem* item)
    {
        LcOclClashTest* copy = NativeMethods.ClashTestNew();
        CopyTestValues(NativeRecordStore<ClashTestRecord>.Of(item), NativeRecordStore<ClashTestRecord>.Of(copy));
        return copy;
    }

    // The statuses the element answers (the order of the managed LcOpSavedItemsElementStatus).
    private const int StatusOk = 0, StatusInvalidParent = 2, StatusInvalidIndex = 3, StatusUnknownError = 9;

    /// <summary>
    /// Inserts a copy of a test among the element's top-level tests; the stand-in's folders hold
    /// no tests of their own, so another parent is refused.
    /// </summary>
    public static int LcOpClashElement_InsertTestCopy(LcOpClashElement* element, LcOpGroupItem* parent, int index, LcOpSavedItem* item)
    {
        if (null == element) return StatusUnknownError;
        if (null != parent) return StatusInvalidParent;
        List<IntPtr> tests = ClashElementOf(element).Tests;
        if (index < 0 || index > tests.Count) return StatusInvalidIndex;
        tests.Insert(index, (IntPtr)TestCopy(item));
        return StatusOk;
    }

    public static int LcOpClashElement_ReplaceTestWithCopy(LcOpClashElement* element, LcOpGroupItem* parent, int index, LcOpSavedItem* item)
    {
        if (null == element) return StatusUnknownError;
        if (null != parent) return StatusInvalidParent;
        List<IntPtr> tests = ClashElementOf(element).Tests;
        if (index < 0 || index >= tests.Count) return StatusInvalidIndex;
        tests[index] = (IntPtr)TestCopy(item);
        return StatusOk;
    }

    /// <summary>
    /// Writes the named parts of a result's values on another result (the bits of SavedItemParts),
    /// or, between tests, every value of the test.
    /// </summary>
    public static int LcOpClashElement_EditItemWithCopy(LcOpClashElement* element, LcOpSavedItem* item, LcOpSavedItem* copyFrom, int parts)
    {
        if (null == element) return StatusUnknownError;
        if (ClashElementOf(element).Tests.Contains((IntPtr)item))
        {
            CopyTestValues(NativeRecordStore<ClashTestRecord>.Of(copyFrom), NativeRecordStore<ClashTestRecord>.Of(item));
            return StatusOk;
        }
        ClashIssueRecord to = ClashStore.Get(item), from = ClashStore.Get(copyFrom);
        if (0 != (parts & 0x100)) to.Status = from.Status;
        if (0 != (parts & 0x200)) to.Priority = from.Priority;
        if (0 != (parts & 0x400)) to.Description = from.Description;
        if (0 != (parts & 0x800)) to.Distance = from.Distance;
        if (0 != (parts & 0x1000)) to.CreatedTime = from.CreatedTime;
        if (0 != (parts & 0x2000)) to.ApprovedTime = from.ApprovedTime;
        if (0 != (parts & 0x10000)) to.Box = (double[])from.Box.Clone();
        if (0 != (parts & 0x20000)) to.Center = (double[])from.Center.Clone();
        if (0 != (parts & 0x40000)) to.Link = from.Link;
        return StatusOk;
    }

    /// <summary>Moves one of the element's top-level tests to an index (counted before it leaves its place).</summary>
    public static bool LcOpClashElement_MoveTest(LcOpClashElement* element, LcOpSavedItem* item, LcOpGroupItem* newParent, int newIndex)
    {
        if (null == element || null != newParent) return false;
        List<IntPtr> tests = ClashElementOf(element).Tests;
        int oldIndex = tests.IndexOf((IntPtr)item);
        if (oldIndex < 0 || newIndex < 0 || newIndex > tests.Count) return false;
        tests.RemoveAt(oldIndex);
        tests.Insert(newIndex > oldIndex ? newIndex - 1 : newIndex, (IntPtr)item);
        return true;
    }

    public static bool LcOpClashElement_DeleteTest(LcOpClashElement* element, LcOpGroupItem* parent, int index)
    {
        if (null == element || null != parent) return false;
        return null != LcOpClashElement_RemoveTest(element, index);
    }

    /// <summary>A test's results are sorted by the host's clash engine; the stand-in's tests hold none.</summary>
    public static void LcOpClashElement_SortResults(LcOpClashElement* element, LcOclClashTest* test, int sortBy, int direction, LcLPos3f* proximityTo) { }

    public static void LcOpClashElement_SetFlagAndMergeComposites(LcOpClashElement* element, LcOclClashTest* test) { NativeRecordStore<ClashTestRecord>.Of(test).MergeComposites = true; }

    /// <summary>The stand-in's items keep no guid, so none is found.</summary>
    public static LcOpSavedItem* LcOpClashElement_GetItemByGuid(LcOpClashElement* element, Guid* guid) { return null; }

    public static void LcOpClashElement_SortTests(LcOpClashElement* element, LcOclTestSortEnum.TestsSortBy sortBy, LcOclDirectionSortEnum.SortDirection direction) { }
    public static LcLColor3f* LcOpClashElement_GetCustomHighlightColor(int which) { return default; }
}
