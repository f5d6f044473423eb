/*
 * Wraps a native smart tags object and adds a static call that clears smart tags in native code
 * without needing any wrapper. InternalCreator turns a raw pointer, an ownership and a parent into
 * a wrapper, and returns null for a null pointer. Cleanup releases weak handles. For eWRAPPER and
 * eREF_COUNTED ownership, it decrements the native reference count only when queued; the unqueued
 * path releases nothing and just drops the stored handle. The handle is zeroed at the end, so
 * later calls see a null pointer.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpSmartTags : NativeHandle
	{
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
        {
            if (queue
                    && (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)))
            {
                // Rejects a queued cleanup of an externally owned wrapper as an internal error,
                // before anything native is touched.
                throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOpSmartTags should be supressed for eEXTERNAL");
            }

            void* nativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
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
                            // Zeroing the stored weak reference first keeps a second cleanup from
                            // releasing it again.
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
                        // This decrement is the only step in this method that drops a reference to
                        // the smart tags object itself.
                        NativeMethods.LcOpSmartTags__refCt_Decr((global::LcOpSmartTags*)aNativeHandle);
                    }
                    else
                    {
                        void* aNativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                        // NO delete for eREF_COUNTED!
                    }
                }
            }

            // After this, GetNativePtr returns null and a repeated cleanup does nothing native.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
            System.GC.KeepAlive(this);
        }
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]  // init is passed as reference intentionally
		protected LcOpSmartTags( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init ) : base( ref init )
		{
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]  // init is passed as reference intentionally
		public static NativeHandle InternalFactory( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved )
		{
			LcOpSmartTags result = new LcOpSmartTags( ref reserved );
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership( result );
			return result;
		}

		public override bool IsReadOnly
		{
			[return: System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.U1 )]
			get { return false; }
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public static unsafe LcOpSmartTags InternalCreator( System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent )
		{
			LcOpSmartTags nativeHandle;
			global::LcOpSmartTags* nativePtr = (global::LcOpSmartTags*)handleIn.ToPointer();
			// Null in, null out: IntPtr.Zero yields no wrapper at all.
			if ( ( (void*)nativePtr ) == null )
			{
				return null;
			}
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit nativeInit;
			nativeInit.NativePtr = (void*)nativePtr;
			nativeInit.Ownership = ownership;
			// The parent is kept as the wrapper's source, which links it to the object it came
			// from.
			nativeInit.Source = parent;
			nativeHandle = new LcOpSmartTags( ref nativeInit );
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership( nativeHandle );
			return nativeHandle;
		}

		internal unsafe global::LcOpSmartTags* GetNativePtr()
		{
			void* nativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( this ).ToPointer();
			System.GC.KeepAlive( this );
			return (global::LcOpSmartTags*)nativeHandle;
		}

		/// <summary>
		/// Static and independent of any instance: it calls the native clear function directly and
		/// skips RuntimeChecks and the handle lookup, so no smart tags wrapper is needed.
		/// </summary>
		public static void ClearSmartTags()
		{
			NativeMethods.__nF_clearSmartTags();
		}
	}
}
