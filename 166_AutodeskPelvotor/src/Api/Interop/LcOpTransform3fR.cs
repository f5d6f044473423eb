/*
 * Wraps a native transform object and frees it according to the ownership kind the wrapper was
 * created with. InternalCreator builds a wrapper from a raw pointer, and a null pointer gives
 * null. InternalCleanup releases the object: queued cleanup of owned or ref-counted objects calls
 * tne, non-queued cleanup hands the pointer to Module1.delete, weak references are dropped, and
 * eEXTERNAL objects are not freed. After cleanup the stored handle is always zero.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
	#pragma warning disable 1591 // ignore missing documentation warnings
#pragma warning restore 0419

	public class LcOpTransform3fR : NativeHandle
	{
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]bool queue)
		{
			// Queued cleanup throws for an externally owned object. Non-queued cleanup of
			// eEXTERNAL reaches the assert case below and frees nothing.
			if (queue && Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
				throw new InvalidOperationException("Internal error: !Api::Interop::LcOpTransform3fR should be supressed for eEXTERNAL");

			unsafe
			{
				global::LcOpTransform3fR* __nativePointer = (global::LcOpTransform3fR*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
				global::System.GC.KeepAlive(this);
				// Null means no object or an earlier cleanup, so the switch is skipped and the
				// handle simply stays zero.
				if (__nativePointer != null)
				{
					Internal.ApiImplementation.NativeHandleOwnership ownership = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
					switch (ownership)
					{
						case Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER:
						case Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED:
							if (queue)
							{
								global::LcOpTransform3fR* __npValue = (global::LcOpTransform3fR*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
								global::System.GC.KeepAlive(this);
								NativeFunctions.tne(__npValue);
							}
							else
							{
								// Unlike the queued route, this path deletes directly through
								// Module1.delete with the pointer and 144, not through a
								// NativeFunctions entry. The outer null test already guards it.
								void* __npValue = (global::LcOpTransform3fR*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
								global::System.GC.KeepAlive(this);
								Module1.delete(__npValue, 144);
							}

							break;

						case Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE:
							if (queue)
							{
								LcUWeakReferenceHandle* __lcWeakHandle = (LcUWeakReferenceHandle*)Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);

								if (__lcWeakHandle != null)
								{
									// The stored weak handle is cleared before ssz releases it, so
									// a later cleanup finds null and does not release it twice.
									Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0);
									NativeFunctions.ssz(__lcWeakHandle);
								}
							}
							else
							{
								// Without queueing, CleanupAnyWeakRef handles any weak handle the
								// wrapper holds.
								Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
							}

							break;
						case Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL:
							// NB: this case should be excluded at the start of the method.
							// This does no damage but we should never get to here
							//
							System.Diagnostics.Debug.Assert(false);
							break;
					}
				}
				IntPtr value = IntPtr.Zero;

				// Zeroing runs for every ownership kind, so a second InternalCleanup finds null
				// and frees nothing twice.
				Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, value);
				global::System.GC.KeepAlive(this);
			}
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpTransform3fR(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
			{}


		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpTransform3fR t = new LcOpTransform3fR(ref reserved);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership o = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(t); // NB: set the wrapper type
			return t;
		}

		/// Self-describing IsReadOnly
		public override bool IsReadOnly
		{
			 // NB: no setter generated because we are EXTERNAL
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get { return false; }
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static unsafe LcOpTransform3fR InternalCreator(IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
		{
			unsafe
			{
				global::LcOpTransform3fR* __nativePointer = (global::LcOpTransform3fR*)(handleIn.ToPointer());

				// A null pointer returns null instead of a wrapper. Otherwise the ownership stored
				// in init decides which InternalCleanup branch runs for this object later.
				if (__nativePointer == null)
					return null;

				Internal.ApiImplementation.NativeHandleInit init;
				init.NativePtr = __nativePointer;
				init.Ownership = ownership;
				init.Source = parent;
				LcOpTransform3fR t = new LcOpTransform3fR(ref init);
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership o = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(t); // NB: set the wrapper type
				return t;
			}
		}

		internal unsafe global::LcOpTransform3fR* GetNativePtr()
		{
			void* __npValue = (void*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			// KeepAlive covers only the lookup, so the caller must keep this wrapper reachable for
			// as long as it uses the returned pointer.
			global::System.GC.KeepAlive(this);
			return (global::LcOpTransform3fR*)__npValue;
		}
	}
	#pragma warning restore 1591 // resume missing documentation warnings
}
