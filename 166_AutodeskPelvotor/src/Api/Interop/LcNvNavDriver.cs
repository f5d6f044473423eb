/*
 * Exposes the navigation driver as a subclass of LcNvNavBase that adds no native calls of its own.
 * Ending edits, lighting, render style, and the speed, vector and distance queries all come from
 * the base wrapper. Its factory, creator and pointer accessor mirror the base versions but produce
 * LcNvNavDriver types. As a result, a driver pointer is wrapped in its own class rather than as a
 * plain LcNvNavBase.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    using System;
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    using Autodesk.Pelvotor.Api;
    
    
    public class LcNvNavDriver : LcNvNavBase {
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcNvNavDriver(ref NativeHandleInit init) : 
                base(ref init) {
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
            // No null test is made on the pointer in the init block, unlike InternalCreator below.
            LcNvNavDriver handle = new LcNvNavDriver(ref reserved);
            NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(handle);
            return handle;
        }
        
        public override bool IsReadOnly {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                return false;
            }
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe LcNvNavDriver InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) {
            // A zero handleIn yields null. Otherwise, ownership and parent are recorded in the
            // init block, and the constructor passes it through LcNvNavBase to NativeHandle.
            global::LcNvNavDriver* nativeHandlePtrIn = ((global::LcNvNavDriver*)(handleIn.ToPointer()));
            if ((nativeHandlePtrIn == null)) {
                return null;
            }
            NativeHandleInit init;
            init.NativePtr = ((void*)(nativeHandlePtrIn));
            init.Ownership = ownership;
            init.Source = parent;
            LcNvNavDriver handle = new LcNvNavDriver(ref init);
            NativeHandleOwnership temp = NativeHandleImpl.GetOwnership(handle);
            return handle;
        }
        
        /// <summary>
        /// As with the base accessor, the pointer is valid only while the caller keeps this wrapper
        /// alive; the KeepAlive here covers only the handle read.
        /// </summary>
        internal unsafe global::LcNvNavDriver* GetNativePtr() {
            void* returnValue = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            return ((global::LcNvNavDriver*)(returnValue));
        }
    }
}
