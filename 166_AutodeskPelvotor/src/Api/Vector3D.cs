/*
 * Wraps a native three-component double vector: every member reaches the value through a pointer
 * held by the NativeHandle base and read with NativeHandleImpl.GetHandle. Objects are made by
 * InternalCreator and InternalFactory; for an eEXTERNAL pointer the factory first builds a native
 * wrapper from it and switches ownership to eWRAPPER. Most methods follow one pattern: check this
 * object through RuntimeChecks, null-check and unwrap each vector argument, call a native
 * function, then call GC.KeepAlive on each managed object so none can be collected before the
 * native call returns. InternalCleanup releases the native side according to the recorded
 * ownership and then stores a zero handle. ToString, GetHashCode and Equals test IsDisposed first
 * and return fixed results instead of touching native memory.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
public partial class Vector3D : NativeHandle
{
    ///<inheritdoc/>
    public override String ToString()
    {
        // A disposed object has no usable native value, so a fixed text is returned rather than
        // calling ToStringImpl.
        if (IsDisposed)
        {
            return "Disposed";
        }

        return ToStringImpl();
    }
    ///<inheritdoc/>
    public override int GetHashCode()
    {
        // Every disposed object hashes to 0, which fits Equals, since Equals never reports a
        // disposed vector equal to anything. Otherwise the unsigned native hash from CalcHashCode
        // is cast to int; under the default unchecked arithmetic a value of 4294967295 becomes -1.
        if (IsDisposed)
        {
            return 0;
        }

        return (int)CalcHashCode();
    }
    /// <summary>
    /// The read-only indexer passes index straight to GetValue with no check of its own.
    /// </summary>
    public double this[int index]
    {
        get { return GetValue (index); }
    }
    /// <summary>
    /// Adding a vector to a point yields a Point3D, so the work is delegated to the point's Add
    /// with this vector as the argument.
    /// </summary>
    public Point3D Add (Point3D point)
    {
        return point.Add(this);
    }
    /// <summary>
    /// Scalar addition is offered in both operand orders and both resolve to the same Add(double)
    /// call, so 2 + v and v + 2 give the same result; subtraction and division accept the scalar
    /// only on the right.
    /// </summary>
    public static Vector3D operator + (double  value,  Vector3D vector)
    {
        return vector.Add(value);
    }
    public static Vector3D operator + (Vector3D vector, double  value)
    {
        return vector.Add(value);
    }
    public static Vector3D operator + (Vector3D value1, Vector3D value2)
    {
        return value1.Add(value2);
    }
    public static Vector3D operator - (Vector3D vector, double  value)
    {
        return vector.Subtract(value);
    }
    public static Vector3D operator - (Vector3D value1, Vector3D value2)
    {
        return value1.Subtract(value2);
    }
    /// <summary>
    /// As with addition, both operand orders of scalar multiplication map to Multiply(double).
    /// </summary>
    public static Vector3D operator * (double  value,  Vector3D vector)
    {
        return vector.Multiply(value);
    }
    public static Vector3D operator * (Vector3D vector, double  value)
    {
        return vector.Multiply(value);
    }
    /// <summary>
    /// The vector forms of * and / go to the Multiply and Divide overloads taking a Vector3D; the
    /// dot product is the separate Dot method.
    /// </summary>
    public static Vector3D operator * (Vector3D value1, Vector3D value2)
    {
        return value1.Multiply(value2);
    }
    public static Vector3D operator / (Vector3D vector, double value)
    {
        return vector.Divide(value);
    }
    public static Vector3D operator / (Vector3D value1, Vector3D value2)
    {
        return value1.Divide(value2);
    }
    /// <summary>
    /// In cases where we are confident our memory will never have a dependency on another, we can reduce the cleanup load by specifying if it should be queued on the NativeMem thread or not.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
        // An eEXTERNAL object that reaches the queued path is treated as an internal error and
        // throws before any native release call is made.
        if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
        {
            const String message = "Internal error: !Api::Vector3D should be supressed for eEXTERNAL";
            throw new InvalidOperationException(message);
        }

        unsafe
        { var handle = (LcLVec3f * )NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);

            // A null handle skips native release, but the stored handle is still cleared at the
            // end.
            if (null != handle)
            {
                // The release call depends on ownership; eEXTERNAL, and any value not listed,
                // falls through with nothing released here.
                switch(NativeHandleImpl.GetOwnership(this))
                {
                    case NativeHandleOwnership.eWRAPPER:
                    case NativeHandleOwnership.eREF_COUNTED:
                        {
                            // A queued release goes through C_Vec3f_CleanupWrapper; an unqueued
                            // one calls C_Vec3f_cleanup directly on the handle read above.
                            if (queue)
                            { var tmpHandle = (LcLVec3f * )NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
                                C_Vec3f_CleanupWrapper(tmpHandle);
                            }
                            else
                            {
                                C_Vec3f_cleanup(handle, 1/* ex_is_ok*/);
                            }
                        }
                        break;
                    // For a weak reference the weak-reference record is released, not the vector
                    // handle itself.
                    case NativeHandleOwnership.eWEAK_REFERENCE:
                        if (queue)
                        {
                            var weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                            if (weakRef != null)
                            {
                                // The stored weak reference is set to 0 before C_WR_Cleanup, so
                                // the object no longer holds a record being released and a second
                                // pass finds null and skips it.
                                NativeHandleImpl.SetWeakRef(this, 0);
                                C_WR_Cleanup(weakRef);
                            }
                        }
                        else
                        {
                            NativeHandleImpl.CleanupAnyWeakRef(this);
                        }
                        break;
                }
            }

            // Each path that does not throw ends by storing a zero handle, so the object no longer
            // keeps the old native pointer.
            var disown = IntPtr.Zero;
            NativeHandleImpl.SetHandle(this, disown); GC.KeepAlive(this);
        }
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="Vector3D"/> class based on the specified initializer.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected Vector3D(ref NativeHandleInit init) : base(ref init) {}

