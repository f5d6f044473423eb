/*
 * Wraps a native schema unit group in a managed NativeHandle; the ownership kind recorded at
 * creation decides what is freed when the wrapper is cleaned up. InternalCreator and
 * InternalFactory wrap a native pointer together with its ownership and source. InternalCleanup
 * releases the owned native object or weak-reference record, immediately or through the
 * ApiComInterop delete queue, and then zeroes the stored handle. GetNativePtr exposes the typed
 * pointer to other interop code. CODE_ANALYSIS is defined so the conditional SuppressMessage
 * attributes are kept in the compiled assembly.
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



	public unsafe class LcUSchemaUnitGroup : global::Autodesk.Pelvotor.Api.NativeHandle {


		#region INativeClass implementation


		/// <summary>
		/// Called when execution is transferrring from queued finalization.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue) {

			// An externally owned wrapper must not be cleaned up through the queue; reaching this
			// point with queue set raises InvalidOperationException before anything is released.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this) ) {
				throw new System.InvalidOperationException("Internal error: !Api::Interop::LcUSchemaUnitGroup should be supressed for eEXTERNAL");
			}
			// If the handle is already zero, the whole release block is skipped and only the final
			// reset runs.
			global::LcUSchemaUnitGroup* nativePtr = (global::LcUSchemaUnitGroup*) NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);
			if (nativePtr != null) {
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
				// eWRAPPER and eREF_COUNTED fall through to the delete branch below; every other
				// kind keeps the native group alive.
				if (NativeHandleOwnership.eWRAPPER != ownership && NativeHandleOwnership.eREF_COUNTED != ownership ) {
					if (NativeHandleOwnership.eWEAK_REFERENCE == ownership) {
						if (queue) {
							// The weak-reference pointer is taken and the slot cleared before the
							// queue call, so this wrapper no longer refers to a record the queue
							// is about to delete.
							global::LcUWeakReferenceHandle* pNativeWeakRef = (global::LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
							if (pNativeWeakRef != null) {
								NativeHandleImpl.SetWeakRef(this, 0);
								ApiComInterop.QueueDeleteWeakReferenceHandle(pNativeWeakRef);
							}
						} else {
							// When cleanup is not queued, NativeHandleImpl releases any weak
							// reference directly.
							NativeHandleImpl.CleanupAnyWeakRef(this);
						}
					}
				}
				else {
					// For example, an eWRAPPER wrapper cleaned up with queue set calls
					// QueueDeleteSchemaUnitGroup, while the same wrapper cleaned up with queue
					// false calls delete at once.
					if (queue) {
						ApiComInterop.QueueDeleteSchemaUnitGroup(nativePtr);
					}
					else {
						ApiComInterop.delete(nativePtr, 0x1);
					}
				}
			}
			IntPtr zero = IntPtr.Zero;
			// Zeroing the handle on every path makes later GetNativePtr calls return null rather
			// than a pointer that may already have been freed.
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
		protected LcUSchemaUnitGroup(ref NativeHandleInit init) : base(ref init) {}


		/// <summary>
		/// The InternalFactory Full signature is used when specifying a new instance can be constructed.
		/// INTERNAL Only! Do not use!
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
			NativeHandle wrapper = new LcUSchemaUnitGroup(ref reserved);
			// The ownership result is discarded; the factory returns the wrapper built from the
			// caller's init data.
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
		public static LcUSchemaUnitGroup InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) {
			LcUSchemaUnitGroup wrapper;
			global::LcUSchemaUnitGroup* pNative = (global::LcUSchemaUnitGroup*) handleIn.ToPointer();
			// A zero handle yields null, so callers must handle a missing wrapper.
			if (null == pNative) {
				return null;
			}
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init;
			// The init fields carry the pointer, the ownership kind that InternalCleanup later
			// checks, and the parent recorded as the wrapper's source.
			init.NativePtr = (void*) pNative;
			init.Ownership = ownership;
			init.Source = parent;
			wrapper = new LcUSchemaUnitGroup(ref init);
			NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;
		}

		#endregion // Constructors and factory


		#region Member functions


		/// <summary>
		/// Returns the native pointer.
		/// </summary>
		internal global::LcUSchemaUnitGroup* GetNativePtr() {
			global::LcUSchemaUnitGroup* anon = (global::LcUSchemaUnitGroup*) NativeHandleImpl.GetHandle(this).ToPointer();
			// Holds the wrapper reachable until the pointer read finishes.
			GC.KeepAlive(this);
			return anon;
		}


		#endregion // Member functions
	}
}
