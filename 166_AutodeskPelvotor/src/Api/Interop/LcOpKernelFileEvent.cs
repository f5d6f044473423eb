using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.InteropHelpers;
using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// This class wraps a native Api::Interop::LcOpKernelFileEvent.
	/// </summary>
	public class LcOpKernelFileEvent : LcOpStateEvent
	{
		/// <summary>
		/// Derives from LcOpStateEvent and shares its handle and release behaviour.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpKernelFileEvent(ref NativeHandleInit init) : base(ref init) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		new public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var rc = new LcOpKernelFileEvent(ref reserved);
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
		/// <summary>
		/// Hides the base getter; it reads the same handle but casts it to the file event type.
		/// </summary>
		internal new unsafe global::LcOpKernelFileEvent* GetNativePtr()
		{
			IntPtr handle = NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::LcOpKernelFileEvent*)handle.ToPointer();
		}
	}
}
