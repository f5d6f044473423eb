using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// Represents a location in three dimensions.
  /// </summary>
  public partial class Point3D : NativeHandle
  {
    public override string ToString()
    {
      // The native object is not touched after disposal.
      if (IsDisposed)
        return "Disposed";

      return ToStringImpl();
    }

    public override int GetHashCode()
    {
      // A disposed point hashes to 0 without touching native memory.
      if (IsDisposed)
        return 0;

      // The native hash is unsigned and is reinterpreted bit for bit. For example, 4294967295
      // becomes -1, and 2147483648 becomes -2147483648.
      return unchecked((int)CalcHashCode());
    }

    /// <summary>
    /// Gets the x, y or z value of the point.
    /// </summary>
    /// <value>The <see langword="double"/> value at <paramref name="index"/>.</value>
    public double this[int index]
    {
      get { return GetValue(index); }
    }

    /// <summary>
    /// Performs a vector addition.
    /// </summary>
    /// <param name="value1">Vector to add.</param>
    /// <param name="value2">Point to add.</param>
    /// <returns>New coordinate denoting the sum of the value's.</returns>
    /// <exception cref="ArgumentNullException">Thrown if any argument is <see langword="null"/>.</exception>
    public static Point3D operator +(Vector3D value1, Point3D value2)
    {
      // The vector's Add is used here, so the sum is computed by the left-hand Vector3D.
      return value1.Add(value2);
    }

    /// <summary>
    /// Performs a vector addition.
    /// </summary>
    /// <param name="value1">Point to add.</param>
    /// <param name="value2">Vector to add.</param>
    /// <returns>New coordinate denoting the sum of the value's.</returns>
    /// <exception cref="ArgumentNullException">Thrown if any argument is <see langword="null"/>.</exception>
    public static Point3D operator +(Point3D value1, Vector3D value2)
    {
      return value1.Add(value2);
    }

    /// <summary>
    /// Performs a vector subtraction.
    /// </summary>
    /// <param name="value1">Value to subtract from.</param>
    /// <param name="value2">Value to subtract.</param>
    /// <returns>New value denoting the result of the subtraction.</returns>
    /// <exception cref="ArgumentNullException">Thrown if any argument is <see langword="null"/>.</exception>
    public static Vector3D operator -(Point3D value1, Point3D value2)
    {
      return value1.Subtract(value2);
    }

    /// <summary>
    /// Performs a vector subtraction.
    /// </summary>
    /// <param name="value1">Value to subtract from.</param>
    /// <param name="value2">Value to subtract.</param>
    /// <returns>New value denoting the result of the subtraction.</returns>
    /// <exception cref="ArgumentNullException">Thrown if any argument is <see langword="null"/>.</exception>
    public static Point3D operator -(Point3D value1, Vector3D value2)
    {
      // Subtracting a vector gives a point, while subtracting a point gives a vector.
      return value1.Subtract(value2);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // Queued cleanup must never see an externally owned handle, because the factory turns every
      // eEXTERNAL pointer into an owned copy; reaching this state means that step was bypassed.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
        throw new System.InvalidOperationException("Internal error: !Api::Point3D should be supressed for eEXTERNAL");
      // KeepAlive keeps this wrapper from being finalized while the raw pointer taken from it is
      // still in use. The same pattern follows every handle read in this class.
      LcLPos3f* ptr = (LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(this); System.GC.KeepAlive(this);
      if (null != ptr)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        // Owned handles are released in one of two ways. Queued cleanup drops a reference with
        // DelRef; direct cleanup frees the memory outright.
        if (NativeHandleOwnership.eWRAPPER == ownership || NativeHandleOwnership.eREF_COUNTED == ownership)
        {
          if (queue)
          {
            LcLPos3f* ptrToDelete = (LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(this);System.GC.KeepAlive(this);
            UnsafeNativeMethods.LcLPos3fDelRef(ptrToDelete);
          }
          else
          {
            LcLPos3f* ptrToDelete = (LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(this);System.GC.KeepAlive(this);
            if (null != ptrToDelete)
              UnsafeNativeMethods.LcLPos3fFree(ptrToDelete, 1);
          }
        }
        else if (NativeHandleOwnership.eWEAK_REFERENCE == ownership)
        {
          // Don't delete anything.
          if (queue)
          {
            // A weak reference owns no point data, so only the weak-reference handle is released.
            // It is set to 0 before the release so a later cleanup finds nothing to drop twice.
            void* wr = (void*)NativeHandleImpl.GetWeakRef(this);
            if (null != wr)
            {
              NativeHandleImpl.SetWeakRef(this, 0L);
              UnsafeNativeMethods.LcUWeakReferenceHandleDelRef((LcUWeakReferenceHandle*)wr);
            }
          }
          else
            NativeHandleImpl.CleanupAnyWeakRef(this);
        }
      }
      // The handle is always cleared, whatever the ownership, so a repeated cleanup sees a null
      // pointer and does nothing.
      IntPtr nullValue = (IntPtr)0;
      NativeHandleImpl.SetHandle(this, nullValue);System.GC.KeepAlive(this);
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected Point3D(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    #region InternalFactory

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      switch (reserved.Ownership)
      {
        case NativeHandleOwnership.eEXTERNAL:
          // An externally owned pointer is not this wrapper's to free, so it is copied into a
          // fresh allocation that the wrapper then owns. The same size is passed to new here and
          // to delete below, and the two must stay equal.
          LcLPos3f* newPtr = (LcLPos3f*)UnsafeNativeMethods.@new(24UL);
          // If LcLPos3fNew throws, this flag stays false and the finally block releases the new
          // allocation, so a failed copy does not leak it.
          bool returnValue = false;
          LcLPos3f* copyPtr;
          try
          {
            if (null != newPtr)
            {
              copyPtr = UnsafeNativeMethods.LcLPos3fNew(newPtr, (LcLPos3f*)reserved.NativePtr);
              returnValue = true;
            }
            else
            {
              // A failed allocation is not an error here; the wrapper is built around a null
              // handle instead.
              copyPtr = null;
              returnValue = true;
            }
          }
          finally
          {
            if (false == returnValue)
              UnsafeNativeMethods.delete((void*)newPtr, 24UL);
          }

          reserved.NativePtr = (void*)copyPtr;
          // From here on the copy is treated like any wrapper-owned handle: cleanup frees it, and
          // the external memory is left untouched.
          reserved.Ownership = NativeHandleOwnership.eWRAPPER;
          break;
        // Every ownership other than eEXTERNAL is wrapped as given, without a copy.
        default:
          break;
      }

      var retVal = new Point3D(ref reserved);
      NativeHandleImpl.GetOwnership(retVal);
      return retVal;
    }


    #endregion InternalFactory
    #region Getters / Setters

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // This type exposes no setters, so it reports itself as read-only.
        return true;
      }
    }

    /// <summary>
    /// Creates a wrapper around the handle without increasing
    /// the ref count.
    /// You cannot call this function from managed code. It will
    /// be hidden from the doc.
    /// </summary>
    /// <param name="handleIn">The handle to be wrapped.</param>
    /// <param name="ownership">Indicator of the type of pointer.</param>
    /// <param name="parent">Native pointer container for wrapped native
    /// handle if it does not have ref count.
    /// </param>
    /// <returns>Handle wrapper.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe Point3D InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // A null handle yields a null reference rather than a wrapper around nothing.
      LcLPos3f* returnValue = (LcLPos3f*)handleIn.ToPointer();
      if (null == returnValue)
        return null;

      NativeHandleInit reserved;
      reserved.NativePtr = (void*)returnValue;
      reserved.Ownership = ownership;

      // The parent is recorded as the source of the wrapped handle.
      reserved.Source = parent;

      return (Point3D)Point3D.InternalFactory(ref reserved);
    }
    #endregion Getters / Setters

    #region Methods

    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe bool Equals(object obj)
    {
      if (null == obj)
        return false;

      // Cast the base type
      Point3D other = obj as Point3D;

      if ((object)other == null)
        return false;

      // The disposal checks come before ReferenceEquals, so a disposed point is not equal even to
      // itself.
      if (IsDisposed)
        return false;

      if (other.IsDisposed)
      {
        System.GC.KeepAlive(this);
        return false;
      }

      if (System.Object.ReferenceEquals(this, other))
        return true;

      LcLPos3f* ptr = (LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(other);
      // Two wrappers around the same native pointer are equal without a native call.
      if (GetNativePtr() == ptr)
        return true;

      // Otherwise the comparison is done natively through the vector equality routine, with both
      // pointers cast to LcLVec3f.
      var retVal = UnsafeNativeMethods.LcLVec3fEquals((LcLVec3f*)GetNativePtr(), (LcLVec3f*)ptr);
      System.GC.KeepAlive(other);
      System.GC.KeepAlive(this);
      return retVal;
    }

    internal unsafe LcLPos3f* GetNativePtr()
    {
      LcLPos3f* returnValue = (LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(this);System.GC.KeepAlive(this);
      return returnValue;
    }

    private unsafe double GetX()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // X is read directly as the first double at the handle address, with no native call.
      double* returnValue = (double*)(IntPtr)NativeHandleImpl.GetHandle(this);System.GC.KeepAlive(this);
      double retVal = *returnValue;
      System.GC.KeepAlive(this);
      return retVal;
    }

    /// <summary>
    /// X-coordinate of this point.
    /// </summary>
    public double X
    {
      get { return GetX(); }
    }

    /// <summary>
    /// Y-coordinate of this point.
    /// </summary>
    public double Y
    {
      get { return GetY(); }
    }

    /// <summary>
    /// Z-coordinate of this point.
    /// </summary>
    public double Z
    {
      get { return GetZ(); }
    }

    /// <summary>
    /// Determines whether the specified points are equal within the default
    /// tolerance.  This is a mutual relation. This method is recommend for
    /// comparing points.
    /// </summary>
    /// <param name="point0"> Point to compare. </param>
    /// <param name="point1"> Point to compare. </param>
    /// <returns> <c>true</c> if  the specified points are equal within the
    /// default tolerance, otherwise <c>false</c>.
    /// </returns>
    /// <exception cref="ArgumentNullException">Thrown if any argument is <see langword="null"/>.</exception>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool TolerantEquals(Point3D point0, Point3D point1)
    {
      // Arguments are validated in order: point0 for null, then for disposal, then point1. An
      // exception therefore names the first bad argument.
      if (null == (Point3D)point0)
        throw new System.ArgumentNullException("point0", "Argument 'point0' is null");
      if (null != point0 && point0.IsDisposed)
        throw new System.ArgumentException("Argument 'point0' has been Disposed", "point0");
      if (null == (Point3D)point1)
        throw new System.ArgumentNullException("point1", "Argument 'point1' is null");
      if (null != point1 && point1.IsDisposed)
        throw new System.ArgumentException("Argument 'point1' has been Disposed", "point1");

      LcLPos3f* point1Ptr = (LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(point1);
      // The default tolerance is fetched from the native side on every call, not cached.
      bool returnValue = UnsafeNativeMethods.LcLPos3fEqualsLcLPos3fDouble((LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(point0), point1Ptr, UnsafeNativeMethods.ComUtilGetTolerance());
      System.GC.KeepAlive(point0);
      System.GC.KeepAlive(point1);
      return returnValue;
    }

    /// <summary>
    /// Indicates whether the points are equal within a given tolerance.
    /// If tolerance is smaller than double.Epsilon, the method will behave as
    /// if the tolerance is equal to double.Epsilon. Tolerance is the same
    /// as epsilon in most cases.
    /// </summary>
    /// <param name="point0">Point to compare.</param>
    /// <param name="point1">Point to compare.</param>
    /// <param name="tolerance">The tolerance within which to compare the points.</param>
    /// <returns><c>true</c> if the are equal within the given tolerance, otherwise <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException">Thrown if any argument is <see langword="null"/>.</exception>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool TolerantEquals(Point3D point0, Point3D point1, double tolerance)
    {
      if (null == (Point3D)point0)
        throw new System.ArgumentNullException("point0", "Argument 'point0' is null");
      if (null != point0 && point0.IsDisposed)
        throw new System.ArgumentException("Argument 'point0' has been Disposed", "point0");
      if (null == (Point3D)point1)
        throw new System.ArgumentNullException("point1", "Argument 'point1' is null");
      if (null != point1 && point1.IsDisposed)
        throw new System.ArgumentException("Argument 'point1' has been Disposed", "point1");

      bool returnValue = UnsafeNativeMethods.LcLPos3fEqualsLcLPos3fDouble((LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(point0), (LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(point1), tolerance);System.GC.KeepAlive(point0);
      System.GC.KeepAlive(point1);
      System.GC.KeepAlive(tolerance);
      return returnValue;
    }

    /// <summary>
    /// Determines whether the specified coordinate is equal to this point
    /// within Epsilon.
    /// </summary>
    /// <param name="point">The point to compare to this point.</param>
    /// <returns> <c>true</c> if  the specified coordinate is equal to this point
    /// within Epsilon, otherwise <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException">Thrown if any argument is <see langword="null"/>.</exception>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool TolerantEquals(Point3D point)
    {
      // This instance is checked before the argument, so a disposed receiver fails before a null
      // argument is reported.
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLPos3f* thisPtr = (LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(this);System.GC.KeepAlive(this);
      if (null == (Point3D)point)
        throw new System.ArgumentNullException("point", "Argument 'point' is null");
      if (null != point && point.IsDisposed)
        throw new System.ArgumentException("Argument 'point' has been Disposed", "point");

      bool returnValue = UnsafeNativeMethods.LcLPos3fEqualsLcLPos3fDouble(thisPtr, (LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(point), UnsafeNativeMethods.ComUtilGetTolerance());System.GC.KeepAlive(point);
      System.GC.KeepAlive(this);
      return returnValue;
    }

    /// <summary>
    /// Indicates whether this point and the point passed are equal within a
    /// given tolerance.
    /// The method returns false if a Exception is trown during calculation.
    /// If tolerance is smaller than double.Epsilon, the method will behave as
    /// if the tolerance is equal to double.Epsilon. Tolerance is the same
    /// as epsilon in most cases.
    /// </summary>
    /// <param name="point">The point to compare with.</param>
    /// <param name="tolerance">The tolerance within which to compare the points.</param>
    /// <returns><c>true</c> if the are equal within the given tolerance, otherwise <c>false</c>.</returns>
    /// <exception cref="ArgumentNullException">Thrown if any argument is <see langword="null"/>.</exception>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool TolerantEquals(Point3D point, double tolerance)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLPos3f* thisPtr = (LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(this);System.GC.KeepAlive(this);
      if (null == (Point3D)point)
        throw new System.ArgumentNullException("point", "Argument 'point' is null");
      if (null != point && point.IsDisposed)
        throw new System.ArgumentException("Argument 'point' has been Disposed", "point");

      // The tolerance is passed through unchanged; any clamping of small values happens natively.
      bool returnValue = UnsafeNativeMethods.LcLPos3fEqualsLcLPos3fDouble(thisPtr, (LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(point), tolerance);System.GC.KeepAlive(point);
      System.GC.KeepAlive(tolerance);
      System.GC.KeepAlive(this);
      return returnValue;
    }

    /// <summary>
    /// Converts a Point3D to a Vector3D.
    /// </summary>
    /// <returns>The converted Point3D.</returns>
    public unsafe Vector3D ToVector3D()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLPos3f* ptr = (LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(this);System.GC.KeepAlive(this);
      // Hands over this point's own native pointer marked eEXTERNAL, with this point as the
      // parent.
      var retVal = Vector3D.InternalCreator((IntPtr)(void*)ptr, NativeHandleOwnership.eEXTERNAL, this);
      return retVal;
    }
    #endregion Methods
    #region Properties
    /// <summary>
    /// Returns true if this point is at the origin.
    /// </summary>
    public bool IsOrigin
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return GetIsOrigin(); }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool GetIsOrigin()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLPos3f* ptr = (LcLPos3f*)(IntPtr)NativeHandleImpl.GetHandle(this);System.GC.KeepAlive(this);
      bool returnValue = UnsafeNativeMethods.LcLPos3fIsOrigin(ptr);
      System.GC.KeepAlive(this);
      return returnValue;
    }

    /// <summary>
    /// Gets the point that is the coordinate origin.
    /// </summary>
    public static Point3D Origin
    {
      get { return GetOrigin(); }
    }

    private unsafe double CalcDistance()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double returnValue = UnsafeNativeMethods.LcLPos3fDistToOrigin((LcLVec3f*)(IntPtr)NativeHandleImpl.GetHandle(this));System.GC.KeepAlive(this);
      System.GC.KeepAlive(this);
      return returnValue;
    }

    /// <summary>
    /// Distance from the origin. For the point (3, 4, 0), Distance is 5 and DistanceSquared is 25.
    /// </summary>
    public double Distance
    {
      get { return CalcDistance(); }
    }

    private unsafe double Distance2()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double returnValue = UnsafeNativeMethods.LcLPos3fDist2ToOrigin((LcLVec3f*)(IntPtr)NativeHandleImpl.GetHandle(this));System.GC.KeepAlive(this);
      System.GC.KeepAlive(this);
      return returnValue;
    }

    /// <summary>
    /// This avoids the square root when only relative distances are compared.
    /// </summary>
    public double DistanceSquared
    {
      get { return Distance2(); }
    }

    #endregion Getters / Setters

    internal unsafe uint CalcHashCode()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      uint returnValue = UnsafeNativeMethods.LcLPos3fHash((LcLBaseVec3f*)(IntPtr)NativeHandleImpl.GetHandle(this));System.GC.KeepAlive(this);
      System.GC.KeepAlive(this);
      return returnValue;
    }
  }
}
