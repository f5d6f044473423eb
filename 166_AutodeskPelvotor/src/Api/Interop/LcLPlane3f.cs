#define CODE_ANALYSIS

using Autodesk.Pelvotor.Internal.ApiImplementation;
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// LcLPlane3f is a public wrapper class for native runtime LcLPlane3f class.
  /// Managed / Dotnet programmers are expected to use this public class which
  /// wraps the lower level native object to make it available, by inheriting
  /// from NativeHandle.
  /// </summary>
  public partial class LcLPlane3f : NativeHandle
  {
    #region NativeHandle Overrides

    /// <remarks>
    /// Cleans up the native referenced created by this .NET Wrapper. You should
    /// avoid calling this function directly; instead call the Dispose 
    /// function because it calls this function as appropriate.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // Queued cleanup is rejected for externally owned handles because this wrapper never owns
      // their native memory, so reaching this path with eEXTERNAL means disposal was set up
      // wrongly.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcLPlane3f should be supressed for eEXTERNAL");
      }

      // The handle is read once here to decide whether any native release is needed at all; a null
      // handle skips straight to clearing the stored pointer.
      global::LcLPlane3f* native = (global::LcLPlane3f*)NativeHandleImpl.GetHandle(this);
      // KeepAlive after each handle read keeps this wrapper reachable until the raw pointer has
      // been taken, so finalization cannot run in between.
      GC.KeepAlive(this);

      if (native != null)
      {
        // Ownership decides how the native object is let go: owned or ref-counted objects are
        // released or destroyed, weak references only drop the weak handle, and eEXTERNAL falls
        // through with nothing freed.
        switch (NativeHandleImpl.GetOwnership(this))
        {
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
            {
              // The queue flag tells the Dispose path apart from the finalizer path; only the
              // Dispose path goes through the reference-counted release.
              if (queue)
              {
                // This is called by Dispose (internally ref counted).
                // So for native allocated memory, call a shared_ptr/Ref 
                global::LcLPlane3f* target = (global::LcLPlane3f*)NativeHandleImpl.GetHandle(this);
                GC.KeepAlive(this);
                // The release call drops one shared reference instead of destroying, so other
                // native holders of the same plane stay valid.
                LcLPlane3fPtr_Release(target);
              }
              else
              {
                // Destructors block reference counting.
                global::LcLPlane3f* target = (global::LcLPlane3f*)NativeHandleImpl.GetHandle(this);
                GC.KeepAlive(this);
                // The handle is read again here, so it is checked again before destroying.
                if (target != null)
                {
                  // The flag value 1 asks the native side to destroy directly without touching a
                  // reference count, matching the finalizer path's rule that destructors block ref
                  // counting.
                  LcLPlane3f_Destroy(target, /*is_not_ref_counted*/1);
                }
              }
            }
            // Without this break the owned case would fall into the weak-reference handling below.
            break;

          case NativeHandleOwnership.eWEAK_REFERENCE:
            {
              if (queue)
              {
                // This is called by Dispose while native objects are destructed.
                LcUWeakReferenceHandle* target_weak_ref = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                // The weak reference may already have been cleared, in which case there is nothing
                // left to release.
                if (target_weak_ref != null)
                {
                  // The stored weak reference is zeroed before it is released, so this wrapper
                  // never holds a pointer to a handle that has already been released.
                  NativeHandleImpl.SetWeakRef(this, 0);
                  LcLUWeakReferenceHdl_Release(target_weak_ref);
                }
              }
              else
              {
                // On the finalizer path the weak reference is handed to the shared cleanup helper
                // instead of being released here.
                NativeHandleImpl.CleanupAnyWeakRef(this);
              }
            }
            break;
        }
      }

      // The handle is cleared in every case, including eEXTERNAL and a null handle, so a second
      // cleanup call finds nothing to release.
      NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      GC.KeepAlive(this);
    }

    /// <remarks>
    /// This is an internal Factory method (for use by Developers)
    /// typically called within the Interop framework only.
    ///
    /// Some Interop methods require that an instance be created with special
    /// initializers, typically returned from a native method. To do that,
    /// call this factory with the init object and framework will create
    /// a wrapper for you.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcLPlane3f(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
        : base(ref init)
    {
    }

    /// <remarks>
    /// This is an internal Factory method (for use by Developers)
    /// typically called within the Interop framework only.
    ///
    /// Some Interop methods require that an instance be created with special
    /// initializers, typically returned from a native method (Coerce). To do that,
    /// call this factory with the init object and framework will create
    /// a wrapper for you.
    ///
    /// Note: this looks fancy, but it is simply calling the constructor just
    /// like the code above, still it is required because constructors can
    /// not be found from native.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    new public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      // treat it just like this is a normal constructor
      LcLPlane3f retObject = new LcLPlane3f(ref reserved);
      // This is not necessary but to emphasize GCKeepAlive patterns we include it here
      // so all x-ref-to-y are in the native to dotnet class method bodies.
      NativeHandleImpl.GetOwnership(retObject);
      return retObject;
    }

    /// <summary>
    /// Is this class read only, if so it is because it does not expose a public
    /// constructor. Either it requires a native class to be passed in, or it is
    /// static-like class and should not be instantiated.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    #endregion // class LcLPlane3f NativeHandle Overrides

    #region Interop Helpers

    #region Class / internal methods

    // These are based on the Interop.LcLPlane3f, minus the Coerce ones.
    #region Class

    /// <remarks>
    /// This is an internal Factory method (for use by Developers)
    /// typically called within the Interop framework only.
    ///
    /// Some methods required the creator to allocate an instance on the heap
    /// rather than stack, typically these methods require (return or pass) a
    /// double pointer or pointer reference.
    /// This method creates such a wrapper and provides the a utility to take
    /// and reuturn native objects from native to dotnet.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe new LcLPlane3f InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) 
    {
      // treat it just like this is a normal constructor
      if (handleIn == IntPtr.Zero)
      {
          return null;
      }

      // A zero handle returns null above, so this point is reached only with a non-null native
      // pointer.
      LcLPlane3f retObject;
      global::LcLPlane3f *handle = (global::LcLPlane3f *)handleIn.ToPointer();

      NativeHandleInit init;
      // The init block carries the raw pointer, the ownership rule that later drives
      // InternalCleanup, and the parent wrapper the new object came from.
      init.NativePtr = (void*)(handle);
      init.Ownership = ownership;
      init.Source = parent;

      retObject = new LcLPlane3f(ref init);

      // This is not necessary but to emphasize GCKeepAlive patterns we include it here
      // so all x-ref-to-y are in the native to dotnet class method bodies.
      NativeHandleImpl.GetOwnership(retObject);
      // Callers must pass the ownership that matches who frees the native object: eWRAPPER or
      // eREF_COUNTED makes this wrapper release it, eEXTERNAL leaves it alone.
      return retObject;
    }

    #endregion // class
    #region internal methods

    internal unsafe global::LcLPlane3f* GetNativePtr()
    {
      // The pointer is only valid while this wrapper is undisposed; callers must keep the wrapper
      // alive for as long as they use the pointer.
      void* ptr = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (global::LcLPlane3f*)ptr;
    }

    #endregion // internal methods

    #endregion // Class / internal methods

    #endregion // Interop Helpers

    #region Methods

    #region Get 

    /// <summary>
    /// Gets the value of 'Normal' property.
    /// </summary>
    public unsafe UnitVector3D GetNormal()
    {
      // The read_only flag is true because this call only reads the plane.
      NativeHandleImpl.RuntimeChecks(this, /*read_only*/true);
      global::LcLPlane3f* thisPtr = (global::LcLPlane3f*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);

      // The returned vector is created with eEXTERNAL ownership and this plane as parent, so
      // disposing it never frees native memory and it must not be used after this plane is
      // disposed.
      return UnitVector3D.InternalCreator((IntPtr)thisPtr, NativeHandleOwnership.eEXTERNAL, this);
    }

    #endregion // Get 
    #region Edit

    /// <summary>
    /// Utility called 'MaxDistanceFromPlane' description: Signed distance from the furthest
    /// point of a boundingbox from this plane: 
    /// Collisions et al depend upon box-plane interaction.
    /// </summary>
    public unsafe double MaxDistanceFromPlane(BoundingBox3D box)
    {
      NativeHandleImpl.RuntimeChecks(this, /*read_only*/true);
      global::LcLPlane3f* thisPtr = (global::LcLPlane3f*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // Arguments are checked after the handle read but before any native call, so a null or
      // disposed box throws without reaching native code.
      if (null == box) throw new ArgumentNullException(nameof(box), "Argument 'box' is null");
      if (null != box && box.IsDisposed) throw new ArgumentException("Argument 'box' has been Disposed", "box");

      double retValue;
      global::LcLBox3f* boxPtr = (global::LcLBox3f*)NativeHandleImpl.GetHandle(box);
      // The sign of the result says which side of the plane the box's furthest point lies on.
      retValue = LcLPlane3f_MaxDistanceFromPlane(thisPtr, boxPtr);
      // The box is kept alive past the native call, since its handle is a raw pointer the
      // collector does not track.
      GC.KeepAlive(box);
      GC.KeepAlive(this);
      return retValue;
    }

    /// <summary>
    /// Utility called 'MinDistanceFromPlane' description: Signed distance from the closest point of a boundingbox from
    /// this plane.  
    /// Collisions et al depend upon box-plane interaction.
    /// </summary>
    public unsafe double MinDistanceFromPlane(BoundingBox3D box)
    {
      NativeHandleImpl.RuntimeChecks(this, /*read_only*/true);
      global::LcLPlane3f* thisPtr = (global::LcLPlane3f*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (null == box) throw new ArgumentNullException(nameof(box), "Argument 'box' is null");
      if (null != box && box.IsDisposed) throw new ArgumentException("Argument 'box' has been Disposed", "box");

      double retValue;
      global::LcLBox3f* boxPtr = (global::LcLBox3f*)NativeHandleImpl.GetHandle(box);
      // This pairs with MaxDistanceFromPlane: if both results have the same sign, the whole box
      // lies on one side of the plane.
      retValue = LcLPlane3f_MinDistanceFromPlane(thisPtr, boxPtr);
      GC.KeepAlive(box);
      GC.KeepAlive(this);
      return retValue;
    }

    /// <summary>
    /// Utility called 'IsInHalfspace' description: Return true if pt is in 'positive' halfspace.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsInHalfspace(Point3D pt)
    {
      NativeHandleImpl.RuntimeChecks(this, /*read_only*/true);
      global::LcLPlane3f* thisPtr = (global::LcLPlane3f*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (null == pt) throw new ArgumentNullException(nameof(pt), "Argument 'pt' is null");
      if (null != pt && pt.IsDisposed) throw new ArgumentException("Argument 'pt' has been Disposed", "pt");

      bool retValue;
      global::LcLPos3f* ptPtr = (global::LcLPos3f*)NativeHandleImpl.GetHandle(pt);
      // The result is true only for points on the side the normal points toward.
      retValue = LcLPlane3f_IsInHalfspace(thisPtr, ptPtr);
      GC.KeepAlive(pt);
      GC.KeepAlive(this);
      return retValue;
    }

    /// <summary>
    /// Method 'Equals' description: Return true if our plane is parallel and coincident. Default resNor and resAbs.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool Equals(LcLPlane3f p)
    {
      NativeHandleImpl.RuntimeChecks(this, /*read_only*/true);
      global::LcLPlane3f* thisPtr = (global::LcLPlane3f*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (null == p) throw new ArgumentNullException(nameof(p), "Argument 'p' is null");
      if (null != p && p.IsDisposed) throw new ArgumentException("Argument 'p' has been Disposed", "p");

      bool retValue;
      // This overload fills both tolerances from the native defaults, so its result follows
      // whatever those defaults are.
      double resAbs = LcLPlane3f_ResEquAbs();
      double resNor = LcLPlane3f_ResEquNorm();
      global::LcLPlane3f* pPtr = (global::LcLPlane3f*)NativeHandleImpl.GetHandle(p);
      // The normal tolerance is passed before the absolute tolerance, which is the reverse of the
      // order in which they are fetched above.
      retValue = LcLPlane3f_Equals(thisPtr, pPtr, resNor, resAbs);
      GC.KeepAlive(p);
      GC.KeepAlive(this);
      return retValue;
    }

    /// <summary>
    /// Method 'Equals' description: Return true if our plane is parallel and coincident. Specify resNor and default resAbs.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool Equals(LcLPlane3f p, double resnor)
    {
      NativeHandleImpl.RuntimeChecks(this, /*read_only*/true);
      global::LcLPlane3f* thisPtr = (global::LcLPlane3f*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (null == p) throw new ArgumentNullException(nameof(p), "Argument 'p' is null");
      if (null != p && p.IsDisposed) throw new ArgumentException("Argument 'p' has been Disposed", "p");

      bool retValue;
      // Only the absolute tolerance takes its default here; the caller's normal tolerance is
      // passed through unchanged.
      double resAbs = LcLPlane3f_ResEquAbs();
      global::LcLPlane3f* pPtr = (global::LcLPlane3f*)NativeHandleImpl.GetHandle(p);
      retValue = LcLPlane3f_Equals(thisPtr, pPtr, resnor, resAbs);
      GC.KeepAlive(p);
      GC.KeepAlive(resnor);
      GC.KeepAlive(this);
      return retValue;
    }

    /// <summary>
    /// Method 'Equals' description: Return true if our plane is parallel and coincident. Specify resNor and resAbs.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool Equals(LcLPlane3f p, double resnor, double resabs)
    {
      NativeHandleImpl.RuntimeChecks(this, /*read_only*/true);
      global::LcLPlane3f* thisPtr = (global::LcLPlane3f*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (null == p) throw new ArgumentNullException(nameof(p), "Argument 'p' is null");
      if (null != p && p.IsDisposed) throw new ArgumentException("Argument 'p' has been Disposed", "p");

      bool retValue;
      global::LcLPlane3f* pPtr = (global::LcLPlane3f*)NativeHandleImpl.GetHandle(p);
      // Both tolerances come from the caller; their meaning and valid range are decided by the
      // native comparison.
      retValue = LcLPlane3f_Equals(thisPtr, pPtr, resnor, resabs);
      GC.KeepAlive(p);
      GC.KeepAlive(resnor);
      GC.KeepAlive(resabs);
      GC.KeepAlive(this);
      return retValue;
    }

    /// <summary>
    /// Method 'SetValue' description: Set the value of this plane from specified 3 points.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool SetValue(Point3D p0, Point3D p1, Point3D p2)
    {
      // The read_only flag is false because this call changes the plane.
      NativeHandleImpl.RuntimeChecks(this, /*read_only*/false);
      global::LcLPlane3f* thisPtr = (global::LcLPlane3f*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (null == p0) throw new ArgumentNullException(nameof(p0), "Argument 'p0' is null");
      if (null != p0 && p0.IsDisposed) throw new ArgumentException("Argument 'p0' has been Disposed", "p0");
      if (null == p1) throw new ArgumentNullException(nameof(p1), "Argument 'p1' is null");
      if (null != p1 && p1.IsDisposed) throw new ArgumentException("Argument 'p1' has been Disposed", "p1");
      if (null == p2) throw new ArgumentNullException(nameof(p2), "Argument 'p2' is null");
      if (null != p2 && p2.IsDisposed) throw new ArgumentException("Argument 'p2' has been Disposed", "p2");

      bool retValue;
      global::LcLPos3f* p0Ptr = (global::LcLPos3f*)NativeHandleImpl.GetHandle(p0);
      global::LcLPos3f* p1Ptr = (global::LcLPos3f*)NativeHandleImpl.GetHandle(p1);
      global::LcLPos3f* p2Ptr = (global::LcLPos3f*)NativeHandleImpl.GetHandle(p2);
      // The boolean result reports whether the three points could define a plane; callers should
      // check it before relying on the new value.
      retValue = LcLPlane3f_SetValueP3(thisPtr, p0Ptr, p1Ptr, p2Ptr);
      GC.KeepAlive(p0);
      GC.KeepAlive(p1);
      GC.KeepAlive(p2);
      GC.KeepAlive(this);
      return retValue;
    }

    /// <summary>
    /// Sets the value of 'Normal' property.
    /// </summary>
    public unsafe void SetNormal(UnitVector3D normal)
    {
      // The read_only flag is false because this call writes to the plane.
      NativeHandleImpl.RuntimeChecks(this, /*read_only*/false);
      global::LcLPlane3f* thisPtr = (global::LcLPlane3f*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (null == normal) throw new ArgumentNullException(nameof(normal), "Argument 'normal' is null");
      if (null != normal && normal.IsDisposed) throw new ArgumentException("Argument 'normal' has been Disposed", "normal");

      global::LcLUnitVec3f* normalPtr = (global::LcLUnitVec3f*)NativeHandleImpl.GetHandle(normal);
      // Only the normal is replaced; other plane values are not updated here to match it.
      LcLPlane3f_SetNormal(thisPtr, normalPtr);
      GC.KeepAlive(normal);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Method 'EditNormal' description: Edit the normal to this plane.  If edited, must ensure other values
    /// match, this is for quick edit only.
    /// </summary>
    public unsafe UnitVector3D EditNormal()
    {
      // The edit path runs the writable check even though it only returns a wrapper, because the
      // caller is expected to change the normal through it.
      NativeHandleImpl.RuntimeChecks(this, /*read_only*/false);
      global::LcLPlane3f* thisPtr = (global::LcLPlane3f*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);

      // Changes made through the returned vector go straight to this plane, with nothing done to
      // keep the plane's other values consistent; as with GetNormal, the vector must not outlive
      // this plane.
      return UnitVector3D.InternalCreator((IntPtr)thisPtr, NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// Method 'IsPointInTriangle' description: Determines whether a point is inside a triangle in 3D.
    /// Please note that p0,p1 and p2 must be specified in counter-clockwise order (when
    /// looking at the triangle from the inside of the model).
    /// 
    /// Normal can be optionally passed as parameter if known in advance. Otherwise, p0,p1
    /// and p2 will be used to compute the normal.
    /// 
    /// This algorithm is from GameGem Intersecting a line/ray/segment with a triangle.
    /// FIRST DERIVATION above in reference [9] at the end of the class definition.
    /// 
    /// The point passed as parameter can be expressed in barycentric coordinates.
    /// If used, this barycentric representation will have this form:
    /// barycentric = int1 * p0 + int2 * p1 + int3 * p2.
    /// Each of the intX are in the [0,1] range.
    /// If used, the user is responsible to preallocate the barycentre memory
    /// in form of a presized vector. Its initial contents will be destroyed.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsPointInTriangle(Point3D p, UnitVector3D normal, Point3D v0, Point3D v1, Point3D v2)
    {
      // All inputs are checked before any handle is read, so an invalid argument throws before
      // native code runs.
      if (null == p) throw new ArgumentNullException(nameof(p), "Argument 'p' is null");
      if (null != p && p.IsDisposed) throw new ArgumentException("Argument 'p' has been Disposed", "p");
      if (null == normal) throw new ArgumentNullException(nameof(normal), "Argument 'normal' is null");
      if (null != normal && normal.IsDisposed) throw new ArgumentException("Argument 'normal' has been Disposed", "normal");
      if (null == v0) throw new ArgumentNullException(nameof(v0), "Argument 'v0' is null");
      if (null != v0 && v0.IsDisposed) throw new ArgumentException("Argument 'v0' has been Disposed", "v0");
      if (null == v1) throw new ArgumentNullException(nameof(v1), "Argument 'v1' is null");
      if (null != v1 && v1.IsDisposed) throw new ArgumentException("Argument 'v1' has been Disposed", "v1");
      if (null == v2) throw new ArgumentNullException(nameof(v2), "Argument 'v2' is null");
      if (null != v2 && v2.IsDisposed) throw new ArgumentException("Argument 'v2' has been Disposed", "v2");

      // The point is passed as an untyped pointer, unlike the typed vertex pointers that follow.
      void* pPtr = (void*)NativeHandleImpl.GetHandle(p);
      bool retValue;
      global::LcLUnitVec3f* normalPtr = (global::LcLUnitVec3f*)NativeHandleImpl.GetHandle(normal);
      global::LcLPos3f* v0Ptr = (global::LcLPos3f*)NativeHandleImpl.GetHandle(v0);
      global::LcLPos3f* v1Ptr = (global::LcLPos3f*)NativeHandleImpl.GetHandle(v1);
      global::LcLPos3f* v2Ptr = (global::LcLPos3f*)NativeHandleImpl.GetHandle(v2);
      // Null is passed for the barycentric output, so this overload only reports whether the point
      // is inside.
      retValue = LcLPlane3f_IsPointInTri3f(pPtr, normalPtr, v0Ptr, v1Ptr, v2Ptr, null);
      GC.KeepAlive(p);
      GC.KeepAlive(normal);
      GC.KeepAlive(v0);
      GC.KeepAlive(v1);
      GC.KeepAlive(v2);
      return retValue;
    }

    /// <summary>
    /// Method 'IsPointInTriangle' description: Please note that p0,p1 and p2 must be specified in
    /// counter-clockwise order (when looking at the triangle from the inside of the
    /// model).
    /// 
    /// Normal can be optionally passed as parameter if known in advance. Otherwise, p0,p1
    /// and p2 will be used to compute the normal.
    /// 
    /// This algorithm is from GameGem Intersecting a line/ray/segment with a triangle.
    /// FIRST DERIVATION above in reference [9] at the end of the class definition.
    /// 
    /// The point passed as parameter can be expressed in barycentric coordinates.
    /// If used, this barycentric representation will have this form:
    /// barycentric = int1 * p0 + int2 * p1 + int3 * p2.
    /// Each of the intX are in the [0,1] range.
    /// If used, the user is responsible to preallocate the barycentre memory
    /// in form of a presized vector. Its initial contents will be destroyed.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsPointInTriangle(Point3D p, UnitVector3D normal, Point3D v0, Point3D v1, Point3D v2, Vector3D barycentric)
    {
      if (null == p) throw new ArgumentNullException(nameof(p), "Argument 'p' is null");
      if (null != p && p.IsDisposed) throw new ArgumentException("Argument 'p' has been Disposed", "p");
      if (null == normal) throw new ArgumentNullException(nameof(normal), "Argument 'normal' is null");
      if (null != normal && normal.IsDisposed) throw new ArgumentException("Argument 'normal' has been Disposed", "normal");
      if (null == v0) throw new ArgumentNullException(nameof(v0), "Argument 'v0' is null");
      if (null != v0 && v0.IsDisposed) throw new ArgumentException("Argument 'v0' has been Disposed", "v0");
      if (null == v1) throw new ArgumentNullException(nameof(v1), "Argument 'v1' is null");
      if (null != v1 && v1.IsDisposed) throw new ArgumentException("Argument 'v1' has been Disposed", "v1");
      if (null == v2) throw new ArgumentNullException(nameof(v2), "Argument 'v2' is null");
      if (null != v2 && v2.IsDisposed) throw new ArgumentException("Argument 'v2' has been Disposed", "v2");
      // Barycentric is optional: null is allowed, and only a disposed vector is rejected.
      if (null != barycentric && barycentric.IsDisposed) throw new ArgumentException("Argument 'barycentric' has been Disposed", "barycentric");

      void* pPtr = (void*)NativeHandleImpl.GetHandle(p);
      bool retValue;
      global::LcLUnitVec3f* normalPtr = (global::LcLUnitVec3f*)NativeHandleImpl.GetHandle(normal);
      global::LcLPos3f* v0Ptr = (global::LcLPos3f*)NativeHandleImpl.GetHandle(v0);
      global::LcLPos3f* v1Ptr = (global::LcLPos3f*)NativeHandleImpl.GetHandle(v1);
      global::LcLPos3f* v2Ptr = (global::LcLPos3f*)NativeHandleImpl.GetHandle(v2);
      // Null is forwarded when no barycentric vector is given; otherwise the native call
      // overwrites that vector's contents.
      global::LcLVec3f* barycentricPtr = (barycentric != null) ? (global::LcLVec3f*)NativeHandleImpl.GetHandle(barycentric) : (null);
      retValue = LcLPlane3f_IsPointInTri3f(pPtr, normalPtr, v0Ptr, v1Ptr, v2Ptr, barycentricPtr);
      GC.KeepAlive(p);
      GC.KeepAlive(normal);
      GC.KeepAlive(v0);
      GC.KeepAlive(v1);
      GC.KeepAlive(v2);
      // KeepAlive accepts null, so this line is harmless when no barycentric vector was given.
      GC.KeepAlive(barycentric);
      return retValue;
    }

    /// <summary>
    /// Method 'IsPointInTriangle' description: Determines whether a point only inside a triangle. A point which is on the side of the triangle's
    /// boundaries, or which is coplanar with the triangle plane, yields a false result.
    /// 
    /// This is a front for the versions of the function which takes a p0, p1, p2 defined triangle and
    /// arbitrarily selects a normal direction that is valid relative to this trio of points.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsPointInTriangle(Point3D p, Point3D v0, Point3D v1, Point3D v2)
    {
      if (null == p) throw new ArgumentNullException(nameof(p), "Argument 'p' is null");
      if (null != p && p.IsDisposed) throw new ArgumentException("Argument 'p' has been Disposed", "p");
      if (null == v0) throw new ArgumentNullException(nameof(v0), "Argument 'v0' is null");
      if (null != v0 && v0.IsDisposed) throw new ArgumentException("Argument 'v0' has been Disposed", "v0");
      if (null == v1) throw new ArgumentNullException(nameof(v1), "Argument 'v1' is null");
      if (null != v1 && v1.IsDisposed) throw new ArgumentException("Argument 'v1' has been Disposed", "v1");
      if (null == v2) throw new ArgumentNullException(nameof(v2), "Argument 'v2' is null");
      if (null != v2 && v2.IsDisposed) throw new ArgumentException("Argument 'v2' has been Disposed", "v2");

      void* pPtr = (void*)NativeHandleImpl.GetHandle(p);
      bool retValue;
      global::LcLPos3f* v0Ptr = (global::LcLPos3f*)NativeHandleImpl.GetHandle(v0);
      global::LcLPos3f* v1Ptr = (global::LcLPos3f*)NativeHandleImpl.GetHandle(v1);
      global::LcLPos3f* v2Ptr = (global::LcLPos3f*)NativeHandleImpl.GetHandle(v2);
      // This form takes no normal and passes null for the barycentric output.
      retValue = LcLPlane3f_IsPointInTri3p3(pPtr, v0Ptr, v1Ptr, v2Ptr, null);
      GC.KeepAlive(p);
      GC.KeepAlive(v0);
      GC.KeepAlive(v1);
      GC.KeepAlive(v2);
      return retValue;
    }

    /// <summary>
    /// Method 'IsPointInTriangle' description: Please note that p0,p1 and p2 must be specified in counter-clockwise
    /// order (when looking at the triangle from the inside of the model).
    /// 
    /// Normal can be optionally passed as parameter if known in advance. Otherwise, p0, p1,
    /// p2 will be used to compute the normal.
    /// 
    /// The point passed as parameter can be expressed in barycentric coordinates.
    /// If used, this barycentric representation will have this form:
    /// barycentric = int1 * p0 + int2 * p1 + int3 * p2.
    /// Each of the intX are in the [0,1] range.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsPointInTriangle(Point3D p, Point3D v0, Point3D v1, Point3D v2, Vector3D barycentric)
    {
      if (null == p) throw new ArgumentNullException(nameof(p), "Argument 'p' is null");
      if (null != p && p.IsDisposed) throw new ArgumentException("Argument 'p' has been Disposed", "p");
      if (null == v0) throw new ArgumentNullException(nameof(v0), "Argument 'v0' is null");
      if (null != v0 && v0.IsDisposed) throw new ArgumentException("Argument 'v0' has been Disposed", "v0");
      if (null == v1) throw new ArgumentNullException(nameof(v1), "Argument 'v1' is null");
      if (null != v1 && v1.IsDisposed) throw new ArgumentException("Argument 'v1' has been Disposed", "v1");
      if (null == v2) throw new ArgumentNullException(nameof(v2), "Argument 'v2' is null");
      if (null != v2 && v2.IsDisposed) throw new ArgumentException("Argument 'v2' has been Disposed", "v2");
      if (null != barycentric && barycentric.IsDisposed) throw new ArgumentException("Argument 'barycentric' has been Disposed", "barycentric");

      void* pPtr = (void*)NativeHandleImpl.GetHandle(p);
      bool retValue;
      global::LcLPos3f* v0Ptr = (global::LcLPos3f*)NativeHandleImpl.GetHandle(v0);
      global::LcLPos3f* v1Ptr = (global::LcLPos3f*)NativeHandleImpl.GetHandle(v1);
      global::LcLPos3f* v2Ptr = (global::LcLPos3f*)NativeHandleImpl.GetHandle(v2);
      // The barycentric output is optional here as well: null is forwarded, otherwise the given
      // vector is overwritten.
      global::LcLVec3f* barycentricPtr = (barycentric != null) ? (global::LcLVec3f*)NativeHandleImpl.GetHandle(barycentric) : (null);
      retValue = LcLPlane3f_IsPointInTri3p3(pPtr, v0Ptr, v1Ptr, v2Ptr, barycentricPtr);
      GC.KeepAlive(p);
      GC.KeepAlive(v0);
      GC.KeepAlive(v1);
      GC.KeepAlive(v2);
      GC.KeepAlive(barycentric);
      return retValue;
    }

    #endregion // Edit
    #endregion // Methods
  }
}
