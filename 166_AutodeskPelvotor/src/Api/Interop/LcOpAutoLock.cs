using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.InteropHelpers;
using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// This class wraps a native Api::Interop::LcOpAutoLock.
	/// </summary>
	public partial class LcOpAutoLock : NativeHandle
	{
		/// <summary>
		/// No cleanup override here, so release follows the base class behaviour.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpAutoLock(ref NativeHandleInit init) : base(ref init) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		new public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var rc = new LcOpAutoLock(ref reserved);
			NativeHandleImpl.GetOwnership(rc);
			return rc;
		}

		/// <summary>
		/// Does this symbol refer to a global singleton object that is owned by C++
		/// and must never be modified.
		/// </summary>
		/// Remarks:
		/// <para>
		/// True if this object is an None globally defined singleton created in
		/// native code, false otherwise. 
		/// </para>
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Never read-only: not a native singleton.
				return false;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe LcOpAutoLock InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			global::LcOpAutoLock* ptr_raw = (global::LcOpAutoLock*)handleIn.ToPointer();
			// A null native pointer gives a null wrapper.
			if (ptr_raw == null) 
			{
				return null;
			}
			NativeHandleInit nh_init = new NativeHandleInit{NativePtr=(void*)ptr_raw,Ownership=ownership,Source=parent};
			var ndr_rc = new LcOpAutoLock(ref nh_init);
			NativeHandleImpl.GetOwnership(ndr_rc);
			return ndr_rc;
		}
		/// <summary>
		/// Returns the raw pointer; the wrapper must stay alive while the pointer is used.
		/// </summary>
		internal unsafe global::LcOpAutoLock* GetNativePtr()
		{
			IntPtr handle = NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::LcOpAutoLock*)handle.ToPointer();
		}
	}
}
