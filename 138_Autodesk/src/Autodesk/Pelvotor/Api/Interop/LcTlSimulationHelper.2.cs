using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Timeliner;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Managed side of the native simulation helper that drives timeliner playback and the simulation
  /// clock.
  /// </summary>
  public  class LcTlSimulationHelper : LcOpStateWatcher
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcTlSimulationHelper(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      NativeHandle r = new LcTlSimulationHelper(ref reserved);
      NativeHandleImpl.GetOwnership(r);
      return r;
    }

    /// <summary> Indicate whether the api-object is read-only. </summary>
    public override bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    internal unsafe global::LcTlSimulationHelper* GetNativePtr()
    {
      return (global::LcTlSimulationHelper*)NativeHandleImpl.GetHandle(this).ToPointer();
    }

    /// <summary>
    /// Static and unchecked: the window handle goes to native code as it is, with no instance
    /// involved.
    /// </summary>
    public static unsafe void OnCreateGUI(System.IntPtr hWnd)
    {
      // Begin wrapper function for 'LcTlSimulationHelper::OnCreateGUI'.
      global::LcTlSimulationHelper.OnCreateGUI((HWND__*)hWnd.ToPointer());
      // Begin memory management.
      GC.KeepAlive(hWnd);
      // End memory management.
      // End wrapper function.
    }

    public static void OnDestroyGUI()
    {
      // Begin wrapper function for 'LcTlSimulationHelper::OnDestroyGUI'.
      global::LcTlSimulationHelper.OnDestroyGUI();
      // End wrapper function.
    }

    public static void Terminate()
    {
      // Begin wrapper function for 'LcTlSimulationHelper::Terminate'.
      global::LcTlSimulationHelper.Terminate();
      // End wrapper function.
    }

    private static unsafe LcTlSimulationHelper GetInstance()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.Instance'.
      // Begin result marshalling 'LcTlSimulationHelper.Instance'.

      global::LcTlSimulationHelper* result = global::LcTlSimulationHelper.Instance;
      // The singleton is one-sided with no parent, so wrappers from this getter never own the
      // native helper.
      LcTlSimulationHelper marshalledResult = InternalCreator((IntPtr)result, NativeHandleOwnership.Onesided, null);

      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    public static LcTlSimulationHelper Instance
    {
      get
      {
        return GetInstance();
      }
    }

    public unsafe void SetGUIActive([MarshalAs(UnmanagedType.U1)] bool b)
    {
      // Begin wrapper function for 'LcTlSimulationHelper.SetGUIActive'.
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcTlSimulationHelper* thisPtr = this.GetNativePtr();
      thisPtr->SetGUIActive(b);
      // Begin memory management.
      GC.KeepAlive(b);
      GC.KeepAlive(this);
      // End memory management.
      // End wrapper function.
    }

    public unsafe bool IsGUIActive()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.IsGUIActive'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlSimulationHelper.IsGUIActive.'.
      bool result = this.GetNativePtr()->IsGUIActive();
      bool marshalledResult = result;
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    public unsafe void DisplaySettingsDialog()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.DisplaySettingsDialog'.
      NativeHandleImpl.RuntimeChecks(this, false);
      this.GetNativePtr()->DisplaySettingsDialog();
      // Begin memory management.
      GC.KeepAlive(this);
      // End memory management.
      // End wrapper function.
    }

    public unsafe void ReverseWind()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.ReverseWind'.
      NativeHandleImpl.RuntimeChecks(this, false);
      this.GetNativePtr()->ReverseWind();
      // Begin memory management.
      GC.KeepAlive(this);
      // End memory management.
      // End wrapper function.
    }

    public unsafe void ReverseStep()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.ReverseStep'.
      NativeHandleImpl.RuntimeChecks(this, false);
      this.GetNativePtr()->ReverseStep();
      // Begin memory management.
      GC.KeepAlive(this);
      // End memory management.
      // End wrapper function.
    }

    public unsafe void ReversePlay()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.ReversePlay'.
      NativeHandleImpl.RuntimeChecks(this, false);
      this.GetNativePtr()->ReversePlay();
      // Begin memory management.
      GC.KeepAlive(this);
      // End memory management.
      // End wrapper function.
    }

    public unsafe void Pause()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.Pause'.
      NativeHandleImpl.RuntimeChecks(this, false);
      this.GetNativePtr()->Pause();
      // Begin memory management.
      GC.KeepAlive(this);
      // End memory management.
      // End wrapper function.
    }

    public unsafe void Stop()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.Stop'.
      NativeHandleImpl.RuntimeChecks(this, false);
      this.GetNativePtr()->Stop();
      // Begin memory management.
      GC.KeepAlive(this);
      // End memory management.
      // End wrapper function.
    }

    public unsafe void Play()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.Play'.
      NativeHandleImpl.RuntimeChecks(this, false);
      this.GetNativePtr()->Play();
      // Begin memory management.
      GC.KeepAlive(this);
      // End memory management.
      // End wrapper function.
    }

    public unsafe void Step()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.Step'.
      NativeHandleImpl.RuntimeChecks(this, false);
      this.GetNativePtr()->Step();
      // Begin memory management.
      GC.KeepAlive(this);
      // End memory management.
      // End wrapper function.
    }

    public unsafe void Wind()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.Wind'.
      NativeHandleImpl.RuntimeChecks(this, false);
      this.GetNativePtr()->Wind();
      // Begin memory management.
      GC.KeepAlive(this);
      // End memory management.
      // End wrapper function.
    }

    /// <summary>
    /// Runs the checks in write mode even though it only reads, so it fails on a handle that is not
    /// writable.
    /// </summary>
    public unsafe bool GetTimeControlsEnabled()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.GetTimeControlsEnabled'.
      NativeHandleImpl.RuntimeChecks(this, false);
      // Begin result marshalling 'LcTlSimulationHelper.GetTimeControlsEnabled.'.
      bool result = this.GetNativePtr()->GetTimeControlsEnabled();
      bool marshalledResult = result;
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    /// <summary>
    /// Also checked in write mode, like GetTimeControlsEnabled.
    /// </summary>
    public unsafe bool GetTimeControlsValid()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.GetTimeControlsValid'.
      NativeHandleImpl.RuntimeChecks(this, false);
      // Begin result marshalling 'LcTlSimulationHelper.GetTimeControlsValid.'.
      bool result = this.GetNativePtr()->GetTimeControlsValid();
      bool marshalledResult = result;
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    public unsafe DateTime GetStartTime()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.GetStartTime'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlSimulationHelper.GetStartTime.'.
      System.DateTime marshalledResult;
      long r1__ticks = this.GetNativePtr()->GetStartTime();
      // Native time_t-style ticks are converted to .NET ticks, and the result is always marked as
      // UTC.
      marshalledResult = new System.DateTime(LibInvoke.Navisworks_api_dotnet__LcMarshalUTCTimet__toDateTimeTicks(r1__ticks), DateTimeKind.Utc);
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    public unsafe DateTime GetEndTime()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.GetEndTime'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlSimulationHelper.GetEndTime.'.
      System.DateTime marshalledResult;
      long r1__ticks = this.GetNativePtr()->GetEndTime();
      marshalledResult = new System.DateTime(LibInvoke.Navisworks_api_dotnet__LcMarshalUTCTimet__toDateTimeTicks(r1__ticks), DateTimeKind.Utc);
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    public unsafe DateTime GetSimulationTime()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.GetSimulationTime'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlSimulationHelper.GetSimulationTime.'.
      System.DateTime marshalledResult;
      long r1__ticks = this.GetNativePtr()->GetSimulationTime();
      marshalledResult = new System.DateTime(LibInvoke.Navisworks_api_dotnet__LcMarshalUTCTimet__toDateTimeTicks(r1__ticks), DateTimeKind.Utc);
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    public unsafe void SetSimulationTime(DateTime time)
    {
      // Begin wrapper function for 'LcTlSimulationHelper.SetSimulationTime'.
      NativeHandleImpl.RuntimeChecks(this, false);
      global::LcTlSimulationHelper* thisPtr = this.GetNativePtr();
      // The DateTime is first turned into .NET ticks and then into native time ticks, the reverse
      // of the getters.
      long r1__ticks = LibInvoke.Navisworks_api_dotnet__LcMarshalUTCTimet__toTimettTicks(NativeHandleImpl.MarshalToDateTimeTicks(time));
      thisPtr->SetSimulationTime(r1__ticks);
      // Begin memory management.
      GC.KeepAlive(time);
      GC.KeepAlive(this);
      // End memory management.
      // End wrapper function.
    }

    /// <summary>
    /// Step length comes straight from the native side in whole seconds; for example 86400 means
    /// one day per step.
    /// </summary>
    public unsafe long GetSingleStepSizeInSeconds()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.GetSingleStepSizeInSeconds'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlSimulationHelper.GetSingleStepSizeInSeconds.'.
      long result = this.GetNativePtr()->GetSingleStepSizeInSeconds();
      long marshalledResult = result;
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    public unsafe bool GetShowTasksInInterval()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.GetShowTasksInInterval'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlSimulationHelper.GetShowTasksInInterval.'.
      bool result = this.GetNativePtr()->GetShowTasksInInterval();
      bool marshalledResult = result;
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    public unsafe LcTlSimulationHelperViewType GetViewType()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.GetViewType'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlSimulationHelper.GetViewType.'.
      global::LcTlSimulationHelper.ViewType result = this.GetNativePtr()->GetViewType();
      // A direct cast; the managed enum values must mirror the native ViewType numbering.
      LcTlSimulationHelperViewType marshalledResult = (LcTlSimulationHelperViewType)(result);
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    public unsafe LcTlSimulationHelperSimulationState GetSimulationState()
    {
      // Begin wrapper function for 'LcTlSimulationHelper.GetSimulationState'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin result marshalling 'LcTlSimulationHelper.GetSimulationState.'.
      global::LcTlSimulationHelper.SimulationState result = this.GetNativePtr()->GetSimulationState();
      // Same rule as the view type: a direct cast that depends on matching enum numbering.
      LcTlSimulationHelperSimulationState marshalledResult = (LcTlSimulationHelperSimulationState)(result);
      GC.KeepAlive(this);
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    public unsafe bool IsActiveTask(TimelinerTask task)
    {
      // Begin wrapper function for 'LcTlSimulationHelper.IsActiveTask'.
      NativeHandleImpl.RuntimeChecks(this, true);
      // Begin native marshalling 'LcTlSimulationHelper.IsActiveTask.task'.
      global::LcTlSimulationHelper* thisPtr = this.GetNativePtr();
      // A null task is allowed and passed to native code as a null pointer; only a disposed task
      // is rejected.
      if ((Object)task != null && ((NativeHandle)task).IsDisposed)
      {
        throw new System.ArgumentException("Argument 'task' has been Disposed", "task");
      }
      // A null task becomes a null native pointer here instead of an exception.
      global::LcTlTaskItem* nativeTask = (Object)task != null ? (global::LcTlTaskItem*)NativeHandleImpl.GetHandle(task).ToPointer() : (global::LcTlTaskItem*)(IntPtr.Zero);
      // End native marshalling.
      // Begin result marshalling 'LcTlSimulationHelper.IsActiveTask.'.
      bool result = thisPtr->IsActiveTask(nativeTask);
      bool marshalledResult = result;
      // Begin memory management.
      GC.KeepAlive(task);
      GC.KeepAlive(this);
      // End memory management.
      // End result marshalling.
      // End wrapper function.
      return marshalledResult;
    }

    /// <summary>
    /// Null is passed through as a null pointer; the caller has to keep the callbacks object alive
    /// while it stays registered.
    /// </summary>
    public unsafe void RegisterDelegate(LcTlSimulationHelperCallbacks pDelegate)
    {
      // Begin wrapper function for 'LcTlSimulationHelper.RegisterDelegate'.
      NativeHandleImpl.RuntimeChecks(this, false);
      // Begin native marshalling 'LcTlSimulationHelper.RegisterDelegate.pDelegate'.
      global::LcTlSimulationHelper* thisPtr = this.GetNativePtr();
      // A disposed callbacks object is refused because its native pointer would no longer be
      // usable.
      if ((Object)pDelegate != null && pDelegate.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'pDelegate' has been Disposed", "pDelegate");
      }
      global::LcTlSimulationHelperCallbacks* nativepDelegate = (Object)pDelegate != null ? (global::LcTlSimulationHelperCallbacks*)NativeHandleImpl.GetHandle(pDelegate).ToPointer() : (global::LcTlSimulationHelperCallbacks*)(IntPtr.Zero);
      // End native marshalling.
      thisPtr->RegisterDelegate(nativepDelegate);
      // Begin memory management.
      GC.KeepAlive(pDelegate);
      GC.KeepAlive(this);
      // End memory management.
      // End wrapper function.
    }

    /// <summary>
    /// Pass the same callbacks object that was registered; null is forwarded as a null pointer.
    /// </summary>
    public unsafe void UnRegisterDelegate(LcTlSimulationHelperCallbacks pDelegate)
    {
      // Begin wrapper function for 'LcTlSimulationHelper.UnRegisterDelegate'.
      NativeHandleImpl.RuntimeChecks(this, false);
      // Begin native marshalling 'LcTlSimulationHelper.UnRegisterDelegate.pDelegate'.
      global::LcTlSimulationHelper* thisPtr = this.GetNativePtr();
      if ((Object)pDelegate != null && pDelegate.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'pDelegate' has been Disposed", "pDelegate");
      }
      global::LcTlSimulationHelperCallbacks* nativepDelegate = (Object)pDelegate != null ? (global::LcTlSimulationHelperCallbacks*)NativeHandleImpl.GetHandle(pDelegate).ToPointer() : (global::LcTlSimulationHelperCallbacks*)(IntPtr.Zero);
      // End native marshalling.
      thisPtr->UnRegisterDelegate(nativepDelegate);
      // Begin memory management.
      GC.KeepAlive(pDelegate);
      GC.KeepAlive(this);
      // End memory management.
      // End wrapper function.
    }
  }
}