#region InteropFactory
    /// <summary>
    /// Turns a NativeHandleInit into a Vector3D. For eEXTERNAL input a wrapper is allocated with
    /// C_cons_Vec3f and built from the external pointer by C_ctor_Vec3f; on success the init is
    /// rewritten to that new pointer with eWRAPPER ownership. The init is passed by ref and changed
    /// in place, so the caller's struct shows the rewrite.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    static public unsafe NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
        if (NativeHandleOwnership.eEXTERNAL == reserved.Ownership)
        {
            var newWrapperHandle = C_cons_Vec3f();
            // ctorSucceeded stays false if C_ctor_Vec3f throws, so the finally block destroys the
            // allocated wrapper rather than leaving it; a normal run sets it true first and the
            // wrapper is kept.
            var ctorSucceeded = false;
            try
            {
                // If C_cons_Vec3f returned null no constructor runs and NativePtr becomes null,
                // still marked eWRAPPER.
                var newHandle =
                    newWrapperHandle == null
                    ? null
                    : C_ctor_Vec3f((LcLVec3f *)newWrapperHandle, (LcLVec3f *)reserved.NativePtr);
                ctorSucceeded = true;
                reserved.NativePtr = (void*)newHandle;
            reserved.Ownership = NativeHandleOwnership.eWRAPPER;
            }
            finally
            {
                if (!ctorSucceeded)
                {
                    C_destructor_Vec3f(newWrapperHandle);
                }
            }
        }
        // Inits with any other ownership arrive here unchanged and are wrapped as given.
        var newObj = new Vector3D(ref reserved);
        NativeHandleImpl.GetOwnership(newObj);
        return newObj;
    }
    /// <summary>
    /// Always true, whatever the ownership of the handle.
    /// </summary>
    public override bool IsReadOnly
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return true;
        }
    }
    /// <summary>
    /// Turns a raw native pointer into a managed object: a zero pointer yields null rather than an
    /// empty wrapper. Otherwise the pointer, ownership and parent (stored as Source) are packed
    /// into an init and sent through InternalFactory, so an eEXTERNAL pointer gets its own wrapper.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    static public unsafe Vector3D InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
        var handle = (LcLVec3f *)handleIn.ToPointer();
        if (handle == null)
            return null;

        var tempInit = new NativeHandleInit { NativePtr = (void*)handle, Ownership = ownership, Source = parent };
        return (Vector3D)InternalFactory(ref tempInit);
    }
