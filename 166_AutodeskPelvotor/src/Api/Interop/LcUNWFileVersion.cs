/*
 * Wraps a native file-version object in a managed NativeHandle and uses the handle's ownership
 * kind to decide whether releasing the wrapper also frees the native object. InternalCreator and
 * InternalFactory build wrappers from a native pointer, an ownership value and a source handle.
 * InternalCleanup later releases whatever the wrapper owns, either at once or through an
 * ApiComInterop delete queue, and then leaves the stored handle at zero. GetNativePtr hands the
 * typed pointer to other interop code. CODE_ANALYSIS is defined so the conditional SuppressMessage
 * attributes remain in the compiled assembly.
 */
#define CODE_ANALYSIS

using AsepPlugin = Autodesk.Pelvotor.Api.Plugins.Plugin;
using EditorBrowsableAttribute = System.ComponentModel.EditorBrowsableAttribute;
using EditorBrowsableState = System.ComponentModel.EditorBrowsableState;
using ClassInterfaceAttribute = System.Runtime.InteropServices.ClassInterfaceAttribute;
using GuidAttribute = System.Runtime.InteropServices.GuidAttribute;
using Identifier = Autodesk.Pelvotor.Api.Plugins.PluginAttribute;
using InteropServicesMarshal = System.Runtime.InteropServices.Marshal;
using ProgIdAttribute = System.Runtime.InteropServices.ProgIdAttribute;

namespace Autodesk.Pelvotor.Api.Interop {
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.InteropServices;
	using Autodesk.Pelvotor.Internal.ApiImplementation;
	using Autodesk.Pelvotor.Api.Interop.ComApi;



	public unsafe class LcUNWFileVersion : global::Autodesk.Pelvotor.Api.NativeHandle {


		#region INativeClass implementation


		/// <summary>
		/// Called when execution is transferrring from queued finalization.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue) {

			// Queued cleanup of an externally owned object is treated as an internal error:
			// wrappers of that kind are expected never to reach the queue.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this) ) {
				throw new System.InvalidOperationException("Internal error: !Api::Interop::LcUNWFileVersion should be supressed for eEXTERNAL");
			}
			// The handle is read once into a local pointer; if it is zero, all release work is
			// skipped and only the handle reset below runs.
			global::LcUNWFileVersion* nativePtr = (global::LcUNWFileVersion*) NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);
			if (nativePtr != null) {
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
				// Only wrapper-owned and reference-counted objects are freed here; for every other
				// kind the native object is left alone, and at most a weak-reference record is
				// released.
				if (NativeHandleOwnership.eWRAPPER != ownership && NativeHandleOwnership.eREF_COUNTED != ownership ) {
					if (NativeHandleOwnership.eWEAK_REFERENCE == ownership) {
						if (queue) {
							// The weak-reference slot is set to zero before the queued delete is
							// posted, so a later GetWeakRef on this wrapper finds zero instead of
							// the record already handed to the queue.
							global::LcUWeakReferenceHandle* pNativeWeakRef = (global::LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
							if (pNativeWeakRef != null) {
								NativeHandleImpl.SetWeakRef(this, 0);
								ApiComInterop.QueueDeleteWeakReferenceHandle(pNativeWeakRef);
							}
						} else {
							// Immediate cleanup hands weak-reference release to NativeHandleImpl
							// instead of queueing it.
							NativeHandleImpl.CleanupAnyWeakRef(this);
						}
					}
				}
				else {
					// With queue set, deletion is posted through QueueDeleteNWFileVersion;
					// otherwise the native object is deleted immediately.
					if (queue) {
						ApiComInterop.QueueDeleteNWFileVersion(nativePtr);
					}
					else {
						ApiComInterop.delete(nativePtr, 0x1);
					}
				}
			}
			IntPtr zero = IntPtr.Zero;
			// The handle is reset on every path, including the zero-pointer and non-owning cases,
			// so GetNativePtr returns null afterwards.
			NativeHandleImpl.SetHandle(this, zero);
			GC.KeepAlive(this);
		}

		#endregion // INativeClass implementation


		#region Constructors and factory


		/// <summary>
		/// Constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcUNWFileVersion(ref NativeHandleInit init) : base(ref init) {}


		/// <summary>
		/// The InternalFactory Full signature is used when specifying a new instance can be constructed.
		/// INTERNAL Only! Do not use!
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
			NativeHandle wrapper = new LcUNWFileVersion(ref reserved);
			// The ownership value is read but not stored; the wrapper is returned exactly as the
			// init data built it.
			NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;
		}


		/// <summary>
		/// Property.
		/// </summary>
		public override bool IsReadOnly {
			[return: MarshalAs(UnmanagedType.U1)]
			get {
				return false;
			}
		}
		/// <summary>
		/// Factory method to create a managed wrapper around the native pointer.
		/// This must be used for all native parameters, return values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static LcUNWFileVersion InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) {
			LcUNWFileVersion wrapper;
			global::LcUNWFileVersion* pNative = (global::LcUNWFileVersion*) handleIn.ToPointer();
			// A zero handle produces a null wrapper rather than a wrapper around a null pointer.
			if (null == pNative) {
				return null;
			}
			// The ownership stored here later drives InternalCleanup: eWRAPPER or eREF_COUNTED
			// makes cleanup delete the native object, while eWEAK_REFERENCE releases only the
			// weak-reference record.
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init;
			init.NativePtr = (void*) pNative;
			init.Ownership = ownership;
			// The parent handle is recorded as the source of the new wrapper.
			init.Source = parent;
			wrapper = new LcUNWFileVersion(ref init);
			NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;
		}

		#endregion // Constructors and factory


		#region Member functions


		/// <summary>
		/// Returns the native pointer.
		/// </summary>
		internal global::LcUNWFileVersion* GetNativePtr() {
			global::LcUNWFileVersion* anon = (global::LcUNWFileVersion*) NativeHandleImpl.GetHandle(this).ToPointer();
			// Keeps the wrapper reachable until its handle has been read and cast.
			GC.KeepAlive(this);
			return anon;
		}


		#endregion // Member functions
	}
}
