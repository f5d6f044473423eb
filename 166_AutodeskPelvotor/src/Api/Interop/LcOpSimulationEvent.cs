/*
 * Wraps a native simulation event handle, covering creation from a raw pointer and release by
 * ownership. InternalCreator returns null for a zero pointer and otherwise builds a wrapper from
 * the pointer, ownership and parent. InternalCleanup uses the recorded ownership and the queue
 * flag to choose Release, Dispose, weak-reference disposal or CleanupAnyWeakRef, then always
 * zeroes the handle unless it threw first.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// This is used by the simulation to trigger events.
    /// </summary>
    public class LcOpSimulationEvent : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
		    // Asking for queued cleanup of an eEXTERNAL event throws, and the handle is left as it
		    // was.
		    if ((queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
		    {
			    throw new InvalidOperationException("Internal error: !Api::Interop::LcOpSimulationEvent should be supressed for eEXTERNAL");
		    }
		    global::LcOpSimulationEvent* thisPtr = (global::LcOpSimulationEvent*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
		    // With a zero handle there is nothing native to free, so control drops straight to
		    // resetting the handle.
		    if (thisPtr != null)
		    {
			    NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
			    switch (ownership)
			    {
			    case NativeHandleOwnership.eWRAPPER:
			    case NativeHandleOwnership.eREF_COUNTED:
				    {
					    // Queued cleanup drops the native reference with Release; direct cleanup
					    // calls Dispose with 1U instead.
					    if (queue)
					    {
						    global::LcOpSimulationEvent* ptr = (global::LcOpSimulationEvent*)NativeHandleImpl.GetHandle(this);
                            GC.KeepAlive(this);
						    global::LcOpSimulationEvent.Release(ptr);
					    }
					    else
					    {
						    global::LcOpSimulationEvent* ptr = (global::LcOpSimulationEvent*)NativeHandleImpl.GetHandle(this);
                            GC.KeepAlive(this);
						    // Dispose is called only after this second read confirms a non-null
						    // pointer.
						    if (ptr != null)
						    {
							    global::LcOpSimulationEvent.Dispose(ptr, 1U);
						    }
					    }
				    }
				    break;
			    case NativeHandleOwnership.eWEAK_REFERENCE:
				    // Queued cleanup of a weak reference disposes the weak-reference handle
				    // directly; direct cleanup hands it to CleanupAnyWeakRef.
				    if (queue)
				    {
					    LcUWeakReferenceHandle* ptr = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
					    if (ptr != null)
					    {
						    // Zeroing the stored weak reference first means the wrapper never
						    // points at the disposed weak-reference handle.
						    NativeHandleImpl.SetWeakRef(this, 0L);
						    LcUWeakReferenceHandle.Dispose(ptr);
					    }
				    }
				    else
				    {
					    NativeHandleImpl.CleanupAnyWeakRef(this);
				    }
				    break;
			    }
		    }
		    // Runs after every ownership case, including ones with no switch branch, so a cleaned
		    // wrapper always reports a zero handle.
		    NativeHandleImpl.SetHandle(this, (IntPtr)0L);
            GC.KeepAlive(this);
        }

	    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	    protected LcOpSimulationEvent(ref NativeHandleInit init)
		    : base(ref init)
	    {            
        }

		[EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var p = new LcOpSimulationEvent(ref reserved);
			NativeHandleImpl.GetOwnership(p);
			return p;
		}

		/// <summary>
		/// Returns <see langword="true"/> if the element is not able to be modified or deleted.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">Can be thrown by the getter.</exception>
		public override bool IsReadOnly
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}


        [EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe LcOpSimulationEvent InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcOpSimulationEvent* ptr = (global::LcOpSimulationEvent*)handleIn.ToPointer();

            // For example, IntPtr.Zero returns null here and no wrapper is created.
            if (null == ptr)
            {
                return null;
            }
			
			NativeHandleInit reserved;
			reserved.NativePtr = ptr;
			reserved.Ownership = ownership;
			// The parent is kept as Source alongside the pointer and ownership that cleanup later
			// reads.
			reserved.Source = parent;

			var p = new LcOpSimulationEvent(ref reserved);
			NativeHandleImpl.GetOwnership(p);
			return p;
        }
	    
		/// <summary>
		/// Returns zero after cleanup, since InternalCleanup resets the handle.
		/// </summary>
		internal unsafe global::LcOpSimulationEvent* GetNativePtr()
		{
            global::LcOpSimulationEvent* value = (global::LcOpSimulationEvent*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return value;
		}
	}
}
