#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpRedlineListBase : NativeHandle
	{
		#region NativeHandle overrides
		/// \cond DOXYGEN_EXCLUDE
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			if (queue && Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
			{
				throw new InvalidOperationException("Internal error: !Api::Interop::LcOpRedlineListBase should be supressed for eEXTERNAL");
			}

			void* ptr = (void*)(IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (ptr != null)
			{
				Internal.ApiImplementation.NativeHandleOwnership ownership = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
				if (ownership == Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER || ownership == Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED)
				{
					if (queue)
					{
						void* thisPtr = (void*)(IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
						NativeMethods.DeleteRedlineListBaseDelayed((global::RedlineListBaseNative *) thisPtr);

					}
					else
					{
						global::RedlineListBaseNative * thisPtr = (global::RedlineListBaseNative *)(IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
						if(thisPtr != null)
						{
							NativeMethods.DeleteRedlineListBase(thisPtr, 1);
						}
					}
				}
				else if (ownership == Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE)
				{
					if (queue)
					{
						LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
						if (weakRef != null)
						{
							Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0L);
							NativeMethods.ReleaseWeakReference(weakRef);
						}
					}
					else
					{
						Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
					}
				}
			}
			Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, IntPtr.Zero);
			GC.KeepAlive(this);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpRedlineListBase(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static unsafe NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpRedlineListBase handle = new LcOpRedlineListBase(ref reserved);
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
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe LcOpRedlineListBase InternalCreator(IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
		{
			global::RedlineListBaseNative * ptr = (global::RedlineListBaseNative *)handleIn.ToPointer();
			if (ptr == null)
			{
				return null;
			}
			Internal.ApiImplementation.NativeHandleInit init = new Internal.ApiImplementation.NativeHandleInit();
			init.NativePtr = (void*)ptr;
			init.Ownership = ownership;
			init.Source = parent;
			LcOpRedlineListBase handle = new LcOpRedlineListBase(ref init);
			Internal.ApiImplementation.NativeHandleImpl.GetOwnership(handle);
			return handle;
		}
		/// \endcond
		#endregion


		/// \cond DOXYGEN_EXCLUDE
		internal unsafe global::RedlineListBaseNative * GetNativePtr()
		{
			void * ptr = (void*)(IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::RedlineListBaseNative *)ptr;
		}
		/// \endcond
	}
}
