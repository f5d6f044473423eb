using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <include file='doc/LcTlSimulationHelper.xmlh' path='class//class[@name="LcTlSimulationHelperCallbacks"]/*'/>
  public class LcTlSimulationHelperCallbacks : NativeHandle
  {
    #region ComVisibleConstructors
    /// <summary>
    /// Constructor called by the static native to managed wrapper generator.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcTlSimulationHelperCallbacks(ref NativeHandleInit init)
      : base(ref init)
    {
    }
    /// <summary>
    /// Internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // Takes ownership of the native callbacks object, so its lifetime is tied to this wrapper.
      LcTlSimulationHelperCallbacks o;
      o = new LcTlSimulationHelperCallbacks(ref reserved);
      NativeHandleImpl.GetOwnership(o);
      return o;
    }
    #endregion


    public override bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Pointer cast of the stored handle; it is meaningful only while this wrapper has not been
    /// disposed.
    /// </summary>
    internal unsafe LIb.LcTlSimulationHelperCallbacks* GetNativePtr()
    {
      return (LIb.LcTlSimulationHelperCallbacks*)NativeHandleImpl.GetHandle(this).ToPointer();
    }
  }

  /// <include file='doc/LcTlSimulationHelper.xmlh' path='class//class[@name="LcTlSimulationHelper"]/*'/>
  public partial class LcTlSimulationHelper : LcOpStateWatcher
  {
    #region ComVisibleConstructors
    /// <summary>
    /// Constructor called by the static native to managed wrapper generator.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcTlSimulationHelper(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// Internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // Takes ownership of the native helper handle for this wrapper.
      LcTlSimulationHelper o;
      o = new LcTlSimulationHelper(ref reserved);
      NativeHandleImpl.GetOwnership(o);
      return o;
    }
    #endregion


    /// <summary>
    /// Get whether the object is read-only.
    /// </summary>
    public override bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    internal unsafe LIb.LcTlSimulationHelper* GetNativePtr()
    {
      return (LIb.LcTlSimulationHelper*)NativeHandleImpl.GetHandle(this).ToPointer();
    }

    ///<summary>
    /// This method gets called when the simulation gui window is created
    ///</summary>
    public static unsafe void OnCreateGUI(IntPtr hWnd)
    {
// ManagedToNativeKind.BodyCall
      LIb.LcTlSimulationHelper.aih((LIb.HWND__*)hWnd.ToPointer());
// ManagedToNativeKind.BodyEnd
    }

    ///<summary>
    /// This method gets called when the simulation gui window is destroyed
    ///</summary>
    public static void OnDestroyGUI()
    {
// ManagedToNativeKind.BodyCall
      LIb.LcTlSimulationHelper.aig();
// ManagedToNativeKind.BodyEnd
    }

    ///<summary>
    /// Terminates the simulation helper
    ///</summary>
    public static void Terminate()
    {
// ManagedToNativeKind.BodyCall
      LIb.LcTlSimulationHelper.aif();
// ManagedToNativeKind.BodyEnd
    }

    /// <summary>
    /// Dereferences a native static pointer each time it is called, so a fresh wrapper is built
    /// around whatever helper the native side currently holds. The wrapper gets no owner object.
    /// </summary>
    unsafe static LcTlSimulationHelper GetInstance()
    {
// ManagedToNativeKind.BodyCall
      return LcTlSimulationHelper.InternalCreator((IntPtr)(*LIb.LcTlSimulationHelper.st), NativeHandleOwnership.Exclusive, null);
// ManagedToNativeKind.BodyEnd
    }

    /// <include file='doc/LcTlSimulationHelper.xmlh' path='class//class[@name="LcTlSimulationHelper"]/*'/>
    public static LcTlSimulationHelper Instance
    {
      get
      {
        // Each read of this property creates a new wrapper, so two reads are not guaranteed to
        // return the same managed object.
        return GetInstance();
      }
    }

    /// <include file='doc/LcTlSimulationHelper.xmlh' path='class//class[@name="LcTlSimulationHelper"]/b/function[@name="SetActive(Boolean)"]/*'/>
    public unsafe void SetGUIActive([MarshalAs(UnmanagedType.U1)] Boolean b)
    {
      // The KeepAlive after the native call stops this wrapper from being collected, and its
      // native handle from being released, while the call is still running.
      NativeHandleImpl.RuntimeChecks(this, false);
// ManagedToNativeKind.BodyCall
      LIb.LcTlSimulationHelper.aie(GetNativePtr(), b);
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }

    /// <include file='doc/LcTlSimulationHelper.xmlh' path='class//class[@name="LcTlSimulationHelper"]/b/function[@name="IsActive()"]/*'/>
    [return:MarshalAs(UnmanagedType.U1)]
    public unsafe Boolean IsGUIActive()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
