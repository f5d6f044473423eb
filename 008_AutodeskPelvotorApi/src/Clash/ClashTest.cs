/*
 * Wraps a native clash test object and exposes its settings as properties whose getters and
 * setters forward to ApiOclClashTest interop calls on the pointer from GetNativePtr. Each shown
 * accessor first calls NativeHandleImpl.RuntimeChecks, passing true in getters and false in
 * setters. It then calls the native function and uses GC.KeepAlive to keep the wrapper reachable
 * until that call has returned. Native enum values are cast to and from the managed enums by
 * number. Object-valued properties come back as new wrappers made with SwOwns ownership and this
 * test as parent, and object arguments are checked for null and disposal before their handles are
 * passed on.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;



namespace Autodesk.Pelvotor.Api.Clash
{
  /// <summary>
  /// A clash test within the clash detection system
  /// </summary>
  public partial class ClashTest : GroupItem
  {
    /// <summary>
    /// Gives null when GetLastRun reports through its notSet flag that no time is stored, otherwise
    /// the DateTime it returned, so callers can tell the two cases apart without a sentinel date.
    /// </summary>
    public virtual DateTime? LastRun
    {
      get
      {
        // Starts false, so only GetLastRun setting it to true turns the result into null.
        bool notSet = false;
        DateTime dt = GetLastRun(ref notSet);

        DateTime? val = null;
        if (!notSet)
          val = dt;

        // Keeps this wrapper reachable until after the native read, so finalisation cannot release
        // its native object while the read is in progress.
        GC.KeepAlive(this);
        return val;
      }
    }

    #region NativeHandle stuff

    /// <summary>
    /// Protected, so outside the class hierarchy instances come from InternalFactory, which adds
    /// the ownership step after construction.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected ClashTest(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(
      ref NativeHandleInit reserved)
    {
      // The wrapper is built first and then passed to NativeHandleImpl.GetOwnership; the caller
      // only receives it after that step.
      var result =
        new ClashTest(ref reserved);

      NativeHandleImpl.GetOwnership(result);

      return result;
    }

    /// <summary>
    /// From NativeHandle
    /// </summary>
    public override bool IsReadOnly
    {
      // Answered from the ownership recorded for this handle through
      // InternalIsReadOnlyByOwnership, not from an interop call.
      [return: MarshalAs(UnmanagedType.U1)]
      get { return InternalIsReadOnlyByOwnership(); }
    }

    #endregion NativeHandle stuff

    /// <summary>
    /// [Internal Use Only]
    /// </summary>
    internal unsafe global::LcOclClashTest* GetNativePtr()
    {
      // Returns the raw pointer with no null or disposal check of its own; every accessor in this
      // class calls RuntimeChecks before reaching here.
      void* pvThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::LcOclClashTest*)pvThis;
    }

    unsafe ClashTestStatus GetStatus()
    {
      NativeHandleImpl.RuntimeChecks(this, true);

      // The native TestStatus is cast by number to ClashTestStatus, so a native value with no
      // managed name comes through as an unnamed enum value rather than failing.
      global::LcOclClashTest.TestStatus r = Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.GetStatus(GetNativePtr());
      System.GC.KeepAlive(this);
      return (ClashTestStatus)r;

    }

    unsafe void SetStatus(ClashTestStatus s)
    {
      NativeHandleImpl.RuntimeChecks(this, false);

      // No managed range check: any ClashTestStatus value, named or not, is cast and sent to the
      // native test.
      Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.SetStatus(GetNativePtr(), (global::LcOclClashTest.TestStatus)s);
      System.GC.KeepAlive(s);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Get and set the status of this test (e.g. not run, passing, failing etc).
    /// </summary>
    public ClashTestStatus Status
    {
      get { return GetStatus(); }
      set { SetStatus(value); }
    }

    unsafe void SetDefaultAssignee(Assignee assignee)
    {
      NativeHandleImpl.RuntimeChecks(this, false);


      // The native pointer is fetched before the argument is validated, but the checks below still
      // throw before anything is written.
      global::LcOclClashTest* pthis = GetNativePtr();
      // A null assignee raises ArgumentNullException and a disposed one ArgumentException, both
      // before the native setter runs, so a failed call leaves the default assignee as it was.
      if (null == assignee)
        throw new ArgumentNullException("assignee", "Argument 'assignee' is null");
      if (null != assignee && assignee.IsDisposed)
        throw new ArgumentException("Argument 'assignee' has been Disposed", "assignee");
      // The assignee's raw handle goes to the native setter, and both wrappers are kept alive
      // below until that call returns.
      global::LcOpAssignee* assigneePtr = (global::LcOpAssignee*)NativeHandleImpl.GetHandle(assignee).ToPointer();
      Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.SetDefaultAssignee(pthis, assigneePtr);

      System.GC.KeepAlive(assignee);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Set and get the default assignee for this clash test.
    /// </summary>
    public Assignee DefaultAssignee
    {
      get { return GetDefaultAssignee(); }
      set { SetDefaultAssignee(value); }
    }

    unsafe int GetPriority()
    {
      NativeHandleImpl.RuntimeChecks(this, true);

      // Priority crosses the interop boundary as a plain int in both directions.
      int r = Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.GetPriority(GetNativePtr());
      System.GC.KeepAlive(this);
      return r;

    }

    unsafe void SetPriority(int priority)
    {
      NativeHandleImpl.RuntimeChecks(this, false);

      // No managed validation, so zero, negative or very large priorities reach the native setter
      // unchanged.
      Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.SetPriority(GetNativePtr(), priority);
      System.GC.KeepAlive(priority);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Get and set the default priority of this clash test.
    /// </summary>
    public int Priority
    {
      get { return GetPriority(); }
      set { SetPriority(value); }
    }

    unsafe ClashTestType GetTestType()
    {
      NativeHandleImpl.RuntimeChecks(this, true);

      // Cast by number from the native TestType, as with Status.
      global::LcOclClashTest.TestType r = Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.GetTestType(GetNativePtr());
      System.GC.KeepAlive(this);
      return (ClashTestType)r;

    }

    unsafe void SetTestType(ClashTestType t)
    {
      NativeHandleImpl.RuntimeChecks(this, false);

      // Any ClashTestType value is cast and sent without a managed check.
      Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.SetTestType(GetNativePtr(), (global::LcOclClashTest.TestType)t);
      System.GC.KeepAlive(t);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Set and get the type of this clash test (hard or soft)
    /// </summary>
    public ClashTestType TestType
    {
      get { return GetTestType(); }
      set { SetTestType(value); }
    }

    unsafe ClashSelection GetSelectionA()
    {
      NativeHandleImpl.RuntimeChecks(this, true);

      // Each read builds a new ClashSelection wrapper with SwOwns ownership and this test as
      // parent, or returns null if the native pointer is null. Two reads give different objects,
      // so compare them with ClashSelection.ValueEquals rather than ==, which compares references
      // here.
      return Autodesk.Pelvotor.Api.Clash.ClashSelection.InternalCreator(
            new System.IntPtr(Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.GetSelectionA(GetNativePtr())),
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.SwOwns, this);
    }
    /// <summary>
    /// The first selection
    /// </summary>
    public ClashSelection SelectionA
    {
      get { return GetSelectionA(); }
    }

    unsafe ClashSelection GetSelectionB()
    {
      NativeHandleImpl.RuntimeChecks(this, true);

      // Same as SelectionA, but over the test's second native selection.
      return Autodesk.Pelvotor.Api.Clash.ClashSelection.InternalCreator(
            new System.IntPtr(Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.GetSelectionB(GetNativePtr())),
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.SwOwns, this);
    }
    /// <summary>
    /// The second selection
    /// </summary>
    public ClashSelection SelectionB
    {
      get { return GetSelectionB(); }
    }

    unsafe double GetTolerance()
    {
      NativeHandleImpl.RuntimeChecks(this, true);

      // The tolerance is read as a double straight from the native test.
      double r = Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.GetTolerance(GetNativePtr());
      System.GC.KeepAlive(this);
      return r;

    }

    unsafe void SetTolerance(double tol)
    {
      NativeHandleImpl.RuntimeChecks(this, false);

      // Forwarded with no managed check, so zero, negative or NaN values reach the native setter
      // as given.
      Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.SetTolerance(GetNativePtr(), tol);
      System.GC.KeepAlive(tol);
      System.GC.KeepAlive(this);
    }
    /// <summary>
    /// Get and set the tolerance value for this clash test.
    /// </summary>
    public double Tolerance
    {
      get { return GetTolerance(); }
      set { SetTolerance(value); }
    }

    unsafe RuleCollection GetIgnoreRules()
    {
      NativeHandleImpl.RuntimeChecks(this, true);

      // Returns a new RuleCollection wrapper over the test's native ignore rules, with this test
      // as parent and SwOwns ownership.
      return Autodesk.Pelvotor.Api.RuleCollection.InternalCreator(
            new System.IntPtr(Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.GetIgnoreRules(GetNativePtr())),
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.SwOwns, this);
    }
    /// <summary>
    /// The set of rules to ignore when clash testing.
    /// </summary>
    public RuleCollection IgnoreRules
    {
      get { return GetIgnoreRules(); }
    }

    unsafe SimulationType GetSimulationType()
    {
      NativeHandleImpl.RuntimeChecks(this, true);

      // The native event type is cast by number to the managed SimulationType.
      global::LcOpSimulationEvent.Type r = Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.GetSimulationType(GetNativePtr());
      System.GC.KeepAlive(this);
      return (SimulationType)r;

    }

    unsafe void SetSimulationType(SimulationType type)
    {
      NativeHandleImpl.RuntimeChecks(this, false);

      Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.SetSimulationType(GetNativePtr(), (global::LcOpSimulationEvent.Type)type);
      System.GC.KeepAlive(type);
      System.GC.KeepAlive(this);
    }
    /// <summary>
    /// Set and get the type of clash simulation to run.
    /// </summary>
    public SimulationType SimulationType
    {
      get { return GetSimulationType(); }
      set { SetSimulationType(value); }
    }

    unsafe SavedItemReference GetAnimatorSimulation()
    {
      NativeHandleImpl.RuntimeChecks(this, true);

      // Each read yields a new SavedItemReference wrapper over the native animator reference,
      // parented to this test.
      return Autodesk.Pelvotor.Api.SavedItemReference.InternalCreator(
            new System.IntPtr(Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.GetAnimatorSimulation(GetNativePtr())),
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.SwOwns, this);
    }

    unsafe void SetAnimatorSimulation(SavedItemReference item)
    {
      NativeHandleImpl.RuntimeChecks(this, false);

      global::LcOclClashTest* pthis = GetNativePtr();
      // A null item cannot clear the animator through this setter: null raises
      // ArgumentNullException and a disposed item raises ArgumentException, both before the native
      // call.
      if (null == item)
        throw new ArgumentNullException("item", "Argument 'item' is null");
      if (null != item && item.IsDisposed)
        throw new ArgumentException("Argument 'item' has been Disposed", "item");
      // The reference's handle is passed on as an LcOpElementItemPath pointer.
      global::LcOpElementItemPath* itemPtr = (global::LcOpElementItemPath*)NativeHandleImpl.GetHandle(item).ToPointer();
      Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.SetAnimatorSimulation(pthis, itemPtr);

      System.GC.KeepAlive(item);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// The animator used to search for simulation points.
    /// </summary>
    public SavedItemReference AnimatorSimulation
    {
      get { return GetAnimatorSimulation(); }
      set { SetAnimatorSimulation(value); }
    }

    unsafe double GetSimulationStep()
    {
      NativeHandleImpl.RuntimeChecks(this, true);

      double r = Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.GetSimulationStep(GetNativePtr());
      System.GC.KeepAlive(this);
      return r;

    }

    unsafe void SetSimulationStep(double step)
    {
      NativeHandleImpl.RuntimeChecks(this, false);

      // Forwarded without managed validation, so a zero or negative step reaches the native side
      // as given.
      Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.SetSimulationStep(GetNativePtr(), step);
      System.GC.KeepAlive(step);
      System.GC.KeepAlive(this);
    }
    /// <summary>
    /// Set and get the step for Animator simulation - this is the value by 
    /// which to advance the animator time between tests - NOT per frame.
    /// </summary>
    public double SimulationStep
    {
      get { return GetSimulationStep(); }
      set { SetSimulationStep(value); }
    }

    unsafe string GetCustomTestNameForSwig()
    {
      NativeHandleImpl.RuntimeChecks(this, true);

      // Copies the native text into a new managed string, so the result does not depend on the
      // native buffer after the call.
      var result = 
        new String(Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.GetCustomTestName(GetNativePtr()));

      System.GC.KeepAlive(this);
      return result;
    }
    /// <summary>
    /// Set and get the optional name for a custom test
    /// </summary>
    public string CustomTestName
    {
      get { return GetCustomTestNameForSwig(); }
      set { SetCustomTestName(value); }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    unsafe bool GetMergeComposites()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool b = Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.GetMergeComposites(GetNativePtr());

      System.GC.KeepAlive(this);
      return b;
    }

    unsafe void SetMergeComposites([MarshalAs(UnmanagedType.U1)]bool b)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      Autodesk.Pelvotor.Api.Interop.ApiOclClashTest.SetMergeComposites(GetNativePtr(), b);

      System.GC.KeepAlive(b);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Exposes the native merge-composites flag, read and written directly on the native test, with
    /// the bool marshalled as a single byte (U1) on both get and set.
    /// </summary>
    public bool MergeComposites
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return GetMergeComposites(); }
      [param: MarshalAs(UnmanagedType.U1)]
      set { SetMergeComposites(value); }
    }
  }
}
