/*
 * Wraps a native element class object and exposes its name as a managed string. InternalCreator or
 * InternalFactory binds the wrapper to a pointer and an ownership mode. InternalCleanup picks a
 * release path from the ownership mode and whether the cleanup is queued, then always zeroes the
 * stored handle. GetName reads the native object directly instead of calling a NativeFunctions
 * accessor.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpElementClass : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected unsafe override void InternalCleanup([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
		{
			// Queued cleanup must never see an eEXTERNAL wrapper. In the direct path an eEXTERNAL
			// wrapper falls through the switch and only has its handle cleared.
			if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
			{
				throw new global::System.InvalidOperationException("Internal error: !Api::Interop::LcOpElementClass should be supressed for eEXTERNAL");
			}
			global::LcOpElementClass* ptr = (global::LcOpElementClass*)(void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			global::System.GC.KeepAlive(this);
			// A zero handle skips all release work but still reaches the final reset.
			if (ptr != null)
			{
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership nativeHandleOwnership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
				switch (nativeHandleOwnership)
				{
					// For an owned pointer, the queued path passes it to uzt and the direct path
					// passes it to uzs with 1u, after re-reading the handle.
					case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER:
					case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED:
					{
						if (queue)
						{
							void* handle = (void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
							global::System.GC.KeepAlive(this);
							NativeFunctions.uzt((global::LcOpElementClass*)handle);
						}
						else
						{
							ptr = (global::LcOpElementClass*)(void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
							global::System.GC.KeepAlive(this);
							if (ptr != null)
							{
								NativeFunctions.uzs(ptr, 1u);
							}
						}
						break;
					}
					// The stored weak reference is set to zero before ssz receives it, so the
					// wrapper cannot hand it off a second time. The direct path delegates to
					// CleanupAnyWeakRef.
					case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE:
					{
						if (queue)
						{
							LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
							if (weakRef != null)
							{
								Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0L);
								NativeFunctions.ssz(weakRef);
							}
						}
						else
						{
							Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
						}
						break;
					}
				}
			}
			// Zeroing happens after the switch for every ownership mode, so after cleanup
			// GetNativePtr returns zero.
			global::System.IntPtr emptyHandle = (global::System.IntPtr)0;
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, emptyHandle);
			global::System.GC.KeepAlive(this);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcOpElementClass(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		/// <summary>
		/// Builds from the caller's init record without a null check.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpElementClass instance = new LcOpElementClass(ref reserved);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(instance);
			return (NativeHandle)(object)instance;
		}

		public override bool IsReadOnly
		{
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		/// <summary>
		/// A zero handleIn yields null. Any other pointer is stored with the given ownership mode
		/// and the parent as Source.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe LcOpElementClass InternalCreator(global::System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
		{
			LcOpElementClass result;
			global::LcOpElementClass* ptr = (global::LcOpElementClass*)(void*)handleIn;
			if (ptr == null)
			{
				result = null;
			}
			else
			{
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init;
				init.NativePtr = ptr;
				init.Ownership = ownership;
				init.Source = parent;
				LcOpElementClass instance = new LcOpElementClass(ref init);
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership2 = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(instance);
				result = instance;
			}
			return result;
		}

		internal unsafe global::LcOpElementClass* GetNativePtr()
		{
			void* handle = (void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			global::System.GC.KeepAlive(this);
			return (global::LcOpElementClass*)(void*)handle;
		}

		/// <summary>
		/// RuntimeChecks runs in read mode. The first eight bytes of the native object are then
		/// taken as a long and passed to MarshalFromAscii, so the name pointer is read from offset
		/// zero of that object.
		/// </summary>
		public unsafe string GetName()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			void* handle = (void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			global::System.GC.KeepAlive(this);
			string result = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.MarshalFromAscii(*(long*)handle);
			global::System.GC.KeepAlive(this);
			return result;
		}
	}
}
