/*
 * Wraps a native scene reference pointer behind NativeHandle with only a constructor, a factory
 * and a typed pointer accessor. It has no cleanup override and no creator of its own.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpSceneRef : NativeHandle
	{
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcOpSceneRef(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		/// <summary>
		/// Creates the wrapper from a caller-filled init record with no null check on the pointer.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpSceneRef instance = new LcOpSceneRef(ref reserved);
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
		/// Returns the stored handle cast to the native scene reference type, or zero once the
		/// handle has been cleared.
		/// </summary>
		internal unsafe global::LcOpSceneRef* GetNativePtr()
		{
			void* handle = (void*)(global::System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			global::System.GC.KeepAlive(this);
			return (global::LcOpSceneRef*)(void*)handle;
		}
	}
}
