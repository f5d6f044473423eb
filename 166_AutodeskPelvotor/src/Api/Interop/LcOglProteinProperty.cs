/*
 * Wraps a native LcOglProteinProperty and exposes its identifier string.
 * LcOglProteinAsset.GetProperty creates these wrappers with eEXTERNAL ownership and the asset as
 * their parent. Cleanup follows the shared ownership split: owned wrappers are queued for deletion
 * or destroyed at once through DestroyLcOglProteinProperty, weak-reference handles drop their weak
 * reference, and external ones leave the native object alone. Every cleanup path ends by zeroing
 * the handle, so GetNativePtr returns null afterwards.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
	using System.Security.Permissions;
    #pragma warning disable 0108

	public class LcOglProteinProperty : NativeHandle {
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup(bool queue) {
			// Properties returned by GetProperty are eEXTERNAL, so a queued cleanup of one of them
			// throws here. Those wrappers may only be cleaned up without queueing.
			if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)) {
				throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOglProteinProperty should be supressed for eEXTERNAL");
			}
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			// KeepAlive holds the wrapper until the handle has been read, so a finalizer cannot
			// run partway through.
			GC.KeepAlive(this);
			if(sfwhandle!=((IntPtr)0)) {
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
				// For a property from GetProperty, ownership is eEXTERNAL. It fails both tests, is
				// not eWEAK_REFERENCE, and so releases nothing.
				if(((Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER!=ownership)&&(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED!=ownership))) {
					if((Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE==ownership)) {
						if(queue) {
							IntPtr weakRefPtr=(IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
							if((weakRefPtr!=((IntPtr)0))) {
								// The weak reference is zeroed first, so a later cleanup finds
								// zero and does not release it again.
								Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this,((long)0));
								NativeMethods.ReleaseWeakReferenceHandle((LcUWeakReferenceHandle*)(void *)weakRefPtr);
							}
						} else {
							Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
						}
					}
				} else {
					// queue picks deferred deletion through the native queue. Otherwise the native
					// destroy runs synchronously below.
					if(queue) {
						IntPtr deToCall=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
                        NativeMethods.QueueDeleteLcOglProteinProperty((global::LcOglProteinProperty*)(void *)deToCall);
				    } else {
						IntPtr deParam=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
						unsafe {
							 global::LcOglProteinProperty* ___nativeCpp11Ptr=((global::LcOglProteinProperty*)(void *)((System.IntPtr)deParam));
							// The destroy call runs only on a non-null pointer after the cast.
							if((___nativeCpp11Ptr!=null)) {
                                NativeMethods.DestroyLcOglProteinProperty(___nativeCpp11Ptr,((uint)1));
                            }
						}
                        
				    }
                }
			}
			// Zeroing the handle makes later cleanup calls stop at the zero check and makes
			// GetNativePtr return null.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this,((IntPtr)0));
			GC.KeepAlive(this);
		}
        #region Interop Constructors

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcOglProteinProperty(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init) {
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
			LcOglProteinProperty r=(new LcOglProteinProperty(ref reserved));
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(r);
			return r;
		}
        public override bool IsReadOnly {
            get {
			    return false;
		    }
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe LcOglProteinProperty InternalCreator(IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent) {
			global::LcOglProteinProperty* nativePtr=((global::LcOglProteinProperty*)handleIn.ToPointer());
			// A null native pointer produces a null wrapper, which GetProperty passes straight on
			// to its caller.
			if((nativePtr==null)) {
				return null;
			}
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init=new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit();
			init.NativePtr=((void *)nativePtr);
			init.Ownership=ownership;
			// Source records the parent passed by the caller; GetProperty passes its own asset
			// here.
			init.Source=parent;
			LcOglProteinProperty retval=(new LcOglProteinProperty(ref init));
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(retval);
			return retval;
		}
        #endregion
        internal unsafe global::LcOglProteinProperty* GetNativePtr() {
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// The result is null once cleanup has run.
			return ((global::LcOglProteinProperty*)(void *)((System.IntPtr)sfwhandle));
        }

      
        public unsafe string GetIdentifier() {
			// RuntimeChecks runs on the property wrapper before its handle is read.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,true);
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// new string(char*) copies UTF-16 characters from the native pointer up to the first
			// null terminator.
			string retval=(new string(NativeMethods.LcOglProteinPropertyGetIdentifier((global::LcOglProteinProperty*)(void *)sfwhandle)));
			// KeepAlive holds the wrapper until the string has been built from the native
			// characters.
			GC.KeepAlive(this);
			return retval;
        }
    } // End of LcOglProteinProperty
}// End of namespace Autodesk.Pelvotor.Api.Interop
