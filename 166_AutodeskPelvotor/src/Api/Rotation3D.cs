namespace Autodesk.Pelvotor.Api
{
  #region
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using System.Windows;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using Autodesk.Pelvotor.Internal;

  #endregion

  #region Rotation3D

  /// <summary>
  /// Represents a three dimensional rotation transformation.
  /// </summary>
  public partial class Rotation3D : NativeHandle
  {
    #region string conversion

    /// <summary>
    /// Render this instance as a string.  Typically used for debugging purposes only.
    /// </summary>
    /// <returns>
    /// A instance specific string.
    /// </returns>
    public override string ToString()
    {
      // Checked first because the string conversion below would otherwise read a freed handle.
      if (IsDisposed)
      {
        return "Disposed";
      }
      return ToStringImpl();
    }

    #endregion

    #region GetHashCode

    /// <summary>
    /// Returns a Hash value
    /// </summary>
    /// <returns>
    /// The HashCode
    /// </returns>
    public override int GetHashCode()
    {
      // Disposed instances all hash to zero, which agrees with Equals returning false for them,
      // since unequal objects may share a hash.
      if (IsDisposed)
      {
        return 0;
      }

      // The unsigned native hash is cast unchecked, so values above int.MaxValue wrap to negative
      // numbers.
      return (int)CalcHashCode();
    }

    #endregion

    #region the rest of the class

    /// <summary>
    /// Returns the rotation element for the specified index.
    /// </summary>
    /// <param name="index">The index of the required element.</param>
    /// <returns><p><i> The required rotation element.</i></p></returns>
    public double this[int index]
    {
      get { return GetIndexedValue(index); }
    }

    /// <summary>
    /// Converts this Rotation3D such that it can be represented as a combination of three
    /// rotations around the fixed axes x, y and z.
    /// </summary>
    /// <returns>
    /// <p>An EulerAngleResult instance holding the rotations around the x, y and z axes, if the
    /// operation was successful, or null otherwise.</p>
    /// </returns>
    public EulerAngleResult ToEulerAngles()
    {
      EulerAngleResult result = new EulerAngleResult();
      double z = 0.0, y = 0.0, x = 0.0;
      // The out values start at zero and are copied only on success; a failed factorisation
      // returns null rather than a partially filled result.
      if (!FactorEulerXYZ(ref x, ref y, ref z))
      {
        return null;
      }
      result.X = x;
      result.Y = y;
      result.Z = z;
      // Keeps this wrapper reachable until the native work is finished, so a finaliser cannot free
      // the handle while it is still in use.
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Returns the axis-and-angle representation of this rotation.
    /// </summary>
    /// <returns>
    /// An AxisAndAngleResult representing the axis-and-angle representation of this Rotation3D.
    /// </returns>
    public AxisAndAngleResult ToAxisAndAngle()
    {
      AxisAndAngleResult result = new AxisAndAngleResult();
      // The axis is created as a zero vector and filled in by the native call through its handle,
      // so it must be passed before being stored in the result.
      UnitVector3D axis = new UnitVector3D(0.0, 0.0, 0.0);
      result.Angle = GetValue(axis);
      result.Axis = axis;
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// <p>Code called as part of Disposal</p>
    /// </summary>
    /// <param name="queue">
    /// <p>Indicates whether the cleanup should be queued rather than run immediately</p>
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    override protected unsafe void InternalCleanup([MarshalAs (UnmanagedType.U1)] bool queue)
    {
      // Queued cleanup of an externally owned handle is treated as an internal error, since such
      // handles are never owned by the wrapper and have no memory to free here.
      if( queue && Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this) )
        throw new InvalidOperationException("Internal error: !Api::Rotation3D should be supressed for eEXTERNAL");
      LcLRotation3f* handle = (LcLRotation3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if( handle != null )
      {
        Internal.ApiImplementation.NativeHandleOwnership ownership = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
        // Wrapper-owned and reference-counted handles are the only kinds whose native memory this
        // method releases; other ownership kinds leave the rotation itself untouched.
        if( ownership == Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER || ownership == Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED )
        {
          // A queued cleanup deletes the native rotation outright, while an immediate cleanup
          // drops one reference through release instead of deleting.
          if( queue )
          {
            void* ownedHandle = (LcLRotation3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            ApiImpl.LcLRotation3f_delete((LcLRotation3f*)ownedHandle);
          }
          else
          {
            LcLRotation3f* sharedHandle = (LcLRotation3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if( sharedHandle != null )
            {
              ApiImpl.LcLRotation3f_release(sharedHandle, 1u);
            }
          }
        }
        else if( ownership == Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE )
        {
          // For a weak reference only the weak-reference handle is freed, never the rotation it
          // points to; the stored weak reference is cleared before deletion so it cannot be freed
          // twice.
          if( queue )
          {
            LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
            if( weakRef != null )
            {
              Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0x0L);
              ApiImpl.LcUWeakReferenceHandle_delete((LcUWeakReferenceHandle*)weakRef);
            }
          }
          else
          {
            Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
          }
        }
      }
      // The handle is always cleared, even when nothing was freed, so later calls see a disposed
      // instance instead of a dangling pointer.
      Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, (System.IntPtr)0x0);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Constructor taking the standard <see cref="NativeHandle"/> parameter.
    /// </summary>
    /// <param name="init">The NativeHandle initialization data.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected Rotation3D(ref NativeHandleInit init) : base (ref init)
    {
    }

    /// <summary>
    /// Factory method for creating an Api::Rotation3D from an
    /// API implementation instance of the native object.
    /// </summary>
    /// <param name="reserved">Internal data the SDK uses for the initialization of NativeHandle objects.</param>
    /// <returns>The new Api::Rotation3D instance.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static unsafe NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // An externally owned native rotation is not adopted: its value is copied into memory
      // allocated here, so the wrapper never depends on the lifetime of the caller's object.
      if (NativeHandleOwnership.eEXTERNAL == reserved.Ownership)
      {
        LcLRotation3f* newInstance = (LcLRotation3f*) ApiImpl.New((ulong)sizeof(LcLRotation3f));
        try
        {
          if (null != newInstance)
          {
            LcLRotation3f* v = (LcLRotation3f*) reserved.NativePtr;
            ApiImpl.LcLRotation3f_copy(newInstance, (double*)v);
            reserved.NativePtr = newInstance;
          }
          else
          {
            // When allocation fails the wrapper is built with a null handle rather than keeping
            // the external pointer, because that memory is not owned here.
            reserved.NativePtr = null;
          }
          // Clearing the local marks the copy as handed over to reserved.NativePtr; the finally
          // block then frees the allocation only if the copy step threw before this point.
          newInstance = null;
        }
        finally
        {
          if (null != newInstance)
          {
            ApiImpl.Delete(newInstance, (ulong)sizeof(LcLRotation3f));
          }
        }
        // note that we set the Ownership to eWRAPPER always for eEXTERNAL objects,
        // since we have allocated our own memory for it.
        reserved.Ownership = NativeHandleOwnership.eWRAPPER;

      }
      // From here on ownership is never external: an external handle has already been replaced by
      // the copy and marked as wrapper-owned.
      Rotation3D newMe = new Rotation3D(ref reserved);
      Internal.ApiImplementation.NativeHandleImpl.GetOwnership(newMe);
      return newMe;
    }

    /// <summary>
    /// <p>Indicates whether this instance is read-only. Always true.</p>
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs (UnmanagedType.U1)]
      get
      {
        // Rotation3D exposes no setters, so every instance reports read-only.
        return true;
      }
    }

    /// <summary>
    /// Contructor for use by Internal implementation.
    /// </summary>
    /// <param name="handleIn">The implementation handle</param>
    /// <param name="ownership">Ownership level</param>
    /// <param name="parent">Parent object that manages cache of this object type</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe Rotation3D InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcLRotation3f* nativeParam = (LcLRotation3f*)(handleIn.ToPointer());
      // A null native pointer yields a null wrapper rather than an instance with no handle.
      if (null == nativeParam)
      {
        return null;
      }

      NativeHandleInit reserved;
      reserved.NativePtr = nativeParam;
      reserved.Ownership = ownership;
      reserved.Source = parent;

      return (Rotation3D)InternalFactory (ref reserved);
    }

    /// <summary>
    /// <p><see cref="object.Equals(System.Object)">Equals</see> is overridden
    /// to implement Rotation3D specific comparison</p>
    /// </summary>
    /// <param name="obj"><p>The other Rotation3D instance</p></param>
    /// <returns><p><i>True if the 2 objects are equal, false otherwise.</i></p></returns>
    [return: MarshalAs (UnmanagedType.U1)]
    public override unsafe bool Equals(object obj)
    {
      if (null == obj)
      {
        return false;
      }
      Rotation3D other = obj as Rotation3D;
      if ((object)other == null)
      {
        return false;
      }
      // A disposed instance is never equal to anything, including itself, so this check comes
      // before the reference-equality shortcut.
      if (IsDisposed)
      {
        return false;
      }
      if (other.IsDisposed)
      {
        GC.KeepAlive(this);
        return false;
      }
      if (Object.ReferenceEquals(this, other))
      {
        return true;
      }
      LcLRotation3f * otherPtr = (LcLRotation3f*)(Internal.ApiImplementation.NativeHandleImpl.GetHandle(other));
      // Two wrappers around the same native pointer are equal without calling into native code.
      if (GetNativePtr () == otherPtr)
      {
        return true;
      }
    
      // Exact comparison; use TolerantEquals to allow for floating-point drift.
      bool result = ApiImpl.LcLRotation3f_equalsObj(GetNativePtr(), otherPtr);
      GC.KeepAlive(other);
      GC.KeepAlive(this);
      return result;
    }

    internal unsafe LcLRotation3f *GetNativePtr() {
      LcLRotation3f *nativePtr = (LcLRotation3f*)(Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
      GC.KeepAlive(this);
      return nativePtr;
    }

    /// <summary>
    /// Returns the A component of this rotation.
    /// </summary>
    /// <returns>
    /// The A component of this Rotation3D.
    /// </returns>
    private unsafe double GetA()
    {
      // RuntimeChecks validates this instance before the handle is dereferenced directly.
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLRotation3f* handle = (LcLRotation3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      double result = handle->a;
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Gets the A component of the rotation.
    /// </summary>
    /// <value>
    /// The A component.
    /// </value>
    public double A { get { return GetA(); } }
    /// <summary>
    /// Gets the B component of the rotation.
    /// </summary>
    /// <value>
    /// The B component.
    /// </value>
    public double B { get { return GetB(); } }
    /// <summary>
    /// Gets the C component of the rotation.
    /// </summary>
    /// <value>
    /// The C component.
    /// </value>
    public double C { get { return GetC(); } }
    /// <summary>
    /// Gets the D component of the rotation.
    /// </summary>
    /// <value>
    /// The D component.
    /// </value>
    public double D { get { return GetD(); } }

    /// <summary>
    /// Returns a boolean indicating whether this Rotation3D has the value of the identity rotation.
    /// </summary>
    /// <returns>
    /// <i>True</i> if this Rotation3D has the value of the identity rotation, <i>false</i> otherwise.
    /// </returns>
    [return: MarshalAs (UnmanagedType.U1)]
    public unsafe bool IsIdentity()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLRotation3f* handle = (LcLRotation3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      bool result = ApiImpl.LcLRotation3f_isIdentity((LcLRotation3f*)handle);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Gets the identity rotation.
    /// </summary>
    /// <value>
    /// A Rotation3D that represents the identity rotation.
    /// </value>
    public static Rotation3D Identity { get { return CreateIdentity(); } }

    /// <summary>
    /// Returns whether the supplied rotation agrees with this Rotation3D to within the default tolerance.
    /// </summary>
    /// <param name="rotation">The Rotation3D to be compared.</param>
    /// <returns>
    /// <i>True</i> if the supplied rotation agrees with this Rotation3D, <i>false</i> otherwise.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The supplied rotation is null.
    /// </exception>
    /// <exception cref="T:System.ArgumentException">
    /// The supplied rotation has been Disposed.
    /// </exception>
    [return: MarshalAs (UnmanagedType.U1)]
    public unsafe bool TolerantEquals(Rotation3D rotation)
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLRotation3f* handle = (LcLRotation3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      bool result;
      // The null check runs after RuntimeChecks on this instance, so a disposed receiver is
      // reported before a null argument.
      if ((NativeHandle)(null) == (NativeHandle)rotation)
      {
        throw new ArgumentNullException("rotation", "Argument 'rotation' is null");
      }
      if ((object)rotation != null && rotation.IsDisposed)
      {
        throw new ArgumentException("Argument 'rotation' has been Disposed", "rotation");
      }
      LcLRotation3f* otherHandle;
      otherHandle = (LcLRotation3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(rotation);
      // Uses the native epsilon as the default tolerance; the overload below takes the tolerance
      // from the caller instead.
      result = ApiImpl.LcLRotation3f_equalsPos((LcLRotation3f*)handle, otherHandle, ApiImpl.LC_REAL_EPSILON());
      GC.KeepAlive(rotation);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Returns whether the supplied rotation agrees with this Rotation3D to within the specified
    /// tolerance.
    /// </summary>
    /// <param name="rotation">The Rotation3D to be compared.</param>
    /// <param name="tolerance">The tolerance.</param>
    /// <returns>
    /// True if the supplied rotation agrees with this Rotation3D, false otherwise.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// The supplied rotation is null.
    /// </exception>
    /// <exception cref="T:System.ArgumentException">
    /// The supplied rotation has been Disposed.
    /// </exception>
    [return: MarshalAs (UnmanagedType.U1)]
    public unsafe bool TolerantEquals(Rotation3D rotation, double tolerance)
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLRotation3f* handle = (LcLRotation3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      bool result;
      if ((NativeHandle)(null) == (NativeHandle)rotation)
      {
        throw new ArgumentNullException("rotation", "Argument 'rotation' is null");
      }
      if ((object)rotation != null && rotation.IsDisposed)
      {
        throw new ArgumentException("Argument 'rotation' has been Disposed", "rotation");
      }
      LcLRotation3f* otherHandle;
      otherHandle = (LcLRotation3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(rotation);
      result = ApiImpl.LcLRotation3f_equalsPos((LcLRotation3f*)handle, otherHandle, tolerance);
      GC.KeepAlive(rotation);
      GC.KeepAlive(tolerance);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Returns a hash code for this object.
    /// </summary>
    /// <returns>
    /// A hash code.
    /// </returns>
    internal unsafe uint CalcHashCode()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLRotation3f* handle = (LcLRotation3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      uint result = ApiImpl.LcLRotation3f_hashCode((LcLRotation3f*)handle);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Returns the rotation angle of this rotation.
    /// </summary>
    /// <returns>
    /// The rotation angle of this rotation.
    /// </returns>
    /// <param name="axis">
    /// <i>Optional:</i> a <see cref="UnitVector3D"/>. If specified, the axis in this Rotation will
    /// be returned.
    /// </param>
    /// <exception cref="T:System.ArgumentException">
    /// The supplied axis has been Disposed.
    /// </exception>
    internal unsafe double GetValue(UnitVector3D axis)
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLRotation3f* handle = (LcLRotation3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // A null axis is allowed and passed as a null pointer, in which case only the angle is
      // returned; a disposed axis is rejected.
      if ((object)((Vector3D)axis) != null && axis.IsDisposed)
      {
        throw new ArgumentException("Argument 'axis' has been Disposed", "axis");
      }
      LcLUnitVec3f* axisHandle = (LcLUnitVec3f*)0x0;
      if ((NativeHandle)(UnitVector3D)(axis) != (NativeHandle)(null))
      {
        axisHandle = (LcLUnitVec3f*)(Internal.ApiImplementation.NativeHandleImpl.GetHandle(axis));
      }
      double result = ApiImpl.LcLRotation3f_getValue((LcLRotation3f*)handle, axisHandle);
      GC.KeepAlive(axis);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Tests whether any of the components of this Rotation3D is a not-a-number
    /// value (NaN).
    /// </summary>
    /// <returns>
    /// True if this Rotation3D contains any components equal to a not-a-number value (NaN).
    /// </returns>
    [return: MarshalAs (UnmanagedType.U1)]
    internal unsafe bool HasNaN()
    {
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      LcLRotation3f* handle = (LcLRotation3f*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      bool result = ApiImpl.LcLRotation3f_hasNaN((LcLRotation3f*)handle);
      GC.KeepAlive(this);
      return result;
    }

    #endregion
  }
  #endregion
}
