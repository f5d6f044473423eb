using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

#pragma warning disable 1591
namespace Autodesk.Pelvotor.Api.Interop
{
	public  class LcLRotation3f : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InternalCleanup(bool queue)
		{
			// A queued cleanup of an externally owned handle is a caller error; external objects
			// are never released from this side, so this path must not be reached.
			if (queue && NativeHandleOwnership.eEXTERNAL == Ownership)
			{
				throw new System.InvalidOperationException("Internal error: !Api::Interop::LcLRotation3f should be supressed for eEXTERNAL");
			}
		
			unsafe
			{			
				// A zero handle means already cleaned up or never bound; the switch is skipped and
				// the handle is still reset below.
				if(null != (void*)(IntPtr)Handle)
				{
					switch(Ownership)
					{

			        // Owned handles drop one native reference: deferred through the queue when
			        // called from the finalizer path, immediately otherwise.
			        case NativeHandleOwnership.eOWN:
						if (queue)
						    module1.InternalPtrOwnedDecRefQueue((global::LcLRotation3f*)(void*)(IntPtr)Handle);
						else
						{
						    global::LcLRotation3f* p = (global::LcLRotation3f *)(void*)(IntPtr)Handle;
						    if(null != p) module1.InternalPtrOwnedDecRefDirect(p, 1);
						}
						break;
			        // Weak references release only the weak-reference record, never the native
			        // object itself; the record is cleared before deletion so a second cleanup
			        // finds nothing to free.
			        case NativeHandleOwnership.eWEAK_REFERENCE:
						if (queue)
						{
							LcUWeakReferenceHandle* handle = (LcUWeakReferenceHandle*)WeakRef;
							if (null != handle)
						    {
								WeakRef = 0; module1.InternalDeleteWeakRefHandle(handle);
						    }
						}
						else CleanupAnyWeakRef();
						break;
			        // eUNKNOWN is released exactly like eOWN.
			        case NativeHandleOwnership.eUNKNOWN:
						// Justification: The lifetime of representations with ownership eUNKNOWN should in principle
						//   be managed by the Pelvotor API. There are, however, cases for which GC takes also place
						//   (which seems to depend on the usage of the Api). Therefore, we apply here a heuristic only.
						if (queue)
						    module1.InternalPtrOwnedDecRefQueue((global::LcLRotation3f*)(void*)(IntPtr)Handle);
						else
						{
						    global::LcLRotation3f* p = (global::LcLRotation3f *)(void*)(IntPtr)Handle;
						    if(null != p) module1.InternalPtrOwnedDecRefDirect(p, 1);
						}
						break;
			        // External objects belong to native code, so nothing is released here.
			        case NativeHandleOwnership.eEXTERNAL:
					default:
				        // Supressed for performance
				        break;
				    } // switch(Ownership)
  			    }
  			    // Set invariant
  			    Handle = (IntPtr) 0;
			} // unsafe
		}  //InternalCleanup
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcLRotation3f(ref NativeHandleInit init) : base(ref init)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			// Factory used to build a wrapper of this exact type from a prepared init block.
			return new LcLRotation3f(ref reserved);
		}
        /// <summary>
        /// Indicates if the instance is "read-only" 
        /// Attempts to "write" to a read-only instance result in System.InvalidOperationException
        /// </summary>
        public override bool IsReadOnly
        {

            get
            {
                return false;
            }
        }
		/// <summary>
		/// Create a representation handle around an existing unmanaged object
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public 
		static LcLRotation3f 
		InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) 
		{
			unsafe 
			{
				global::LcLRotation3f* p = (global::LcLRotation3f *)handleIn.ToPointer();
				// A null native pointer yields a null wrapper rather than an empty one.
				if(null == p) return null;
				NativeHandleInit init;
				init.NativePtr = (void*) p;
				init.Ownership = ownership;
				init.Source = parent;
				return new LcLRotation3f(ref init);
			}
		}   
   
		internal unsafe
		global::LcLRotation3f*
		GetNativePtr()
		{
			return (global::LcLRotation3f*)(void*)(IntPtr) Handle;
		}
       
		/// <summary>
        /// Get the rotation angle around the specified axis
        /// <param name="axis">rotation axis</param>
        /// <returns>angle in radians</returns>
        /// </summary>
		public 
		unsafe double
		GetValue(Autodesk.Pelvotor.Api.UnitVector3D axis) 
		{
			RuntimeChecks(true);
			void* p=((void*) (IntPtr) Handle);
            // Only a disposed Vector3D is rejected; a null axis passes through as a null native
            // pointer.
            if(axis as Vector3D != null && ((Vector3D)axis).IsDisposed)
            throw new ArgumentException("Argument 'axis' has been Disposed", "axis");
			global::LcLUnitVec3f* t_1=((NativeHandle)axis==(NativeHandle)null)?((global::LcLUnitVec3f*)(null)):((global::LcLUnitVec3f*)(void*)(global::System.IntPtr)axis.Handle);
			return module1.LcLRotation3f_ID_3_GetValue((global::LcLRotation3f*)p, t_1);
		} //GetValue 
   


		/// <summary>
        /// Is this rotation an identity ? (doesn't test angle around axis)
        /// <returns>bool for identity</returns>
        /// </summary>
		public 
        unsafe
		bool
		IsIdentity() 
		{
			RuntimeChecks(true);
			global::LcLRotation3f* self = (global::LcLRotation3f*)(void*)(IntPtr) Handle;
			// Identity means exactly (0, 0, 0, 1) with no tolerance, so a value such as 1e-12 in
			// one component already counts as non-identity.
			return ((0.0 != self->one) || (0.0 != self->two) || (0.0 != self->three) || (1.0 != self->four)) ? false : true;
		} //IsIdentity 
   
		/// <summary>
		/// Set the value, to v1 -> v2
		/// <param name="axis">axis to rotate by v1 to v2 about</param>
        /// <param name="v1">start vector</param>
        /// <param name="v2">end vector</param>
        /// </summary>
		public 
		unsafe
		void
		SetValue(Autodesk.Pelvotor.Api.UnitVector3D axis, Autodesk.Pelvotor.Api.UnitVector3D v1, Autodesk.Pelvotor.Api.UnitVector3D v2) 
		{
			// false requests a writable check, since the native value is modified.
			RuntimeChecks(false);
			void* p=((void*) (IntPtr) Handle);
			if(null == (NativeHandle) axis)
			throw new ArgumentNullException("axis", "Argument 'axis' is null");
    		if(axis as Vector3D != null && ((Vector3D)axis).IsDisposed)
            throw new ArgumentException("Argument 'axis' has been Disposed", "axis");
			if(null == (NativeHandle) v1)
			throw new ArgumentNullException("v1", "Argument 'v1' is null");
    		if(v1 as Vector3D != null && ((Vector3D)v1).IsDisposed)
            throw new ArgumentException("Argument 'v1' has been Disposed", "v1");
			if(null == (NativeHandle) v2)
			throw new ArgumentNullException("v2", "Argument 'v2' is null");
    		if(v2 as Vector3D != null && ((Vector3D)v2).IsDisposed)
            throw new ArgumentException("Argument 'v2' has been Disposed", "v2");
			global::LcLUnitVec3f* t_1=((global::LcLUnitVec3f*)(void*)(global::System.IntPtr)axis.Handle);
			global::LcLUnitVec3f* t_2=((global::LcLUnitVec3f*)(void*)(global::System.IntPtr)v1.Handle);
			global::LcLUnitVec3f* t_3=((global::LcLUnitVec3f*)(void*)(global::System.IntPtr)v2.Handle);
			module1.LcLRotation3f_ID_3_SetValue((global::LcLRotation3f*)p, t_1, t_2, t_3);
			// Keeps this wrapper reachable until the native call returns, so finalisation cannot
			// release the native object mid-call.
			GC.KeepAlive(this);
		} //SetValue 
		/// <summary>
		/// Set axis-angle rotation from v1 -> v2
		/// <param name="v1">start vector</param>
        /// <param name="v2">end vector</param>
        /// </summary>
		public 
		unsafe
		void
		SetValue(Autodesk.Pelvotor.Api.UnitVector3D v1, Autodesk.Pelvotor.Api.UnitVector3D v2) 
		{
			RuntimeChecks(false);
			void* p=((void*) (IntPtr) Handle);
			if(null == (NativeHandle) v1)
			throw new ArgumentNullException("v1", "Argument 'v1' is null");
    		if(v1 as Vector3D != null && ((Vector3D)v1).IsDisposed)
            throw new ArgumentException("Argument 'v1' has been Disposed", "v1");
			if(null == (NativeHandle) v2)
			throw new ArgumentNullException("v2", "Argument 'v2' is null");
    		if(v2 as Vector3D != null && ((Vector3D)v2).IsDisposed)
            throw new ArgumentException("Argument 'v2' has been Disposed", "v2");
			global::LcLUnitVec3f* t_1=((global::LcLUnitVec3f*)(void*)(global::System.IntPtr)v1.Handle);
			global::LcLUnitVec3f* t_2=((global::LcLUnitVec3f*)(void*)(global::System.IntPtr)v2.Handle);
			module1.LcLRotation3f_ID_4_SetValue((global::LcLRotation3f*)p, t_1, t_2);
			GC.KeepAlive(this);
		} //SetValue 
		/// <summary>
		/// Set axis-angle rotation (angle can be negative - equiv to flipping axis)
		/// <param name="axis">rotation axis</param>
        /// <param name="angle">new angle</param>
        /// </summary>
		public 
		unsafe
		void
		SetValue(Autodesk.Pelvotor.Api.UnitVector3D axis, double angle) 
		{
			RuntimeChecks(false);
			void* p=((void*) (IntPtr) Handle);
			if(null == (NativeHandle) axis)
			throw new ArgumentNullException("axis", "Argument 'axis' is null");
    		if(axis as Vector3D != null && ((Vector3D)axis).IsDisposed)
            throw new ArgumentException("Argument 'axis' has been Disposed", "axis");
			global::LcLUnitVec3f* t_1=((global::LcLUnitVec3f*)(void*)(global::System.IntPtr)axis.Handle);
			module1.LcLRotation3f_ID_5_SetValue((global::LcLRotation3f*)p, t_1, angle);
			GC.KeepAlive(this);
		} //SetValue 
		/// <summary>
		/// Raw set: re-interprets the x,y,z for scale if passed non-unit vector 
		/// </summary>
		public 
		unsafe
		void
		SetValue(double a, double b, double c, double d) 
		{
			RuntimeChecks(false);
			// Writes the four native fields in order one, two, three, four, directly and
			// unchecked; no normalisation is applied.
			global::LcLRotation3f* self = (global::LcLRotation3f*)(void*)(IntPtr) Handle;
			self->one = a;
			self->two = b;
			self->three = c;
			self->four = d;
			GC.KeepAlive(this);
		} //SetValue 
		/// <summary>
		/// Set rotation using Euler angles about x, then y, then z
		/// </summary>
		public 
		unsafe
		void
		SetEulerXYZ(double x, double y, double z) 
		{
			RuntimeChecks(false);
			void* p=((void*) (IntPtr) Handle);
			module1.LcLRotation3f_ID_7_SetEulerXYZ((global::LcLRotation3f*)p, x, y, z);
			GC.KeepAlive(this);
		} //SetEulerXYZ 
   
		/// <summary>
        /// Invert the rotation i.e. negate the values for the axis and angle, getting the reverse rotation.
        /// </summary>
		public 
        unsafe
		void
		Invert()
		{
			RuntimeChecks(false);
			// Only the first three fields are negated and the fourth is kept; for example (0.6, 0,
			// 0.8, 0.5) becomes (-0.6, 0, -0.8, 0.5).
			global::LcLRotation3f* self = (global::LcLRotation3f*)(void*)(IntPtr) Handle;
			self->one = -(self->one);
			self->two = -(self->two);
			self->three = -(self->three);
			GC.KeepAlive(this);
		} //Invert 
   
	   /// <summary>
		/// Equals, using default tolerance, normalises internally so that may not =
		/// <param name="r">the other rotation to compare to</param>
        /// <returns>if equal</returns>
        /// </summary>
		public 
		unsafe
		bool
		EqualsNor(Autodesk.Pelvotor.Api.Interop.LcLRotation3f r) 
		{
			RuntimeChecks(true);
			void* p=((void*) (IntPtr) Handle);
			if(null == (NativeHandle) r)
			throw new ArgumentNullException("r", "Argument 'r' is null");
    		if((object)r != null && r.IsDisposed)
            throw new ArgumentException("Argument 'r' has been Disposed", "r");
			global::LcLRotation3f* t_1=((global::LcLRotation3f*)(void*)(global::System.IntPtr)r.Handle);
			// Uses the native default tolerance for this comparison; a nonzero native result means
			// equal.
			return (module1.LcLRotation3f_ID_9_EqualsNor((global::LcLRotation3f*)p, t_1, module1.LcCmRef_LcLRotation3f()) == 0) ? false : true;
		} //EqualsNor 
		/// <summary>
		/// Equals, using user tolerance, normalises internally so that may not =
		/// <param name="r">the other rotation to compare to</param>
        /// <param name="tol">comparison tolerance</param>
        /// <returns>if equal</returns>
        /// </summary>
		public 
		unsafe
		bool
		EqualsNor(Autodesk.Pelvotor.Api.Interop.LcLRotation3f r, double tol) 
		{
			RuntimeChecks(true);
			void* p=((void*) (IntPtr) Handle);
			if(null == (NativeHandle) r)
			throw new ArgumentNullException("r", "Argument 'r' is null");
    		if((object)r != null && r.IsDisposed)
            throw new ArgumentException("Argument 'r' has been Disposed", "r");
			global::LcLRotation3f* t_1=((global::LcLRotation3f*)(void*)(global::System.IntPtr)r.Handle);
			double t_2_ = tol;
			return (module1.LcLRotation3f_ID_9_EqualsNor((global::LcLRotation3f*)p, t_1, t_2_) == 0) ? false : true;
		} //EqualsNor 
		/// <summary>
        /// Equals, using default tolerance
        /// <param name="r">the other rotation to compare to</param>
        /// <returns>if equal</returns>
        /// </summary>
		public 
		unsafe
		bool
		EqualsAbs(Autodesk.Pelvotor.Api.Interop.LcLRotation3f r) 
		{
			RuntimeChecks(true);
			void* p=((void*) (IntPtr) Handle);
			if(null == (NativeHandle) r)
			throw new ArgumentNullException("r", "Argument 'r' is null");
    		if((object)r != null && r.IsDisposed)
            throw new ArgumentException("Argument 'r' has been Disposed", "r");
			global::LcLRotation3f* t_1=((global::LcLRotation3f*)(void*)(global::System.IntPtr)r.Handle);
			// Uses the absolute-comparison default tolerance rather than the one used by
			// EqualsNor.
			return (module1.LcLRotation3f_ID_11_EqualsAbs((global::LcLRotation3f*)p, t_1, module1.LcCmAbs_LcLRotation3f()) == 0) ? false : true;
		} //EqualsAbs 
		/// <summary>
		/// Equals, using user tolerance
		/// <param name="r">the other rotation to compare to</param>
        /// <param name="tol">comparison tolerance</param>
        /// <returns>if equal</returns>
        /// </summary>
		public 
		unsafe
		bool
		EqualsAbs(Autodesk.Pelvotor.Api.Interop.LcLRotation3f r, double tol) 
		{
			RuntimeChecks(true);
			void* p=((void*) (IntPtr) Handle);
			if(null == (NativeHandle) r)
			throw new ArgumentNullException("r", "Argument 'r' is null");
    		if((object)r != null && r.IsDisposed)
            throw new ArgumentException("Argument 'r' has been Disposed", "r");
			global::LcLRotation3f* t_1=((global::LcLRotation3f*)(void*)(global::System.IntPtr)r.Handle);
			double t_2_ = tol;
			return (module1.LcLRotation3f_ID_11_EqualsAbs((global::LcLRotation3f*)p, t_1, t_2_) == 0) ? false : true;
		} //EqualsAbs 
		/// <summary>
		/// Set the value to identity (null angle i.e. full rotation about some axis) 
		/// (can directly set values with SetValue())
		/// </summary>
		public 
        unsafe
        void
        MakeIdentity()
		{
			RuntimeChecks(false);
			global::LcLRotation3f* self = (global::LcLRotation3f*)(void*)(IntPtr) Handle;
			// Produces exactly the state IsIdentity tests for: (0, 0, 0, 1).
			self->three = 0.0;
			self->two = 0.0;
			self->one = 0.0;
			self->four = 1.0;
			GC.KeepAlive(this);
		} //MakeIdentity 

        /// <summary>
        /// Find the smallest angle required to make this r.id() parallel to other's two.id()
        /// e.g. this = 270degrees clockwise, end=10d anticlockwise, NOT -80 clockwise, result = 80
        /// <param name="end">version we are making parallel with</param>
        /// <returns>A positive smallest angle</returns>
        /// </summary>
		public 
		unsafe
		double
		AngleBetween(Autodesk.Pelvotor.Api.Interop.LcLRotation3f end) 
		{
			RuntimeChecks(true);
			void* p=((void*) (IntPtr) Handle);
			if(null == (NativeHandle) end)
			throw new ArgumentNullException("end", "Argument 'end' is null");
    		if((object)end != null && end.IsDisposed)
            throw new ArgumentException("Argument 'end' has been Disposed", "end");
			global::LcLRotation3f* t_1=((global::LcLRotation3f*)(void*)(global::System.IntPtr)end.Handle);
			// Passing a null axis selects the unprojected form of the angle.
			return module1.LcLRotation3f_ID_14_AngleBetween((global::LcLRotation3f*)p, t_1, (global::LcLUnitVec3f*)(null));
		} //AngleBetween 
		/// <summary>
		/// Find the smallest angle required to make this r.id() parallel to other's two.id() projected onto the
		/// specified axis.
		/// e.g. this = 270degrees clockwise, end=10d anticlockwise, NOT -80 clockwise, result = 80
		/// <param name="end">version we are making parallel with</param>
		/// <param name="axis">axis to project onto</param>
        /// <returns>A positive smallest angle</returns>
        /// </summary>
		public 
		unsafe
		double
		AngleBetween(Autodesk.Pelvotor.Api.Interop.LcLRotation3f end, Autodesk.Pelvotor.Api.UnitVector3D axis) 
		{
			RuntimeChecks(true);
			void* p=((void*) (IntPtr) Handle);
			if(null == (NativeHandle) end)
			throw new ArgumentNullException("end", "Argument 'end' is null");
    		if((object)end != null && end.IsDisposed)
            throw new ArgumentException("Argument 'end' has been Disposed", "end");
    		// The axis may be null, in which case the result matches the single-argument overload.
    		if(axis as Vector3D != null && ((Vector3D)axis).IsDisposed)
            throw new ArgumentException("Argument 'axis' has been Disposed", "axis");
			global::LcLRotation3f* t_1=((global::LcLRotation3f*)(void*)(global::System.IntPtr)end.Handle);
			global::LcLUnitVec3f* t_2_= ((NativeHandle)axis==(NativeHandle)null)?((global::LcLUnitVec3f*)(null)):((global::LcLUnitVec3f*)(void*)(global::System.IntPtr)axis.Handle);;
			return module1.LcLRotation3f_ID_14_AngleBetween((global::LcLRotation3f*)p, t_1, t_2_);
		} //AngleBetween 
    /// <summary>
    /// Ensure that the rotation angle is between 0-two pi, over rotating about one axis otherwise.
    /// Used internally in trackball handling for consistency
    /// </summary>
		public 
        unsafe
        void
		Normalize() 
		{
			// Normalisation rewrites the stored value, so a writable check is needed.
			RuntimeChecks(false);
			module1.LcLRotation3f_ID_15_Normalize((global::LcLRotation3f*)(void*)(IntPtr) Handle);
			GC.KeepAlive(this);
		} //Normalize 
	}
}
#pragma warning restore 1591
