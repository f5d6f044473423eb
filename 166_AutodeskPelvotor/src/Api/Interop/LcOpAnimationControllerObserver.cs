/*
 * Wraps a native animation controller observer pointer in a NativeHandle and adds no operations of
 * its own beyond handing the raw pointer to internal code. Apart from subclasses, instances are
 * built by InternalFactory from a prepared init record, and IsReadOnly always reports false.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpAnimationControllerObserver : NativeHandle
	{
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcOpAnimationControllerObserver(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcOpAnimationControllerObserver lcOpAnimationControllerObserver = new LcOpAnimationControllerObserver(ref reserved);
			NativeHandleImpl.GetOwnership((NativeHandle)(object)lcOpAnimationControllerObserver);
			return (NativeHandle)(object)lcOpAnimationControllerObserver;
		}

		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		internal unsafe global::LcOpAnimationControllerObserver* GetNativePtr()
		{
			void* handle = (void*)(System.IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			// Keeps the wrapper reachable until the handle has been read, so it cannot be
			// collected between that read and the return.
			GC.KeepAlive((object)this);
			return (global::LcOpAnimationControllerObserver*)handle;
		}
	}
}
