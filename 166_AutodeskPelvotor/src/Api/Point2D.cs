/*
 * Wraps a native two-dimensional point (LcLPos2f) in a read-only managed NativeHandle. Getters
 * either read the native memory directly or call NativeMethods, after
 * NativeHandleImpl.RuntimeChecks and with GC.KeepAlive calls that keep the wrapper reachable while
 * its raw pointer is in use. InternalCreator and InternalFactory build wrappers from native
 * pointers and copy externally owned points, so that InternalCleanup later destroys only memory
 * whose ownership the wrapper records. Equality, hashing and the tolerant comparisons all defer to
 * native routines. Defining CODE_ANALYSIS keeps the SuppressMessage attributes, which are
 * conditional on that symbol, in the compiled metadata.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class Point2D : NativeHandle
    {
        #region Overrides
        /// <summary>
        /// Returns a <see cref="System.String"/>
        /// that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/>
        /// that represents this instance.
        /// </returns>
        public override string ToString()
        {
			// Once disposed, the text is a fixed marker, so the native memory is never read after
			// release.
			if (IsDisposed)
				return "Disposed";
			return ToStringImpl();
		} // ToString

	    /// <summary>
	    /// Serves
	    /// as a
	    /// hash
	    /// function
	    /// for a
	    /// particular
	    /// type.
	    /// </summary>
	    /// <returns>
	    /// A hash code for
	    /// the
	    /// current
	    /// System.Object.
	    /// </returns>
	    public override int GetHashCode()
        {
			// A disposed point hashes to 0, matching Equals, which treats disposed points as
			// unequal to everything. In the default unchecked context the cast wraps large values,
			// so 0xFFFFFFFF becomes -1.
			if (IsDisposed) return 0;
			uint code = CalcHashCode();
			return (int)code;
		}  // GetHashCode

		/// <summary>
		/// The indexer is read-only, like every other member here, and passes the index unchanged
		/// to GetValue.
		/// </summary>
		public double this[int index]
        {
			get { return GetValue(index); }   
		} // this []
        #endregion


		#region Plan B - handle destructor and cleanup
		/// <summary>
		/// Efficient finalisation for both reference counted and not handles
		/// </summary>
		/// <param name="queue">If true then destroy via the queue</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup (
			[MarshalAs(UnmanagedType.U1)]
			bool queue)
		{
			// Queued destruction is refused outright for eEXTERNAL handles, because the wrapper
			// does not own that native memory.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership (this))
				throw new System.InvalidOperationException ("Internal error: !Api::Point2D should be supressed for eEXTERNAL");

			LcLPos2f* handle = (LcLPos2f*) NativeHandleImpl.GetHandle (this);
			GC.KeepAlive (this);
			if (handle != null)
			{
				// Only the wrapper, ref-counted and weak-reference cases act. Any other ownership
				// skips native destruction, and only the handle is cleared below.
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership (this);
				switch (ownership)
				{
				case NativeHandleOwnership.eWRAPPER:
				case NativeHandleOwnership.eREF_COUNTED:
					{
						// With queue set, destruction is handed to QueueDestroyPos2f. Otherwise
						// DestroyPos2f runs at once, with 1 as its second argument, and only if
						// the handle is still non-null.
						if (queue)
						{	LcLPos2f* handle_ = (LcLPos2f*) NativeHandleImpl.GetHandle (this);
							GC.KeepAlive (this);
							NativeMethods.QueueDestroyPos2f (handle_);
					}else	{
							LcLPos2f* h = (LcLPos2f*) NativeHandleImpl.GetHandle(this);
							GC.KeepAlive(this);
							if(null!=h) NativeMethods.DestroyPos2f(h,1);
					}	}
					break;
				// For a weak reference the point itself is not destroyed; only the weak-reference
				// handle is released.
				case NativeHandleOwnership.eWEAK_REFERENCE:
					{
						if (queue)
						{	LcUWeakReferenceHandle* pRef = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef (this);
							if (null != pRef)
							{
								// The stored reference is zeroed before it is released, so a
								// repeated cleanup reads null and does not release it twice.
								NativeHandleImpl.SetWeakRef (this, (long) 0ul);
								NativeMethods.ReleaseWeakReference (pRef);
						}	}
						else
						{	// Supressed via Queue then cleanup may be called from destructor replacement which has queue == false
							NativeHandleImpl.CleanupAnyWeakRef (this);
					}	}
					break;
				}
				}
			// The handle is cleared on every path, so a later cleanup sees null and skips the
			// ownership switch.
			NativeHandleImpl.SetHandle (this, IntPtr.Zero);
			GC.KeepAlive (this);
		} // InternalCleanup
		#endregion		// Plan B

		#region Factory and base constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="Point2D"/> class as a wrapper of a native C++ instance.
		/// </summary>
		/// <param name="init">
		/// A class holding data needed to initialize and identify this instance.
		/// This is expected to have been auto generated and should not be directly created.
		/// </param>
		[SuppressMessage ("Microsoft.Design", "CA1045:DoNotPassTypesByReference"), EditorBrowsable (EditorBrowsableState.Never)]
		protected Point2D (ref NativeHandleInit init
		      )
			: base (ref init
			    )
		{
		} // Point2D

		/// <summary>
		/// INTERNAL: Utility construction. DO NOT USE.
		/// </summary>
		[SuppressMessage ("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe NativeHandle InternalFactory (ref NativeHandleInit reserved)
		{
			// An externally owned native point is copied into a fresh 16-byte allocation, and the
			// wrapper is marked eWRAPPER. Cleanup then destroys the copy and never the caller's
			// original. The size given to OperatorNew must equal the size given to OperatorDelete.
			if (NativeHandleOwnership.eEXTERNAL == reserved.Ownership)
			{
				// This is to stop the managed wrapper from
				// deleting external native handles not owned
				// by the managed wrapper unless they are
				// wrapper instances allocated on C++ heap.
				LcLPos2f* nativeObjPtr = (LcLPos2f*) NativeMethods.OperatorNew(16ul);
				// If CopyConstructPos2f throws, success stays false and the finally block frees
				// the allocation. A null allocation is not an error: NativePtr becomes null and
				// the wrapper is still built.
				bool success = false;
				try
				{
					if (null != nativeObjPtr)
					{
						LcLPos2f* copy = NativeMethods.CopyConstructPos2f (nativeObjPtr, (LcLPos2f*) reserved.
								NativePtr)
							;
						success = true;
						reserved.NativePtr = copy;
					}
					else
					{
						reserved.NativePtr = null;
						success = true;
					}
				} // try
				finally
				{
					if (!success)
						NativeMethods.OperatorDelete(nativeObjPtr, 16ul);
				} // finally
				reserved.Ownership = NativeHandleOwnership.eWRAPPER;
			}
			// The constructor gets the possibly rewritten init, so it sees the copied pointer and
			// the eWRAPPER ownership.
			var result = new Point2D (ref reserved
			    );
			NativeHandleImpl.GetOwnership (result);
			return result;
		} // InternalFactory
		#endregion

		#region Public Operators Methods Properties
		/// <summary>
		/// Always true, because this class exposes no setters.
		/// </summary>
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return true; }
		}
		
		/// <summary>
		/// INTERNAL: Utility construction. DO NOT USE.
		/// </summary>
		[EditorBrowsable (EditorBrowsableState.Never)]
		public static unsafe Point2D InternalCreator (
			IntPtr handleIn,
			NativeHandleOwnership ownership,
			NativeHandle parent)
		{
			// A zero handle produces null rather than a wrapper around nothing.
			LcLPos2f* nativeObjPtr = (LcLPos2f*) handleIn.ToPointer ();
			if (null == nativeObjPtr)
				return null;
			NativeHandleInit init;
			init.NativePtr = nativeObjPtr;
			init.Ownership = ownership;
			init.Source = parent;
			// The source parent travels in init.Source. InternalFactory always constructs a
			// Point2D here, so the 'as' cast does not yield null for a non-null pointer.
			return InternalFactory (ref init
			    ) as Point2D;
		} // InternalCreator
        #endregion

	    /// <summary>
	    /// Determines
	    /// whether the
	    /// specified
	    /// object is equal
	    /// to the current
	    /// object.
	    /// </summary>
	    /// <param
	    /// name="obj">
	    /// The object to
	    /// compare with the
	    /// current
	    /// object.</param>
	    /// <returns>
	    /// true if the
	    /// specified object
	    /// is equal to the
	    /// current object;
	    /// otherwise,
	    /// false.
	    /// </returns>
	    [return: MarshalAs(UnmanagedType.U1)]
	    public override unsafe bool Equals(object obj)
	    {
	        // The checks run from cheapest to costliest: null, wrong type, either side disposed,
	        // same wrapper, same native pointer, and only then a native value comparison.
	        if (null == obj)  return  false;

	        Point2D other = obj as Point2D;
	        if(null == (object)other)  return  false;

	        if(IsDisposed)  return  false;
	        if(other.IsDisposed)  {
	            GC.KeepAlive(this);
	            return  false;
	        }
	        if(object.ReferenceEquals(this, other))  return  true;

	        LcLPos2f* otherPtr = (LcLPos2f*) NativeHandleImpl.GetHandle(other);
	        if(GetNativePtr() == otherPtr)  return  true;

            // The comparison is exact, unlike TolerantEquals. The point pointers are reinterpreted
            // as vector pointers for Vec2fEquals.
            bool bRet = NativeMethods.Vec2fEquals((LcLVec2f*) GetNativePtr(), (LcLVec2f*) otherPtr);
            GC.KeepAlive (other);
            GC.KeepAlive (this);
            return bRet;
		} // Equals

		/// <summary>
		/// Unlike the getters, this runs no RuntimeChecks, so after cleanup it returns the cleared
		/// (null) handle.
		/// </summary>
		internal unsafe LcLPos2f* GetNativePtr()
		{
			var native = NativeHandleImpl.GetHandle (this);
			GC.KeepAlive (this);
			return (LcLPos2f*) native;
		}
		
		/// <summary>
		/// X is read as the double at the very start of the native object, with no native call.
		/// </summary>
		private unsafe double GetX ()
		{
			NativeHandleImpl.RuntimeChecks (this, true);
			var native = NativeHandleImpl.GetHandle (this);
			GC.KeepAlive (this);
			double retvalue = *((double*)native);
			GC.KeepAlive (this);
			return retvalue;
		}

	    /// <summary>
	    /// Gets X.
	    /// </summary>
	    public double X {
	        get { return GetX(); }
	    }
		
        public double Y
        {
            get { return GetY (); }
        }

        /// <summary>
        /// Uses the tolerance returned by NativeMethods.GetDefaultTolerance. A null argument throws
        /// ArgumentNullException and a disposed one throws ArgumentException, with point0 checked
        /// before point1.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool TolerantEquals (Point2D point0, Point2D point1)
		{
			if (null == (NativeHandle) point0)
				throw new ArgumentNullException ("point0",
				                                 "Argument 'point0' is null");
			if (null != (object) point0 && point0.IsDisposed)
				throw new ArgumentException (
					"Argument 'point0' has been Disposed",
					"point0");
			if (null == (NativeHandle) point1)
				throw new ArgumentNullException ("point1",
				                                 "Argument 'point1' is null");
			if (null != (object) point1 && point1.IsDisposed)
				throw new ArgumentException (
					"Argument 'point1' has been Disposed",
					"point1");
			void* point0Ptr = (void*) NativeHandleImpl.GetHandle (point0);
			bool result;

			void* point1Ptr = (void*) NativeHandleImpl.GetHandle (point1);
			double tolerance = NativeMethods.GetDefaultTolerance ();
			result = NativeMethods.Pos2fTolerantEquals ((LcLPos2f*) point0Ptr, (LcLPos2f*) point1Ptr, tolerance)
			            ;
			GC.KeepAlive (point0);
			GC.KeepAlive (point1);
			return result;
		} // TolerantEquals

		/// <summary>
		/// Same validation as the overload above, but the caller's tolerance is passed unchanged to
		/// Pos2fTolerantEquals.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool TolerantEquals (
			Point2D point0,
			Point2D point1,
			double tolerance)
		{
			if (null == (NativeHandle) point0)
				throw new ArgumentNullException ("point0",
				                                 "Argument 'point0' is null");
			if (null != (object) point0 && point0.IsDisposed)
				throw new ArgumentException (
					"Argument 'point0' has been Disposed",
					"point0");
			if (null == (NativeHandle) point1)
				throw new ArgumentNullException ("point1",
				                                 "Argument 'point1' is null");
			if (null != (object) point1 && point1.IsDisposed)
				throw new ArgumentException (
					"Argument 'point1' has been Disposed",
					"point1");
			void* point0Ptr = (void*) NativeHandleImpl.GetHandle (point0);
			bool result;

			void* point1Ptr = (void*) NativeHandleImpl.GetHandle (point1);
			result = NativeMethods.Pos2fTolerantEquals ((LcLPos2f*) point0Ptr, (LcLPos2f*) point1Ptr, tolerance
			                   );
			GC.KeepAlive (point0);
			GC.KeepAlive (point1);
			GC.KeepAlive (tolerance);
			return result;
		} // TolerantEquals

		/// <summary>
		/// RuntimeChecks on this run before the argument is validated, so a failing check on the
		/// instance is reported first.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool TolerantEquals (Point2D point)
		{
			NativeHandleImpl.RuntimeChecks (this, true);
			var native = NativeHandleImpl.GetHandle (this);
			GC.KeepAlive (this);
			if (null == (NativeHandle) point)
				throw new ArgumentNullException ("point",
				                                 "Argument 'point' is null");
			if (null != (object) point && point.IsDisposed)
				throw new ArgumentException (
					"Argument 'point' has been Disposed",
					"point");
			bool result;

			void* cpoint = (void*) NativeHandleImpl.GetHandle (point);
			result = NativeMethods.Pos2fTolerantEquals ((LcLPos2f*) native, (LcLPos2f*) cpoint, NativeMethods.GetDefaultTolerance()
			                   );
			GC.KeepAlive (point);
			GC.KeepAlive (this);
			return result;
		} // TolerantEquals

		/// <summary>
		/// Same as the instance overload above, but with the caller's tolerance instead of the
		/// default.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool TolerantEquals (Point2D point, double tolerance)
		{
			NativeHandleImpl.RuntimeChecks (this, true);
			var native = NativeHandleImpl.GetHandle (this);
			GC.KeepAlive (this);
			if (null == (NativeHandle) point)
				throw new ArgumentNullException ("point",
				                                 "Argument 'point' is null");
			if (null != (object) point && point.IsDisposed)
				throw new ArgumentException (
					"Argument 'point' has been Disposed",
					"point");
			bool result;

			void* cpoint = (void*) NativeHandleImpl.GetHandle (point);
			result = NativeMethods.Pos2fTolerantEquals ((LcLPos2f*) native, (LcLPos2f*) cpoint, tolerance
			                   );
			GC.KeepAlive (point);
			GC.KeepAlive (tolerance);
			GC.KeepAlive (this);
			return result;
		} // TolerantEquals
		
		[return: MarshalAs(UnmanagedType.U1)]
		private unsafe bool GetIsOrigin ()
		{
			NativeHandleImpl.RuntimeChecks (this, true);
			var native = NativeHandleImpl.GetHandle (this);
			GC.KeepAlive (this);
			// The origin test is decided natively, so any tolerance it uses is not visible from
			// here.
			bool retvalue = NativeMethods.Pos2fIsOrigin ((LcLPos2f*) native);
			GC.KeepAlive (this);
			return retvalue;
		}

	    /// <summary>
	    /// Gets
	    /// IsOrigin.
	    /// </summary>
        public bool IsOrigin
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetIsOrigin(); }
        }

        /// <summary>
        /// Static and evaluated anew by GetOrigin on each access.
        /// </summary>
        public static Point2D Origin
        {
            get { return GetOrigin (); }
        }

        /// <summary>
        /// The position is treated as a vector from the origin and its native length is returned;
        /// for (3, 4) this gives 5.
        /// </summary>
        private unsafe double CalcDistance ()
		{
			NativeHandleImpl.RuntimeChecks (this, true);
			var native = NativeHandleImpl.GetHandle (this);
			GC.KeepAlive (this);
			double result = NativeMethods.Vec2fLength ((LcLVec2f*) native);
			GC.KeepAlive (this);
			return result;
		} // CalcDistance

	    /// <summary>
	    /// Gets Distance.
	    /// </summary>
        public double Distance
        {
            get { return CalcDistance (); }
        }

        /// <summary>
        /// Returns the squared length without a square root; for (3, 4) this gives 25, which is
        /// enough for ordering points by distance.
        /// </summary>
        private unsafe double Distance2 ()
		{
			NativeHandleImpl.RuntimeChecks (this, true);
			var native = NativeHandleImpl.GetHandle (this);
			GC.KeepAlive (this);
			double result = NativeMethods.Vec2fLengthSquared ((LcLVec2f*) native);
			GC.KeepAlive (this);
			return result;
		} // Distance2
		
		/// <summary>
		/// Gets
		/// DistanceSquared.
		/// </summary>
		public double DistanceSquared {
			get { return Distance2 (); }
		}

        #region Internal methods
        /// <summary>
        /// The native pointer is reinterpreted as the base vector type for BaseVec2fHashCode, and
        /// GetHashCode narrows the uint result to int.
        /// </summary>
        internal unsafe uint CalcHashCode ()
		{
			NativeHandleImpl.RuntimeChecks (this, true);
			var native = NativeHandleImpl.GetHandle (this);
			GC.KeepAlive (this);
			uint result = NativeMethods.BaseVec2fHashCode ((LcLBaseVec2f*) native);
			GC.KeepAlive (this);
			return result;
		} // CalcHashCode

       #endregion        
	} // Point2D
} // Autodesk.Pelvotor.Api
