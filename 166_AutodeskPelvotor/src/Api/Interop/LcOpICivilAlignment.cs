/*
 * Managed wrapper for a native civil alignment object, and the type that
 * LcOpCivilAlignmentElement.GetAlignment returns. As shown, it supports only construction through
 * InternalFactory, a fixed false IsReadOnly, and typed access to the raw native pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
	#pragma warning disable 1591 // ignore missing documentation warnings
#pragma warning restore 0419

	public partial class LcOpICivilAlignment : NativeHandle
	{
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpICivilAlignment(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
			{}


		/// <summary>
		/// Entry point for the handle machinery: the init block already carries the pointer,
		/// ownership and source, and the wrapper is returned typed as NativeHandle.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpICivilAlignment t = new LcOpICivilAlignment(ref reserved);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership o = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(t); // NB: set the wrapper type
			return t;
		}

		/// Self-describing IsReadOnly
		public override bool IsReadOnly
		{
			 // NB: no setter generated because we are READ_WRITE
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get { return false; }
		}

		internal unsafe global::LcOpICivilAlignment* GetNativePtr()
		{
			void* __npValue = (void*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			// KeepAlive covers only the lookup, so the caller must keep this wrapper reachable for
			// as long as it uses the returned pointer.
			global::System.GC.KeepAlive(this);
			return (global::LcOpICivilAlignment*)__npValue;
		}
	}
	#pragma warning restore 1591 // resume missing documentation warnings
}
