/*
 * Serves as the managed wrapper for a native simulation source and is the type
 * LcOpAnimatorInterface derives from. It holds the native pointer through NativeHandleImpl, and
 * its cleanup override decides how the native object is let go. A weak handle is released, and a
 * wrapped or reference-counted object is decremented when queued or deleted directly otherwise.
 * Other ownerships are left untouched. After cleanup the stored handle is zero, so GetNativePtr
 * then yields null.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpSimulationSource : NativeHandle
	{
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
        {
            // Queued cleanup of an eEXTERNAL wrapper throws before any native memory is touched.
            if (queue
                    && (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)))
            {
                throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOpSimulationSource should be supressed for eEXTERNAL");
            }

            void* nativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            // Keeps the wrapper reachable until its pointer has been read.
            System.GC.KeepAlive(this);

            if (null != nativeHandle)
            {
                var ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);

                if (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE == ownership)
                {
                    if (queue)
                    {
                        LcUWeakReferenceHandle* nativeWRHandle = (LcUWeakReferenceHandle*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
                        if (null != nativeWRHandle)
                        {
                            // The weak reference is set to zero before being released, so a later
                            // cleanup cannot release it twice.
                            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0);
                            NativeMethods.LcUWeakReferenceHandle__release(nativeWRHandle);
                        }
                    }
                    else
                    {
                        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
                else if (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER == ownership
                        || Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED == ownership)
                {
                    if (queue)
                    {
                        void* aNativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                        // Queued: one native reference is dropped, and no delete happens on this
                        // path.
                        NativeMethods.LcOpSimulationSource__refCt_Decr((global::LcOpSimulationSource*)aNativeHandle);
                    }
                    else
                    {
                        void* aNativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                        // Unqueued: the object is freed directly by NativeMethods.delete, given
                        // the pointer and 8.
                        NativeMethods.delete(aNativeHandle, 8);
                    }
                }
            }

            // Zeroing the handle makes any later cleanup find a null pointer and skip the release
            // steps.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
            System.GC.KeepAlive(this);
        }
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]  // init is passed as reference intentionally
		protected LcOpSimulationSource( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init ) : base( ref init )
		{
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]  // init is passed as reference intentionally
		public static NativeHandle InternalFactory( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved )
		{
			LcOpSimulationSource result = new LcOpSimulationSource( ref reserved );
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership( result );
			return result;
		}

		public override bool IsReadOnly
		{
			[return: System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.U1 )]
			get { return false; }
		}

		/// <summary>
		/// Returns the stored pointer cast to the native type, or null after cleanup.
		/// </summary>
		internal unsafe global::LcOpSimulationSource* GetNativePtr()
		{
			void* nativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( this ).ToPointer();
			System.GC.KeepAlive( this );
			return (global::LcOpSimulationSource*)nativeHandle;
		}
	}
}
