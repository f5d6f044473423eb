/*
 * Wraps a native LcOaSceneBase as a subclass of the LcOaBase wrapper, and shares that wrapper's
 * stored handle and ownership state through NativeHandleImpl. Its cleanup overrides the base
 * version. A queued cleanup of an owned handle goes to the scene-specific queue deleter, while a
 * non-queued one delegates to LcOaBase.InternalCleanup. GetSwigClassName is the one query: after a
 * runtime check on the wrapper, it returns the native class name, read as UTF-8.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
	using System.Security.Permissions;
    #pragma warning disable 0108

	public class LcOaSceneBase : LcOaBase {
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup(bool queue) {
			// The eEXTERNAL rule is checked here, before the base class cleanup can be reached, so
			// the exception names this class.
			if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)) {
				throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOaSceneBase should be supressed for eEXTERNAL");
			}
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// Skipping work on a zero handle also means a wrapper that has already been cleaned up
			// never calls the base cleanup again.
			if(sfwhandle!=((IntPtr)0)) {
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
				// eWRAPPER and eREF_COUNTED select deletion. eWEAK_REFERENCE only releases the
				// weak reference, and eEXTERNAL does nothing natively.
				if(((Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER!=ownership)&&(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED!=ownership))) {
					if((Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE==ownership)) {
						if(queue) {
							IntPtr weakRefPtr=(IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
							if((weakRefPtr!=((IntPtr)0))) {
								// The weak reference is cleared before the native release, so a
								// repeated cleanup cannot release it twice.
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
                            NativeMethods.QueueDeleteLcOaSceneBase((global::LcOaSceneBase*)(void *)deToCall);
				        } else {
							// With no queue the native object is released through the base class cleanup.
							base.InternalCleanup(false);
							GC.KeepAlive(this);
					    }
                }
			}
			// The base path has already zeroed the handle. This reset also covers the queued and
			// weak-reference paths, which do not call the base.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this,((IntPtr)0));
			GC.KeepAlive(this);
		}
        #region Interop Constructors

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcOaSceneBase(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init) {
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
			LcOaSceneBase r=(new LcOaSceneBase(ref reserved));
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(r);
			return r;
		}
        public override bool IsReadOnly {
            get {
			    return false;
		    }
        }

		#endregion
        internal unsafe global::LcOaSceneBase* GetNativePtr() {
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return ((global::LcOaSceneBase*)(void *)((System.IntPtr)sfwhandle));
        }

      
        public unsafe string GetSwigClassName() {
			// Each query runs RuntimeChecks on the wrapper before it reads the handle.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,true);
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// The native call returns UTF-8 text, and MarshalFromUtf8 turns it into the managed
			// string that is returned.
			string retval=(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.MarshalFromUtf8(NativeMethods.LcOaSceneBaseGetSwigClassName((global::LcOaSceneBase*)(void *)sfwhandle)));
			// The wrapper stays reachable until the native call has returned, so its cleanup
			// cannot release the object mid-call.
			GC.KeepAlive(this);
			return retval;
        }
    } // End of LcOaSceneBase
}// End of namespace Autodesk.Pelvotor.Api.Interop
