/*
 * Wraps a native animator interface object so managed code can reach it, and releases that object
 * according to the ownership recorded for the wrapper. The static getter asks native code for the
 * object and wraps it as eEXTERNAL with no parent. Cleanup then leaves such an object alone, while
 * other ownerships lead to a weak-handle release, a reference-count decrement or a direct delete.
 * Every native pointer is read through NativeHandleImpl. The pointer stored there is zeroed at the
 * end of cleanup, so later reads get a null pointer.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcOpAnimatorInterface : LcOpSimulationSource
	{
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
        {
            // A queued cleanup of an externally owned wrapper counts as an internal error and
            // stops before any handle is touched.
            if (queue
                    && (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)))
            {
                throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOpAnimatorInterface should be supressed for eEXTERNAL");
            }

            void* nativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            // Keeps the wrapper reachable until its pointer has been read, so collecting this
            // object cannot start its cleanup in between.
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
                            // The stored weak reference is cleared before it is released, so a
                            // second cleanup finds zero and does not release the same handle
                            // twice.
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
                        // Queued route: drops one native reference, and no delete happens on this
                        // path.
                        NativeMethods.LcOpAnimatorInterface__refCt_Decr((global::LcOpAnimatorInterface*)aNativeHandle);
                    }
                    else
                    {
                        void* aNativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                        // Unqueued route: frees the native object directly through
                        // NativeMethods.delete, passing the pointer and 8.
                        NativeMethods.delete(aNativeHandle, 8);
                    }
                }
            }

            // Zeroing the handle means a repeated cleanup sees a null pointer and skips every
            // native release step.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
            System.GC.KeepAlive(this);
        }
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]  // init is passed as reference intentionally
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		protected LcOpAnimatorInterface( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init ) : base( ref init )
		{
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]  // init is passed as reference intentionally
		public static NativeHandle InternalFactory( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved )
		{
			LcOpAnimatorInterface result = new LcOpAnimatorInterface( ref reserved );
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership( result );
			return result;
		}

		public override bool IsReadOnly
		{
			[return: System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.U1 )]
			get { return false; }
		}

		internal unsafe global::LcOpAnimatorInterface* GetNativePtr()
		{
			void* nativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( this ).ToPointer();
			System.GC.KeepAlive( this );
			return (global::LcOpAnimatorInterface*)nativeHandle;
		}

		/// <summary>
		/// External creator from __nF_getAnimatorInterface
		/// </summary>
		public static unsafe Autodesk.Pelvotor.Api.Interop.LcOpAnimatorInterface GetAnimatorInterface()
		{
			// The returned object is wrapped as eEXTERNAL with a null parent, so the cleanup above
			// never decrements or deletes it for this wrapper.
			return InternalCreator( new System.IntPtr( NativeMethods.__nF_getAnimatorInterface() ), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null );
		}
	}
}
