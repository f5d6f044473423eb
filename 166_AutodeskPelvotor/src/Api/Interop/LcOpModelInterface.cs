/*
 * Wraps a native model interface pointer in a NativeHandle with no operations of its own.
 * IsReadOnly is always false, and GetNativePtr hands internal code the raw pointer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpModelInterface : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpModelInterface(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcOpModelInterface lcOpModelInterface = new LcOpModelInterface(ref reserved);
			NativeHandleImpl.GetOwnership((NativeHandle)(object)lcOpModelInterface);
			return (NativeHandle)(object)lcOpModelInterface;
		}

		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		internal unsafe global::LcOpModelInterface* GetNativePtr()
		{
			void* handle = (void*)(System.IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			// Holds the wrapper reachable until the handle has been read, so it cannot be
			// collected between reading the handle and returning it.
			GC.KeepAlive((object)this);
			return (global::LcOpModelInterface*)handle;
		}
	}
}
