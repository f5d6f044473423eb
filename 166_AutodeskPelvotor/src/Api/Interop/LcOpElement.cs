/*
 * Wraps a native element pointer. It serves as the base class for LcOpDeltaElement and defines no
 * InternalCleanup of its own. InternalCreator and InternalFactory both produce wrappers through
 * the protected constructor.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpElement : NativeHandle
	{
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcOpElement(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpElement instance = new LcOpElement(ref reserved);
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
		/// Returns null for IntPtr.Zero. Otherwise it fills a zero-initialised NativeHandleInit
		/// with the pointer, the ownership mode and the parent as Source. Unlike InternalFactory,
		/// it constructs a plain LcOpElement even when called for a subclass.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe LcOpElement InternalCreator(global::System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
		{
			if (handleIn == global::System.IntPtr.Zero)
				return null;
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit();
			reserved.NativePtr = handleIn.ToPointer();
			reserved.Ownership = ownership;
			reserved.Source = parent;
			return new LcOpElement(ref reserved);
		}

		/// <summary>
		/// Reads the stored handle and returns zero once cleanup has cleared it.
		/// </summary>
		internal unsafe global::LcOpElement* GetNativePtr()
		{
			void* handle = (void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			global::System.GC.KeepAlive(this);
			return (global::LcOpElement*)(void*)handle;
		}
	}
}