// ManagedToNativeKind.BodyCall
      return LIb.LcTlSimulationHelper.afg(GetNativePtr());
// ManagedToNativeKind.BodyEnd
    }

    ///<summary>
    /// Brings up the view settings dialog
    ///</summary>
    public unsafe void DisplaySettingsDialog()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
// ManagedToNativeKind.BodyCall
      LIb.LcTlSimulationHelper.aid(GetNativePtr());
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }

    ///<summary>
    /// Winds to the start of the previous step
    ///</summary>
    public unsafe void ReverseWind()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
// ManagedToNativeKind.BodyCall
      LIb.LcTlSimulationHelper.aic(GetNativePtr());
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }

    ///<summary>
    /// Steps to the start of the previous step
    ///</summary>
    public unsafe void ReverseStep()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
// ManagedToNativeKind.BodyCall
      LIb.LcTlSimulationHelper.aib(GetNativePtr());
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }

    ///<summary>
    /// Replays the current simulation step backwards
    ///</summary>
    public unsafe void ReversePlay()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
// ManagedToNativeKind.BodyCall
      LIb.LcTlSimulationHelper.aia(GetNativePtr());
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }

    ///<summary>
    /// Pauses normal drawing or playback
    ///</summary>
    public unsafe void Pause()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
// ManagedToNativeKind.BodyCall
      LIb.LcTlSimulationHelper.ahz(GetNativePtr());
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }

    ///<summary>
    /// Pauses normal drawing or playback and goes to the start of the playback
    ///</summary>
    public unsafe void Stop()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
// ManagedToNativeKind.BodyCall
      LIb.LcTlSimulationHelper.ahy(GetNativePtr());
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }

    ///<summary>
    /// Replays the simulation from the start to the end
    ///</summary>
    public unsafe void Play()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
// ManagedToNativeKind.BodyCall
      LIb.LcTlSimulationHelper.ahx(GetNativePtr());
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }

    ///<summary>
    /// Steps to the end of the next step
    ///</summary>
    public unsafe void Step()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
// ManagedToNativeKind.BodyCall
      LIb.LcTlSimulationHelper.ahw(GetNativePtr());
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }

    ///<summary>
    /// Winds to the end of the next step
    ///</summary>
    public unsafe void Wind()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
// ManagedToNativeKind.BodyCall
      LIb.LcTlSimulationHelper.ahv(GetNativePtr());
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }

    ///<summary>
    /// Gets whether the time controls are enabled
    ///</summary>
    [return:MarshalAs(UnmanagedType.U1)]
    public unsafe Boolean GetTimeControlsEnabled()
    {
      // Unlike the other getters, this one passes false to the runtime check.
      NativeHandleImpl.RuntimeChecks(this, false);
// ManagedToNativeKind.BodyCall
      return LIb.LcTlSimulationHelper.afh(GetNativePtr());
// ManagedToNativeKind.BodyEnd
    }

    ///<summary>
    /// Gets whether the time controls are valid
    ///</summary>
    [return:MarshalAs(UnmanagedType.U1)]
    public unsafe Boolean GetTimeControlsValid()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
// ManagedToNativeKind.BodyCall
      return LIb.LcTlSimulationHelper.afi(GetNativePtr());
// ManagedToNativeKind.BodyEnd
    }

    ///<summary>
    /// Gets the start time
    ///</summary>
    public unsafe System.DateTime GetStartTime()
    {
      // The native clock value goes through a tick conversion and is then treated as UTC, so
      // callers get a UTC DateTime whatever their local time zone is.
      NativeHandleImpl.RuntimeChecks(this, true);
      System.DateTime v;
// ManagedToNativeKind.DirectBodyReturn
      Int64 res = LIb.LcTlSimulationHelper.afj(GetNativePtr());
      // The converted value must fall within the DateTime tick range, or the constructor throws
      // ArgumentOutOfRangeException.
      v = new System.DateTime(LIb.LcTlSimulationHelper.akn(res), System.DateTimeKind.Utc);
// ManagedToNativeKind.BodyEnd
      return v;
    }

    ///<summary>
    /// Gets the end time
    ///</summary>
    public unsafe System.DateTime GetEndTime()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      System.DateTime v;
