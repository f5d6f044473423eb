/*
 * Wraps a native LcOaBaseVector pointer and releases it according to the ownership that
 * NativeHandleImpl records for the handle. An owned vector is either queued for deletion or
 * destroyed at once through DestroyLcOaBaseVector, depending on the queue flag. Weak-reference
 * handles only drop their weak reference, and external handles are left alone. InternalCreator
 * turns a raw native pointer into a wrapper with a given ownership and parent, while
 * InternalFactory builds one from an already filled NativeHandleInit.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
	using System.Security.Permissions;
    #pragma warning disable 0108

	public class LcOaBaseVector : NativeHandle {
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup(bool queue) {
			// Queued cleanup must never reach an eEXTERNAL handle. Such a handle goes through the
			// non-queued path, which releases nothing natively.
			if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)) {
				throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOaBaseVector should be supressed for eEXTERNAL");
			}
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			// Holding the wrapper alive across the read keeps a finalizer from cleaning it up
			// while the raw handle is in use.
			GC.KeepAlive(this);
			if(sfwhandle!=((IntPtr)0)) {
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
				// Only eWRAPPER and eREF_COUNTED handles reach the delete branch. Among the other
				// ownerships, only eWEAK_REFERENCE does any native work.
				if(((Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER!=ownership)&&(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED!=ownership))) {
					if((Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE==ownership)) {
						if(queue) {
							IntPtr weakRefPtr=(IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
							if((weakRefPtr!=((IntPtr)0))) {
								// The weak reference is zeroed before its release, so a second
								// cleanup sees zero and does not release it twice.
								Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this,((long)0));
								NativeMethods.ReleaseWeakReferenceHandle((LcUWeakReferenceHandle*)(void *)weakRefPtr);
							}
						} else {
							Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
						}
					}
				} else {
					// With queue set, deletion is deferred to the native queue. Otherwise the
					// object is destroyed synchronously right here.
					if(queue) {
						IntPtr deToCall=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
                        NativeMethods.QueueDeleteLcOaBaseVector((global::LcOaBaseVector*)(void *)deToCall);
				    } else {
						IntPtr deParam=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
						unsafe {
							 global::LcOaBaseVector* ___nativeCpp11Ptr=((global::LcOaBaseVector*)(void *)((System.IntPtr)deParam));
							// The destroy call is guarded against a null pointer after the cast.
							if((___nativeCpp11Ptr!=null)) {
                                NativeMethods.DestroyLcOaBaseVector(___nativeCpp11Ptr,((uint)1));
                            }
						}
                        
				    }
                }
			}
			// Every path ends here, so GetNativePtr returns null after cleanup and a repeated
			// cleanup stops at the zero check.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this,((IntPtr)0));
			GC.KeepAlive(this);
		}
        #region Interop Constructors

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcOaBaseVector(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init) {
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
			LcOaBaseVector r=(new LcOaBaseVector(ref reserved));
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(r);
			return r;
		}
        public override bool IsReadOnly {
            get {
			    return false;
		    }
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe LcOaBaseVector InternalCreator(IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent) {
			global::LcOaBaseVector* nativePtr=((global::LcOaBaseVector*)handleIn.ToPointer());
			// A null native pointer yields a null wrapper rather than an object around a zero
			// handle, so callers must check the result for null.
			if((nativePtr==null)) {
				return null;
			}
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init=new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit();
			// The pointer, the ownership and the parent are all packed into the init, which the
			// constructor hands to NativeHandle.
			init.NativePtr=((void *)nativePtr);
			init.Ownership=ownership;
			init.Source=parent;
			LcOaBaseVector retval=(new LcOaBaseVector(ref init));
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(retval);
			return retval;
		}
        #endregion
        internal unsafe global::LcOaBaseVector* GetNativePtr() {
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return ((global::LcOaBaseVector*)(void *)((System.IntPtr)sfwhandle));
        }
    } // End of LcOaBaseVector
}// End of namespace Autodesk.Pelvotor.Api.Interop
