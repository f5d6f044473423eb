/*
 * Wraps a native viewpoint object. It exposes the extents and offsets at the focal distance, the
 * near and far distances and their types, image fitting, horizontal scale, aperture diameter,
 * shutter speed, a parts bitmask, and copying from another viewpoint. Getters and setters each
 * unwrap the handle, make one native call and keep the wrapper alive across it. InternalCleanup
 * releases the native side according to the current ownership mode and then zeroes the stored
 * handle, so a repeated cleanup makes no native call. Copying requires a non-null, undisposed
 * source and passes a bitmask that selects what is copied.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    using System;
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    using Autodesk.Pelvotor.Api;
    
    
    public partial class LcNvViewPoint : NativeHandle {
        
        /// <summary>
        /// With queue true, an eEXTERNAL wrapper counts as an internal error and throws before
        /// anything changes. For eWRAPPER and eREF_COUNTED, the native viewpoint goes to sut when
        /// queue is true and to sus with 1 otherwise. For eWEAK_REFERENCE, only the weak reference
        /// is released, and any other mode leaves the native object untouched.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool queue) {
            if ((queue
                        && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))) {
                throw new System.InvalidOperationException("Internal error: !Api::Interop::LcNvViewPoint should be supressed" +
                        " for eEXTERNAL");
            }
            // The handle is read once up front to decide whether any release is needed. A wrapper
            // whose handle is already zero skips straight to clearing it.
            void* nativeHandlePtr = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            global::LcNvViewPoint* thisUnwrapped = ((global::LcNvViewPoint*)(nativeHandlePtr));
            LcUWeakReferenceHandle* weakRefUnwrapped;
            if ((nativeHandlePtr != null)) {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                // eWRAPPER and eREF_COUNTED go to the else branch, where the native viewpoint
                // itself is released. Every other mode comes here, and only eWEAK_REFERENCE leads
                // to any action.
                if (((ownership != NativeHandleOwnership.eWRAPPER) 
                            && (ownership 
                                != NativeHandleOwnership.eREF_COUNTED))) {
                    if ((ownership == NativeHandleOwnership.eWEAK_REFERENCE)) {
                        if (queue) {
                            // The stored weak reference is set to 0 before ssz releases it, so a
                            // later cleanup finds null and does not release the same weak
                            // reference twice.
                            weakRefUnwrapped = ((LcUWeakReferenceHandle*)(NativeHandleImpl.GetWeakRef(this)));
                            if ((weakRefUnwrapped != null)) {
                                NativeHandleImpl.SetWeakRef(this, 0);
                                NativeFunctions.ssz(weakRefUnwrapped);
                            }
                        }
                        else {
                            // Without queue, the weak reference is handed to
                            // NativeHandleImpl.CleanupAnyWeakRef instead of the direct ssz call
                            // above.
                            NativeHandleImpl.CleanupAnyWeakRef(this);
                        }
                    }
                }
                else {
                    if (queue) {
                        void* nativeHandlePtrOut = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
                        System.GC.KeepAlive(this);
                        NativeFunctions.sut(((global::LcNvViewPoint*)(nativeHandlePtrOut)));
                    }
                    else {
                        thisUnwrapped = ((global::LcNvViewPoint*)(((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
                        System.GC.KeepAlive(this);
                        // The native release with 1 runs only if this second read of the handle is
                        // non-null.
                        if ((thisUnwrapped != null)) {
                            NativeFunctions.sus(thisUnwrapped, 1);
                        }
                    }
                }
            }
            // This runs even when the handle was already zero or the ownership mode skipped every
            // native call, so after cleanup the wrapper never holds an address.
            System.IntPtr temp = ((System.IntPtr)(0));
            NativeHandleImpl.SetHandle(this, temp);
            System.GC.KeepAlive(this);
        }
        
        /// <summary>
        /// Protected, so wrappers are built through InternalFactory or InternalCreator. The init
        /// block is passed by reference to NativeHandle unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcNvViewPoint(ref NativeHandleInit init) : 
                base(ref init) {
        }
        
        /// <summary>
        /// Builds a wrapper from a filled init block without testing its pointer, unlike
        /// InternalCreator.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
            LcNvViewPoint handle = new LcNvViewPoint(ref reserved);
            NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(handle);
            return handle;
        }
        
        /// <summary>
        /// Reports every viewpoint wrapper as writable, whatever its ownership mode.
        /// </summary>
        public override bool IsReadOnly {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Returns null for a zero handleIn. The ownership stored here is what InternalCleanup
        /// later switches on, so a wrapper created as eEXTERNAL and then cleaned up with queue true
        /// throws InvalidOperationException.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe LcNvViewPoint InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) {
            global::LcNvViewPoint* nativeHandlePtrIn = ((global::LcNvViewPoint*)(handleIn.ToPointer()));
            if ((nativeHandlePtrIn == null)) {
                return null;
            }
            NativeHandleInit init;
            init.NativePtr = ((void*)(nativeHandlePtrIn));
            init.Ownership = ownership;
            init.Source = parent;
            LcNvViewPoint handle = new LcNvViewPoint(ref init);
            NativeHandleOwnership temp = NativeHandleImpl.GetOwnership(handle);
            return handle;
        }
        
        /// <summary>
        /// The pointer stays valid only while the caller keeps this wrapper alive; the KeepAlive
        /// covers only the handle read.
        /// </summary>
        internal unsafe global::LcNvViewPoint* GetNativePtr() {
            void* returnValue = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            return ((global::LcNvViewPoint*)(returnValue));
        }
        
        /// <summary>
        /// This and the other double getters below return the native value unchanged, with no unit
        /// conversion or range check on the managed side.
        /// </summary>
        public unsafe double GetHorizontalExtentAtFocalDistance() {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            double result = NativeFunctions.sur(((global::LcNvViewPoint*)(thisUnwrapped)));
            System.GC.KeepAlive(this);
            return result;
        }
        
        public unsafe double GetVerticalExtentAtFocalDistance() {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            double result = NativeFunctions.suq(((global::LcNvViewPoint*)(thisUnwrapped)));
            System.GC.KeepAlive(this);
            return result;
        }
        
        /// <summary>
        /// Both extents go to one native call together, so there is no way to set just one of them.
        /// Neither value is checked here.
        /// </summary>
        public unsafe void SetExtentsAtFocalDistance(double horizontal, double vertical) {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            NativeFunctions.sup(((global::LcNvViewPoint*)(thisUnwrapped)), horizontal, vertical);
            System.GC.KeepAlive(horizontal);
            System.GC.KeepAlive(vertical);
            System.GC.KeepAlive(this);
        }
        
        public unsafe double GetUpOffsetAtFocalDistance() {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            double result = NativeFunctions.suo(((global::LcNvViewPoint*)(thisUnwrapped)));
            System.GC.KeepAlive(this);
            return result;
        }
        
        /// <summary>
        /// The offset is forwarded as given; negative or zero values are not rejected on the
        /// managed side.
        /// </summary>
        public unsafe void SetUpOffsetAtFocalDistance(double up_offset) {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            NativeFunctions.sun(((global::LcNvViewPoint*)(thisUnwrapped)), up_offset);
            System.GC.KeepAlive(up_offset);
            System.GC.KeepAlive(this);
        }
        
        public unsafe double GetRightOffsetAtFocalDistance() {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            double result = NativeFunctions.sum(((global::LcNvViewPoint*)(thisUnwrapped)));
            System.GC.KeepAlive(this);
            return result;
        }
        
        public unsafe void SetRightOffsetAtFocalDistance(double right_offset) {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            NativeFunctions.sul(((global::LcNvViewPoint*)(thisUnwrapped)), right_offset);
            System.GC.KeepAlive(right_offset);
            System.GC.KeepAlive(this);
        }
        
        public unsafe double GetNearDistance() {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            double result = NativeFunctions.suk(((global::LcNvViewPoint*)(thisUnwrapped)));
            System.GC.KeepAlive(this);
            return result;
        }
        
        /// <summary>
        /// The distance is forwarded unchanged. It is not compared with the far distance here, so
        /// any ordering rule lies with the native function.
        /// </summary>
        public unsafe void SetNearDistance(double near_distance) {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            NativeFunctions.suj(((global::LcNvViewPoint*)(thisUnwrapped)), near_distance);
            System.GC.KeepAlive(near_distance);
            System.GC.KeepAlive(this);
        }
        
        /// <summary>
        /// The native DistanceType is cast to ViewpointDistanceType by numeric value, so both enums
        /// must keep matching numbers. A native value with no managed name comes back as an unnamed
        /// enum value rather than an exception.
        /// </summary>
        public unsafe ViewpointDistanceType GetNearDistanceType() {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            global::LcNvViewPoint.DistanceType returnValue = NativeFunctions.sui(((global::LcNvViewPoint*)(thisUnwrapped)));
            System.GC.KeepAlive(this);
            return ((ViewpointDistanceType)(returnValue));
        }
        
        /// <summary>
        /// The reverse cast also goes by number, so an undefined ViewpointDistanceType value
        /// reaches the native setter as is.
        /// </summary>
        public unsafe void SetNearDistanceType(ViewpointDistanceType near_distance_type) {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            NativeFunctions.suh(((global::LcNvViewPoint*)(thisUnwrapped)), ((global::LcNvViewPoint.DistanceType)(near_distance_type)));
            System.GC.KeepAlive(near_distance_type);
            System.GC.KeepAlive(this);
        }
        
        public unsafe double GetFarDistance() {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            double result = NativeFunctions.sug(((global::LcNvViewPoint*)(thisUnwrapped)));
            System.GC.KeepAlive(this);
            return result;
        }
        
        public unsafe void SetFarDistance(double far_distance) {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            NativeFunctions.suf(((global::LcNvViewPoint*)(thisUnwrapped)), far_distance);
            System.GC.KeepAlive(far_distance);
            System.GC.KeepAlive(this);
        }
        
        /// <summary>
        /// Converts by numeric value in the same way as GetNearDistanceType.
        /// </summary>
        public unsafe ViewpointDistanceType GetFarDistanceType() {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            global::LcNvViewPoint.DistanceType returnValue = NativeFunctions.sue(((global::LcNvViewPoint*)(thisUnwrapped)));
            System.GC.KeepAlive(this);
            return ((ViewpointDistanceType)(returnValue));
        }
        
        public unsafe void SetFarDistanceType(ViewpointDistanceType far_distance_type) {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            NativeFunctions.sud(((global::LcNvViewPoint*)(thisUnwrapped)), ((global::LcNvViewPoint.DistanceType)(far_distance_type)));
            System.GC.KeepAlive(far_distance_type);
            System.GC.KeepAlive(this);
        }
        
        /// <summary>
        /// ImageFitting maps to ViewpointImageFit by numeric value, like the distance types.
        /// </summary>
        public unsafe ViewpointImageFit GetImageFit() {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            global::LcNvViewPoint.ImageFitting returnValue = NativeFunctions.suc(((global::LcNvViewPoint*)(thisUnwrapped)));
            System.GC.KeepAlive(this);
            return ((ViewpointImageFit)(returnValue));
        }
        
        public unsafe void SetImageFit(ViewpointImageFit image_fit) {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            NativeFunctions.sub(((global::LcNvViewPoint*)(thisUnwrapped)), ((global::LcNvViewPoint.ImageFitting)(image_fit)));
            System.GC.KeepAlive(image_fit);
            System.GC.KeepAlive(this);
        }
        
        public unsafe double GetHorizontalScale() {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            double result = NativeFunctions.sua(((global::LcNvViewPoint*)(thisUnwrapped)));
            System.GC.KeepAlive(this);
            return result;
        }
        
        /// <summary>
        /// The scale is forwarded unchanged, so zero or negative values are not blocked here.
        /// </summary>
        public unsafe void SetHorizontalScale(double horizontal_scale) {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            NativeFunctions.stz(((global::LcNvViewPoint*)(thisUnwrapped)), horizontal_scale);
            System.GC.KeepAlive(horizontal_scale);
            System.GC.KeepAlive(this);
        }
        
        public unsafe double GetApertureDiameter() {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            double result = NativeFunctions.sty(((global::LcNvViewPoint*)(thisUnwrapped)));
            System.GC.KeepAlive(this);
            return result;
        }
        
        /// <summary>
        /// Like the other setters, this passes the value straight through without validation.
        /// </summary>
        public unsafe void SetApertureDiameter(double aperture_diameter) {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            NativeFunctions.stx(((global::LcNvViewPoint*)(thisUnwrapped)), aperture_diameter);
            System.GC.KeepAlive(aperture_diameter);
            System.GC.KeepAlive(this);
        }
        
        public unsafe double GetShutterSpeed() {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            double result = NativeFunctions.stw(((global::LcNvViewPoint*)(thisUnwrapped)));
            System.GC.KeepAlive(this);
            return result;
        }
        
        public unsafe void SetShutterSpeed(double shutter_speed) {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            NativeFunctions.stv(((global::LcNvViewPoint*)(thisUnwrapped)), shutter_speed);
            System.GC.KeepAlive(shutter_speed);
            System.GC.KeepAlive(this);
        }
        
        /// <summary>
        /// Reads the first 32-bit int at the native object's address directly, with no native call.
        /// It is returned as uint, so a stored -1 comes back as 4294967295. This relies on that int
        /// staying the first field of the native object.
        /// </summary>
        public unsafe uint GetParts() {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            int returnValue = *((int*)(thisUnwrapped));
            System.GC.KeepAlive(this);
            return ((uint)(returnValue));
        }
        
        /// <summary>
        /// Tests the same first int that GetParts reads. Any shared bit counts as present: with a
        /// stored value of 6 (binary 110), p = 4 gives 4 &amp; 6 = 4 and true, while p = 1 gives 0
        /// and false. A p combining several flags is true if any one of them is set.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool HasPart(LcNvViewPointParts p) {
            NativeHandleImpl.RuntimeChecks(this, true);
            bool returnValue;
            global::LcNvViewPoint* thisUnwrapped = ((global::LcNvViewPoint*)(((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            System.GC.KeepAlive(this);
            if (((((int)(p)) 
                        & ((int)(*((int*)(thisUnwrapped))))) == 0)) {
                returnValue = false;
            }
            else {
                returnValue = true;
            }
            System.GC.KeepAlive(p);
            System.GC.KeepAlive(this);
            return returnValue;
        }
        
        /// <summary>
        /// A null vp throws ArgumentNullException and a disposed vp throws ArgumentException, both
        /// before the native copy runs.
        /// </summary>
        public unsafe void CopyFrom(LcNvViewPoint vp) {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            if (((NativeHandle)(null) == ((NativeHandle)(vp)))) {
                throw new System.ArgumentNullException("vp", "Argument \'vp\' is null");
            }
            if ((null != ((NativeHandle)(vp)))) {
                if (vp.IsDisposed) {
                    throw new System.ArgumentException("Argument \'vp\' has been Disposed", "vp");
                }
            }
            global::LcNvViewPoint* vpUnwrapped = ((global::LcNvViewPoint*)(((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(vp)))));
            // Passes the fixed mask 4095, which has the low twelve bits set, so this overload
            // behaves like CopyFrom(vp, 4095u).
            NativeFunctions.stq(((global::LcNvViewPoint*)(thisUnwrapped)), vpUnwrapped, 4095u);
            System.GC.KeepAlive(vp);
            System.GC.KeepAlive(this);
        }
        
        /// <summary>
        /// parts_to_copy goes to the native copy unchanged, and its bits are not checked against
        /// LcNvViewPointParts here. The same null and disposed checks as the one-argument overload
        /// run first.
        /// </summary>
        public unsafe void CopyFrom(LcNvViewPoint vp, uint parts_to_copy) {
            NativeHandleImpl.RuntimeChecks(this, false);
            void* thisUnwrapped = ((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(this)));
            System.GC.KeepAlive(this);
            if (((NativeHandle)(null) == ((NativeHandle)(vp)))) {
                throw new System.ArgumentNullException("vp", "Argument \'vp\' is null");
			}
			if ((null != ((NativeHandle)(vp))))
			{
				if (vp.IsDisposed)
				{
					throw new System.ArgumentException("Argument \'vp\' has been Disposed", "vp");
				}
			}
			global::LcNvViewPoint* vpUnwrapped = ((global::LcNvViewPoint*)((void*)(System.IntPtr)(NativeHandleImpl.GetHandle(vp))));
			NativeFunctions.stq(((global::LcNvViewPoint*)(thisUnwrapped)), vpUnwrapped, parts_to_copy);
			System.GC.KeepAlive(vp);
			System.GC.KeepAlive(parts_to_copy);
			System.GC.KeepAlive(this);
		}
    }
}
