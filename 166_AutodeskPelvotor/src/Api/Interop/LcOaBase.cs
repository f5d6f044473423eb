/*
 * Wraps a native LcOaBase pointer held by the NativeHandle base and decides, from the ownership
 * recorded for the handle, how that pointer is released when the wrapper is cleaned up.
 * InternalCleanup reads the handle and ownership through NativeHandleImpl and releases only what
 * the wrapper owns. Every path through it ends by zeroing the stored handle. InternalFactory
 * builds the wrapper from a prepared NativeHandleInit, and GetNativePtr reads the raw pointer back
 * for other interop code.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
	using System.Security.Permissions;
    #pragma warning disable 0108

	public class LcOaBase : NativeHandle {
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup(bool queue) {
			// A queued cleanup of an eEXTERNAL handle counts as an internal error. External
			// handles may only take the non-queued path, where nothing below touches the native
			// object.
			if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)) {
				throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOaBase should be supressed for eEXTERNAL");
			}
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			// KeepAlive keeps the wrapper reachable until the handle has been read, so a finalizer
			// cannot run cleanup in the middle of this call.
			GC.KeepAlive(this);
			// A zero handle means cleanup already ran or no pointer was ever set, so only the
			// final reset runs.
			if(sfwhandle!=((IntPtr)0)) {
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
				// eWRAPPER and eREF_COUNTED handles are owned and are deleted in the else branch.
				// Any other ownership only drops a weak reference, and eEXTERNAL leaves the native
				// object alone.
				if(((Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER!=ownership)&&(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED!=ownership))) {
					if((Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE==ownership)) {
						if(queue) {
							IntPtr weakRefPtr=(IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
							if((weakRefPtr!=((IntPtr)0))) {
								// The stored weak reference is cleared before the native release,
								// so a repeated cleanup finds zero and skips the release.
								Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this,((long)0));
								NativeMethods.ReleaseWeakReferenceHandle((LcUWeakReferenceHandle*)(void *)weakRefPtr);
							}
						} else {
							Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
						}
					}
				} else {
						if(queue) {
							IntPtr deToCall=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
							GC.KeepAlive(this);
                            NativeMethods.QueueDeleteLcOaBase((global::LcOaBase*)(void *)deToCall);
				        } else {
							// Immediate cleanup of an owned handle also hands it to the native deleter.
							IntPtr deToCall=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
							GC.KeepAlive(this);
							NativeMethods.QueueDeleteLcOaBase((global::LcOaBase*)(void *)deToCall);
					    }
                }
			}
			// Resetting to zero makes later cleanup calls stop at the zero check above.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this,((IntPtr)0));
			GC.KeepAlive(this);
		}
        #region Interop Constructors

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcOaBase(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init) {
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
			LcOaBase r=(new LcOaBase(ref reserved));
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(r);
			return r;
		}
        public override bool IsReadOnly {
            get {
			    return false;
		    }
        }

		#endregion
        internal unsafe global::LcOaBase* GetNativePtr() {
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// Returns a null pointer once cleanup has reset the handle.
			return ((global::LcOaBase*)(void *)((System.IntPtr)sfwhandle));
        }
    } // End of LcOaBase
}// End of namespace Autodesk.Pelvotor.Api.Interop
