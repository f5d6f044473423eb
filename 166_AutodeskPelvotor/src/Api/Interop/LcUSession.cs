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
	/// Wraps the native session object. All members but the cleanup, factories and GetNativePtr are
	/// static and read session-wide values, so no instance is needed to call them.
	/// </summary>
	public unsafe partial class LcUSession : global::Autodesk.Pelvotor.Api.NativeHandle {


		#region INativeClass implementation


		/// <summary>
		/// Called when execution is transferrring from queued finalization.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue) {

			// A queued cleanup must never reach a wrapper whose native object is owned elsewhere;
			// reaching here for eEXTERNAL means finalization was not suppressed, so it fails
			// loudly instead of touching memory it does not own.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this) ) {
				throw new System.InvalidOperationException("Internal error: !Api::Interop::LcUSession should be supressed for eEXTERNAL");
			}
			global::LcUSession* nativePtr = (global::LcUSession*) NativeHandleImpl.GetHandle(this).ToPointer();
			// Keeps the wrapper reachable until the handle has been read, so finalization cannot
			// run while the pointer is in use.
			GC.KeepAlive(this);
			if (nativePtr != null) {
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
				// Only eWRAPPER and eREF_COUNTED handles free the native object; every other
				// ownership leaves it alone, and eWEAK_REFERENCE only drops its weak-reference
				// handle.
				if (NativeHandleOwnership.eWRAPPER != ownership && NativeHandleOwnership.eREF_COUNTED != ownership ) {
					if (NativeHandleOwnership.eWEAK_REFERENCE == ownership) {
						if (queue) {
							global::LcUWeakReferenceHandle* pNativeWeakRef = (global::LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
							if (pNativeWeakRef != null) {
								// The stored weak reference is cleared before the queued delete,
								// so a later cleanup finds null and cannot queue the same handle
								// twice.
								NativeHandleImpl.SetWeakRef(this, 0);
								ApiComInterop.QueueDeleteWeakReferenceHandle(pNativeWeakRef);
							}
						} else {
							NativeHandleImpl.CleanupAnyWeakRef(this);
						}
					}
				}
				else {
					// On the queued path the delete is handed to the queue rather than run on the
					// finalizer thread; the direct path deletes at once.
					if (queue) {
						ApiComInterop.QueueDeleteSession(nativePtr);
					}
					else {
						ApiComInterop.delete(nativePtr, 0x1);
					}
				}
			}
			// The handle is always zeroed, whatever the ownership, so a repeated cleanup sees a
			// null pointer and frees nothing.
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
		protected LcUSession(ref NativeHandleInit init) : base(ref init) {}


		/// <summary>
		/// The InternalFactory Full signature is used when specifying a new instance can be constructed.
		/// INTERNAL Only! Do not use!
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved) {
			// The ownership lookup's result is unused; the call only touches the new wrapper's
			// state after construction.
			NativeHandle wrapper = new LcUSession(ref reserved);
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
		public static LcUSession InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) {
			LcUSession wrapper;
			global::LcUSession* pNative = (global::LcUSession*) handleIn.ToPointer();
			// A null native pointer yields a null wrapper rather than an empty one, so callers
			// must check for null.
			if (null == pNative) {
				return null;
			}
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init;
			init.NativePtr = (void*) pNative;
			init.Ownership = ownership;
			init.Source = parent;
			wrapper = new LcUSession(ref init);
			NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;
		}

		#endregion // Constructors and factory


		#region Member functions


		/// <summary>
		/// Returns the native pointer.
		/// </summary>
		internal global::LcUSession* GetNativePtr() {
			global::LcUSession* anon = (global::LcUSession*) NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);
			return anon;
		}

		/// <summary>
		/// This is the APPLICATION_SHORT_NAME e.g. "Autodesk Modelling Gateway"
		/// </summary>
		public static string ApplicationTitle() {
			// Each title is copied into a new managed string from the native character pointer;
			// the native buffer is not kept.
			return new string(ApiComInterop.SessionApplicationTitle());
		}

		/// <summary>
		/// This is the V3DMGOBJ_NICE_NAME e.g. "Modelling Gateway"
		/// </summary>
		public static string ShortApplicationTitle() {
			return new string(ApiComInterop.SessionShortApplicationTitle());
		}

		/// <summary>
		/// This is the APPLICATION_VERSION_RELEASE e.g. "AUTODESK2013"
		/// </summary>
		public static string VersionReleaseTitle() {
			return new string(ApiComInterop.SessionVersionReleaseTitle());
		}

		/// <summary>
		/// Has the session been initialised?
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsInitialised() {
			// The answer comes straight from the native session on every call and is not cached.
			return ApiComInterop.SessionIsInitialised();
		}

		/// <summary>
		/// Registry Information. Part of the StartupParameter structure in the Core.
		/// </summary>
		public static string RegistryCompanyW() {
			return new string(ApiComInterop.SessionRegistryCompanyW());
		}

		/// <summary>
		/// Registry Information. Part of the StartupParameter structure in the Core.
		/// </summary>
		public static string ProductLineW() {
			return new string(ApiComInterop.SessionProductLineW());
		}

		/// <summary>
		/// Registry Information. Part of the StartupParameter structure in the Core.
		/// </summary>
		public static string ReleaseNameW() {
			return new string(ApiComInterop.SessionReleaseNameW());
		}

		/// <summary>
		/// Returns the session directory.
		/// </summary>
		public static string GetSessionDirectory() {
			// Returned as a fresh managed copy, so later changes to the native directory are not
			// reflected in it.
			return new string(ApiComInterop.SessionGetSessionDirectory());
		}


		#endregion // Member functions
	}
}