// ManagedToNativeKind.DirectBodyReturn
      Int64 res = LIb.LcTlSimulationHelper.afk(GetNativePtr());
      v = new System.DateTime(LIb.LcTlSimulationHelper.akn(res), System.DateTimeKind.Utc);
// ManagedToNativeKind.BodyEnd
      return v;
    }

    ///<summary>
    /// Gets the current simulation time
    ///</summary>
    public unsafe System.DateTime GetSimulationTime()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      System.DateTime v;
// ManagedToNativeKind.DirectBodyReturn
      Int64 res = LIb.LcTlSimulationHelper.afl(GetNativePtr());
      v = new System.DateTime(LIb.LcTlSimulationHelper.akn(res), System.DateTimeKind.Utc);
// ManagedToNativeKind.BodyEnd
      return v;
    }

    ///<summary>
    /// Sets the simulation time (this will only take effect for wind remaining wind, wind to next step, play or play all)
    ///</summary>
    /// <param name="time">The time to set</param>
    public unsafe void SetSimulationTime(System.DateTime time)
    {
      // This is the inverse of the getter conversion: the DateTime is turned into ticks, then into
      // the native clock value. Keep both directions consistent, or a set followed by a get will
      // drift.
      NativeHandleImpl.RuntimeChecks(this, false);
// ManagedToNativeKind.BodyCall
      LIb.LcTlSimulationHelper.ahu(GetNativePtr(), LIb.LcTlSimulationHelper.akm(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.MarshalToDateTimeTicks(time)));
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }

    ///<summary>
    /// Gets the single step size in seconds
    ///</summary>
    public unsafe Int64 GetSingleStepSizeInSeconds()
    {
      // The result is in whole seconds, for example 86400 for a step of one day.
      NativeHandleImpl.RuntimeChecks(this, true);
// ManagedToNativeKind.BodyCall
      return LIb.LcTlSimulationHelper.afm(GetNativePtr());
// ManagedToNativeKind.BodyEnd
    }

    ///<summary>
    /// Gets whether the visible items of the scene must correlate exactly to the tasks inside the active time period
    ///<para>if true, no item that does not exist in the scene before start or after finish will be visible, this is called 'visibility display'</para>
    ///<para>if false all items will be displayed as complete in the scene even if they do not exist, this is called 'appearance display'</para>
    ///</summary>
    [return:MarshalAs(UnmanagedType.U1)]
    public unsafe Boolean GetShowTasksInInterval()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
// ManagedToNativeKind.BodyCall
      return LIb.LcTlSimulationHelper.afn(GetNativePtr());
// ManagedToNativeKind.BodyEnd
    }

    ///<summary>
    /// Gets the current view type
    ///</summary>
    public unsafe LcTlSimulationHelperViewType GetViewType()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcTlSimulationHelperViewType v;
// ManagedToNativeKind.DirectBodyReturn
      Int32 res = LIb.LcTlSimulationHelper.afo(GetNativePtr());
      // The integer is cast straight to the enum without a range check, so a native value outside
      // the declared members comes back as an unnamed enum value.
      v = (LcTlSimulationHelperViewType)res;
// ManagedToNativeKind.BodyEnd
      return v;
    }

    ///<summary>
    /// Gets the current simulation state
    ///</summary>
    public unsafe LcTlSimulationHelperSimulationState GetSimulationState()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcTlSimulationHelperSimulationState v;
// ManagedToNativeKind.DirectBodyReturn
      Int32 res = LIb.LcTlSimulationHelper.afp(GetNativePtr());
      // Same unchecked cast as the view type; switch statements over this result need a default
      // branch.
      v = (LcTlSimulationHelperSimulationState)res;
