/*
 * Wraps a native LcOpAnimSetRefPtr pointer and releases it according to how the wrapper holds it.
 * InternalFactory and InternalCreator build the wrapper from an init record that carries the
 * pointer, an ownership kind and a parent handle, and GetNativePtr reads the pointer back for
 * native calls. InternalCleanup drops a reference, force-deletes or releases a weak reference,
 * depending on that ownership and on its queue flag. It then clears the stored handle.
 */
using static NativeFunctions;
namespace Autodesk.Pelvotor.Api.Interop
{
	unsafe public partial class LcOpAnimSetRefPtr : global::Autodesk.Pelvotor.Api.NativeHandle
	{
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
		{
			// An eEXTERNAL wrapper must never reach the queued path. It is rejected with an
			// exception before anything is released, so the handle is left as it was.
			if (queue && global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership((global::Autodesk.Pelvotor.Api.NativeHandle) this))
							{
								throw new global::System.InvalidOperationException("Internal error: !Api::Interop::LcOpAnimSetRefPtr should be supressed for eEXTERNAL");
							}
			global::System.IntPtr wrapped__ = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this));
			void* raw__ = (void*) wrapped__;
			// Keeps the wrapper reachable until its handle has been read.
			global::System.GC.KeepAlive(this);
			// A null handle means nothing is held, for example after an earlier cleanup has zeroed
			// it. In that case only the final clearing block runs.
			if (raw__ != null)
							{
				global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership__ = global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership((global::Autodesk.Pelvotor.Api.NativeHandle) this);
				// Wrapper-owned and ref-counted pointers share one release path.
				if (ownership__ == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER || ownership__ == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED)
				{
					if (queue)
					{
						global::System.IntPtr thisHandle = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this));
						global::LcOpAnimSetRefPtr* thisPtr = (global::LcOpAnimSetRefPtr*) (void*) thisHandle;
						global::System.GC.KeepAlive(this);
						// Queued path: drops one reference on the native object through the native
						// decRef function.
						LcOpAnimSetRefPtr_decRef(thisPtr);
					}
					else
					{
						global::System.IntPtr thisHandle = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this));
						global::LcOpAnimSetRefPtr* thisPtr = (global::LcOpAnimSetRefPtr*) (void*) thisHandle;
						global::System.GC.KeepAlive(this);
						// The handle is read again and checked for null before the forced delete,
						// which takes 1U as its second argument.
						if (thisPtr != null)
										{
											LcOpAnimSetRefPtr_decRefForceDelete(thisPtr, 1U);
										}
					}
				}
				else
				{
					if (ownership__ == global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE)
					{
						if (queue)
						{
							// Weak-reference ownership: the weak handle is stored apart from the
							// main handle and is fetched separately.
							global::LcUWeakReferenceHandle* weakRef__ = (global::LcUWeakReferenceHandle*) (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef((global::Autodesk.Pelvotor.Api.NativeHandle) this));
							if (weakRef__ != null)
													{
														// Zeroes the stored weak reference before releasing
														// it, so the wrapper never keeps a pointer to a weak
														// handle that has already been released.
														global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef((global::Autodesk.Pelvotor.Api.NativeHandle) this, 0);
														LcUWeakReferenceHandle_decRef(weakRef__);
													}
						}
						else
						{
							// The unqueued path hands weak-reference release to the shared helper
							// instead of releasing it here.
							global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef((global::Autodesk.Pelvotor.Api.NativeHandle) this);
						}

					}

				}
			}
			{
				// Runs on every path that does not throw, including a null handle or an ownership
				// kind that is not handled, so the wrapper always ends with a zero handle.
				global::System.IntPtr nativePtr = (global::System.IntPtr) 0;
				global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this, nativePtr);
				global::System.GC.KeepAlive(this);
			}
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpAnimSetRefPtr(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			// Builds the wrapper straight from a filled init record, with no null check on the
			// pointer.
			global::Autodesk.Pelvotor.Api.Interop.LcOpAnimSetRefPtr result = new global::Autodesk.Pelvotor.Api.Interop.LcOpAnimSetRefPtr(ref reserved);
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership((global::Autodesk.Pelvotor.Api.NativeHandle) result);
			return result;
		}

		/// <summary>
		/// Always reports the wrapper as writable; the result is marshalled as a one-byte bool.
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
		public static unsafe global::Autodesk.Pelvotor.Api.Interop.LcOpAnimSetRefPtr InternalCreator(global::System.IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, global::Autodesk.Pelvotor.Api.NativeHandle parent)
		{
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init__;
			global::LcOpAnimSetRefPtr* nativeValue = (global::LcOpAnimSetRefPtr*) (void*) handleIn;
			// A zero handleIn returns null instead of a wrapper, so callers must handle a null
			// result.
			if (nativeValue == null)
							{
								return null;
							}
			init__.NativePtr = (void*)nativeValue;
			init__.Ownership = ownership;
			// parent is recorded as the Source of the new wrapper, next to the pointer and the
			// ownership that InternalCleanup later reads.
			init__.Source = parent;
			global::Autodesk.Pelvotor.Api.Interop.LcOpAnimSetRefPtr result = new global::Autodesk.Pelvotor.Api.Interop.LcOpAnimSetRefPtr(ref init__);
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership((global::Autodesk.Pelvotor.Api.NativeHandle) result);
			return result;
		}

		/// <summary>Accesses the underlying pointer.</summary>
		internal unsafe global::LcOpAnimSetRefPtr* GetNativePtr()
		{
			global::System.IntPtr nativePointer = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this));
			// Keeps the wrapper reachable until the handle value has been read.
			global::System.GC.KeepAlive(this);
			return (global::LcOpAnimSetRefPtr*)(void*) nativePointer;
		}
	}
}
