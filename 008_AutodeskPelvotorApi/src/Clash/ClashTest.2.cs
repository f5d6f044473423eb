/*
 * Wraps a native clash test and exposes its status, test type, two clash selections, tolerance,
 * rule collection, simulation settings, custom name and composite merging as properties. Each
 * property forwards to a private method, which runs NativeHandleImpl.RuntimeChecks, takes the raw
 * pointer from GetNativePtr, makes one Module1 call and keeps the wrapper alive until that call
 * returns. Enum values cross the boundary by numeric cast to native enum types. Object values come
 * back as new child wrappers with Managed ownership and this test as parent.
 */
using System;
using System.ComponentModel;
using Autodesk.Pelvotor.Api.Runtime;
using Autodesk.Pelvotor.Api.Clash;
using IntPtr = System.IntPtr;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Clash
{
/// <summary>
/// A single clash test
/// </summary>
public partial class ClashTest : GroupItem
{
  /// <summary>
  /// The timestamp of the last time this Clash detection test was run
  /// </summary>
  public virtual DateTime? LastRun
  {
    get
    {
      // GetLastRun reports through isNull whether a timestamp exists. When isNull is set, the
      // DateTime it returned is discarded and the property gives null.
      bool isNull = false;
      DateTime dt = this.GetLastRun(ref isNull);
      return isNull ? (DateTime?)null : dt;
    }
  }

  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected ClashTest(ref NativeHandleInit init) : base(ref init)
  {
  }

  /// <summary>
  /// Each call creates a new ClashTest wrapper and passes it to NativeHandleImpl.GetOwnership
  /// before returning it.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    ClashTest ret = new ClashTest(ref reserved);
    NativeHandleImpl.GetOwnership(ret);
    return ret;
  }

  public override bool IsReadOnly
  {
    // Read-only status follows the wrapper's ownership, the same as in ClashSelection.
    get {return this.InternalIsReadOnlyByOwnership();}
  }

  internal unsafe global::LcOclClashTest* GetNativePtr()
  {
    return  (global::LcOclClashTest*)NativeHandleImpl.GetHandle(this);
  }

  unsafe private ClashTestStatus GetStatus()
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, true);
      // A cast to an enum does not validate, so a native status with no matching ClashTestStatus
      // member comes back as an unnamed numeric value.
      ClashTestStatus ret = (ClashTestStatus)global::Module1.bgc(GetNativePtr()); // Generator_CsMethodCallEnum
      GC.KeepAlive(this);
      return ret;
    }
  }

  unsafe private void SetStatus(ClashTestStatus s)
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, false);
      // There is no managed range check here: any ClashTestStatus number, named or not, is cast to
      // the native TestStatus and passed on.
      global::Module1.bgd(GetNativePtr(), (global::LcOclClashTest.TestStatus)s); // Generator_CsNativeMethodCallEnum
      GC.KeepAlive(s);
      GC.KeepAlive(this);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// Clash test status. Status can be interactive test only.
  /// CT_ACTIVE can change between passed, failed or active depending on the status of the last run 
  /// CT_INTERACTIVE requires user input with one of the Find methods
  /// </summary>
  public ClashTestStatus Status
  {
    get
    {
      return GetStatus();
    }
    set
    {
      SetStatus(value);
    }
  }

  unsafe private ClashTestType GetTestType()
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, true);
      ClashTestType ret = (ClashTestType)global::Module1.bge(GetNativePtr()); // Generator_CsMethodCallEnum
      GC.KeepAlive(this);
      return ret;
    }
  }

  unsafe private void SetTestType(ClashTestType t)
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, false);
      // The test type crosses to the native TestType by number, with no managed check, the same as
      // the status.
      global::Module1.bgf(GetNativePtr(), (global::LcOclClashTest.TestType)t); // Generator_CsNativeMethodCallEnum
      GC.KeepAlive(t);
      GC.KeepAlive(this);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// The test type. Can be Hard, Clearance or Duplicates
  /// </summary>
  public ClashTestType TestType
  {
    get
    {
      return GetTestType();
    }
    set
    {
      SetTestType(value);
    }
  }

  unsafe private ClashSelection GetSelectionA()
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, true);
      // Every read builds a new ClashSelection wrapper. A reference comparison of two reads of
      // SelectionA is false, so compare them with ClashSelection.ValueEquals, which matches native
      // pointers. A null native pointer gives null.
      ClashSelection ret = ClashSelection.InternalCreator((IntPtr)(global::Module1.bgg(GetNativePtr())), NativeHandleOwnership.Managed, this); // Generator_CsMethodBodyCopyOutPartByReference
      GC.KeepAlive(this);
      return ret;
    }
  }

  /// <summary>
  /// Selection A
  /// </summary>
  public ClashSelection SelectionA
  {
    get
    {
      return GetSelectionA();
    }
  }

  unsafe private ClashSelection GetSelectionB()
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, true);
      // Works the same way as SelectionA but through Module1.bgh, and nothing here compares or
      // links the two selections.
      ClashSelection ret = ClashSelection.InternalCreator((IntPtr)(global::Module1.bgh(GetNativePtr())), NativeHandleOwnership.Managed, this); // Generator_CsMethodBodyCopyOutPartByReference
      GC.KeepAlive(this);
      return ret;
    }
  }

  /// <summary>
  /// Selection B
  /// </summary>
  public ClashSelection SelectionB
  {
    get
    {
      return GetSelectionB();
    }
  }

  unsafe private double GetTolerance()
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, true);
      double ret = global::Module1.bgi(GetNativePtr()); // Generator_CsCallPText_Double
      GC.KeepAlive(this);
      return ret;
    }
  }

  unsafe private void SetTolerance(double tol)
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, false);
      // The tolerance is passed on unchanged. Nothing on the managed side screens negative, zero
      // or NaN values or relates the value to TestType.
      global::Module1.bgj(GetNativePtr(), tol); // Generator_CsNativeMethodCall_Double
      GC.KeepAlive(tol);
      GC.KeepAlive(this);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// Tolerance for Clearance tests only
  /// </summary>
  public double Tolerance
  {
    get
    {
      return GetTolerance();
    }
    set
    {
      SetTolerance(value);
    }
  }

  unsafe private RuleCollection GetIgnoreRules()
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, true);
      // A new RuleCollection wrapper parented to this test is created on each read, and the
      // property has no setter.
      RuleCollection ret = RuleCollection.InternalCreator((IntPtr)(global::Module1.bgk(GetNativePtr())), NativeHandleOwnership.Managed, this); // Generator_CsMethodBodyCopyOutPartByReference
      GC.KeepAlive(this);
      return ret;
    }
  }

  /// <summary>
  /// The clearance rule collection.
  /// </summary>
  public RuleCollection IgnoreRules
  {
    get
    {
      return GetIgnoreRules();
    }
  }

  unsafe private SimulationType GetSimulationType()
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, true);
      SimulationType ret = (SimulationType)global::Module1.bgl(GetNativePtr()); // Generator_CsMethodCallEnum
      GC.KeepAlive(this);
      return ret;
    }
  }

  unsafe private void SetSimulationType(SimulationType type)
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, false);
      // The managed SimulationType is cast to the native simulation event type by number, so the
      // two enums must share numeric values.
      global::Module1.bgm(GetNativePtr(), (global::LcOpSimulationEvent.Type)type); // Generator_CsNativeMethodCallEnum
      GC.KeepAlive(type);
      GC.KeepAlive(this);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// The simulation type.  BSimple BCoordinator 
  /// </summary>
  public SimulationType SimulationType
  {
    get
    {
      return GetSimulationType();
    }
    set
    {
      SetSimulationType(value);
    }
  }

  unsafe private SavedItemReference GetAnimatorSimulation()
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, true);
      // Gives null when the native side returns a null pointer, so callers must allow for a
      // missing simulation reference.
      SavedItemReference ret = SavedItemReference.InternalCreator((IntPtr)(global::Module1.bgn(GetNativePtr())), NativeHandleOwnership.Managed, this); // Generator_CsMethodBodyCopyOutPartByReference
      GC.KeepAlive(this);
      return ret;
    }
  }

  unsafe private void SetAnimatorSimulation(SavedItemReference item)
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcOclClashTest* self = GetNativePtr();
      // Assigning null throws ArgumentNullException, so this setter cannot clear the reference. A
      // disposed item throws ArgumentException before any native call.
      if (null == item)
      {
        throw new System.ArgumentNullException("item",  "Argument 'item' is null");
      }
      if (item != null && item.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'item' has been Disposed", "item");
      }
      // The SavedItemReference's handle is passed to Module1.bgo as a native element item path
      // pointer.
      global::LcOpElementItemPath* _item = (global::LcOpElementItemPath*)NativeHandleImpl.GetHandle(item);
      global::Module1.bgo(self, _item); // Generator_CsNativeMethodCall
      GC.KeepAlive(item);
      GC.KeepAlive(this);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// The animator simulation. Only defined when the simulation type is BCoordinator 
  /// </summary>
  public SavedItemReference AnimatorSimulation
  {
    get
    {
      return GetAnimatorSimulation();
    }
    set
    {
      SetAnimatorSimulation(value);
    }
  }

  unsafe private double GetSimulationStep()
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, true);
      double ret = global::Module1.bgp(GetNativePtr()); // Generator_CsCallPText_Double
      GC.KeepAlive(this);
      return ret;
    }
  }

  unsafe private void SetSimulationStep(double step)
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, false);
      // The step is passed on unchanged, with no managed check of its sign or of the current
      // SimulationType.
      global::Module1.bgq(GetNativePtr(), step); // Generator_CsNativeMethodCall_Double
      GC.KeepAlive(step);
      GC.KeepAlive(this);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// The simulation play back step time in seconds. Only defined when the simulation type is BCoordinator 
  /// </summary>
  public double SimulationStep
  {
    get
    {
      return GetSimulationStep();
    }
    set
    {
      SetSimulationStep(value);
    }
  }

  unsafe private string GetCustomTestNameForSwig()
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, true);
      // new string(char*) copies UTF-16 characters up to the first null terminator into a managed
      // string, so the result does not depend on the native buffer afterwards. A null pointer
      // gives an empty string.
      string ret = new string((char*) global::Module1.bgr(GetNativePtr())); // Generator_CsMethodCallDotNetString
      GC.KeepAlive(this);
      return ret;
    }
  }

  /// <summary>
  /// This property saves a name for the test that can be identified in the clash results
  /// </summary>
  public string CustomTestName
  {
    get
    {
      return GetCustomTestNameForSwig();
    }
    set
    {
      SetCustomTestName(value);
    }
  }

  unsafe private bool GetMergeComposites()
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, true);
      bool ret = global::Module1.bgt(GetNativePtr()); // Generator_CsCallPText_Bool
      GC.KeepAlive(this);
      return ret;
    }
  }

  unsafe private void SetMergeComposites(bool b)
  {
    {      
      NativeHandleImpl.RuntimeChecks(this, false);
      global::Module1.bgu(GetNativePtr(), b); // Generator_CsNativeMethodCall_Bool
      GC.KeepAlive(b);
      GC.KeepAlive(this);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// Merge composite items into a single ClashResultCompositeObject
  /// </summary>
  public bool MergeComposites
  {
    get
    {
      return GetMergeComposites();
    }
    set
    {
      SetMergeComposites(value);
    }
  }

}


}
