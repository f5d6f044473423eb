/*
 * Exposes a native application object as a managed handle and forwards its calls to native entry
 * points. OnIdle, OnActivateApp, OverrideCursor and IsCursorOverridden each run runtime checks,
 * read the native pointer from the handle, and pass it to the native function while the wrapper is
 * held alive. Static methods pass arguments straight through. Application, GetRoamerViewer and
 * GetApiCB return native objects, which they wrap with eEXTERNAL ownership and no parent. The
 * internal progress, memory display and modal methods each forward one call with no managed
 * bookkeeping.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Markup;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcOwApplication : LcOpAppUI
    {
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOwApplication(ref NativeHandleInit init) : base(ref init) {}
        
        // Create a managed instance of the correct type, given the unmanaged pointer.
        // This is a hook used by the implementation of the NativeObjectFactory.
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var native = new LcOwApplication(ref reserved);
            NativeHandleImpl.GetOwnership(native); 
            return native;
        }
        public override bool IsReadOnly 
        { 
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false;}
        }
        internal unsafe global::LcOwApplication* GetNativePtr()
        {
            global::LcOwApplication* ret = (global::LcOwApplication*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            return ret;
        }
        public static unsafe LcOwApplication Application()
        {
            global::LcOwApplication* ret = Api_Interop_LcOwApplication_Application();
            // eEXTERNAL marks the native application as owned elsewhere, and null is recorded as
            // the wrapper's source.
            LcOwApplication out__ = LcOwApplication.InternalCreator((System.IntPtr)ret, NativeHandleOwnership.eEXTERNAL, null);
            return out__;
        }
        public unsafe void OnIdle()
        {
            // The check runs before the handle is read; IsCursorOverridden passes true where the
            // other instance methods here pass false.
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOwApplication* thisNative = (global::LcOwApplication*)(NativeHandleImpl.GetHandle(this));
            // KeepAlive before and after the native call keeps the wrapper reachable for the whole
            // call, so the collector cannot clean it up while native code still uses thisNative.
            GC.KeepAlive(this);
            LcOwApplication_OnIdle((global::LcOwApplication*)(thisNative));
            GC.KeepAlive(this);
        }
        
        public unsafe void OnActivateApp([MarshalAs(UnmanagedType.U1)]bool active)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOwApplication* thisNative = (global::LcOwApplication*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            LcOwApplication_OnActivateApp((global::LcOwApplication*)(thisNative), active);
            GC.KeepAlive(active);
            GC.KeepAlive(this);
        }
        
        public unsafe void OverrideCursor([MarshalAs(UnmanagedType.U1)]bool override_cursor)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOwApplication* thisNative = (global::LcOwApplication*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            LcOwApplication_OverrideCursor((global::LcOwApplication*)(thisNative), override_cursor);
            GC.KeepAlive(override_cursor);
            GC.KeepAlive(this);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsCursorOverridden()
        {
            // Unlike the other instance methods, this one passes true to the runtime check.
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcOwApplication* thisNative = (global::LcOwApplication*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            bool ret = LcOwApplication_IsCursorOverridden((global::LcOwApplication*)(thisNative));
            GC.KeepAlive(this);
            return ret;
        }
        public static unsafe LcOwViewer GetRoamerViewer()
        {
            global::LcOwViewer* ret = Api_Interop_LcOwApplication_GetRoamerViewer();
            // The viewer is wrapped the same way as in Application: eEXTERNAL ownership and no
            // parent.
            LcOwViewer out__ = LcOwViewer.InternalCreator((System.IntPtr)ret, NativeHandleOwnership.eEXTERNAL, null);
            return out__;
        }
        public static void SetIsViewerAPI([MarshalAs(UnmanagedType.U1)]bool is_vw_api)
        {
            Api_Interop_LcOwApplication_SetIsViewerAPI(is_vw_api);
            GC.KeepAlive(is_vw_api);
        }
        public static ulong GetNumCustomColors()
        {
            ulong ret = Api_Interop_LcOwApplication_GetNumCustomColors();
            return ret;
        }
        /// <summary>
        /// The index is passed straight to native code with no range check on the managed side; any
        /// bound is enforced natively, if at all.
        /// </summary>
        public static uint GetCustomColor(ulong index)
        {
            uint ret = Api_Interop_LcOwApplication_GetCustomColor(index);
            GC.KeepAlive(index);
            return ret;
        }
        public static void SetCustomColor(ulong index, uint value)
        {
            // Both index and value reach native code unchanged; how the uint encodes a color is
            // decided there.
            Api_Interop_LcOwApplication_SetCustomColor(index, value);
            GC.KeepAlive(index);
            GC.KeepAlive(value);
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool ShouldProgressBeHidden()
        {
            bool ret = Api_Interop_LcOwApplication_ShouldProgressBeHidden();
            return ret;
        }
        
        /// <summary>
        /// Each Begin and End call forwards one native call; nothing on the managed side counts or
        /// pairs them.
        /// </summary>
        internal static void BeginProgressState()
        {
            Api_Interop_LcOwApplication_BeginProgressState();
        }
        
        internal static void EndProgressState()
        {
            Api_Interop_LcOwApplication_EndProgressState();
        }
        
        internal static void ShowProgress()
        {
            Api_Interop_LcOwApplication_ShowProgress();
        }
        
        internal static void HideProgress()
        {
            Api_Interop_LcOwApplication_HideProgress();
        }
        
        internal static void UpdateMemDisplay()
        {
            Api_Interop_LcOwApplication_UpdateMemDisplay();
        }
        
        /// <summary>
        /// The same applies to the modal state calls: one native call each, with no managed
        /// tracking.
        /// </summary>
        internal static void BeginModalState()
        {
            Api_Interop_LcOwApplication_BeginModalState();
        }
        
        internal static void EndModalState()
        {
            Api_Interop_LcOwApplication_EndModalState();
        }
        internal static unsafe LcOwApiCB GetApiCB()
        {
            global::LcOwApiCB* ret = Api_Interop_LcOwApplication_GetApiCB();
            // This uses the same eEXTERNAL wrapping as Application, and because the method is
            // internal, only this assembly can reach the callback object.
            LcOwApiCB out__ = LcOwApiCB.InternalCreator((System.IntPtr)ret, NativeHandleOwnership.eEXTERNAL, null);
            return out__;
        }
    }
}
