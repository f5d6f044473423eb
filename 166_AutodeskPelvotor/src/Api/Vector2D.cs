/*
 * Wraps a native two-component vector in a managed NativeHandle object and forwards arithmetic,
 * comparison, length and angle queries to native functions on UnlockedMethods. Each native call
 * reads the raw pointer with NativeHandleImpl.GetHandle and then calls GC.KeepAlive on the managed
 * wrappers involved, so no wrapper can be finalized and its native memory released while a call
 * still uses the pointer. Instances come from InternalCreator, which fills a NativeHandleInit and
 * passes it to InternalFactory; that factory copies externally owned memory into a new allocation
 * and marks it eWRAPPER. InternalCleanup later frees or detaches the native memory according to
 * the recorded ownership and then clears the handle. Most instance methods first validate this
 * with RuntimeChecks and reject null or disposed arguments before reading any pointer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  unsafe public partial class Vector2D : NativeHandle
  {
    #region Public Member Functions

    /// <summary>
    /// A disposed wrapper prints the literal "Disposed" instead of formatting a native pointer that
    /// cleanup has cleared; otherwise the text comes from ToStringImpl.
    /// </summary>
    public override string ToString()
    {
      if (this.IsDisposed)
      {
        return "Disposed";
      }
      return this.ToStringImpl();
    }

    /// <summary>
    /// Get the hash code of the Vector2D.
    /// Two Vector2D objects with the same reference or same value will produce the same hashcode.
    /// </summary>
    public override int GetHashCode()
    {
      // A disposed vector hashes to 0 without reaching CalcHashCode, so it never reads the handle
      // that cleanup set to zero.
      if (this.IsDisposed)
        return 0;
      
      // The native hash is unsigned, and unchecked reinterprets it as a signed int instead of
      // throwing in a checked context; for example, 4294967295 becomes -1.
      return unchecked((int)this.CalcHashCode());
    }

    /// <summary>
    /// The indexer has only a getter, which matches IsReadOnly returning true; GetValue decides how
    /// each index is handled.
    /// </summary>
    public double this[int index]
    {
      get
      {
        return this.GetValue(index);
      }
    }

    /// <summary>
    /// Vector-plus-point is routed to the point's own Add, so one implementation serves both orders
    /// and the result is a Point2D, not a Vector2D.
    /// </summary>
    public Point2D Add(Point2D point)
    {
      return point.Add(this);
    }

    /// <summary>
    /// Scalar addition is treated as commutative: this operator and the next both call
    /// vector.Add(value).
    /// </summary>
    public static Vector2D operator +(double value, Vector2D vector)
    {
      return vector.Add(value);
    }
    
    public static Vector2D operator +(Vector2D vector, double value)
    {
      return vector.Add(value);
    }
    
    public static Vector2D operator +(Vector2D value1, Vector2D value2)
    {
      return value1.Add(value2);
    }

    /// <summary>
    /// Subtracting a scalar goes to Subtract(double), and subtracting a vector goes to the Vector2D
    /// overload below.
    /// </summary>
    public static Vector2D operator -(Vector2D vector, double value)
    {
      return vector.Subtract(value);
    }
        
    public static Vector2D operator -(Vector2D value1, Vector2D value2)
    {
      return value1.Subtract(value2);
    }

    /// <summary>
    /// Both operand orders of scalar multiplication map to the same Multiply(double) call.
    /// </summary>
    public static Vector2D operator *(double value, Vector2D vector)
    {
      return vector.Multiply(value);
    }
    
    public static Vector2D operator *(Vector2D vector, double value)
    {
      return vector.Multiply(value);
    }
    
    /// <summary>
    /// Vector times vector returns a Vector2D through Multiply(Vector2D); for the scalar products,
    /// use Dot or Cross.
    /// </summary>
    public static Vector2D operator* (Vector2D value1, Vector2D value2)
    {
      return value1.Multiply(value2);
    }

    /// <summary>
    /// Division by a scalar or by a vector is left to the Divide overloads, including what happens
    /// when dividing by zero.
    /// </summary>
    public static Vector2D operator /(Vector2D vector, double value)
    {
      return vector.Divide(value);
    }
    
    public static Vector2D operator/(Vector2D value1, Vector2D value2)
    {
      return value1.Divide(value2);
    }
    #endregion Public Member Functions

    #region Protected Member Functions

    /// <summary>
    ///
    /// <para>[ Internal API ]</para>
    ///
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // Queued cleanup of a wrapper whose memory is eEXTERNAL is treated as an internal error; as
      // the message states, that cleanup should be suppressed for externally owned memory.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw(new System.InvalidOperationException("Internal error: !Api::Vector2D should be supressed for eEXTERNAL"));
      }
      LcLVec2f* ptmp = default(LcLVec2f*);
      LcUWeakReferenceHandle* wr_ptmp = default(LcUWeakReferenceHandle*);
      // The handle is read once here to decide whether any native release is needed; a zero handle
      // skips straight to clearing it.
      void* native_ptr = (void*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (native_ptr != null)
      {
        NativeHandleOwnership eOwnership = NativeHandleImpl.GetOwnership(this);
        // Wrapper-owned and reference-counted memory follow the same two paths, chosen by queue.
        if (eOwnership == NativeHandleOwnership.eWRAPPER || eOwnership == NativeHandleOwnership.eREF_COUNTED)
        {
          // On the queued path the native vector is freed with LcLVec2fListDispose; on the other
          // path it is not freed here.
          if (queue)
          {
            ptmp = (LcLVec2f*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            UnlockedMethods.LcLVec2fListDispose(ptmp);
          }
          else
          {
            ptmp = (LcLVec2f*) (void*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (ptmp != null)
            {
              // On the non-queued path, cleanup sets the native reference count to 1 instead of
              // freeing the memory.
              UnlockedMethods.LcLVec2fSetReferenceCount(ptmp, unchecked((uint) (1)));
            }
          }
        }
        else
        {
          // For a weak reference, only the weak-reference handle is released; the vector it refers
          // to is not disposed by this wrapper.
          if (eOwnership == NativeHandleOwnership.eWEAK_REFERENCE)
          {
            if (queue)
            {
              wr_ptmp = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
              if (wr_ptmp != null)
              {
                // The stored weak-reference slot is zeroed before the handle is disposed, so the
                // wrapper no longer holds a pointer that is about to become invalid.
                NativeHandleImpl.SetWeakRef(this, (long) 0);
                UnlockedMethods.LcUWeakReferenceHandleDispose(wr_ptmp);
              }
            }
            else
            {
              // Without queue, releasing the weak reference is left entirely to CleanupAnyWeakRef.
              NativeHandleImpl.CleanupAnyWeakRef(this);
            }
          }
        }
      }
      // The handle is cleared for every ownership kind. eEXTERNAL memory is therefore only
      // detached, and later GetHandle calls, for example in GetNativePtr, yield zero.
      NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
      GC.KeepAlive(this);
    }

    #endregion Protected Member Functions

    #region Protected and Internal Member Functions

    /// <summary>
    ///
    /// <para>[ Internal API ]</para>
    ///
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected Vector2D(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    ///
    /// <para>[ Internal API ]</para>
    ///
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // eEXTERNAL input is copied into storage that the wrapper will own; any other ownership
      // adopts reserved.NativePtr unchanged.
      LcLVec2f* pReal;
      if (NativeHandleOwnership.eEXTERNAL == reserved.Ownership)
      {
        // The same byte count must be passed to delete at the finally block, so both literals have
        // to change together.
        LcLVec2f* phGenerated = (LcLVec2f*) UnlockedMethods.new_(16UL);
        // bDone stays false only if LcLVec2fCopyConstruct throws; the finally block then frees the
        // raw allocation so it does not leak.
        bool bDone = false;
        try
        {
          if (phGenerated != null)
          {
            pReal = UnlockedMethods.LcLVec2fCopyConstruct(phGenerated, (LcLVec2f*) reserved.NativePtr);
            bDone = true;
          }
          else
          {
            // If the allocation returned null, no copy is made and nothing is freed; the wrapper
            // is built around a null pointer.
            pReal = null;
            bDone = true;
          }
        }
        finally
        {
          if (!bDone)
          {
            UnlockedMethods.delete((void*) phGenerated, 16UL);
          }
        }
        // After the copy, the wrapper owns the new memory, so ownership becomes eWRAPPER and
        // queued cleanup will dispose it with LcLVec2fListDispose.
        reserved.NativePtr = (void*) pReal;
        reserved.Ownership = NativeHandleOwnership.eWRAPPER;
      }
      Vector2D ret = new Vector2D(ref reserved);
      NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

    #endregion Protected and Internal Member Functions

    #region Protected and Internal Properties

    /// <summary>
    /// Always reports read-only; no member here writes to the native components.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return true;
      }
    }

    #endregion Protected and Internal Properties

    #region Public Static Member Functions

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static Vector2D InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // A zero handle produces null instead of a wrapper around nothing, so callers must
      // null-check the result.
      LcLVec2f* cur_ptr = (LcLVec2f*) handleIn.ToPointer();
      if (cur_ptr == null)
      {
        return null;
      }
      NativeHandleInit init_ = new NativeHandleInit();
      init_.NativePtr = (void*) cur_ptr;
      init_.Ownership = ownership;
      // The parent is recorded as Source and passed through to the factory along with the pointer
      // and ownership.
      init_.Source = parent;
      // InternalFactory constructs a Vector2D, so this cast succeeds.
      return (Vector2D) InternalFactory(ref init_);
    }

    #endregion Public Static Member Functions

    #region Public Member Operators

    /// <summary>
    /// Checks run in this order: null, wrong type, either side disposed (false), same object, same
    /// native pointer (true), and finally the native value comparison. A disposed vector therefore
    /// compares unequal even to itself.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public override bool Equals(object obj)
    {
      if (null == obj)
        return false;
      var vector = obj as Vector2D;

      // Casting to object makes this a plain reference test regardless of any == overload on the
      // vector types.
      if (null == (object) vector) // null reference
        return false;
      
      if (this.IsDisposed)
        return false;
      
      if (vector.IsDisposed)
      {
        // This is the early exit where vector is disposed but this is still live.
        System.GC.KeepAlive(this);
        return false;
      }

      if (object.ReferenceEquals(this, vector))
        return true;

      // Two distinct wrappers over one native pointer are equal without a native call; ToPoint2D,
      // for example, builds a wrapper from an existing pointer.
      LcLVec2f* this_fptr = this.GetNativePtr();
      LcLVec2f* vector_fptr = (LcLVec2f *)(void *)(IntPtr)NativeHandleImpl.GetHandle(vector);
      if (this_fptr == vector_fptr)
        return true;
      
      // The value comparison is delegated to LcVec2fEquals; the TolerantEquals overloads are the
      // ones that pass an explicit tolerance.
      bool methodResult = UnlockedMethods.LcVec2fEquals(this.GetNativePtr(), vector_fptr);
      GC.KeepAlive(vector);
      GC.KeepAlive(this);
      return methodResult;
    }

    /// <summary>
    /// Skips RuntimeChecks, so once cleanup has cleared the handle this returns null instead of
    /// throwing.
    /// </summary>
    internal LcLVec2f* GetNativePtr()
    {
      void* inst = (void*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (LcLVec2f*) inst;
    }

    #endregion Public Member Operators
    #region Public Properties

    /// <summary>
    /// X is read straight from native memory by GetX, while Y goes through GetY.
    /// </summary>
    public double X
    {
      get
      {
        return this.GetX();
      }
    }

    public double Y
    {
      get
      {
        return this.GetY();
      }
    }
    #endregion Public Properties

    #region Public Member Functions
    /// <summary>
    /// <para>Are the vectors equal within the default tolerance?</para>
    /// <para>see Equals()</para>
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool TolerantEquals(Vector2D vector0, Vector2D vector1)
    {
      // The static overloads do not call RuntimeChecks; both arguments are checked for null and
      // then for disposal, and vector0 is checked before vector1.
      if (null == (NativeHandle) vector0)
      {
        throw(new System.ArgumentNullException("vector0", "Argument 'vector0' is null"));
      }
      if ((null != (Object) vector0) && (vector0.IsDisposed))
      {
        throw(new System.ArgumentException("Argument 'vector0' has been Disposed", "vector0"));
      }
      if (null == (NativeHandle) vector1)
      {
        throw(new System.ArgumentNullException("vector1", "Argument 'vector1' is null"));
      }
      if ((null != (Object) vector1) && (vector1.IsDisposed))
      {
        throw(new System.ArgumentException("Argument 'vector1' has been Disposed", "vector1"));
      }
      // The default tolerance comes from LcEpsilonEpsilon; the overload below takes the tolerance
      // from the caller instead.
      var return_lc_v = UnlockedMethods.LcVec2fTolerantEquals((LcLVec2f*) (void*) (System.IntPtr) NativeHandleImpl.GetHandle(vector0), (LcLVec2f *)(void *)(IntPtr)NativeHandleImpl.GetHandle(vector1), UnlockedMethods.LcEpsilonEpsilon());
      GC.KeepAlive(vector0);
      GC.KeepAlive(vector1);
      return return_lc_v;
    }

    /// <summary>
    /// The argument checks match the overload above, but the caller's tolerance is passed to
    /// LcVec2fTolerantEquals unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool TolerantEquals(Vector2D vector0, Vector2D vector1, double tolerance)
    {
      if (null == (NativeHandle) vector0)
      {
        throw(new System.ArgumentNullException("vector0", "Argument 'vector0' is null"));
      }
      if ((null != (Object) vector0) && (vector0.IsDisposed))
      {
        throw(new System.ArgumentException("Argument 'vector0' has been Disposed", "vector0"));
      }
      if (null == (NativeHandle) vector1)
      {
        throw(new System.ArgumentNullException("vector1", "Argument 'vector1' is null"));
      }
      if ((null != (Object) vector1) && (vector1.IsDisposed))
      {
        throw(new System.ArgumentException("Argument 'vector1' has been Disposed", "vector1"));
      }
      var return_lc_v = UnlockedMethods.LcVec2fTolerantEquals((LcLVec2f*) (void*) (System.IntPtr) NativeHandleImpl.GetHandle(vector0), (LcLVec2f *)(void *)(IntPtr)NativeHandleImpl.GetHandle(vector1), tolerance);
      GC.KeepAlive(vector0);
      GC.KeepAlive(vector1);
      GC.KeepAlive(tolerance);
      return return_lc_v;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool TolerantEquals(Vector2D vector)
    {
      // Instance overloads validate this through RuntimeChecks before checking the argument, so a
      // disposed receiver is reported first.
      NativeHandleImpl.RuntimeChecks(this, true);
      GC.KeepAlive(this);
      if (null == (NativeHandle) vector)
      {
        throw(new System.ArgumentNullException("vector", "Argument 'vector' is null"));
      }
      if ((null != (Object) vector) && (vector.IsDisposed))
      {
        throw(new System.ArgumentException("Argument 'vector' has been Disposed", "vector"));
      }
      // Uses the same default epsilon as the static two-argument overload, so a.TolerantEquals(b)
      // and TolerantEquals(a, b) agree.
      var return_lc_v = UnlockedMethods.LcVec2fTolerantEquals((LcLVec2f*) (void*) (System.IntPtr) NativeHandleImpl.GetHandle(this), (LcLVec2f *)(void *)(IntPtr)NativeHandleImpl.GetHandle(vector), UnlockedMethods.LcEpsilonEpsilon());
      GC.KeepAlive(vector);
      GC.KeepAlive(this);
      return return_lc_v;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool TolerantEquals(Vector2D vector, double tolerance)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      GC.KeepAlive(this);
      if (null == (NativeHandle) vector)
      {
        throw(new System.ArgumentNullException("vector", "Argument 'vector' is null"));
      }
      if ((null != (Object) vector) && (vector.IsDisposed))
      {
        throw(new System.ArgumentException("Argument 'vector' has been Disposed", "vector"));
      }
      var return_lc_v = UnlockedMethods.LcVec2fTolerantEquals((LcLVec2f*) (void*) (System.IntPtr) NativeHandleImpl.GetHandle(this), (LcLVec2f *)(void *)(IntPtr)NativeHandleImpl.GetHandle(vector), tolerance);
      GC.KeepAlive(vector);
      GC.KeepAlive(tolerance);
      GC.KeepAlive(this);
      return return_lc_v;
    }
    /// <summary>
    /// <para>Are the vectors pointing the same direction?</para>
    /// <param name="vector"> is the Vector2D to compare with</param>
    /// <returns>True if the vectors are pointing the same direction, otherwise False.</returns>
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool DirectionEquals(Vector2D vector)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      GC.KeepAlive(this);
      if (null == (NativeHandle) vector)
      {
        throw(new System.ArgumentNullException("vector", "Argument 'vector' is null"));
      }
      if ((null != (Object) vector) && (vector.IsDisposed))
      {
        throw(new System.ArgumentException("Argument 'vector' has been Disposed", "vector"));
      }
      // Direction comparison uses its own default, LcEpsilonDirectionEpsilon, not the epsilon used
      // by TolerantEquals.
      var return_lc_v = UnlockedMethods.LcVec2fDirectionEquals((LcLVec2f*) (void*) (System.IntPtr) NativeHandleImpl.GetHandle(this), (LcLVec2f *)(void *)(IntPtr)NativeHandleImpl.GetHandle(vector), UnlockedMethods.LcEpsilonDirectionEpsilon());
      GC.KeepAlive(vector);
      GC.KeepAlive(this);
      return return_lc_v;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool DirectionEquals(Vector2D vector, double tolerance)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      GC.KeepAlive(this);
      if (null == (NativeHandle) vector)
      {
        throw(new System.ArgumentNullException("vector", "Argument 'vector' is null"));
      }
      if ((null != (Object) vector) && (vector.IsDisposed))
      {
        throw(new System.ArgumentException("Argument 'vector' has been Disposed", "vector"));
      }
      // The caller's tolerance replaces LcEpsilonDirectionEpsilon; the null and disposal checks
      // match the one-argument overload.
      var return_lc_v = UnlockedMethods.LcVec2fDirectionEquals((LcLVec2f*) (void*) (System.IntPtr) NativeHandleImpl.GetHandle(this), (LcLVec2f *)(void *)(IntPtr)NativeHandleImpl.GetHandle(vector), tolerance);
      GC.KeepAlive(vector);
      GC.KeepAlive(tolerance);
      GC.KeepAlive(this);
      return return_lc_v;
    }

    ///<summary>
    /// <para>Convert into a Point2D. Only uses the X and Y co-ordinates of the Vector2D.</para>
    ///</summary>
    public Point2D ToPoint2D()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      GC.KeepAlive(this);
      // Passes this vector's own native pointer, flagged eEXTERNAL, with this vector as parent to
      // Point2D.InternalCreator; a zero handle would make that creator return null.
      return (Point2D) Point2D.InternalCreator((System.IntPtr)(void*) NativeHandleImpl.GetHandle(this), NativeHandleOwnership.eEXTERNAL, this);
    }
    #endregion Public Member Functions

    #region Private Member Functions

    [return: MarshalAs(UnmanagedType.U1)]
    private bool GetIsZero()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      GC.KeepAlive(this);
      // The zero test is done by LcVec2fIsZero on the native value, with no managed comparison of
      // X and Y.
      var return_lc_v = UnlockedMethods.LcVec2fIsZero((LcLVec2f*) (void*) (System.IntPtr) NativeHandleImpl.GetHandle(this));
      GC.KeepAlive(this);
      return return_lc_v;
    }
    #endregion Private Member Functions

    #region Private Member Properties

    private double GetX()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      GC.KeepAlive(this);
      // X is the double stored at the start of the native struct and is read by dereferencing the
      // handle directly, with no native function call.
      var return_lc_v = *((double*) (void*) (System.IntPtr) NativeHandleImpl.GetHandle(this));
      GC.KeepAlive(this);
      return return_lc_v;
    }
    #endregion Private Member Properties

    #region Public Member Properties

    /// <summary>
    /// True if both components of the vector are zero, false otherwise.
    /// </summary>
    public bool IsZero
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // IsZero is a thin getter over GetIsZero, so it runs RuntimeChecks on every read.
        return this.GetIsZero();
      }
    }
    /// <summary>
    /// <para>Calculate the length of the vector.</para>
    /// </summary>
    private double CalcLength()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      GC.KeepAlive(this);
      // Length comes from LcVec2fLength on each read and is not cached.
      var return_lc_v = UnlockedMethods.LcVec2fLength((LcLVec2f*) (void*) (System.IntPtr) NativeHandleImpl.GetHandle(this));
      GC.KeepAlive(this);
      return return_lc_v;
    }

    /// <summary>
    /// <para>The length (or magnitude) of the vector.</para>
    /// </summary>
    public double Length
    {
      get
      {
        return this.CalcLength();
      }
    }

    /// <summary>
    /// <para>Calculate the squared length of the vector.</para>
    /// </summary>
    private double Length2()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      GC.KeepAlive(this);
      // The squared length skips the square root, and comparing squared lengths gives the same
      // order as comparing lengths; for (3,4) it is 25, against a length of 5.
      var return_lc_v = UnlockedMethods.LcVec2fLength2((LcLVec2f*) (void*) (System.IntPtr) NativeHandleImpl.GetHandle(this));
      GC.KeepAlive(this);
      return return_lc_v;
    }

    /// <summary>
    /// <para>The squared length (or magnitude) of the vector.</para>
    /// </summary>
    public double LengthSquared
    {
      get
      {
        return this.Length2();
      }
    }

    /// <summary>
    /// Each read of Zero, UnitX or UnitY calls its Create method.
    /// </summary>
    public static Vector2D Zero
    {
      get
      {
        return CreateZero();
      }
    }

    public static Vector2D UnitX
    {
      get
      {
        return CreateX();
      }
    }

    public static Vector2D UnitY
    {
      get
      {
        return CreateY();
      }
    }

    #endregion Public Member Properties

    #region Public Methods

    public double Angle(Vector2D vector)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      GC.KeepAlive(this);
      if (null == (NativeHandle) vector)
      {
        throw(new System.ArgumentNullException("vector", "Argument 'vector' is null"));
      }
      if ((null != (Object) vector) && (vector.IsDisposed))
      {
        throw(new System.ArgumentException("Argument 'vector' has been Disposed", "vector"));
      }
      // The two-argument LcVec2fAngle receives only the two vectors; the overload below adds a
      // reference vector.
      var return_lc_v = UnlockedMethods.LcVec2fAngle((LcLVec2f*) (void*) (System.IntPtr) NativeHandleImpl.GetHandle(this), (LcLVec2f *)(void *)(IntPtr)NativeHandleImpl.GetHandle(vector));
      GC.KeepAlive(vector);
      GC.KeepAlive(this);
      return return_lc_v;
    }

    /// <summary>
    /// The three vectors are checked in order: this via RuntimeChecks, then vector, then reference.
    /// </summary>
    public double AngleWithReference(Vector2D vector, Vector2D reference)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      GC.KeepAlive(this);
      if (null == (NativeHandle) vector)
      {
        throw(new System.ArgumentNullException("vector", "Argument 'vector' is null"));
      }
      if ((null != (Object) vector) && (vector.IsDisposed))
      {
        throw(new System.ArgumentException("Argument 'vector' has been Disposed", "vector"));
      }
      if (null == (NativeHandle) reference)
      {
        throw(new System.ArgumentNullException("reference", "Argument 'reference' is null"));
      }
      if ((null != (Object) reference) && (reference.IsDisposed))
      {
        throw(new System.ArgumentException("Argument 'reference' has been Disposed", "reference"));
      }
      // This calls the three-pointer LcVec2fAngle overload, with reference as the third operand.
      var return_lc_v = UnlockedMethods.LcVec2fAngle((LcLVec2f*) (void*) (System.IntPtr) NativeHandleImpl.GetHandle(this), (LcLVec2f *)(void *)(IntPtr)NativeHandleImpl.GetHandle(vector), (LcLVec2f *)(void *)(IntPtr)NativeHandleImpl.GetHandle(reference));
      GC.KeepAlive(vector);
      GC.KeepAlive(reference);
      GC.KeepAlive(this);
      return return_lc_v;
    }

    /// <summary>
    /// <para>Dot product with the specified vector.</para>
    /// </summary>
    public double Dot(Vector2D vector)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      GC.KeepAlive(this);
      if (null == (NativeHandle) vector)
      {
        throw(new System.ArgumentNullException("vector", "Argument 'vector' is null"));
      }
      if ((null != (Object) vector) && (vector.IsDisposed))
      {
        throw(new System.ArgumentException("Argument 'vector' has been Disposed", "vector"));
      }
      // The dot product is a scalar; for (1,2) and (3,4) it is 1*3 + 2*4 = 11.
      var return_lc_v = UnlockedMethods.LcVec2fDot((LcLVec2f*) (void*) (System.IntPtr) NativeHandleImpl.GetHandle(this), (LcLVec2f *)(void *)(IntPtr)NativeHandleImpl.GetHandle(vector));
      GC.KeepAlive(vector);
      GC.KeepAlive(this);
      return return_lc_v;
    }

    /// <summary>
    /// <para>Cross product with the specified vector.</para>
    /// </summary>
    public double Cross(Vector2D vector)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      GC.KeepAlive(this);
      if (null == (NativeHandle) vector)
      {
        throw(new System.ArgumentNullException("vector", "Argument 'vector' is null"));
      }
      if ((null != (Object) vector) && (vector.IsDisposed))
      {
        throw(new System.ArgumentException("Argument 'vector' has been Disposed", "vector"));
      }
      // The 2D cross product is returned as a single double rather than a vector; for (1,0) and
      // (0,1) the usual x1*y2 - y1*x2 gives 1.
      var return_lc_v = UnlockedMethods.LcVec2fCross((LcLVec2f*) (void*) (System.IntPtr) NativeHandleImpl.GetHandle(this), (LcLVec2f *)(void *)(IntPtr)NativeHandleImpl.GetHandle(vector));
      GC.KeepAlive(vector);
      GC.KeepAlive(this);
      return return_lc_v;
    }

    #endregion Public Methods

    #region Internal Methods

    internal uint CalcHashCode()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      GC.KeepAlive(this);
      // The pointer is reinterpreted as the base vector type for LcBaseVec2fHashCode; GetHashCode
      // returns 0 for disposed wrappers before this RuntimeChecks call is reached.
      var return_v = UnlockedMethods.LcBaseVec2fHashCode((LcLBaseVec2f*) (void*) (System.IntPtr) NativeHandleImpl.GetHandle(this));
      GC.KeepAlive(this);
      return return_v;
    }
    #endregion Internal Methods

  }
}
