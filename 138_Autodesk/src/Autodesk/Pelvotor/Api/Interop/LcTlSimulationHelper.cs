/*
 * Exposes the native timeliner simulation helper to managed code. Static calls hand native code a
 * window handle, release the GUI and terminate, and the Instance property wraps the native
 * instance for per-object calls. Instance methods drive playback, read and set times, and report
 * view, state and time-control settings, each forwarding to NativeMethods after
 * NativeHandleImpl.RuntimeChecks. Times cross the boundary as longs. Reads decode them into ticks
 * and build a UTC DateTime, and SetSimulationTime runs the reverse path. Callback objects are
 * attached and detached through RegisterDelegate and UnRegisterDelegate, which pass only their raw
 * pointers.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Timeliner;
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    public partial class LcTlSimulationHelper : LcOpStateWatcher
    {
        [EditorBrowsable(EditorBrowsableState.Never), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTlSimulationHelper(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // The new modifier makes the factory create this concrete type, and the instance goes
            // through NativeHandleImpl.GetOwnership before it is returned.
            LcTlSimulationHelper handle = new LcTlSimulationHelper(ref reserved);
            NativeHandleImpl.GetOwnership(handle);
            return handle;
        }

        /// <param name="hWnd">Window handle.</param>
        public static void OnCreateGUI(IntPtr hWnd)
        {
            unsafe
            {
                // The IntPtr is reinterpreted as a native window pointer with no check, so
                // IntPtr.Zero reaches native code as a null pointer. No runtime checks run because
                // the call is static and uses no helper instance.
                NativeMethods.LcTlSimulationHelper_OnCreateGUI((global::HWND__*) (void*) hWnd);
            }
            GC.KeepAlive(hWnd);
        }

        /// <summary>
        /// Like OnCreateGUI and Terminate, this acts without a helper instance or a handle.
        /// </summary>
        public static void OnDestroyGUI()
        {
            NativeMethods.LcTlSimulationHelper_OnDestroyGUI();
        }

        public static void Terminate()
        {
            NativeMethods.LcTlSimulationHelper_Terminate();
        }

        private static LcTlSimulationHelper GetInstance()
        {
            unsafe
            {
                // Queries native code on every call and wraps the result with ownership Unknown
                // and no parent.
                return InternalCreator((IntPtr) (void*) NativeMethods.LcTlSimulationHelper_GetInstance(), NativeHandleOwnership.Unknown, null);
            }
        }

        /// <summary>
        /// Each read calls GetInstance again, because this class caches no wrapper of its own.
        /// </summary>
        public static new LcTlSimulationHelper Instance =>
            GetInstance();

        /// <summary>
        /// Set GUI active or inactive.
        /// </summary>
        /// <param name="b">Active if TRUE, inactive if FALSE.</param>
        public void SetGUIActive([MarshalAs(UnmanagedType.U1)] bool b)
        {
            // The methods that follow share this shape: a runtime check, a single native call on
            // the helper pointer, then KeepAlive so the wrapper outlives the call. b is marshalled
            // as a one-byte boolean.
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                NativeMethods.LcTlSimulationHelper_SetGUIActive(this.GetNativePtr(), b);
            }
            GC.KeepAlive(b);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Is GUI active?
        /// </summary>
        /// <returns>TRUE if active, false if not.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsGUIActive()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            bool flag;
            unsafe
            {
                // The native flag is returned directly, marshalled as a one-byte boolean.
                flag = NativeMethods.LcTlSimulationHelper_IsGUIActive(this.GetNativePtr());
            }
            GC.KeepAlive(this);
            return flag;
        }

        /// <summary>
        /// Display settings dialog.
        /// </summary>
        public void DisplaySettingsDialog()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                // Has no arguments or result. Whatever the dialog changes is seen only through
                // later calls to the getters.
                NativeMethods.LcTlSimulationHelper_DisplaySettingsDialog(this.GetNativePtr());
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Reverse-wind.
        /// </summary>
        public void ReverseWind()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                // The reverse playback commands here and the forward ones below differ only in
                // which native entry they call. Each returns nothing and reports no failure to the
                // caller.
                NativeMethods.LcTlSimulationHelper_ReverseWind(this.GetNativePtr());
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Reverse-step.
        /// </summary>
        public void ReverseStep()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                NativeMethods.LcTlSimulationHelper_ReverseStep(this.GetNativePtr());
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Reverse-play.
        /// </summary>
        public void ReversePlay()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                NativeMethods.LcTlSimulationHelper_ReversePlay(this.GetNativePtr());
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Pause.
        /// </summary>
        public void Pause()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                NativeMethods.LcTlSimulationHelper_Pause(this.GetNativePtr());
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Stop.
        /// </summary>
        public void Stop()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                NativeMethods.LcTlSimulationHelper_Stop(this.GetNativePtr());
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Play.
        /// </summary>
        public void Play()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                NativeMethods.LcTlSimulationHelper_Play(this.GetNativePtr());
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Step.
        /// </summary>
        public void Step()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                NativeMethods.LcTlSimulationHelper_Step(this.GetNativePtr());
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Wind.
        /// </summary>
        public void Wind()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                NativeMethods.LcTlSimulationHelper_Wind(this.GetNativePtr());
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// GetTimeControlsEnabled and GetTimeControlsValid hand back the native flags unchanged, as
        /// one-byte booleans.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetTimeControlsEnabled()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            bool flag;
            unsafe
            {
                flag = NativeMethods.LcTlSimulationHelper_GetTimeControlsEnabled(this.GetNativePtr());
            }
            GC.KeepAlive(this);
            return flag;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetTimeControlsValid()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            bool flag;
            unsafe
            {
                flag = NativeMethods.LcTlSimulationHelper_GetTimeControlsValid(this.GetNativePtr());
            }
            GC.KeepAlive(this);
            return flag;
        }

        /// <summary>
        /// Get the time-controls start time.
        /// </summary>
        /// <returns>Start time.</returns>
        public DateTime GetStartTime()
        {
            DateTime time;
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                // The native long is passed through LcTlTimeControls_Decode to get the tick count,
                // and the resulting DateTime is marked Utc. A decoded value outside DateTime's
                // range makes the constructor throw ArgumentOutOfRangeException.
                long num = NativeMethods.LcTlSimulationHelper_GetStartTime(this.GetNativePtr());
                time = new DateTime(NativeMethods.LcTlTimeControls_Decode(num), DateTimeKind.Utc);
            }
            GC.KeepAlive(this);
            return time;
        }

        /// <summary>
        /// Get the time-controls end time.
        /// </summary>
        /// <returns>End time.</returns>
        public DateTime GetEndTime()
        {
            DateTime time;
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                // Same decode path and UTC marking as GetStartTime.
                long num = NativeMethods.LcTlSimulationHelper_GetEndTime(this.GetNativePtr());
                time = new DateTime(NativeMethods.LcTlTimeControls_Decode(num), DateTimeKind.Utc);
            }
            GC.KeepAlive(this);
            return time;
        }

        /// <summary>
        /// Get the time-controls simulation time.
        /// </summary>
        /// <returns>Simulation time.</returns>
        public DateTime GetSimulationTime()
        {
            DateTime time;
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                // Same decode path as GetStartTime. Pair it with SetSimulationTime, which encodes
                // in the opposite direction.
                long num = NativeMethods.LcTlSimulationHelper_GetSimulationTime(this.GetNativePtr());
                time = new DateTime(NativeMethods.LcTlTimeControls_Decode(num), DateTimeKind.Utc);
            }
            GC.KeepAlive(this);
            return time;
        }

        /// <summary>
        /// Set the time-controls simulation time.
        /// </summary>
        /// <param name="time">Simulation time.</param>
        public void SetSimulationTime(DateTime time)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                global::LcTlSimulationHelper* phelper = this.GetNativePtr();
                // Reverses the getters' decode path. MarshalToDateTimeTicks supplies the ticks,
                // and LcTlTimeControls_Encode turns them into the native long before the call.
                long num = NativeMethods.LcTlTimeControls_Encode(NativeHandleImpl.MarshalToDateTimeTicks(time));
                NativeMethods.LcTlSimulationHelper_SetSimulationTime(phelper, num);
            }
            GC.KeepAlive(time);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Get the time-controls step size.
        /// </summary>
        /// <returns>Step size in seconds.</returns>
        public long GetSingleStepSizeInSeconds()
        {
            long num;
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                // Returned as the raw native long with no conversion, unlike the encoded time
                // values above.
                num = NativeMethods.LcTlSimulationHelper_GetSingleStepSizeInSeconds(this.GetNativePtr());
            }
            GC.KeepAlive(this);
            return num;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetShowTasksInInterval()
        {
            bool flag;
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                // The native flag is returned unchanged as a one-byte boolean.
                flag = NativeMethods.LcTlSimulationHelper_GetShowTasksInInterval(this.GetNativePtr());
            }
            GC.KeepAlive(this);
            return flag;
        }

        /// <summary>
        /// Get the view type.
        /// </summary>
        /// <returns>View-type enumeration value.</returns>
        public LcTlSimulationHelperViewType GetViewType()
        {
            LcTlSimulationHelperViewType type;
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                // A plain numeric cast, so a native value with no matching member of
                // LcTlSimulationHelperViewType still comes back as that number.
                type = (LcTlSimulationHelperViewType) NativeMethods.LcTlSimulationHelper_GetViewType(this.GetNativePtr());
            }
            GC.KeepAlive(this);
            return type;
        }

        /// <summary>
        /// Get the simulation state.
        /// </summary>
        /// <returns>Simulation-state enumeration value.</returns>
        public LcTlSimulationHelperSimulationState GetSimulationState()
        {
            LcTlSimulationHelperSimulationState type;
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                // Same unchecked numeric cast as GetViewType, here into
                // LcTlSimulationHelperSimulationState.
                type = (LcTlSimulationHelperSimulationState) NativeMethods.LcTlSimulationHelper_GetSimulationState(this.GetNativePtr());
            }
            GC.KeepAlive(this);
            return type;
        }

        /// <summary>
        /// Is task active?
        /// </summary>
        /// <param name="task">The task.</param>
        /// <returns>TRUE if the task is active, false if not.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsActiveTask([In] TimelinerTask task)
        {
            bool flag;
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                global::LcTlSimulationHelper* phelper = this.GetNativePtr();
                // The disposed check comes before the native call, so a disposed task throws
                // ArgumentException. A null task is sent as a null pointer.
                if ((task != null) && task.IsDisposed)
                {
                    throw new ArgumentException("Argument 'task' has been Disposed", "task");
                }
                global::LcTlTaskItem* pTask = null;
                if (task != null)
                {
                    pTask = (global::LcTlTaskItem*) (void*) NativeHandleImpl.GetHandle(task);
                }
                flag = NativeMethods.LcTlSimulationHelper_IsActiveTask(phelper, pTask);
            }
            GC.KeepAlive(task);
            GC.KeepAlive(this);
            return flag;
        }

        /// <summary>
        /// Register for callbacks when change occurs.
        /// </summary>
        /// <param name="pDelegate">Handle to callback handler.</param>
        public void RegisterDelegate([In] LcTlSimulationHelperCallbacks pDelegate)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                global::LcTlSimulationHelper* phelper = this.GetNativePtr();
                if ((pDelegate != null) && pDelegate.IsDisposed)
                {
                    throw new ArgumentException("Argument 'pDelegate' has been Disposed", "pDelegate");
                }
                global::LcTlSimulationHelperCallbacks* pPointer = null;
                if (pDelegate != null)
                {
                    pPointer = (global::LcTlSimulationHelperCallbacks*) (void*) NativeHandleImpl.GetHandle(pDelegate);
                }
                // Only the raw pointer of the callback object is handed over, and the KeepAlive
                // below covers it only for this call. How long the managed wrapper lives after
                // registration is up to the caller.
                NativeMethods.LcTlSimulationHelper_RegisterDelegate(phelper, pPointer);
            }
            GC.KeepAlive(pDelegate);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Un-register for callbacks.
        /// </summary>
        /// <param name="pDelegate">Handle to callback handler.</param>
        public void UnRegisterDelegate([In] LcTlSimulationHelperCallbacks pDelegate)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                global::LcTlSimulationHelper* phelper = this.GetNativePtr();
                if ((pDelegate != null) && pDelegate.IsDisposed)
                {
                    throw new ArgumentException("Argument 'pDelegate' has been Disposed", "pDelegate");
                }
                global::LcTlSimulationHelperCallbacks* pPointer = null;
                if (pDelegate != null)
                {
                    pPointer = (global::LcTlSimulationHelperCallbacks*) (void*) NativeHandleImpl.GetHandle(pDelegate);
                }
                // Null and disposed handling match RegisterDelegate. Native code receives the
                // pointer of the object given here.
                NativeMethods.LcTlSimulationHelper_UnRegisterDelegate(phelper, pPointer);
            }
            GC.KeepAlive(pDelegate);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Reports the helper as writable, as the other wrappers here do.
        /// </summary>
        public override bool IsReadOnly =>
            false;

        /// <summary>
        /// The KeepAlive here covers only the handle lookup, so every method above adds its own
        /// KeepAlive after the native call that uses the pointer.
        /// </summary>
        internal unsafe global::LcTlSimulationHelper* GetNativePtr()
        {
            void* pointer = (void*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (global::LcTlSimulationHelper*) pointer;
        }
    }
}
