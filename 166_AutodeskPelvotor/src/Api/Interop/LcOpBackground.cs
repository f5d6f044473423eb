/*
 * Wraps a native background object so managed code can read and change its style and indexed
 * colours. InternalCreator or InternalFactory binds a wrapper to a native pointer and an ownership
 * mode. The public methods fetch that pointer from NativeHandleImpl and pass it to NativeFunctions
 * calls. InternalCleanup releases the native side according to the ownership mode and then zeroes
 * the stored handle. Each method that reads the handle calls GC.KeepAlive(this) after fetching it,
 * so the wrapper stays reachable at that point. Colours come back as eEXTERNAL Color wrappers
 * pointing into native memory that this wrapper's cleanup does not pass to any release call.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpBackground : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected unsafe override void InternalCleanup([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
		{
			// A queued cleanup of an eEXTERNAL wrapper is treated as an internal error. A
			// non-queued cleanup of an eEXTERNAL wrapper matches no case below, so it releases
			// nothing and only clears the handle.
			if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
			{
				throw new global::System.InvalidOperationException("Internal error: !Api::Interop::LcOpBackground should be supressed for eEXTERNAL");
			}
			global::LcOpBackground* ptr = (global::LcOpBackground*)(void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			global::System.GC.KeepAlive(this);
			// A zero handle skips every release call but still reaches the reset at the end, so
			// calling cleanup twice only re-zeroes the handle.
			if (ptr != null)
			{
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership nativeHandleOwnership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
				switch (nativeHandleOwnership)
				{
					// For an owned pointer, the queued path hands it to uzo and the direct path
					// hands it to uzn with 1u. Each branch re-reads the handle rather than reusing
					// ptr.
					case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER:
					case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED:
					{
						if (queue)
						{
							void* handle = (void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
							global::System.GC.KeepAlive(this);
							NativeFunctions.uzo((global::LcOpBackground*)handle);
						}
						else
						{
							ptr = (global::LcOpBackground*)(void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
							global::System.GC.KeepAlive(this);
							if (ptr != null)
							{
								NativeFunctions.uzn(ptr, 1u);
							}
						}
						break;
					}
					// The weak reference is cleared on the wrapper before it is passed to ssz, so
					// the wrapper never keeps a pointer that has already been handed off. The
					// direct path leaves this work to CleanupAnyWeakRef.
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
			// The handle is zeroed last, so any later GetHandle on this wrapper yields zero.
			global::System.IntPtr emptyHandle = (global::System.IntPtr)0;
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, emptyHandle);
			global::System.GC.KeepAlive(this);
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcOpBackground(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		/// <summary>
		/// Builds the wrapper straight from a caller-filled init record with no null check, unlike
		/// InternalCreator.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpBackground instance = new LcOpBackground(ref reserved);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(instance);
			return (NativeHandle)(object)instance;
		}

		/// <summary>
		/// Reports the wrapper as writable in every case.
		/// </summary>
		public override bool IsReadOnly
		{
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		/// <summary>
		/// A zero handleIn returns null instead of a wrapper. Otherwise, for example, a non-zero
		/// pointer with eWEAK_REFERENCE and a parent becomes a wrapper whose init record carries
		/// all three, with the parent stored as Source.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe LcOpBackground InternalCreator(global::System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
		{
			LcOpBackground result;
			global::LcOpBackground* ptr = (global::LcOpBackground*)(void*)handleIn;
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
				LcOpBackground instance = new LcOpBackground(ref init);
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership2 = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(instance);
				result = instance;
			}
			return result;
		}

		internal unsafe global::LcOpBackground* GetNativePtr()
		{
			void* handle = (void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			global::System.GC.KeepAlive(this);
			return (global::LcOpBackground*)(void*)handle;
		}

		/// <summary>
		/// RuntimeChecks runs with true before the read. The native enum is cast to the managed one
		/// by numeric value, so the two enums must keep matching values.
		/// </summary>
		public unsafe LcOpBackgroundBackgroundStyle GetStyle()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			void* handle = (void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			global::System.GC.KeepAlive(this);
			global::LcOpBackground.BackgroundStyle backgroundStyle = NativeFunctions.uzl((global::LcOpBackground*)handle);
			global::System.GC.KeepAlive(this);
			return (LcOpBackgroundBackgroundStyle)backgroundStyle;
		}

		/// <summary>
		/// RuntimeChecks runs with false before the write, and the managed style crosses to native
		/// by numeric cast.
		/// </summary>
		public unsafe void SetStyle(LcOpBackgroundBackgroundStyle background_style)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			void* handle = (void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			global::System.GC.KeepAlive(this);
			NativeFunctions.uzk((global::LcOpBackground*)handle, (global::LcOpBackground.BackgroundStyle)background_style);
			global::System.GC.KeepAlive(background_style);
			global::System.GC.KeepAlive(this);
		}

		/// <summary>
		/// The Color returned wraps the pointer from uzj as eEXTERNAL with this wrapper as its
		/// parent.
		/// </summary>
		public unsafe Color GetColor(LcOpBackgroundColorIndex index)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			void* handle = (void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			global::System.GC.KeepAlive(this);
			LcLColor3f* color = NativeFunctions.uzj((global::LcOpBackground*)handle, (global::LcOpBackground.ColorIndex)index);
			global::System.GC.KeepAlive(index);
			return Color.InternalCreator((global::System.IntPtr)(void*)color, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);
		}

		/// <summary>
		/// Needs no instance. The Color wraps the pointer from uzi as eEXTERNAL with no parent.
		/// </summary>
		public static unsafe Color GetDefaultColor(LcOpBackgroundColorIndex index)
		{
			LcLColor3f* defaultVal = NativeFunctions.uzi((global::LcOpBackground.ColorIndex)index);
			global::System.GC.KeepAlive(index);
			return Color.InternalCreator((global::System.IntPtr)(void*)defaultVal, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
		}

		public static LcOpBackgroundBackgroundStyle GetDefaultStyle()
		{
			return (LcOpBackgroundBackgroundStyle)NativeFunctions.uzh();
		}

		/// <summary>
		/// The handle is read before the argument checks, so RuntimeChecks can throw before any
		/// argument error does. The null test goes through the NativeHandle comparison, and a
		/// disposed colour is rejected before its handle is read.
		/// </summary>
		public unsafe void SetColor(LcOpBackgroundColorIndex index, Color color)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			void* handle = (void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			global::System.GC.KeepAlive(this);
			if ((NativeHandle)null == (NativeHandle)color)
			{
				throw new global::System.ArgumentNullException("color", "Argument 'color' is null");
			}
			if ((object)color != null && color.IsDisposed)
			{
				throw new global::System.ArgumentException("Argument 'color' has been Disposed", "color");
			}
			LcLColor3f* color2 = (LcLColor3f*)(void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(color);
			NativeFunctions.uzg((global::LcOpBackground*)handle, (global::LcOpBackground.ColorIndex)index, color2);
			global::System.GC.KeepAlive(index);
			global::System.GC.KeepAlive(color);
			global::System.GC.KeepAlive(this);
		}

		/// <summary>
		/// Passes the handle to uzf after the same RuntimeChecks call that SetStyle uses.
		/// </summary>
		public unsafe void Reset()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			void* handle = (void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			global::System.GC.KeepAlive(this);
			NativeFunctions.uzf((global::LcOpBackground*)handle);
			global::System.GC.KeepAlive(this);
		}
	}
}
