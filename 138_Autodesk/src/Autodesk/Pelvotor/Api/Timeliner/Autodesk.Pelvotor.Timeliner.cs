/*
 * Exposes a Timeliner schedule task held in native memory as a managed object, forwarding each
 * property to a native call through a pointer taken from the task's handle. The nullable public
 * properties pair a native "present" flag with a value: reads return null when the flag is off,
 * and assigning null clears the flag instead of storing a value. Costs are divided by the
 * Timeliner cost multiplier on read and multiplied by it on write, dates pass through conversions
 * between .NET ticks and a native long, and the two durations are derived from the date pairs.
 * Methods that only read pass true to NativeHandleImpl.RuntimeChecks and methods that change the
 * task pass false, and most end with GC.KeepAlive(this) so the wrapper outlives the native call.
 * Selection and the two path references are wrapped as shared with this task, while the child-less
 * copy is wrapped as owned by the caller.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Timeliner
{
  public partial class TimelinerTask : GroupItem
  {
    /// <summary>
    ///         A nullable object representing the cost of the materials for this
    ///         Task, scaled by the Timeliner cost multiplier.
    ///       </summary>
    public double? MaterialCost { get { return IsMaterialCostPresent() ? (double?)(GetMaterialCost() / LcTlTimelinerElement.GetCostMultiplier()) : null; } set { if (value != null) SetMaterialCost(value.Value * LcTlTimelinerElement.GetCostMultiplier()); else SetMaterialCostPresent(false); } }
    /// <summary>
    ///         A nullable object representing the cost of labor for this
    ///         Task, scaled by the Timeliner cost multiplier.
    ///       </summary>
    public double? LaborCost { get { return IsLaborCostPresent() ? (double?)(GetLaborCost() / LcTlTimelinerElement.GetCostMultiplier()) : null; } set { if (value != null) SetLaborCost(value.Value * LcTlTimelinerElement.GetCostMultiplier()); else SetLaborCostPresent(false); } }
    /// <summary>
    ///         A nullable object representing the cost of equipment for this
    ///         Task, scaled by the Timeliner cost multiplier.
    ///       </summary>
    public double? EquipmentCost { get { return IsEquipmentCostPresent() ? (double?)(GetEquipmentCost() / LcTlTimelinerElement.GetCostMultiplier()) : null; } set { if (value != null) SetEquipmentCost(value.Value * LcTlTimelinerElement.GetCostMultiplier()); else SetEquipmentCostPresent(false); } }
    /// <summary>
    ///         A nullable object representing the cost of subcontractors for this
    ///         Task, scaled by the Timeliner cost multiplier.
    ///       </summary>
    public double? SubcontractorCost { get { return IsSubcontractorCostPresent() ? (double?)(GetSubcontractorCost() / LcTlTimelinerElement.GetCostMultiplier()) : null; } set { if (value != null) SetSubcontractorCost(value.Value * LcTlTimelinerElement.GetCostMultiplier()); else SetSubcontractorCostPresent(false); } }
    /// <summary>
    ///         A nullable object representing the total cost for this
    ///         Task, scaled by the Timeliner cost multiplier.
    ///       </summary>
    public double? TotalCost { get { return IsTotalCostPresent() ? (double?)(GetTotalCost() / LcTlTimelinerElement.GetCostMultiplier()) : null; } }
    /// <summary>
    ///         A nullable object representing the actual start date for this
    ///         Task's associated elements.
    ///       </summary>
    public DateTime? ActualStartDate { get { return IsActualStartDatePresent() ? (DateTime?)GetActualStartDate() : null; } set { if (value != null) { DateTime time = (DateTime)value; SetActualStartDate(time); } else SetActualStartDatePresent(false); } }
    /// <summary>
    ///         A nullable object representing the actual end date for this
    ///         Task's associated elements.
    ///       </summary>
    public DateTime? ActualEndDate { get { return IsActualEndDatePresent() ? (DateTime?)GetActualEndDate() : null; } set { if (value != null) { DateTime time = (DateTime)value; SetActualEndDate(time); } else SetActualEndDatePresent(false); } }
    /// <summary>
    ///         A nullable object representing the planned start date for this
    ///         Task's associated elements.
    ///       </summary>
    public DateTime? PlannedStartDate { get { return IsPlannedStartDatePresent() ? (DateTime?)GetPlannedStartDate() : null; } set { if (value != null) { DateTime time = (DateTime)value; SetPlannedStartDate(time); } else SetPlannedStartDatePresent(false); } }
    /// <summary>
    ///         A nullable object representing the planned end date for this
    ///         Task's associated elements.
    ///       </summary>
    public DateTime? PlannedEndDate { get { return IsPlannedEndDatePresent() ? (DateTime?)GetPlannedEndDate() : null; } set { if (value != null) { DateTime time = (DateTime)value; SetPlannedEndDate(time); } else SetPlannedEndDatePresent(false); } }
    /// <summary>
    ///         A nullable object representing computed actual duration
    ///         of this Task. Computed from (ActualEndDate - ActualStartDate)
    ///       </summary>
    public Nullable<TimeSpan> ActualDuration
    {
      // Reads both dates through the public properties, so each read costs a presence check and a
      // value fetch in native code; a span is returned only when both dates are present, so a task
      // with a start but no end gives null.
      get
      {
        DateTime? start = ActualStartDate;
        DateTime? end = ActualEndDate;
        if (start != null && end != null)
        {
          DateTime endDate = (DateTime)end;
          DateTime startDate = (DateTime)start;
          // Subtracting the two UTC values gives end minus start: a start at 08:00 with an end 52
          // hours later gives 2.04:00:00, and an end earlier than the start gives a negative
          // TimeSpan rather than null.
          TimeSpan duration = endDate - startDate;
          return new Nullable<TimeSpan>(duration);
        }
        return null;
      }
    }
    /// <summary>
    ///         A nullable object representing computed planned duration
    ///         of this Task. Computed from (PlannedEndDate - PlannedStartDate)
    ///       </summary>
    public Nullable<TimeSpan> PlannedDuration
    {
      // Same rule as ActualDuration but over the planned pair; the actual and planned dates have
      // separate presence flags, so one duration can be null while the other has a value.
      get
      {
        DateTime? start = PlannedStartDate;
        DateTime? end = PlannedEndDate;
        if (start != null && end != null)
        {
          DateTime endDate = (DateTime)end;
          DateTime startDate = (DateTime)start;
          TimeSpan duration = endDate - startDate;
          return new Nullable<TimeSpan>(duration);
        }
        return null;
      }
    }
    /// <summary>
    /// A nullable object representing the completion percentage of this Task.
    /// </summary>
    public Nullable<double> ProgressPercent { get { return IsProgressPresent() ? (double?)GetProgressPercent() : null; } set { if (value != null) SetProgressPercent(value.Value); else SetProgressNotPresent(); } }
    /// <summary>
    /// User defined field.
    /// </summary>
    public string User1 { get { return GetUserFieldByIndex(0); } set { SetUserFieldByIndex(0, value); } }
    /// <summary>
    /// User defined field.
    /// </summary>
    public string User2 { get { return GetUserFieldByIndex(1); } set { SetUserFieldByIndex(1, value); } }
    /// <summary>
    /// User defined field.
    /// </summary>
    public string User3 { get { return GetUserFieldByIndex(2); } set { SetUserFieldByIndex(2, value); } }
    /// <summary>
    /// User defined field.
    /// </summary>
    public string User4 { get { return GetUserFieldByIndex(3); } set { SetUserFieldByIndex(3, value); } }
    /// <summary>
    /// User defined field.
    /// </summary>
    public string User5 { get { return GetUserFieldByIndex(4); } set { SetUserFieldByIndex(4, value); } }
    /// <summary>
    /// User defined field.
    /// </summary>
    public string User6 { get { return GetUserFieldByIndex(5); } set { SetUserFieldByIndex(5, value); } }
    /// <summary>
    /// User defined field.
    /// </summary>
    public string User7 { get { return GetUserFieldByIndex(6); } set { SetUserFieldByIndex(6, value); } }
    /// <summary>
    /// User defined field.
    /// </summary>
    public string User8 { get { return GetUserFieldByIndex(7); } set { SetUserFieldByIndex(7, value); } }
    /// <summary>
    /// User defined field.
    /// </summary>
    public string User9 { get { return GetUserFieldByIndex(8); } set { SetUserFieldByIndex(8, value); } }
    /// <summary>
    /// User defined field.
    /// </summary>
    public string User10 { get { return GetUserFieldByIndex(9); } set { SetUserFieldByIndex(9, value); } }
    /// <summary>
    ///         Construct the name of a data source root-level Task from the
    ///         data source name.
    ///       </summary>
    public static string FormatDataSourceRootTaskName(string dataSourceName)
    {
      // Delegates to the overload that writes its result through an out parameter and returns
      // whatever that overload stored; dataSourceName is passed on unchanged.
      string sourceName;
      FormatDataSourceRootTaskName(dataSourceName, out sourceName);
      return sourceName;
    }
    #region InternalClass
    #region Implementation of abstract class SavedItem
    /// <summary>
    /// CA1045 warns about parameters passed by reference and is suppressed because the constructor
    /// must take the init record by reference to hand it to the base wrapper.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected TimelinerTask(ref NativeHandleInit init) : base(ref init) { }
    /// <summary>
    /// Builds a TimelinerTask from a native init record through the protected constructor, passes
    /// it to NativeHandleImpl.GetOwnership, and returns it typed as NativeHandle so code that only
    /// knows the base type can use it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var task = new TimelinerTask(ref reserved);
      NativeHandleImpl.GetOwnership(task);
      return task;
    }
    #endregion
    #region Overrides of SavedItem
    /// <inheritdoc/>
    public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return this.InternalIsReadOnlyByOwnership(); } }
    #endregion
    /// <summary>
    /// Casts the handle value straight to the native task pointer; the pointer is only usable while
    /// this wrapper is alive and not disposed, which is why the callers below follow their native
    /// call with GC.KeepAlive(this).
    /// </summary>
    internal unsafe LcTlTaskItem* GetNativePtr()
    {
      LcTlTaskItem* __result0 = ((LcTlTaskItem*)(void*)((IntPtr)(NativeHandleImpl.GetHandle((NativeHandle)(this)))));
      // Keeps the wrapper reachable until the handle has been read, so the collector cannot
      // finalize it between fetching the handle and returning the pointer.
      GC.KeepAlive(this);
      return __result0;
    }
    #endregion
    /// <summary>
    ///         Create a copy of a Task without its children. The copy is
    ///         owned by the caller.
    ///       </summary>
    public unsafe TimelinerTask CreateCopyWithoutChildren()
    {
      // Passes true like the other read-only calls, since copying does not change this task;
      // InternalCreator wraps the new native item as Owned, so disposing the returned copy falls
      // to the caller, with this supplied as the related handle.
      NativeHandleImpl.RuntimeChecks(this, true);
      return InternalCreator((IntPtr)(void*)NativeMethods.LcTlTask_CreateTaskItemWithoutChildren(GetNativePtr()), NativeHandleOwnership.Owned, this);
    }
    /// <summary>
    /// Reads the task's general enabled flag; IsActualEnabled and IsPlannedEnabled below are
    /// separate native flags, each set through its own native call, so writing one of the three
    /// leaves the others as they were in this wrapper.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool Enabled()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool __result0 = NativeMethods.LcTlTaskItem_IsEnabled(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    private unsafe void SetEnabled([MarshalAs(UnmanagedType.U1)] bool enabled)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlTaskItem_SetEnabled(GetNativePtr(), enabled);
      GC.KeepAlive(enabled);
      GC.KeepAlive(this);
    }
    public bool IsEnabled { [return: MarshalAs(UnmanagedType.U1)] get { return Enabled(); } [param: MarshalAs(UnmanagedType.U1)] set { SetEnabled(value); } }
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool GetActualEnabled()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool __result0 = NativeMethods.LcTlTaskItem_IsActualEnabled(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    private unsafe void SetActualEnabled([MarshalAs(UnmanagedType.U1)] bool enabled)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlTaskItem_SetActualEnabled(GetNativePtr(), enabled);
      GC.KeepAlive(enabled);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// The actual-enabled flag is read and written independently of IsEnabled and IsPlannedEnabled,
    /// following the same true-for-read, false-for-write check pattern.
    /// </summary>
    public bool IsActualEnabled { [return: MarshalAs(UnmanagedType.U1)] get { return GetActualEnabled(); } [param: MarshalAs(UnmanagedType.U1)] set { SetActualEnabled(value); } }
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool GetPlannedEnabled()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool __result0 = NativeMethods.LcTlTaskItem_IsPlannedEnabled(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    private unsafe void SetPlannedEnabled([MarshalAs(UnmanagedType.U1)] bool enabled)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlTaskItem_SetPlannedEnabled(GetNativePtr(), enabled);
      GC.KeepAlive(enabled);
      GC.KeepAlive(this);
    }
    public bool IsPlannedEnabled { [return: MarshalAs(UnmanagedType.U1)] get { return GetPlannedEnabled(); } [param: MarshalAs(UnmanagedType.U1)] set { SetPlannedEnabled(value); } }
    private unsafe string GetSynchronizationID()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // The native identifier is copied into a new managed string, so the returned value does not
      // change if the task's identifier is changed later.
      string __result0 = new string(NativeMethods.LcTlTaskItem_GetSynchronizationId(GetNativePtr()));
      GC.KeepAlive(this);
      return __result0;
    }
    public string SynchronizationId { get { return GetSynchronizationID(); } set { SetSynchronizationId(value); } }
    private unsafe string GetDisplayID()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // Copied into a managed string the same way as the synchronization identifier.
      string __result0 = new string(NativeMethods.LcTlTaskItem_GetDisplayId(GetNativePtr()));
      GC.KeepAlive(this);
      return __result0;
    }
    public string DisplayId { get { return GetDisplayID(); } set { SetDisplayId(value); } }
    private unsafe TaskStatus GetTaskStatus()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcTlTaskItem.ETaskItemStatus __result0 = NativeMethods.LcTlTaskItem_GetTaskStatus(GetNativePtr());
      GC.KeepAlive(this);
      // The native status enum is cast straight to TaskStatus, so both enums must keep the same
      // underlying numeric values for the mapping to stay correct; TaskStatus exposes no setter.
      return (TaskStatus)__result0;
    }
    public TaskStatus TaskStatus { get { return GetTaskStatus(); } }
    private unsafe TimelinerSelection SwigGetSelection()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // Wrapped as Shared with this as the related handle, so unlike the copy from
      // CreateCopyWithoutChildren the caller does not take ownership of the selection.
      return TimelinerSelection.InternalCreator((IntPtr)(void*)NativeMethods.LcTlTaskItem_GetSelection(GetNativePtr()), NativeHandleOwnership.Shared, this);
    }
    public TimelinerSelection Selection { get { return SwigGetSelection(); } }
    private unsafe SavedItemReference GetAnimationPath()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // Returned as a Shared reference tied to this task, in the same way as Selection and
      // ScriptPath.
      return SavedItemReference.InternalCreator((IntPtr)(void*)NativeMethods.LcTlTaskItem_AnimationPath(GetNativePtr()), NativeHandleOwnership.Shared, this);
    }
    private unsafe void SetAnimationPath(SavedItemReference pathAnimation)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcTlTaskItem* __dummy_this0 = GetNativePtr();
      // A null path is rejected with ArgumentNullException, so the animation path cannot be
      // cleared by assigning null; a disposed reference is rejected next, before its handle is
      // read.
      if ((NativeHandle)null == (NativeHandle)pathAnimation)
        throw new ArgumentNullException("pathAnimation", "Argument 'pathAnimation' is null");
      if (pathAnimation != null && ((NativeHandle)pathAnimation).IsDisposed)
        throw new ArgumentException("Argument 'pathAnimation' has been Disposed", "pathAnimation");
      // The reference's handle is reinterpreted as an element item path pointer, which the native
      // setter receives together with this task's pointer.
      LcOpElementItemPath* __arg0 = ((LcOpElementItemPath*)(void*)((IntPtr)(NativeHandleImpl.GetHandle((NativeHandle)(pathAnimation)))));
      NativeMethods.LcTlTaskItem_SetAnimationPath(__dummy_this0, __arg0);
      // Both the argument and this stay reachable until the native call has finished with their
      // pointers.
      GC.KeepAlive(pathAnimation);
      GC.KeepAlive(this);
    }
    public SavedItemReference AnimationPath { get { return GetAnimationPath(); } set { SetAnimationPath(value); } }
    private unsafe AnimationBehavior GetAnimationBehaviour()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcOpAnimatorInterface.AnimationBehaviour __result0 = NativeMethods.LcTlTaskItem_AnimationBehaviour(GetNativePtr());
      GC.KeepAlive(this);
      return (AnimationBehavior)__result0;
    }
    /// <summary>
    /// Converts by cast in both directions, so any AnimationBehavior value, including one outside
    /// the defined names, reaches the native setter unchanged as its integer value.
    /// </summary>
    private unsafe void SetAnimationBehaviour(AnimationBehavior animBehaviour)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlTaskItem_SetAnimationBehaviour(GetNativePtr(), (LcOpAnimatorInterface.AnimationBehaviour)animBehaviour);
      GC.KeepAlive(animBehaviour);
      GC.KeepAlive(this);
    }
    public AnimationBehavior AnimationBehavior { get { return GetAnimationBehaviour(); } set { SetAnimationBehaviour(value); } }
    private unsafe SavedItemReference GetScriptPath()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // Wrapped as Shared with this task, like AnimationPath.
      return SavedItemReference.InternalCreator((IntPtr)(void*)NativeMethods.LcTlTaskItem_ScriptPath(GetNativePtr()), NativeHandleOwnership.Shared, this);
    }
    private unsafe void SetScriptPath(SavedItemReference pathScript)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcTlTaskItem* __dummy_this0 = GetNativePtr();
      // Same checks as SetAnimationPath: null throws ArgumentNullException and a disposed
      // reference throws ArgumentException, both before any native call.
      if ((NativeHandle)null == (NativeHandle)pathScript)
        throw new ArgumentNullException("pathScript", "Argument 'pathScript' is null");
      if (pathScript != null && ((NativeHandle)pathScript).IsDisposed)
        throw new ArgumentException("Argument 'pathScript' has been Disposed", "pathScript");
      LcOpElementItemPath* __arg0 = ((LcOpElementItemPath*)(void*)((IntPtr)(NativeHandleImpl.GetHandle((NativeHandle)(pathScript)))));
      NativeMethods.LcTlTaskItem_SetScriptPath(__dummy_this0, __arg0);
      GC.KeepAlive(pathScript);
      GC.KeepAlive(this);
    }
    public SavedItemReference ScriptPath { get { return GetScriptPath(); } set { SetScriptPath(value); } }
    private unsafe string GetDataSourceName()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      string __result0 = new string(NativeMethods.LcTlTaskItem_GetDataSourceName(GetNativePtr()));
      GC.KeepAlive(this);
      return __result0;
    }
    public string DataSourceName { get { return GetDataSourceName(); } set { SetDataSourceName(value); } }
    private unsafe string GetSimulationTaskTypeName()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      string __result0 = new string(NativeMethods.LcTlTaskItem_GetSimulationTaskTypeName(GetNativePtr()));
      GC.KeepAlive(this);
      return __result0;
    }
    public string SimulationTaskTypeName { get { return GetSimulationTaskTypeName(); } set { SetSimulationTaskTypeName(value); } }
    /// <summary>
    /// Convert a specific user defined Task data field to its string equivalent
    /// </summary>
    public unsafe string GetUserFieldByIndex(int index)
    {
      // Runs the read check, then asks native code whether the index is out of range before
      // fetching, so an index that check rejects throws ArgumentOutOfRangeException instead of
      // reaching the getter; the message gives 0 to 9, the indices User1 through User10 use.
      NativeHandleImpl.RuntimeChecks(this, true);
      LcTlTaskItem* This0 = GetNativePtr();
      if (NativeMethods.LcTlTaskItem_IsUserFieldIndexOutOfRange(index))
        throw new ArgumentOutOfRangeException("index", "index not in the range 0 to 9");
      var __result0 = NativeMethods.LcTlTaskItem_GetUserFieldByIndex(This0, index);
      GC.KeepAlive(index);
      // The native result is copied into a managed string after the call, and this is kept alive
      // until after the copy so the wrapper stays reachable while the native data is read.
      string __result1 = new string(__result0);
      GC.KeepAlive(this);
      return __result1;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool GetIsDataSourceRootTask()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool __result0 = NativeMethods.LcTlTaskItem_IsDataSourceRootTask(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    /// <summary>
    ///         An object indicating whether this Task is a simulation
    ///         data source root Task.
    ///       </summary>
    public bool IsDataSourceRootTask { [return: MarshalAs(UnmanagedType.U1)] get { return GetIsDataSourceRootTask(); } }
    /// <summary>
    /// Static and not tied to any task, so there is no handle to check or keep alive; the
    /// identifier is copied from native code on each read.
    /// </summary>
    private static unsafe string GetDataSourceRootTaskId()
    {
      string __result0 = new string(NativeMethods.LcTlTaskItem_DataSourceRootTaskIdentifier());
      return __result0;
    }
    /// <summary>
    ///         A string object representing the Id used to identify
    ///         a data source root Task within a Timeliner simulation.
    ///       </summary>
    public static string DataSourceRootTaskIdentifier { get { return GetDataSourceRootTaskId(); } }
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool GetIsTotalCostComplete()
    {
      // Reports whether the stored total already covers descendant tasks; the TotalCost getter
      // only scales the stored value and adds no child costs itself.
      NativeHandleImpl.RuntimeChecks(this, true);
      bool __result0 = NativeMethods.LcTlTaskItem_IsTotalCostComplete(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    /// <summary>
    ///         An object indicating whether the cost of this Task includes the
    ///         cost for all descendant Tasks.
    ///       </summary>
    public bool IsTotalCostComplete { [return: MarshalAs(UnmanagedType.U1)] get { return GetIsTotalCostComplete(); } }
    /// <summary>
    /// Copies data from another task into this one in native code; unlike the path setters, a null
    /// task is allowed and is sent as a null pointer, while a disposed task throws
    /// ArgumentException. set_task_type is forwarded unchanged.
    /// </summary>
    internal unsafe void SetNavisworksDataFrom(TimelinerTask task, [MarshalAs(UnmanagedType.U1)] bool set_task_type)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcTlTaskItem* __dummy_this0 = GetNativePtr();
      if (task != null && task.IsDisposed)
        throw new ArgumentException("Argument 'task' has been Disposed", "task");
      // Starts as a null pointer and is replaced only when task is non-null, so null reaches the
      // native routine as zero.
      LcTlTaskItem* __arg0 = ((LcTlTaskItem*)0);
      if ((NativeHandle)(task) != (NativeHandle)null)
        __arg0 = ((LcTlTaskItem*)(void*)((IntPtr)(NativeHandleImpl.GetHandle(task))));
      NativeMethods.LcTlTaskItem_SetNavisworksDataFrom(__dummy_this0, __arg0, set_task_type);
      GC.KeepAlive(task);
      GC.KeepAlive(set_task_type);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// Same argument handling as SetNavisworksDataFrom; the two differ only in which native copy
    /// routine runs.
    /// </summary>
    internal unsafe void SetProjectDataFrom(TimelinerTask task, [MarshalAs(UnmanagedType.U1)] bool set_task_type)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcTlTaskItem* __dummy_this0 = GetNativePtr();
      if (task != null && task.IsDisposed)
        throw new ArgumentException("Argument 'task' has been Disposed", "task");
      LcTlTaskItem* __arg0 = ((LcTlTaskItem*)0);
      if ((NativeHandle)(task) != (NativeHandle)null)
        __arg0 = ((LcTlTaskItem*)(void*)((IntPtr)(NativeHandleImpl.GetHandle(task))));
      NativeMethods.LcTlTaskItem_SetProjectDataFrom(__dummy_this0, __arg0, set_task_type);
      GC.KeepAlive(task);
      GC.KeepAlive(set_task_type);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// Returns a fixed type code for this item class; it is a constant and does not depend on any
    /// instance or native state.
    /// </summary>
    internal static int GetSavedItemType()
    {
      int __result0 = 61;
      return __result0;
    }
    /// <summary>
    ///  The cost of material for this Task.
    /// </summary>
    internal unsafe double GetMaterialCost()
    {
      // Returns the raw stored amount; MaterialCost divides it by
      // LcTlTimelinerElement.GetCostMultiplier(), so with a multiplier of 100 a stored 12500 reads
      // as 125, and a multiplier of zero would make that double division give infinity or NaN.
      NativeHandleImpl.RuntimeChecks(this, true);
      double __result0 = NativeMethods.LcTlElement_GetMaterialCost(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    /// <summary>
    /// Stores the amount as given, so the public MaterialCost setter multiplies first: writing 125
    /// with a multiplier of 100 stores 12500, and reading it back divides to 125 again, up to
    /// floating-point rounding.
    /// </summary>
    internal unsafe void SetMaterialCost(double cost)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlElement_SetMaterialCost(GetNativePtr(), cost);
      GC.KeepAlive(cost);
      GC.KeepAlive(this);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool IsMaterialCostPresent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool __result0 = NativeMethods.LcTlElement_IsMaterialCostPresent(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    /// <summary>
    /// Assigning null to MaterialCost ends here; the stored amount is not reset on that path, so
    /// only this flag decides whether the getter returns null.
    /// </summary>
    internal unsafe void SetMaterialCostPresent([MarshalAs(UnmanagedType.U1)] bool present)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlElement_SetMaterialCostPresent(GetNativePtr(), present);
      GC.KeepAlive(present);
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  The cost of labor for this Task.
    /// </summary>
    internal unsafe double GetLaborCost()
    {
      // Same raw-versus-scaled rule as the material cost: the value here has not yet been divided
      // by the cost multiplier.
      NativeHandleImpl.RuntimeChecks(this, true);
      double __result0 = NativeMethods.LcTlElement_GetLaborCost(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    internal unsafe void SetLaborCost(double cost)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlElement_SetLaborCost(GetNativePtr(), cost);
      GC.KeepAlive(cost);
      GC.KeepAlive(this);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool IsLaborCostPresent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool __result0 = NativeMethods.LcTlElement_IsLaborCostPresent(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    internal unsafe void SetLaborCostPresent([MarshalAs(UnmanagedType.U1)] bool present)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlElement_SetLaborCostPresent(GetNativePtr(), present);
      GC.KeepAlive(present);
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  The cost of equipment for this Task.
    /// </summary>
    internal unsafe double GetEquipmentCost()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double __result0 = NativeMethods.LcTlElement_GetEquipmentCost(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    internal unsafe void SetEquipmentCost(double cost)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlElement_SetEquipmentCost(GetNativePtr(), cost);
      GC.KeepAlive(cost);
      GC.KeepAlive(this);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool IsEquipmentCostPresent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool __result0 = NativeMethods.LcTlElement_IsEquipmentCostPresent(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    internal unsafe void SetEquipmentCostPresent([MarshalAs(UnmanagedType.U1)] bool present)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlElement_SetEquipmentCostPresent(GetNativePtr(), present);
      GC.KeepAlive(present);
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  The cost of subcontractors for this Task.
    /// </summary>
    internal unsafe double GetSubcontractorCost()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double __result0 = NativeMethods.LcTlElement_GetSubcontractorCost(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    internal unsafe void SetSubcontractorCost(double cost)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlElement_SetSubcontractorCost(GetNativePtr(), cost);
      GC.KeepAlive(cost);
      GC.KeepAlive(this);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool IsSubcontractorCostPresent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool __result0 = NativeMethods.LcTlElement_IsSubcontractorCostPresent(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    internal unsafe void SetSubcontractorCostPresent([MarshalAs(UnmanagedType.U1)] bool present)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlElement_SetSubcontractorCostPresent(GetNativePtr(), present);
      GC.KeepAlive(present);
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  The total cost for this Task.
    /// </summary>
    internal unsafe double GetTotalCost()
    {
      // TotalCost has only a getter, so no native setter is wrapped here; it is scaled by the same
      // multiplier as the four part costs.
      NativeHandleImpl.RuntimeChecks(this, true);
      double __result0 = NativeMethods.LcTlElement_GetTotalCost(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool IsTotalCostPresent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool __result0 = NativeMethods.LcTlElement_IsTotalCostPresent(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool IsProgressPresent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool __result0 = NativeMethods.LcTlElement_IsProgressPresent(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    /// <summary>
    /// Assigning null to ProgressPercent calls this; unlike the cost and date flags, there is no
    /// call here that takes a bool to turn presence back on.
    /// </summary>
    internal unsafe void SetProgressNotPresent()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlElement_SetProgressNotPresent(GetNativePtr());
      GC.KeepAlive(this);
    }
    internal unsafe double GetProgressPercent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double __result0 = NativeMethods.LcTlElement_GetProgress(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    /// <summary>
    /// Stores the value as given with no scaling or managed range check, unlike the costs, which
    /// are multiplied before storing.
    /// </summary>
    internal unsafe void SetProgressPercent(double progress)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlElement_SetProgress(GetNativePtr(), progress);
      GC.KeepAlive(progress);
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  The actual start date for this Task.
    /// </summary>
    internal unsafe DateTime GetActualStartDate()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      DateTime __result0;
      long __result1 = NativeMethods.LcTlElement_GetActualStartDate(GetNativePtr());

      // The native long is turned into .NET ticks by JavaTimeToDotNetTime and wrapped with
      // DateTimeKind.Utc, so every date read through these four getters comes back marked as UTC.
      __result0 = new DateTime(NativeMethods.JavaTimeToDotNetTime(__result1), DateTimeKind.Utc);
      GC.KeepAlive(this);
      return __result0;
    }
    internal unsafe void SetActualStartDate(DateTime time)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcTlTaskItem* __dummy_this0 = GetNativePtr();
      // The DateTime is reduced to ticks by NativeHandleImpl.MarshalToDateTimeTicks and then
      // converted to the native long by DotNetTimeToJavaTime, the reverse of the read path; the
      // other three date setters use the same two steps.
      long __arg0 = NativeMethods.DotNetTimeToJavaTime(NativeHandleImpl.MarshalToDateTimeTicks(time));
      NativeMethods.LcTlElement_SetActualStartDate(__dummy_this0, __arg0);
      GC.KeepAlive(time);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// ActualStartDate calls this before fetching the value, so the stored date is never read when
    /// the flag is off.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool IsActualStartDatePresent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool __result0 = NativeMethods.LcTlElement_IsActualStartDatePresent(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    /// <summary>
    /// Assigning null to ActualStartDate clears this flag; the stored date is not changed on that
    /// path.
    /// </summary>
    internal unsafe void SetActualStartDatePresent([MarshalAs(UnmanagedType.U1)] bool present)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlElement_SetActualStartDatePresent(GetNativePtr(), present);
      GC.KeepAlive(present);
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  The actual end date for this Task.
    /// </summary>
    internal unsafe DateTime GetActualEndDate()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      DateTime __result0;
      long __result1 = NativeMethods.LcTlElement_GetActualEndDate(GetNativePtr());

      __result0 = new DateTime(NativeMethods.JavaTimeToDotNetTime(__result1), DateTimeKind.Utc);
      GC.KeepAlive(this);
      return __result0;
    }
    internal unsafe void SetActualEndDate(DateTime time)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcTlTaskItem* __dummy_this0 = GetNativePtr();
      long __arg0 = NativeMethods.DotNetTimeToJavaTime(NativeHandleImpl.MarshalToDateTimeTicks(time));
      NativeMethods.LcTlElement_SetActualEndDate(__dummy_this0, __arg0);
      GC.KeepAlive(time);
      GC.KeepAlive(this);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool IsActualEndDatePresent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool __result0 = NativeMethods.LcTlElement_IsActualEndDatePresent(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    internal unsafe void SetActualEndDatePresent([MarshalAs(UnmanagedType.U1)] bool present)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlElement_SetActualEndDatePresent(GetNativePtr(), present);
      GC.KeepAlive(present);
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  The planned start date for this Task.
    /// </summary>
    internal unsafe DateTime GetPlannedStartDate()
    {
      // Planned dates use the same native long format and UTC result as the actual dates, and
      // PlannedDuration subtracts the values read here.
      NativeHandleImpl.RuntimeChecks(this, true);
      DateTime __result0;
      long __result1 = NativeMethods.LcTlElement_GetPlannedStartDate(GetNativePtr());

      __result0 = new DateTime(NativeMethods.JavaTimeToDotNetTime(__result1), DateTimeKind.Utc);
      GC.KeepAlive(this);
      return __result0;
    }
    internal unsafe void SetPlannedStartDate(DateTime time)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcTlTaskItem* __dummy_this0 = GetNativePtr();
      long __arg0 = NativeMethods.DotNetTimeToJavaTime(NativeHandleImpl.MarshalToDateTimeTicks(time));
      NativeMethods.LcTlElement_SetPlannedStartDate(__dummy_this0, __arg0);
      GC.KeepAlive(time);
      GC.KeepAlive(this);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool IsPlannedStartDatePresent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool __result0 = NativeMethods.LcTlElement_IsPlannedStartDatePresent(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    internal unsafe void SetPlannedStartDatePresent([MarshalAs(UnmanagedType.U1)] bool present)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlElement_SetPlannedStartDatePresent(GetNativePtr(), present);
      GC.KeepAlive(present);
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  The planned end date for this Task.
    /// </summary>
    internal unsafe DateTime GetPlannedEndDate()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      DateTime __result0;
      long __result1 = NativeMethods.LcTlElement_GetPlannedEndDate(GetNativePtr());

      __result0 = new DateTime(NativeMethods.JavaTimeToDotNetTime(__result1), DateTimeKind.Utc);
      GC.KeepAlive(this);
      return __result0;
    }
    internal unsafe void SetPlannedEndDate(DateTime time)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcTlTaskItem* __dummy_this0 = GetNativePtr();
      long __arg0 = NativeMethods.DotNetTimeToJavaTime(NativeHandleImpl.MarshalToDateTimeTicks(time));
      NativeMethods.LcTlElement_SetPlannedEndDate(__dummy_this0, __arg0);
      GC.KeepAlive(time);
      GC.KeepAlive(this);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool IsPlannedEndDatePresent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool __result0 = NativeMethods.LcTlElement_IsPlannedEndDatePresent(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    internal unsafe void SetPlannedEndDatePresent([MarshalAs(UnmanagedType.U1)] bool present)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.LcTlElement_SetPlannedEndDatePresent(GetNativePtr(), present);
      GC.KeepAlive(present);
      GC.KeepAlive(this);
    }
    /// <summary>
    ///  The number of user defined data fields that are accessible.
    /// </summary>
    internal unsafe int GetNumUserData()
    {
      // Reads the count of user data fields from the native task through its own call, separate
      // from the range test GetUserFieldByIndex runs.
      NativeHandleImpl.RuntimeChecks(this, true);
      int __result0 = NativeMethods.LcTlTaskItem_GetNumUserData(GetNativePtr());
      GC.KeepAlive(this);
      return __result0;
    }
    /// <summary>
    ///  The value of the user defined data field at the given index.
    /// </summary>
    internal unsafe string GetUserData(int index)
    {
      // Fetches the user data value at index and copies it into a managed string; the index is
      // forwarded unchanged, with no managed range test before the native call.
      NativeHandleImpl.RuntimeChecks(this, true);
      var __result0 = NativeMethods.LcTlTaskItem_GetUserData(GetNativePtr(), index);
      GC.KeepAlive(index);
      string __result1 = new string(__result0);
      GC.KeepAlive(this);
      return __result1;
    }
  }
}
