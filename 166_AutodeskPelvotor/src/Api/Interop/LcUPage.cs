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



	/// <summary>
	/// Wraps the native page object; its static members read and set process-wide memory and
	/// stress-test flags without needing an instance.
	/// </summary>
	public unsafe class LcUPage : global::Autodesk.Pelvotor.Api.NativeHandle {


		#region INativeClass implementation


		/// <summary>
		/// Called when execution is transferrring from queued finalization.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue) {

			// Queued cleanup of an eEXTERNAL wrapper is treated as an internal error because such
			// a wrapper never owns the native page.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this) ) {
				throw new System.InvalidOperationException("Internal error: !Api::Interop::LcUPage should be supressed for eEXTERNAL");
			}
			global::LcUPage* nativePtr = (global::LcUPage*) NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);
			if (nativePtr != null) {
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
				if (NativeHandleOwnership.eWRAPPER != ownership && NativeHandleOwnership.eREF_COUNTED != ownership ) {
					// Weak-reference wrappers never delete the page itself, only their
					// weak-reference handle.
					if (NativeHandleOwnership.eWEAK_REFERENCE == ownership) {
						if (queue) {
							global::LcUWeakReferenceHandle* pNativeWeakRef = (global::LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
							if (pNativeWeakRef != null) {
								// The weak reference is nulled before it is queued, so the handle
								// is released once only.
								NativeHandleImpl.SetWeakRef(this, 0);
								ApiComInterop.QueueDeleteWeakReferenceHandle(pNativeWeakRef);
							}
						} else {
							NativeHandleImpl.CleanupAnyWeakRef(this);
						}
					}
				}
				else {
					// Owned pages are either queued for deletion or deleted now, depending on how
					// cleanup was reached.
					if (queue) {
						ApiComInterop.QueueDeletePage(nativePtr);
					}
					else {
						ApiComInterop.delete(nativePtr, 0x1);
					}
				}
			}
			// The handle is reset on all paths so a repeated cleanup cannot free the page twice.
			IntPtr zero = IntPtr.Zero;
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
		protected LcUPage(ref NativeHandleInit init) : base(ref init) {}


		/// <summary>
		/// The InternalFactory Full signature is used when specifying a new instance can be constructed.
		/// INTERNAL Only! Do not use!
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
			NativeHandle wrapper = new LcUPage(ref reserved);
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
		public static LcUPage InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) {
			LcUPage wrapper;
			global::LcUPage* pNative = (global::LcUPage*) handleIn.ToPointer();
			if (null == pNative) {
				return null;
			}
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init;
			init.NativePtr = (void*) pNative;
			init.Ownership = ownership;
			init.Source = parent;
			wrapper = new LcUPage(ref init);
			NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;
		}

		#endregion // Constructors and factory


		#region Member functions


		/// <summary>
		/// Returns the native pointer.
		/// </summary>
		internal global::LcUPage* GetNativePtr() {
			global::LcUPage* anon = (global::LcUPage*) NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);
			return anon;
		}

		/// <summary>
		/// logs memory statistics, debug only
		/// </summary>
		public static void LogMemStats() {
			ApiComInterop.PageLogMemStats();
		}

		/// <summary>
		/// returns true if the application has run out of memory
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsOutOfMemory() {
			// The flag stays set until ClearOutOfMemory is called; nothing here resets it.
			return ApiComInterop.PageIsOutOfMemory();
		}

		/// <summary>
		/// Clears the out of memory flag
		/// </summary>
		public static void ClearOutOfMemory() {
			ApiComInterop.PageClearOutOfMemory();
		}

		/// <summary>
		/// Test tool - set the out-of-memory state
		/// </summary>
		public static void SetOutOfMemory() {
			// Sets the same flag that IsOutOfMemory reports, so a test can drive the out-of-memory
			// paths without exhausting memory.
			ApiComInterop.PageSetOutOfMemory();
		}

		/// <summary>
		/// returns true if GPU memory has been reserved
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool HasGpuReservedMemory() {
			return ApiComInterop.PageHasGpuReservedMemory();
		}

		/// <summary>
		/// sets whether GPU memory has been reserved
		/// </summary>
		public static void SetHasGpuReservedMemory([MarshalAs(UnmanagedType.U1)] bool has_gpu_reserved_mem) {
			ApiComInterop.PageSetHasGpuReservedMemory(has_gpu_reserved_mem);
			// KeepAlive on a bool value has no effect on its lifetime.
			GC.KeepAlive(has_gpu_reserved_mem);
		}

		/// <summary>
		/// returns true if we are forcing stress test behaviour
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsStressTest() {
			return ApiComInterop.PageIsStressTest();
		}

		/// <summary>
		/// set stress test mode
		/// </summary>
		public static void SetStressTest([MarshalAs(UnmanagedType.U1)] bool b) {
			// The mode is global, so it affects every later caller until it is set again.
			ApiComInterop.PageSetStressTest(b);
			GC.KeepAlive(b);
		}


		#endregion // Member functions
	}
}