#endregion

    /// <summary>
    /// (Overridden) Determines whether the specified Object is equal to the current Object.
    /// </summary>
    ///
    /// <param name="obj">The Object to compare with the current Object.</param>
    /// <returns>true if the specified Object is equal to the current Object; otherwise, false.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public override unsafe bool Equals(object obj)
    {
        // Checks run from cheapest to native: type, disposal, identity, same pointer, then
        // C_eq_Vec3f. Disposal is tested before identity, so a disposed vector is not equal even
        // to itself: once v is disposed, v.Equals(v) is false.
        if (null == obj)
        {
            return false;
        }

        var o = obj as Vector3D;
        // The cast to object makes this a plain reference null test, bypassing any == overload in
        // the type hierarchy.
        if (null == (object)o)
        {
            return false;
        }

        if (IsDisposed)
        {
            return false;
        }

        if (o.IsDisposed)
        {
            GC.KeepAlive(this);
            return false;
        }

        if (Object.ReferenceEquals(this, o))
        {
            return true;
        }

        // Two wrappers over the same native pointer are equal without a native call.
        var oPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(o);
        if (GetNativePtr() == oPtr)
        {
            return true;
        }

        // Exact native comparison; the tolerance-based comparison is TolerantEquals.
        var rtn = C_eq_Vec3f(GetNativePtr(),
            oPtr
            );
        GC.KeepAlive(o);
        GC.KeepAlive(this);
        return rtn;
    }
    
    /// <summary>
    /// Returns the raw handle for use by other types in the assembly; unlike the public members it
    /// makes no disposal check.
    /// </summary>
    internal unsafe LcLVec3f* GetNativePtr()
    {
        var nptr = (LcLVec3f*)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);

        return nptr;
    }

    /// <summary>
    /// X is read straight from memory: the handle is treated as a pointer to doubles and the first
    /// one is taken, with no native call, so this relies on the native vector starting with its X
    /// component.
    /// </summary>
    private unsafe double GetX ()
    {
        NativeHandleImpl.RuntimeChecks(this, runCheckDisposed:true);

        var thisPtr = (Double*)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
        var __RetVal = *thisPtr;
        GC.KeepAlive(this);

        return __RetVal;
    }
        public double X { get { return GetX(); } }
        public double Y { get { return GetY(); } }
        public double Z { get { return GetZ(); } }

    /// <summary>
    /// Arguments are checked in order, null first and then disposed, so a null vector0 throws
    /// ArgumentNullException before vector1 is looked at. The tolerance is whatever Value_VECTOR3D
    /// returns, and C_eq_Vec3f2 does the comparison.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool TolerantEquals (Vector3D vector0, Vector3D vector1)
    {
        if ((NativeHandle)null == (NativeHandle)vector0) { throw new ArgumentNullException("vector0", "Argument 'vector0' is null"); }
            if ((object)vector0 != null && vector0.IsDisposed) { throw new ArgumentException("Argument 'vector0' has been Disposed", "vector0"); }
        if ((NativeHandle)null == (NativeHandle)vector1) { throw new ArgumentNullException("vector1", "Argument 'vector1' is null"); }
            if ((object)vector1 != null && vector1.IsDisposed) { throw new ArgumentException("Argument 'vector1' has been Disposed", "vector1"); }
        var vector0Ptr = (LcLVec3f*)NativeHandleImpl.GetHandle(vector0); GC.KeepAlive(vector0);
        var vector1Ptr = (LcLVec3f*)NativeHandleImpl.GetHandle(vector1); GC.KeepAlive(vector1);

        var rtn = C_eq_Vec3f2(vector0Ptr,
            vector1Ptr
            ,
            Value_VECTOR3D() /* tolerance */
            );

        GC.KeepAlive(vector0);
        GC.KeepAlive(vector1);

        return rtn;
    }

    /// <summary>
    /// Same as the two-argument form, but the caller's tolerance is passed through unchanged; no
    /// range check is made here, so a negative or NaN value reaches native code as given.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool TolerantEquals (Vector3D vector0, Vector3D vector1, double tolerance)
    {
        if ((NativeHandle)null == (NativeHandle)vector0) { throw new ArgumentNullException("vector0", "Argument 'vector0' is null"); }
            if ((object)vector0 != null && vector0.IsDisposed) { throw new ArgumentException("Argument 'vector0' has been Disposed", "vector0"); }
        if ((NativeHandle)null == (NativeHandle)vector1) { throw new ArgumentNullException("vector1", "Argument 'vector1' is null"); }
            if ((object)vector1 != null && vector1.IsDisposed) { throw new ArgumentException("Argument 'vector1' has been Disposed", "vector1"); }
        var vector0Ptr = (LcLVec3f*)NativeHandleImpl.GetHandle(vector0); GC.KeepAlive(vector0);
        var vector1Ptr = (LcLVec3f*)NativeHandleImpl.GetHandle(vector1); GC.KeepAlive(vector1);

        var rtn = C_eq_Vec3f2(vector0Ptr,
            vector1Ptr
            ,
            tolerance /* tolerance */
            );

        GC.KeepAlive(vector0);
        GC.KeepAlive(vector1);
        GC.KeepAlive(tolerance);

        return rtn;
    }

    /// <summary>
    /// Instance form with the default tolerance: this object goes through RuntimeChecks before the
    /// argument is checked.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool TolerantEquals (Vector3D vector)
    {
        NativeHandleImpl.RuntimeChecks(this, runCheckDisposed:true);
        var thisPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);

        if ((NativeHandle)null == (NativeHandle)vector) { throw new ArgumentNullException("vector", "Argument 'vector' is null"); }
            if ((object)vector != null && vector.IsDisposed) { throw new ArgumentException("Argument 'vector' has been Disposed", "vector"); }
        var vectorPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(vector); GC.KeepAlive(vector);

        var rtn = C_eq_Vec3f2(thisPtr,
            vectorPtr
            ,
            Value_VECTOR3D() /* tolerance */
            );

        GC.KeepAlive(vector);
        GC.KeepAlive(this);

        return rtn;
    }

    /// <summary>
    /// Instance form whose explicit tolerance is also handed straight to C_eq_Vec3f2.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool TolerantEquals (Vector3D vector, double tolerance)
    {
        NativeHandleImpl.RuntimeChecks(this, runCheckDisposed:true);
        var thisPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);

        if ((NativeHandle)null == (NativeHandle)vector) { throw new ArgumentNullException("vector", "Argument 'vector' is null"); }
            if ((object)vector != null && vector.IsDisposed) { throw new ArgumentException("Argument 'vector' has been Disposed", "vector"); }
        var vectorPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(vector); GC.KeepAlive(vector);

        var rtn = C_eq_Vec3f2(thisPtr,
            vectorPtr
            ,
            tolerance /* tolerance */
            );

        GC.KeepAlive(vector);
        GC.KeepAlive(tolerance);
        GC.KeepAlive(this);

        return rtn;
    }

    /// <summary>
    /// Compares directions rather than whole vectors through C_eq_Vec3fDir2, with the default from
    /// Value_DIRECTION3D; the vector tolerance from Value_VECTOR3D is not used here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool DirectionEquals (Vector3D vector)
    {
        NativeHandleImpl.RuntimeChecks(this, runCheckDisposed:true);
        var thisPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);

        if ((NativeHandle)null == (NativeHandle)vector) { throw new ArgumentNullException("vector", "Argument 'vector' is null"); }
            if ((object)vector != null && vector.IsDisposed) { throw new ArgumentException("Argument 'vector' has been Disposed", "vector"); }
        var vectorPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(vector); GC.KeepAlive(vector);

        var rtn = C_eq_Vec3fDir2(thisPtr,
            vectorPtr
            ,
            Value_DIRECTION3D()
            );

        GC.KeepAlive(vector);
        GC.KeepAlive(this);

        return rtn;
    }

    /// <summary>
    /// Direction comparison with a caller-chosen tolerance, passed unchanged to native code.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool DirectionEquals (Vector3D vector, double tolerance)
    {
        NativeHandleImpl.RuntimeChecks(this, runCheckDisposed:true);
        var thisPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);

        if ((NativeHandle)null == (NativeHandle)vector) { throw new ArgumentNullException("vector", "Argument 'vector' is null"); }
            if ((object)vector != null && vector.IsDisposed) { throw new ArgumentException("Argument 'vector' has been Disposed", "vector"); }
        var vectorPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(vector); GC.KeepAlive(vector);

        var rtn = C_eq_Vec3fDir2(thisPtr,
            vectorPtr
            ,
            tolerance
            );

        GC.KeepAlive(vector);
        GC.KeepAlive(tolerance);
        GC.KeepAlive(this);

        return rtn;
    }

    /// <summary>
    /// No new native value is made here: the result is built from this vector's own pointer, marked
    /// eEXTERNAL, with this vector recorded as parent.
    /// </summary>
    public unsafe Point3D ToPoint3D ()
    {
        NativeHandleImpl.RuntimeChecks(this, runCheckDisposed:true);
        var thisPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);

        var rtn = Point3D.InternalCreator((IntPtr)thisPtr, NativeHandleOwnership.eEXTERNAL, this);
        GC.KeepAlive(this);

        return rtn;
    }

    /// <summary>
    /// C_ToColor is given this vector's pointer reinterpreted as a color; if it reports false an
    /// InvalidOperationException is thrown, otherwise the Color is created over that same pointer
    /// as eEXTERNAL with this vector as parent.
    /// </summary>
    public unsafe Color ToColor ()
    {
        NativeHandleImpl.RuntimeChecks(this, runCheckDisposed:true);
        var thisPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);

        var rtn = C_ToColor((LcLColor3f*)thisPtr);
        if (!rtn)
        {
            throw new InvalidOperationException("Unable to return a valid value");
        }
        var r = Color.InternalCreator((IntPtr)thisPtr, NativeHandleOwnership.eEXTERNAL, this);
        return r;
    }

    /// <summary>
    /// IsZero, Length and LengthSquared each make a native call on every read; none of them caches
    /// its result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool GetIsZero ()
    {
        NativeHandleImpl.RuntimeChecks(this, runCheckDisposed:true);

        var thisPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
        var __RetVal = C_IsZero(thisPtr);
        GC.KeepAlive(this);

        return __RetVal;
    }
        public bool IsZero { [return: MarshalAs(UnmanagedType.U1)] get { return GetIsZero(); } }

    private unsafe double CalcLength()
    {
        NativeHandleImpl.RuntimeChecks(this, runCheckDisposed:true);

        var thisPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
        var __RetVal = C_Length(thisPtr);
        GC.KeepAlive(this);

        return __RetVal;
    }
        public double Length { get { return CalcLength(); } }

    private unsafe double Length2()
    {
        NativeHandleImpl.RuntimeChecks(this, runCheckDisposed:true);

        var thisPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
        var __RetVal = C_Length2(thisPtr);
        GC.KeepAlive(this);

        return __RetVal;
    }
        public double LengthSquared { get { return Length2(); } }

    /// <summary>
    /// Each read calls the matching Create method again; no instance is kept in a field, so callers
    /// get whatever that call returns each time.
    /// </summary>
    public static Vector3D Zero { get { return CreateZero(); } }

    public static Vector3D UnitX { get { return CreateX(); } }

    public static Vector3D UnitY { get { return CreateY(); } }

    public static Vector3D UnitZ { get { return CreateZ(); } }

    /// <summary>
    /// Angle between the two vectors, computed by C_AngleBetween; a null or disposed argument
    /// throws before native code is reached.
    /// </summary>
    public unsafe double Angle (Vector3D vector)
    {
        NativeHandleImpl.RuntimeChecks(this, runCheckDisposed:true);
        var thisPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);

        if ((NativeHandle)null == (NativeHandle)vector) { throw new ArgumentNullException("vector", "Argument 'vector' is null"); }
            if ((object)vector != null && vector.IsDisposed) { throw new ArgumentException("Argument 'vector' has been Disposed", "vector"); }
        var vectorPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(vector); GC.KeepAlive(vector);

        var rtn = C_AngleBetween(thisPtr,
            vectorPtr
            );

        GC.KeepAlive(vector);
        GC.KeepAlive(this);

        return rtn;
    }

    /// <summary>
    /// Unlike Angle, a third vector is taken, and all three are checked in order: this, vector,
    /// reference.
    /// </summary>
    public unsafe double AngleWithReference (Vector3D vector, Vector3D reference)
    {
        NativeHandleImpl.RuntimeChecks(this, runCheckDisposed:true);
        // This vector's handle, then those of vector and reference, are passed to
        // C_AngleWithReference in that order.
        var thisPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);

        if ((NativeHandle)null == (NativeHandle)vector) { throw new ArgumentNullException("vector", "Argument 'vector' is null"); }
            if ((object)vector != null && vector.IsDisposed) { throw new ArgumentException("Argument 'vector' has been Disposed", "vector"); }
        var vectorPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(vector); GC.KeepAlive(vector);

        if ((NativeHandle)null == (NativeHandle)reference) { throw new ArgumentNullException("reference", "Argument 'reference' is null"); }
            if ((object)reference != null && reference.IsDisposed) { throw new ArgumentException("Argument 'reference' has been Disposed", "reference"); }
        var referencePtr = (LcLVec3f*)NativeHandleImpl.GetHandle(reference); GC.KeepAlive(reference);

        var rtn = C_AngleWithReference(thisPtr,
            vectorPtr
            ,
            referencePtr
            );

        GC.KeepAlive(vector);
        GC.KeepAlive(reference);
        GC.KeepAlive(this);

        return rtn;
    }

    /// <summary>
    /// Dot product from C_Dot; both handles are kept alive until the call returns.
    /// </summary>
    public unsafe double Dot (Vector3D vector)
    {
        NativeHandleImpl.RuntimeChecks(this, runCheckDisposed:true);
        var thisPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);

        if ((NativeHandle)null == (NativeHandle)vector) { throw new ArgumentNullException("vector", "Argument 'vector' is null"); }
            if ((object)vector != null && vector.IsDisposed) { throw new ArgumentException("Argument 'vector' has been Disposed", "vector"); }
        var vectorPtr = (LcLVec3f*)NativeHandleImpl.GetHandle(vector); GC.KeepAlive(vector);

        var rtn = C_Dot(thisPtr,
            vectorPtr
            );

        GC.KeepAlive(vector);
        GC.KeepAlive(this);

        return rtn;
    }


    /// <summary>
    /// Reads the handle as the base vector type that C_HashCode expects; GetHashCode converts the
    /// unsigned result to int.
    /// </summary>
    internal unsafe UInt32 CalcHashCode()
    {
        NativeHandleImpl.RuntimeChecks(this, runCheckDisposed:true);

        var thisPtr = (LcLBaseVec3f*)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
        var __RetVal = C_HashCode(thisPtr);
        GC.KeepAlive(this);

        return __RetVal;
    }
}
}