// ManagedToNativeKind.BodyEnd
      return v;
    }

    ///<summary>
    /// Gets whether this task is currently active
    ///</summary>
    [return:MarshalAs(UnmanagedType.U1)]
    public unsafe Boolean IsActiveTask(Autodesk.Pelvotor.Api.Timeliner.TimelinerTask task)
    {
      // A null task is passed to native code as a null pointer, but a disposed task is rejected
      // before any native call.
      NativeHandleImpl.RuntimeChecks(this, true);
      LIb.LcTlSimulationHelper* nvThis = GetNativePtr();
      if (null != ((Autodesk.Pelvotor.Api.NativeHandle)task) && ((Autodesk.Pelvotor.Api.NativeHandle)task).IsDisposed)
      {
        throw new ArgumentException("Argument 'task' has been Disposed", "task");
      }
      LIb.LcTlTaskItem* nvtask = null;
      if (task != null)
      {
        nvtask = (LIb.LcTlTaskItem*)NativeHandleImpl.GetHandle((NativeHandle)task).ToPointer();
      }
// ManagedToNativeKind.BodyCall
      return LIb.LcTlSimulationHelper.aht(nvThis, nvtask);
// ManagedToNativeKind.BodyEnd
    }

    ///<summary>
    /// Registers a delegate with the helper
    ///</summary>
    public unsafe void RegisterDelegate(LcTlSimulationHelperCallbacks pDelegate)
    {
      // A null delegate reaches native code as a null pointer. The helper does not hold a
      // reference to the managed callbacks object, so the caller must keep it alive for as long as
      // it stays registered.
      NativeHandleImpl.RuntimeChecks(this, false);
      LIb.LcTlSimulationHelper* nvThis = GetNativePtr();
      if (null != ((Autodesk.Pelvotor.Api.NativeHandle)pDelegate) && ((Autodesk.Pelvotor.Api.NativeHandle)pDelegate).IsDisposed)
      {
        throw new ArgumentException("Argument 'pDelegate' has been Disposed", "pDelegate");
      }
      LIb.LcTlSimulationHelperCallbacks* nvpDelegate = null;
      if (pDelegate != null)
      {
        nvpDelegate = (LIb.LcTlSimulationHelperCallbacks*)NativeHandleImpl.GetHandle((NativeHandle)pDelegate).ToPointer();
      }
// ManagedToNativeKind.BodyCall
      LIb.LcTlSimulationHelper.ahs(nvThis, nvpDelegate);
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }

    ///<summary>
    /// Unregisters a delegate from the helper
    ///</summary>
    public unsafe void UnRegisterDelegate(LcTlSimulationHelperCallbacks pDelegate)
    {
      // Unregistration goes through the same null and disposed checks as registration, so pass the
      // same callbacks object that was registered.
      NativeHandleImpl.RuntimeChecks(this, false);
      LIb.LcTlSimulationHelper* nvThis = GetNativePtr();
      if (null != ((Autodesk.Pelvotor.Api.NativeHandle)pDelegate) && ((Autodesk.Pelvotor.Api.NativeHandle)pDelegate).IsDisposed)
      {
        throw new ArgumentException("Argument 'pDelegate' has been Disposed", "pDelegate");
      }
      LIb.LcTlSimulationHelperCallbacks* nvpDelegate = null;
      if (pDelegate != null)
      {
        nvpDelegate = (LIb.LcTlSimulationHelperCallbacks*)NativeHandleImpl.GetHandle((NativeHandle)pDelegate).ToPointer();
      }
// ManagedToNativeKind.BodyCall
      LIb.LcTlSimulationHelper.ahr(nvThis, nvpDelegate);
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }
  }

  /// <include file='doc/LcTlCurrentTask.xmlh' path='class//class[@name="LcTlCurrentTaskNotify"]/*'/>
  public class LcTlCurrentTaskNotify : NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void* InternalWR()
    {
      // When the native pointer is null, the weak-reference pointer stays null as well.
      LIb.LcTlCurrentTaskNotify* pNative = GetNativePtr();
      LIb.LcUWeakReferenceTarget* pWeakRef = null;
      if (null != pNative)
        pWeakRef = (LIb.LcUWeakReferenceTarget*)((byte*)pNative + 4);
      return (void*)LIb.LcTlCurrentTaskNotify.xi(pWeakRef);
    }

    #region ComVisibleConstructors
    /// <summary>
    /// Constructor called by the static native to managed wrapper generator.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcTlCurrentTaskNotify(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// Internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // Takes ownership of the native notifier handle for this wrapper.
      LcTlCurrentTaskNotify o;
      o = new LcTlCurrentTaskNotify(ref reserved);
      NativeHandleImpl.GetOwnership(o);
      return o;
    }
    #endregion


    /// <summary>
    /// Get whether the object is read-only.
    /// </summary>
    public override bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    internal unsafe LIb.LcTlCurrentTaskNotify* GetNativePtr()
    {
      return (LIb.LcTlCurrentTaskNotify*)NativeHandleImpl.GetHandle(this).ToPointer();
    }
  }

  /// <include file='doc/LcTlCurrentTask.xmlh' path='class//class[@name="LcTlCurrentTask"]/*'/>
  public class LcTlCurrentTask : LcOpStateWatcher
  {
    #region ComVisibleConstructors
    /// <summary>
    /// Constructor called by the static native to managed wrapper generator.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcTlCurrentTask(ref NativeHandleInit init)
      : base(ref init)
    {
    }
    /// <summary>
    /// Internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // Takes ownership of the native current-task handle for this wrapper.
      LcTlCurrentTask o;
      o = new LcTlCurrentTask(ref reserved);
      NativeHandleImpl.GetOwnership(o);
      return o;
    }
    #endregion

    /// <summary>
    /// Get whether the object is read-only.
    /// </summary>
    public override bool IsReadOnly
    {
      get
      {
        return false;
      }
    }
    internal unsafe LIb.LcTlCurrentTask* GetNativePtr()
    {
      return (LIb.LcTlCurrentTask*)NativeHandleImpl.GetHandle(this).ToPointer();
    }

    ///<summary>
    /// Initialises this object
    ///</summary>
    public static void Initialise()
    {
// ManagedToNativeKind.BodyCall
      LIb.LcTlCurrentTask.ahq();
// ManagedToNativeKind.BodyEnd
    }

    ///<summary>
    /// Terminates this object
    ///</summary>
    public static void Terminate()
    {
// ManagedToNativeKind.BodyCall
      LIb.LcTlCurrentTask.ahp();
// ManagedToNativeKind.BodyEnd
    }

    ///<summary>
    /// Determines whether this instance is initialised
    ///</summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsInitialised()
    {
      Boolean retVal;
// ManagedToNativeKind.DirectBodyReturn
      Int32 res = LIb.LcTlCurrentTask.aho();
      // The native result is an integer; any nonzero value counts as initialised.
      retVal = (0 != res) ? true : false;
// ManagedToNativeKind.BodyEnd
      return retVal;
    }

    ///<summary>
    /// Call this when the document is first open in the UI
    ///</summary>
    public unsafe void OnGotFocus()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
