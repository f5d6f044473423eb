// Stands in for the host's native clash test (LcOclClashTest) and the functions the clash API's
// ClashTest (part 008) calls on it. The host's clash engine cannot be had: a test is never run, so
// it has no last run time. What the API writes on a test (status, type, priority, tolerance,
// simulation, custom name, default assignee, merge flag) is kept for real, in a record per block
// of heap memory; each test owns its two clash selections and its ignore-rule vector.
using System;
using System.Runtime.InteropServices;

public unsafe partial struct LcOclClashTest
{
    public enum TestStatus { }
}

internal sealed unsafe class ClashTestRecord
{
    internal int Status;
    internal int TestType;
    internal int Priority;
    internal double Tolerance;
    internal int SimulationType;
    internal double SimulationStep;
    internal string CustomTestName = string.Empty;
    internal bool MergeComposites;
    internal IntPtr DefaultAssignee;
    internal IntPtr AnimatorSimulation;
    internal IntPtr SelectionA = Marshal.AllocHGlobal(IntPtr.Size);
    internal IntPtr SelectionB = Marshal.AllocHGlobal(IntPtr.Size);
    internal IntPtr IgnoreRules = (IntPtr)NativeMethods.RuleVecNew();
}

public static unsafe partial class NativeMethods
{
    /// <summary>A new native clash test with default values; the host makes these in its clash element.</summary>
    public static LcOclClashTest* ClashTestNew() { return Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.New(); }
}

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>The native fields of a clash test.</summary>
    public static unsafe class ApiOclClashTest
    {
        internal static LcOclClashTest* New() { return (LcOclClashTest*)NativeRecordStore<ClashTestRecord>.New(new ClashTestRecord()); }
        private static ClashTestRecord Get(LcOclClashTest* t) { return NativeRecordStore<ClashTestRecord>.Of(t); }

        public static LcOclClashTest.TestStatus GetStatus(LcOclClashTest* t) { return (LcOclClashTest.TestStatus)Get(t).Status; }
        public static void SetStatus(LcOclClashTest* t, LcOclClashTest.TestStatus value) { Get(t).Status = (int)value; }
        public static LcOpAssignee* GetDefaultAssignee(LcOclClashTest* t) { return (LcOpAssignee*)Get(t).DefaultAssignee; }
        public static void SetDefaultAssignee(LcOclClashTest* t, LcOpAssignee* value) { Get(t).DefaultAssignee = (IntPtr)value; }
        public static int GetPriority(LcOclClashTest* t) { return Get(t).Priority; }
        public static void SetPriority(LcOclClashTest* t, int value) { Get(t).Priority = value; }
        public static LcOclClashTest.TestType GetTestType(LcOclClashTest* t) { return (LcOclClashTest.TestType)Get(t).TestType; }
        public static void SetTestType(LcOclClashTest* t, LcOclClashTest.TestType value) { Get(t).TestType = (int)value; }
        public static LcOclClashSelection* GetSelectionA(LcOclClashTest* t) { return (LcOclClashSelection*)Get(t).SelectionA; }
        public static LcOclClashSelection* GetSelectionB(LcOclClashTest* t) { return (LcOclClashSelection*)Get(t).SelectionB; }
        public static double GetTolerance(LcOclClashTest* t) { return Get(t).Tolerance; }
        public static void SetTolerance(LcOclClashTest* t, double value) { Get(t).Tolerance = value; }
        public static LcOpRuleVec* GetIgnoreRules(LcOclClashTest* t) { return (LcOpRuleVec*)Get(t).IgnoreRules; }
        public static LcOpSimulationEvent.Type GetSimulationType(LcOclClashTest* t) { return (LcOpSimulationEvent.Type)Get(t).SimulationType; }
        public static void SetSimulationType(LcOclClashTest* t, LcOpSimulationEvent.Type value) { Get(t).SimulationType = (int)value; }
        public static LcOpElementItemPath* GetAnimatorSimulation(LcOclClashTest* t) { return (LcOpElementItemPath*)Get(t).AnimatorSimulation; }
        public static void SetAnimatorSimulation(LcOclClashTest* t, LcOpElementItemPath* value) { Get(t).AnimatorSimulation = (IntPtr)value; }
        public static double GetSimulationStep(LcOclClashTest* t) { return Get(t).SimulationStep; }
        public static void SetSimulationStep(LcOclClashTest* t, double value) { Get(t).SimulationStep = value; }
        public static char* GetCustomTestName(LcOclClashTest* t) { return ClashStore.Chars(Get(t).CustomTestName); }
        public static void SetCustomTestName(LcOclClashTest* t, char* value) { Get(t).CustomTestName = null == value ? string.Empty : new string(value); }
        public static bool GetMergeComposites(LcOclClashTest* t) { return Get(t).MergeComposites; }
        public static void SetMergeComposites(LcOclClashTest* t, bool value) { Get(t).MergeComposites = value; }

        /// <summary>The time the test last ran, as a UTC file time; notSet where it never ran, as here always.</summary>
        public static long GetLastRun(LcOclClashTest* t, bool* notSet) { *notSet = true; return 0; }
    }
}
