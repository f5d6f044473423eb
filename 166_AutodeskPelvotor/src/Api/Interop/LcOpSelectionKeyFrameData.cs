/*
 * Wraps a native LcOpSelectionKeyFrameData pointer and releases it according to the ownership
 * stored at construction. InternalFactory and InternalCreator create the wrapper from an init
 * record holding pointer, ownership and parent, and GetNativePtr hands the raw pointer to native
 * calls. InternalCleanup chooses between decRef, a forced delete and weak-reference release from
 * that ownership and its queue flag, then zeroes the handle.
 */
using static NativeFunctions;
namespace Autodesk.Pelvotor.Api.Interop
{
	unsafe public partial class LcOpSelectionKeyFrameData : global::Autodesk.Pelvotor.Api.NativeHandle
	{
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
		{
			// Queued cleanup of an eEXTERNAL wrapper throws immediately, leaving the handle
			// untouched.
			if (queue && global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership((global::Autodesk.Pelvotor.Api.NativeHandle) this))
							{
								throw new global::System.InvalidOperationException("Internal error: !Api::Interop::LcOpSelectionKeyFrameData should be supressed for eEXTERNAL");
							}
			global::System.IntPtr wrapped__ = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this));
			void* raw__ = (void*) wrapped__;
			// Keeps the wrapper reachable until its handle has been read.
			global::System.GC.KeepAlive(this);
			// A zero handle skips every release call; only the clearing block below runs.
			if (raw__ != null)
							{
				global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership__ = global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership((global::Autodesk.Pelvotor.Api.NativeHandle) this);
				// Wrapper-owned and ref-counted data are released by the same branch.
				if (ownership__ == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER || ownership__ == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED)
				{
					if (queue)
					{
						global::System.IntPtr thisHandle = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this));
						global::LcOpSelectionKeyFrameData* thisPtr = (global::LcOpSelectionKeyFrameData*) (void*) thisHandle;
						global::System.GC.KeepAlive(this);
						// Queued path: one reference is dropped through the native decRef.
						LcOpSelectionKeyFrameData_decRef(thisPtr);
					}
					else
					{
						global::System.IntPtr thisHandle = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this));
						global::LcOpSelectionKeyFrameData* thisPtr = (global::LcOpSelectionKeyFrameData*) (void*) thisHandle;
						global::System.GC.KeepAlive(this);
						// The re-read pointer is checked for null before the forced delete, which
						// receives 1U as its second argument.
						if (thisPtr != null)
										{
											LcOpSelectionKeyFrameData_decRefForceDelete(thisPtr, 1U);
										}
					}
				}
				else
				{
					if (ownership__ == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE)
					{
						if (queue)
						{
							// The weak handle is taken from its own slot rather than from the main
							// handle.
							global::LcUWeakReferenceHandle* weakRef__ = (global::LcUWeakReferenceHandle*) (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef((global::Autodesk.Pelvotor.Api.NativeHandle) this));
							if (weakRef__ != null)
													{
														// The slot is reset to 0 first, so the wrapper never
														// points at a weak handle that has just been
														// released.
														global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef((global::Autodesk.Pelvotor.Api.NativeHandle) this, 0);
														LcUWeakReferenceHandle_decRef(weakRef__);
													}
						}
						else
						{
							// With queue false, weak-reference cleanup is left to the shared
							// helper.
							global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef((global::Autodesk.Pelvotor.Api.NativeHandle) this);
						}

					}

				}
			}
			{
				// Runs after every path that does not throw, so the wrapper always ends holding a
				// zero handle.
				global::System.IntPtr nativePtr = (global::System.IntPtr) 0;
				global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this, nativePtr);
				global::System.GC.KeepAlive(this);
			}
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpSelectionKeyFrameData(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			// Wraps the record's pointer as given, with no null check.
			global::Autodesk.Pelvotor.Api.Interop.LcOpSelectionKeyFrameData result = new global::Autodesk.Pelvotor.Api.Interop.LcOpSelectionKeyFrameData(ref reserved);
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership((global::Autodesk.Pelvotor.Api.NativeHandle) result);
			return result;
		}

		/// <summary>
		/// Always reports the wrapper as writable.
		/// </summary>
		public override bool IsReadOnly
		{
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static unsafe global::Autodesk.Pelvotor.Api.Interop.LcOpSelectionKeyFrameData InternalCreator(global::System.IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, global::Autodesk.Pelvotor.Api.NativeHandle parent)
		{
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init__;
			global::LcOpSelectionKeyFrameData* nativeValue = (global::LcOpSelectionKeyFrameData*) (void*) handleIn;
			// A zero handleIn returns null, so a wrapper is never built around a null data
			// pointer.
			if (nativeValue == null)
							{
								return null;
							}
			init__.NativePtr = (void*)nativeValue;
			init__.Ownership = ownership;
			// parent is stored as the Source alongside the pointer and the ownership that cleanup
			// later inspects.
			init__.Source = parent;
			global::Autodesk.Pelvotor.Api.Interop.LcOpSelectionKeyFrameData result = new global::Autodesk.Pelvotor.Api.Interop.LcOpSelectionKeyFrameData(ref init__);
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership((global::Autodesk.Pelvotor.Api.NativeHandle) result);
			return result;
		}

		/// <summary>Accesses the underlying pointer.</summary>
		internal unsafe global::LcOpSelectionKeyFrameData* GetNativePtr()
		{
			global::System.IntPtr nativePointer = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this));
			// The wrapper must stay reachable until the handle value has been read.
			global::System.GC.KeepAlive(this);
			return (global::LcOpSelectionKeyFrameData*)(void*) nativePointer;
		}
	}
}
