/*
 * Wraps a native delta element as a subclass of LcOpElement and keeps that base's behaviour apart
 * from the factory and the typed pointer. It defines no cleanup override of its own.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpDeltaElement : LcOpElement
	{
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcOpDeltaElement(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		/// <summary>
		/// Declared new, so the static factory reached through this type builds an LcOpDeltaElement
		/// rather than a plain LcOpElement.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static new NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpDeltaElement instance = new LcOpDeltaElement(ref reserved);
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
		/// Hides the base accessor so callers holding this type get the delta element pointer type,
		/// read from the same stored handle.
		/// </summary>
		internal new unsafe global::LcOpDeltaElement* GetNativePtr()
		{
			void* handle = (void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			global::System.GC.KeepAlive(this);
			return (global::LcOpDeltaElement*)(void*)handle;
		}
	}
}