// ManagedToNativeKind.BodyCall
      LIb.LcTlCurrentTask.ahm(GetNativePtr());
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }

    ///<summary>
    /// Gets the current task
    ///</summary>
    public unsafe Autodesk.Pelvotor.Api.Timeliner.TimelinerTask GetCurrentTask()
    {
      // The returned task wrapper receives this object as its owner.
      NativeHandleImpl.RuntimeChecks(this, true);
// ManagedToNativeKind.BodyCall
      return Autodesk.Pelvotor.Api.Timeliner.TimelinerTask.InternalCreator((IntPtr)LIb.LcTlCurrentTask.ahl(GetNativePtr()), NativeHandleOwnership.Exclusive, this);
// ManagedToNativeKind.BodyEnd
    }

    ///<summary>
    /// Sets the current profile taking a task from the profile task list
    ///<para> Interop currently interprets this method as marking tasks complete or incomplete</para>
    ///</summary>
    /// <param name="task">The LcTlTaskItem to set as current</param>
    /// <param name="is_from_interop">Whether this call originated directly from the interop. If not, certain side-effects may occur.</param>
    public unsafe void SetCurrentTask(Autodesk.Pelvotor.Api.Timeliner.TimelinerTask task, [MarshalAs(UnmanagedType.U1)] Boolean is_from_interop)
    {
      // The disposed check comes before the pointer is taken, so a disposed task never reaches
      // native code. A null task is passed on as a null pointer.
      NativeHandleImpl.RuntimeChecks(this, false);
      LIb.LcTlCurrentTask* nvThis = GetNativePtr();
      if (null != ((Autodesk.Pelvotor.Api.NativeHandle)task) && ((Autodesk.Pelvotor.Api.NativeHandle)task).IsDisposed)
      {
        throw new ArgumentException("Argument 'task' has been Disposed", "task");
      }
      LIb.LcTlTaskItem* nvtask = null;
      if (task != null)
      {
        nvtask = (LIb.LcTlTaskItem*)NativeHandleImpl.GetHandle((NativeHandle)task).ToPointer();
      }
// ManagedToNativeKind.BodyCall
      LIb.LcTlCurrentTask.alf(nvThis, nvtask, is_from_interop, -1);
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }
    ///<summary>
    /// Sets the current profile taking a task from the profile task list
    ///<para> Interop currently interprets this method as marking tasks complete or incomplete</para>
    ///</summary>
    /// <param name="task">The LcTlTaskItem to set as current</param>
    /// <param name="is_from_interop">Whether this call originated directly from the interop. If not, certain side-effects may occur.</param>
    /// <param name="comment_index">The comment index to set as visible in the comment palette once the task is activated</param>
    public unsafe void SetCurrentTask(Autodesk.Pelvotor.Api.Timeliner.TimelinerTask task, [MarshalAs(UnmanagedType.U1)] Boolean is_from_interop, int comment_index)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LIb.LcTlCurrentTask* nvThis = GetNativePtr();
      if (null != ((Autodesk.Pelvotor.Api.NativeHandle)task) && ((Autodesk.Pelvotor.Api.NativeHandle)task).IsDisposed)
      {
        throw new ArgumentException("Argument 'task' has been Disposed", "task");
      }
      LIb.LcTlTaskItem* nvtask = null;
      if (task != null)
      {
        nvtask = (LIb.LcTlTaskItem*)NativeHandleImpl.GetHandle((NativeHandle)task).ToPointer();
      }
