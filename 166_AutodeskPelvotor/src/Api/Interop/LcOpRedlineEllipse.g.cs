#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpRedlineEllipse : LcOpRedline
	{
		#region NativeHandle overrides
		/// \cond DOXYGEN_EXCLUDE
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpRedlineEllipse(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static unsafe NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpRedlineEllipse handle = new LcOpRedlineEllipse(ref reserved);
			Internal.ApiImplementation.NativeHandleOwnership ownership = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(handle);
			return handle;
		}
		public override bool IsReadOnly
		{
			[return:MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}
		/// \endcond
		#endregion


		/// \cond DOXYGEN_EXCLUDE
		internal unsafe global::LcOpRedlineEllipse * GetNativePtr()
		{
			void * ptr = (void*)(IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::LcOpRedlineEllipse *)ptr;
		}
		/// \endcond
	}
}
