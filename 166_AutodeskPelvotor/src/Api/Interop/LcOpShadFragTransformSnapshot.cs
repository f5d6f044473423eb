/*
 * Wraps a native transform snapshot handle and decides how that handle is freed. InternalCreator
 * turns a raw pointer into a wrapper, returning null for a zero pointer. InternalCleanup later
 * frees the native side according to the ownership recorded for the wrapper and then zeroes the
 * stored handle. The queue flag chooses between Release or weak-reference disposal and the direct
 * Dispose or CleanupAnyWeakRef path; for an externally owned handle the queued path is refused.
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
	/// This provides a snapshot of the transform of a shad frag.
	/// </summary>
	public class LcOpShadFragTransformSnapshot : NativeHandle
	{
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
		    // Queued cleanup of an eEXTERNAL handle is an internal error and throws before
		    // anything is freed or zeroed.
		    if ((queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
		    {
			    throw new InvalidOperationException("Internal error: !Api::Interop::LcOpShadFragTransformSnapshot should be supressed for eEXTERNAL");
		    }
		    global::LcOpShadFragTransformSnapshot* thisPtr = (global::LcOpShadFragTransformSnapshot*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
		    // A handle that is already zero skips all release work and only gets reset again
		    // below.
		    if (thisPtr != null)
		    {
			    NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
			    switch (ownership)
			    {
			    case NativeHandleOwnership.eWRAPPER:
			    case NativeHandleOwnership.eREF_COUNTED:
				    {
					    // Wrapper-owned and ref-counted handles share one branch: the queued path
					    // calls Release, the direct path calls Dispose with 1U.
					    if (queue)
					    {
						    global::LcOpShadFragTransformSnapshot* ptr = (global::LcOpShadFragTransformSnapshot*)NativeHandleImpl.GetHandle(this);
                            GC.KeepAlive(this);
						    global::LcOpShadFragTransformSnapshot.Release(ptr);
					    }
					    else
					    {
						    global::LcOpShadFragTransformSnapshot* ptr = (global::LcOpShadFragTransformSnapshot*)NativeHandleImpl.GetHandle(this);
                            GC.KeepAlive(this);
						    // The handle is reread here and Dispose runs only when it is non-null.
						    if (ptr != null)
						    {
							    global::LcOpShadFragTransformSnapshot.Dispose(ptr, 1U);
						    }
					    }
				    }
				    break;
			    case NativeHandleOwnership.eWEAK_REFERENCE:
				    // For a weak reference, the queued path disposes the weak-reference handle
				    // itself, while the direct path leaves the work to CleanupAnyWeakRef.
				    if (queue)
				    {
					    LcUWeakReferenceHandle* ptr = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
					    if (ptr != null)
					    {
						    // The stored weak reference is zeroed before its handle is disposed,
						    // so the wrapper no longer holds the freed pointer.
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
		    // Reached for every ownership that passed the first check, including those the switch
		    // ignores, such as eEXTERNAL on the direct path, so the wrapper keeps no pointer once
		    // cleanup returns.
		    NativeHandleImpl.SetHandle(this, (IntPtr)0L);
            GC.KeepAlive(this);
        }

		[EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpShadFragTransformSnapshot(ref NativeHandleInit init)
			: base(ref init)
		{            
		}

		[EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var p = new LcOpShadFragTransformSnapshot(ref reserved);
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
		public static unsafe LcOpShadFragTransformSnapshot InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcOpShadFragTransformSnapshot* ptr = (global::LcOpShadFragTransformSnapshot*)handleIn.ToPointer();

            // A zero IntPtr gives null instead of a wrapper around a null pointer.
            if (null == ptr)
            {
                return null;
            }
			
			NativeHandleInit reserved;
			reserved.NativePtr = ptr;
			reserved.Ownership = ownership;
			// The parent handle is stored as the Source of the new wrapper.
			reserved.Source = parent;

			var p = new LcOpShadFragTransformSnapshot(ref reserved);
			NativeHandleImpl.GetOwnership(p);
			return p;
        }
	    
		/// <summary>
		/// Returns the current raw handle, which is zero once InternalCleanup has run.
		/// </summary>
		internal unsafe global::LcOpShadFragTransformSnapshot* GetNativePtr()
		{
            global::LcOpShadFragTransformSnapshot* value = (global::LcOpShadFragTransformSnapshot*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return value;
		}
	}
}