// ManagedToNativeKind.BodyCall
      LIb.LcTlCurrentTask.alf(nvThis, nvtask, is_from_interop, comment_index);
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }

    ///<summary>
    /// Clears the current task
    ///</summary>
    /// <param name="is_from_interop"> Whether this call originated directly from the interop. If not, certain side-effects may occur.</param>
    public unsafe void ClearCurrentTask([MarshalAs(UnmanagedType.U1)] Boolean is_from_interop)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
// ManagedToNativeKind.BodyCall
      LIb.LcTlCurrentTask.afs(GetNativePtr(), is_from_interop);
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }

    ///<summary>
    /// Sets a notifier object
    ///</summary>
    /// <param name="notify">A notify object</param>
    public unsafe void SetNotify(LcTlCurrentTaskNotify notify)
    {
      // A null notify is passed to native code as a null pointer. The wrapper itself is not
      // retained here, so the caller keeps it alive while it is set.
      NativeHandleImpl.RuntimeChecks(this, false);
      LIb.LcTlCurrentTask* nvThis = GetNativePtr();
      if (null != ((Autodesk.Pelvotor.Api.NativeHandle)notify) && ((Autodesk.Pelvotor.Api.NativeHandle)notify).IsDisposed)
      {
        throw new ArgumentException("Argument 'notify' has been Disposed", "notify");
      }
      LIb.LcTlCurrentTaskNotify* nvnotify = null;
      if (notify != null)
      {
        nvnotify = (LIb.LcTlCurrentTaskNotify*)NativeHandleImpl.GetHandle((NativeHandle)notify).ToPointer();
      }
// ManagedToNativeKind.BodyCall
      LIb.LcTlCurrentTask.ahk(nvThis, nvnotify);
// ManagedToNativeKind.BodyEnd
      System.GC.KeepAlive(this);
    }

    ///<summary>
    /// Validates the current tasks taking account of its relationships
    ///</summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe Boolean ValidateCurrentTask()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
// ManagedToNativeKind.BodyCall
      return LIb.LcTlCurrentTask.ahj(GetNativePtr());
// ManagedToNativeKind.BodyEnd
    }

    ///<summary>
    /// Validates a potential current task taking account of its relationships
    ///</summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe Boolean ValidateTask(Autodesk.Pelvotor.Api.Timeliner.TimelinerTask task)
    {
      // A null task reaches native validation as a null pointer; a disposed task throws before any
      // native call.
      NativeHandleImpl.RuntimeChecks(this, true);
      LIb.LcTlCurrentTask* nvThis = GetNativePtr();
      if (null != ((Autodesk.Pelvotor.Api.NativeHandle)task) && ((Autodesk.Pelvotor.Api.NativeHandle)task).IsDisposed)
      {
        throw new ArgumentException("Argument 'task' has been Disposed", "task");
      }
      LIb.LcTlTaskItem* nvtask = null;
      if (task != null)
      {
        nvtask = (LIb.LcTlTaskItem*)NativeHandleImpl.GetHandle((NativeHandle)task).ToPointer();
      }
// ManagedToNativeKind.BodyCall
      return LIb.LcTlCurrentTask.ahi(nvThis, nvtask);
// ManagedToNativeKind.BodyEnd
    }
  }
}
