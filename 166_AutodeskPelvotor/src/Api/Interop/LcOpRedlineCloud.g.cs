#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpRedlinePointList : Point2DList
	{
		#region NativeHandle overrides
		/// \cond DOXYGEN_EXCLUDE
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			if (queue && Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
			{
				throw new InvalidOperationException("Internal error: !Api::Interop::LcOpRedlinePointList should be supressed for eEXTERNAL");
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
						NativeMethods.DeleteRedlinePointListDelayed((global::LcOpRedlinePointList *) thisPtr);

					}
					else
					{
						global::LcOpRedlinePointList * thisPtr = (global::LcOpRedlinePointList *)(IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
						if(thisPtr != null)
						{
							NativeMethods.DeleteRedlinePointList(thisPtr, 1);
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
		protected LcOpRedlinePointList(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static unsafe NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpRedlinePointList handle = new LcOpRedlinePointList(ref reserved);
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
		public static unsafe LcOpRedlinePointList InternalCreator(IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
		{
			global::LcOpRedlinePointList * ptr = (global::LcOpRedlinePointList *)handleIn.ToPointer();
			if (ptr == null)
			{
				return null;
			}
			Internal.ApiImplementation.NativeHandleInit init = new Internal.ApiImplementation.NativeHandleInit();
			init.NativePtr = (void*)ptr;
			init.Ownership = ownership;
			init.Source = parent;
			LcOpRedlinePointList handle = new LcOpRedlinePointList(ref init);
			Internal.ApiImplementation.NativeHandleImpl.GetOwnership(handle);
			return handle;
		}
		/// \endcond
		#endregion


		/// \cond DOXYGEN_EXCLUDE
		internal unsafe global::LcOpRedlinePointList * GetNativePtr()
		{
			void * ptr = (void*)(IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::LcOpRedlinePointList *)ptr;
		}
		/// \endcond

		public unsafe void Add(Point2D pnt)
		{
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			void * ptr = (void*)(IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if ((object)pnt != null && pnt.IsDisposed)
			{
				throw new ArgumentException("Argument 'pnt' has been Disposed", "pnt");
			}
			LcLPos2f * pntPtr = null;
			if ((NativeHandle)pnt != (NativeHandle)null)
			{
				pntPtr = (LcLPos2f *)(IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(pnt);
			}
			NativeMethods.AddPoint2D((global::Point2DListNative *)ptr, pntPtr);
			GC.KeepAlive(pnt);
			GC.KeepAlive(this);
		}
	}

	public class LcOpRedlineCloud : LcOpRedline
	{
		#region NativeHandle overrides
		/// \cond DOXYGEN_EXCLUDE
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpRedlineCloud(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static unsafe NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpRedlineCloud handle = new LcOpRedlineCloud(ref reserved);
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
		internal unsafe global::LcOpRedlineCloud * GetNativePtr()
		{
			void * ptr = (void*)(IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::LcOpRedlineCloud *)ptr;
		}
		/// \endcond
	}
}
