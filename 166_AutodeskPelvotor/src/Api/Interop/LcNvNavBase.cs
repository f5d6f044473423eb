/*
 * Wraps a native navigation object in a managed NativeHandle so that callers can end an edit, set
 * lighting and render style, and query speeds, the world up vector and the focal distance. Each
 * instance method follows the same sequence: run NativeHandleImpl.RuntimeChecks, read the raw
 * pointer with NativeHandleImpl.GetHandle, call one native function, and keep the wrapper
 * reachable with GC.KeepAlive across that call. Wrappers come from InternalFactory, which takes a
 * filled NativeHandleInit, or from InternalCreator, which takes a raw pointer, an ownership mode
 * and a parent handle.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    using System;
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    using Autodesk.Pelvotor.Api;
    
    
    public class LcNvNavBase : NativeHandle {
        
        /// <summary>
        /// Protected, so outside code gets wrappers through InternalFactory or InternalCreator,
        /// while subclasses such as LcNvNavDriver chain to it. The init block is handed by
        /// reference to NativeHandle unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcNvNavBase(ref NativeHandleInit init) : 
                base(ref init) {
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
            LcNvNavBase handle = new LcNvNavBase(ref reserved);
            NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(handle);
            return handle;
        }

        /// <summary>
        /// Reports every LcNvNavBase wrapper as writable, whatever the state of its native object.
        /// The getter's result is marshalled as a one-byte value.
        /// </summary>
        public override bool IsReadOnly {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Returns null rather than a wrapper when handleIn is zero, so callers must test the
        /// result. Otherwise the pointer, the ownership mode and the parent, stored as Source, are
        /// packed into a NativeHandleInit for the constructor.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe LcNvNavBase InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) {
            global::LcNvNavBase* nativeHandlePtrIn = ((global::LcNvNavBase*)(handleIn.ToPointer()));
            if ((nativeHandlePtrIn == null)) {
                return null;
            }
            NativeHandleInit init;
            init.NativePtr = ((void*)(nativeHandlePtrIn));
            init.Ownership = ownership;
            init.Source = parent;
            LcNvNavBase handle = new LcNvNavBase(ref init);
            NativeHandleOwnership temp = NativeHandleImpl.GetOwnership(handle);
            return handle;
        }
        
        /// <summary>
        /// The returned pointer is valid only while this wrapper and its native object live. The
        /// KeepAlive here covers only the handle read, so a caller must hold its own reference
        /// while it uses the pointer.
        /// </summary>
        internal unsafe global::LcNvNavBase* GetNativePtr() {
            void* returnValue = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            return ((global::LcNvNavBase*)(returnValue));
        }
        
        /// <summary>
        /// Makes the same native call as EndEditing(bool), with jump_cut fixed to false.
        /// </summary>
        public unsafe void EndEditing() {
            NativeHandleImpl.RuntimeChecks(this, false);
            // The KeepAlive calls after the handle read and after the native call keep this
            // wrapper reachable, so its cleanup cannot release the native object while the raw
            // pointer is in use.
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            Module1.stn(((global::LcNvNavBase*)(thisUnwrapped)), false);
            System.GC.KeepAlive(this);
        }
        
        public unsafe void EndEditing([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool jump_cut) {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            Module1.stn(((global::LcNvNavBase*)(thisUnwrapped)), jump_cut);
            System.GC.KeepAlive(jump_cut);
            System.GC.KeepAlive(this);
        }
        
        /// <summary>
        /// The managed enum is cast straight to the native LcNvViewPoint.Lighting type, so the two
        /// enums are matched by numeric value and must keep the same numbering.
        /// </summary>
        public unsafe void SetLighting(ViewpointLighting p) {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            NativeFunctions.stm(((global::LcNvNavBase*)(thisUnwrapped)), ((global::LcNvViewPoint.Lighting)(p)));
            System.GC.KeepAlive(p);
            System.GC.KeepAlive(this);
        }
        
        /// <summary>
        /// As with SetLighting, the value is passed by number, so ViewpointRenderStyle must mirror
        /// the native RenderStyle numbering.
        /// </summary>
        public unsafe void SetRenderStyle(ViewpointRenderStyle p) {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            NativeFunctions.stl(((global::LcNvNavBase*)(thisUnwrapped)), ((global::LcNvViewPoint.RenderStyle)(p)));
            System.GC.KeepAlive(p);
            System.GC.KeepAlive(this);
        }
        
        /// <summary>
        /// Returns the native double unchanged; nothing is converted or range-checked on the
        /// managed side.
        /// </summary>
        public unsafe double RequireLinearSpeed() {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            double result = NativeFunctions.stk(((global::LcNvNavBase*)(thisUnwrapped)));
            System.GC.KeepAlive(this);
            return result;
        }
        
        public unsafe double RequireAngularSpeed() {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            double result = NativeFunctions.stj(((global::LcNvNavBase*)(thisUnwrapped)));
            System.GC.KeepAlive(this);
            return result;
        }
        
        /// <summary>
        /// A null vp is allowed and reaches the native function as a null pointer, while a disposed
        /// vp throws ArgumentException before any native call. The result wraps the native vector
        /// with eEXTERNAL ownership and this navigator as parent, and a null native result becomes
        /// a null UnitVector3D.
        /// </summary>
        public unsafe UnitVector3D RequireWorldUpVector(LcNvViewPoint vp) {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            if ((null != ((NativeHandle)(vp)))) {
                if (vp.IsDisposed) {
                    throw new System.ArgumentException("Argument \'vp\' has been Disposed", "vp");
                }
            }
            global::LcNvViewPoint* vpUnwrapped = ((global::LcNvViewPoint*)(0));
            if (((NativeHandle)(vp) != null)) {
                vpUnwrapped = ((global::LcNvViewPoint*)(((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(vp)))));
            }
            LcLUnitVec3f* returnValue = NativeFunctions.sti(((global::LcNvNavBase*)(thisUnwrapped)), vpUnwrapped);
            System.GC.KeepAlive(vp);
            return UnitVector3D.InternalCreator(((System.IntPtr)(((void*)(returnValue)))), NativeHandleOwnership.eEXTERNAL, this);
        }
        
        /// <summary>
        /// Calls the one-argument native form with no viewpoint and wraps the result the same way
        /// as the overload that takes vp.
        /// </summary>
        public unsafe UnitVector3D RequireWorldUpVector() {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            return UnitVector3D.InternalCreator(((System.IntPtr)(((void*)(NativeFunctions.sti(((global::LcNvNavBase*)(thisUnwrapped))))))), NativeHandleOwnership.eEXTERNAL, this);
        }
        
        public unsafe double RequireFocalDistance() {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            double result = NativeFunctions.sth(((global::LcNvNavBase*)(thisUnwrapped)));
            System.GC.KeepAlive(this);
            return result;
        }
    }
}
