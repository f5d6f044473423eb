#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpRedlineList : LcOpRedlineListBase
	{
		#region NativeHandle overrides
		/// \cond DOXYGEN_EXCLUDE
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			if (queue && Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
			{
				throw new InvalidOperationException("Internal error: !Api::Interop::LcOpRedlineList should be supressed for eEXTERNAL");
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
						NativeMethods.DeleteRedlineListDelayed((global::LcOpRedlineList *) thisPtr);

					}
					else
					{
						global::LcOpRedlineList * thisPtr = (global::LcOpRedlineList *)(IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
						if(thisPtr != null)
						{
							NativeMethods.DeleteRedlineList(thisPtr, 1);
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
		protected LcOpRedlineList(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static unsafe NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpRedlineList handle = new LcOpRedlineList(ref reserved);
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
		public static unsafe LcOpRedlineList InternalCreator(IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
		{
			global::LcOpRedlineList * ptr = (global::LcOpRedlineList *)handleIn.ToPointer();
			if (ptr == null)
			{
				return null;
			}
			Internal.ApiImplementation.NativeHandleInit init = new Internal.ApiImplementation.NativeHandleInit();
			init.NativePtr = (void*)ptr;
			init.Ownership = ownership;
			init.Source = parent;
			LcOpRedlineList handle = new LcOpRedlineList(ref init);
			Internal.ApiImplementation.NativeHandleImpl.GetOwnership(handle);
			return handle;
		}
		/// \endcond
		#endregion


		/// \cond DOXYGEN_EXCLUDE
		internal unsafe global::LcOpRedlineList * GetNativePtr()
		{
			void * ptr = (void*)(IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::LcOpRedlineList *)ptr;
		}
		/// \endcond

		public unsafe void Clear()
		{
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			void * ptr = (void*)(IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			NativeMethods.ClearRedlineList((global::RedlineListBaseNative *)ptr);
			GC.KeepAlive(this);
		}
	}
}
