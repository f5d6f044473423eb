/*
 * Wraps a native scene constants object behind NativeHandle with the same creation and ownership
 * handling as the other wrappers, but it has no accessor methods. Its direct cleanup of an owned
 * pointer calls Module1.delete with the handle and 1uL instead of a NativeFunctions release.
 * Queued cleanup calls uze, and weak references follow the usual clear-then-ssz order.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpSceneConstants : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected unsafe override void InternalCleanup([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
		{
			// A queued cleanup of an eEXTERNAL wrapper throws. A direct cleanup of one skips the
			// switch and only zeroes the handle.
			if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
			{
				throw new global::System.InvalidOperationException("Internal error: !Api::Interop::LcOpSceneConstants should be supressed for eEXTERNAL");
			}
			void* handle = (void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			global::System.GC.KeepAlive(this);
			// The null test is done on the untyped handle, and a zero value goes straight to the
			// reset below.
			if (handle != null)
			{
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership nativeHandleOwnership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
				switch (nativeHandleOwnership)
				{
					// The queued path hands the handle to uze. The direct path re-reads the handle
					// and passes it with 1uL to Module1.delete.
					case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER:
					case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED:
					{
						if (queue)
						{
							void* queuedHandle = (void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
							global::System.GC.KeepAlive(this);
							NativeFunctions.uze((global::LcOpSceneConstants*)queuedHandle);
						}
						else
						{
							void* ownedHandle = (void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
							global::System.GC.KeepAlive(this);
							global::Module1.delete(ownedHandle, 1uL);
						}
						break;
					}
					// The weak reference is zeroed on the wrapper before ssz is called. The direct
					// path uses CleanupAnyWeakRef.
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
			// Clearing the handle for every ownership mode leaves the wrapper with a zero pointer
			// after cleanup.
			global::System.IntPtr emptyHandle = (global::System.IntPtr)0;
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, emptyHandle);
			global::System.GC.KeepAlive(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpSceneConstants(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpSceneConstants instance = new LcOpSceneConstants(ref reserved);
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
		/// Maps a zero pointer to null. Otherwise the pointer, the ownership mode and the parent go
		/// into the init record used by the protected constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe LcOpSceneConstants InternalCreator(global::System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
		{
			LcOpSceneConstants result;
			global::LcOpSceneConstants* ptr = (global::LcOpSceneConstants*)(void*)handleIn;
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
				LcOpSceneConstants instance = new LcOpSceneConstants(ref init);
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership2 = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(instance);
				result = instance;
			}
			return result;
		}

		/// <summary>
		/// Casts the stored handle to the native scene constants type and returns zero after
		/// cleanup.
		/// </summary>
		internal unsafe global::LcOpSceneConstants* GetNativePtr()
		{
			void* handle = (void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			global::System.GC.KeepAlive(this);
			return (global::LcOpSceneConstants*)(void*)handle;
		}
	}
}
