/*
 * Wraps a native gizmo list and controls how it is released when the managed wrapper is cleaned
 * up. InternalCreator builds a wrapper from a raw pointer, an ownership and a parent, or returns
 * null for a null pointer. GetNativePtr hands the typed pointer back to other interop code.
 * Cleanup reads the ownership stored for the wrapper. Weak references release their weak handle,
 * while eWRAPPER and eREF_COUNTED lists are either decremented or destructed, depending on the
 * queue flag. Unless the opening check throws, the stored handle is zeroed at the end.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpGizmoList : NativeHandle
	{
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
        {
            if (queue
                    && (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this)))
            {
                // A queued cleanup of an externally owned list is an internal error and is
                // rejected before anything is released.
                throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOpGizmoList should be supressed for eEXTERNAL");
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
                            // Clearing the stored weak reference before releasing it keeps a
                            // repeated cleanup from releasing the same handle again.
                            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0);
                            NativeMethods.LcUWeakReferenceHandle__release(nativeWRHandle);
                        }
                    }
                    else
                    {
                        // Unqueued weak cleanup is handed to NativeHandleImpl, which clears
                        // whatever weak reference the wrapper still holds.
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
                        // Queued route: drops one native reference instead of destroying the list.
                        NativeMethods.LcOpGizmoList__refCt_Decr((__global__LcOpGizmoList*)aNativeHandle);
                    }
                    else
                    {
                        __global__LcOpGizmoList* aNativeHandle = (__global__LcOpGizmoList*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                        // The other wrappers in these files call NativeMethods.delete here. This
                        // one instead re-tests the typed pointer and runs the list's native
                        // destructor with argument 1.
                        if (null != aNativeHandle)
                        {
                            NativeMethods.LcOpGizmoList__destruct(aNativeHandle, 1);
                        }
                    }
                }
            }

            // Once the handle is zeroed, GetNativePtr returns null and a second cleanup skips all
            // native steps.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
            System.GC.KeepAlive(this);
        }
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]  // init is passed as reference intentionally
		protected LcOpGizmoList( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init ) : base( ref init )
		{
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]  // init is passed as reference intentionally
		public static NativeHandle InternalFactory( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved )
		{
			LcOpGizmoList result = new LcOpGizmoList( ref reserved );
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership( result );
			return result;
		}

		public override bool IsReadOnly
		{
			[return: System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.U1 )]
			get { return false; }
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public static unsafe LcOpGizmoList InternalCreator( System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent )
		{
			LcOpGizmoList nativeHandle;
			__global__LcOpGizmoList* nativePtr = (__global__LcOpGizmoList*)handleIn.ToPointer();
			// A null native pointer gives a null wrapper, so IntPtr.Zero returns null rather than
			// a wrapper over nothing.
			if ( ( (void*)nativePtr ) == null )
			{
				return null;
			}
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit nativeInit;
			nativeInit.NativePtr = (void*)nativePtr;
			nativeInit.Ownership = ownership;
			// The parent is stored as the wrapper's source, which links the list to the object it
			// was obtained from.
			nativeInit.Source = parent;
			nativeHandle = new LcOpGizmoList( ref nativeInit );
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership( nativeHandle );
			return nativeHandle;
		}

		/// <summary>
		/// Returns null once cleanup has zeroed the handle, so callers must check before
		/// dereferencing.
		/// </summary>
		internal unsafe __global__LcOpGizmoList* GetNativePtr()
		{
			void* nativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( this ).ToPointer();
			System.GC.KeepAlive( this );
			return (__global__LcOpGizmoList*)nativeHandle;
		}
	}
}
