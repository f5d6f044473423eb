/*
 * Wraps a native timeliner current-task object for managed callers. Static calls set up, tear down
 * and query the native module, and instance calls forward to the native object behind this handle.
 * Each instance method first runs NativeHandleImpl.RuntimeChecks, then takes the raw pointer
 * through GetNativePtr, converts any wrapper arguments to raw pointers, and calls the matching
 * NativeMethods entry. Task and notify arguments may be null, which reaches native code as a null
 * pointer, but a disposed wrapper is rejected with ArgumentException before any native call is
 * made. GC.KeepAlive calls at the end of each method keep the wrappers reachable until native code
 * has returned.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Timeliner;
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    using System.ComponentModel;

    /// <summary>
    /// Derives from LcOpStateWatcher, so it is itself a native handle. Its constructor is
    /// protected, so instances come from InternalFactory.
    /// </summary>
    public class LcTlCurrentTask : LcOpStateWatcher
    {
        [EditorBrowsable(EditorBrowsableState.Never), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTlCurrentTask(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // The new modifier hides the base factory, so this type is built instead of the parent
            // type. The wrapper goes through NativeHandleImpl.GetOwnership before it is returned
            // as a plain NativeHandle.
            LcTlCurrentTask handle = new LcTlCurrentTask(ref reserved);
            NativeHandleImpl.GetOwnership(handle);
            return handle;
        }

        /// <summary>
        /// Initialise, Terminate and IsInitialised act on the native module as a whole. They need
        /// no instance, so they run no runtime checks and use no handle.
        /// </summary>
        public static void Initialise()
        {
            NativeMethods.LcTlCurrentTask_Initialise();
        }

        public static void Terminate()
        {
            NativeMethods.LcTlCurrentTask_Terminate();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            bool flag;
            flag = NativeMethods.LcTlCurrentTask_IsInitialised();
            return flag;
        }

        public void OnGotFocus()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                NativeMethods.LcTlCurrentTask_OnGotFocus(this.GetNativePtr());
            }
            GC.KeepAlive(this);
        }

        public TimelinerTask GetCurrentTask()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                // The returned native pointer is wrapped with ownership Unknown, and this object
                // is passed as the parent of the new TimelinerTask wrapper.
                return TimelinerTask.InternalCreator((IntPtr) (void*) NativeMethods.LcTlCurrentTask_GetCurrentTask(this.GetNativePtr()), NativeHandleOwnership.Unknown, this);
            }
        }

        public void SetCurrentTask([In] TimelinerTask task, [MarshalAs(UnmanagedType.U1)] bool is_from_interop, [MarshalAs(UnmanagedType.U1)] bool force_open)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                global::LcTlCurrentTask* ptaskForm = this.GetNativePtr();
                // The disposed check runs after this object's pointer is read but before the
                // native call, so a disposed task never reaches native code. A null task is
                // allowed and is sent as a null pointer.
                if ((task != null) && task.IsDisposed)
                {
                    throw new ArgumentException("Argument 'task' has been Disposed", "task");
                }
                global::LcTlTaskItem* pTask = null;
                if (task != null)
                {
                    pTask = (global::LcTlTaskItem*) (void*) NativeHandleImpl.GetHandle(task);
                }
                // This overload always sends -1 as the comment index. Use the four-argument
                // overload to pass a specific index.
                NativeMethods.LcTlCurrentTask_SetCurrentTask(ptaskForm, pTask, is_from_interop, force_open, -1);
            }
            GC.KeepAlive(task);
            GC.KeepAlive(is_from_interop);
            GC.KeepAlive(force_open);
            // Keeping this object alive past the native call stops the wrapper from being
            // collected while native code is still using its pointer.
            GC.KeepAlive(this);
        }

        public void SetCurrentTask([In] TimelinerTask task, [MarshalAs(UnmanagedType.U1)] bool is_from_interop, [MarshalAs(UnmanagedType.U1)] bool force_open, int comment_index)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                global::LcTlCurrentTask* ptaskForm = this.GetNativePtr();
                if ((task != null) && task.IsDisposed)
                {
                    throw new ArgumentException("Argument 'task' has been Disposed", "task");
                }
                global::LcTlTaskItem* pTask = null;
                if (task != null)
                {
                    pTask = (global::LcTlTaskItem*) (void*) NativeHandleImpl.GetHandle(task);
                }
                // comment_index is passed through unchanged, with no range check on the managed
                // side.
                NativeMethods.LcTlCurrentTask_SetCurrentTask(ptaskForm, pTask, is_from_interop, force_open, comment_index);
            }
            GC.KeepAlive(task);
            GC.KeepAlive(is_from_interop);
            GC.KeepAlive(force_open);
            GC.KeepAlive(comment_index);
            GC.KeepAlive(this);
        }

        public void ClearCurrentTask([MarshalAs(UnmanagedType.U1)] bool is_from_interop)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                NativeMethods.LcTlCurrentTask_ClearCurrentTask(this.GetNativePtr(), is_from_interop);
            }
            GC.KeepAlive(is_from_interop);
            GC.KeepAlive(this);
        }

        public void SetNotify([In] LcTlCurrentTaskNotify notify)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            unsafe
            {
                global::LcTlCurrentTask* ptaskForm = this.GetNativePtr();
                // Same null and disposed rules as for task in SetCurrentTask.
                if ((notify != null) && notify.IsDisposed)
                {
                    throw new ArgumentException("Argument 'notify' has been Disposed", "notify");
                }
                global::LcTlCurrentTaskNotify* pNotify = null;
                if (notify != null)
                {
                    pNotify = (global::LcTlCurrentTaskNotify*) (void*) NativeHandleImpl.GetHandle(notify);
                }
                // Only the raw pointer crosses over. The KeepAlive below covers the notify wrapper
                // only for the length of this call, so any lifetime beyond that is up to the
                // caller.
                NativeMethods.LcTlCurrentTask_SetNotify(ptaskForm, pNotify);
            }
            GC.KeepAlive(notify);
            GC.KeepAlive(this);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal bool ValidateCurrentTask()
        {
            bool flag;
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                flag = NativeMethods.LcTlCurrentTask_ValidateCurrentTask(this.GetNativePtr());
            }
            GC.KeepAlive(this);
            return flag;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal bool ValidateTask([In] TimelinerTask task)
        {
            bool flag;
            NativeHandleImpl.RuntimeChecks(this, true);
            unsafe
            {
                global::LcTlCurrentTask* ptaskForm = this.GetNativePtr();
                if ((task != null) && task.IsDisposed)
                {
                    throw new ArgumentException("Argument 'task' has been Disposed", "task");
                }
                global::LcTlTaskItem* pTask = null;
                if (task != null)
                {
                    pTask = (global::LcTlTaskItem*) (void*) NativeHandleImpl.GetHandle(task);
                }
                // Follows the same null and disposed handling as SetCurrentTask, but returns the
                // native verdict as a one-byte boolean.
                flag = NativeMethods.LcTlCurrentTask_ValidateTask(ptaskForm, pTask);
            }
            GC.KeepAlive(task);
            GC.KeepAlive(this);
            return flag;
        }

        public override bool IsReadOnly =>
            false;

        /// <summary>
        /// Returns the stored handle typed as the native class. The KeepAlive here covers only the
        /// lookup, so each caller adds its own KeepAlive after it has finished with the pointer.
        /// </summary>
        internal unsafe global::LcTlCurrentTask* GetNativePtr()
        {
            void* pointer = (void*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (global::LcTlCurrentTask*) pointer;
        }
    }
}
