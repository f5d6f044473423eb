/*
 * Wraps a native 3x3 matrix behind a managed handle and forwards each query to static native
 * routines: element access, equality, identity and zero tests, the determinant and the hash. A raw
 * pointer reaches the class through InternalCreator, which packs the pointer, the ownership kind
 * and the parent into an init record for InternalFactory. For external ownership, the factory
 * copies the matrix into its own allocation and marks it as wrapper-owned. InternalCleanup later
 * releases that memory according to the ownership and then nulls the handle. GC.KeepAlive calls
 * after pointer use stop the wrapper from being finalized while native code still reads its
 * memory.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal;
using Autodesk.Pelvotor.Internal.ApiImplementation;

#region Root_Namespace

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// Represents a standard 3x3 matrix.
  ///
  /// Generally used to transform 2D points. Can transform 3D points, but the 3x4 AffineMatrix is more
  /// efficient for this purpose.
  /// </summary>
  public partial class Matrix3 : NativeHandle
  {
    /// <summary>
    /// Returns the string form of this object.
    /// </summary>
    public override string ToString()
    {
      // A disposed wrapper returns fixed text, so the freed handle is never touched.
      if (IsDisposed)
      {
        return "Disposed";
      }

      return ToStringImpl();
    }

    /// <summary>
    /// 32-bit hash code for the object.
    /// </summary>
    /// <returns>Integer obtained by calling this object's internals, or zero if the object has been disposed.
    /// The result is not meaningfull in any way beyond overriding Object.GetHashCode().</returns>
    public override int GetHashCode()
    {
      if (IsDisposed)
      {
        // A disposed object hashes to 0, which matches Equals(object) returning false for disposed
        // instances.
        return 0;
      }

      // The native unsigned hash is cast to int, which wraps in the default unchecked context; for
      // example 0xFFFFFFFF becomes -1.
      return (int)CalcHashCode();
    }

    /// <summary>
    /// Gets an element of the Matrix3.
    /// </summary>
    public double Get(int row, int column)
    {
      // Casting to uint turns any negative index into a huge value, so one comparison enforces
      // 0..2; for example row -1 becomes 4294967295, which is greater than 2 and throws.
      if ((uint)row <= 2)
      {
        if ((uint)column <= 2)
          return GetImpl(row, column);
        // The row is checked first, so when both indices are bad the exception names the row.
        throw new ArgumentOutOfRangeException(nameof(column));
      }
      else
        throw new ArgumentOutOfRangeException(nameof(row));
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected unsafe override void InternalCleanup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
    {
      // A queued cleanup must not reach an externally owned handle, so this combination is treated
      // as an internal error.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::Matrix3 should be supressed for eEXTERNAL");
      }

      // The pointer is read once to decide whether anything needs releasing; a null pointer skips
      // straight to clearing the handle.
      LcLMatrix3f *ptr = (LcLMatrix3f *)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);

      if (ptr != null)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        // Wrapper and reference-counted handles own native memory that must be released here.
        if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
        {
          // A queued cleanup drops a reference, while a direct cleanup frees the block with the
          // struct's size.
          if (queue)
          {
            LcLMatrix3f *reservedptr = (LcLMatrix3f *)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            ApiImplementation.LcLMatrix3f.sUnRef((reservedptr));
          }
          else
          {
            LcLMatrix3f *reservedptr = (LcLMatrix3f *)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            LcUEngineUtilityFunctions.Delete((void*)(reservedptr), (ulong)(sizeof(LcLMatrix3f)));
          }
        }
        else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
        {
          // For a weak reference, a queued cleanup clears the stored slot before dropping its
          // reference; otherwise the shared helper releases it.
          if (queue)
          {
            LcUWeakReferenceHandle *reservedref = (LcUWeakReferenceHandle *)NativeHandleImpl.GetWeakRef(this);
            if (reservedref != null)
            {
              NativeHandleImpl.SetWeakRef(this, 0);
              ApiImplementation.LcUWeakReferenceHandle.sUnRef((reservedref));
            }
          }
          else
          {
            NativeHandleImpl.CleanupAnyWeakRef(this);
          }
        }
      }

      // The handle is zeroed whatever the ownership was, so later calls see the object as having
      // no native pointer.
      IntPtr nullHandle = (IntPtr)(0);
      NativeHandleImpl.SetHandle(this, nullHandle);
      GC.KeepAlive(this);
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected Matrix3(ref NativeHandleInit init) : base(ref init) {}

    /// <exclude/>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static unsafe NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // An external pointer is not kept; its matrix is copied into a fresh block so that this
      // wrapper owns the memory it later frees.
      if (NativeHandleOwnership.eEXTERNAL == reserved.Ownership)
      {
        LcLMatrix3f *ptr = (LcLMatrix3f *)LcUEngineUtilityFunctions.New((ulong)(sizeof(LcLMatrix3f)));
        // The flag is set only after the copy succeeds; if AssignApi throws, the finally block
        // deletes the new allocation instead of leaking it.
        bool ri_exit = false;
        LcLMatrix3f *ret_ptr;
        try
        {
          if (ptr != null)
          {
            LcLMatrix3f *source = (LcLMatrix3f *)reserved.NativePtr;
            ApiImplementation.LcLMatrix3f.AssignApi((ptr), source);
            ret_ptr = ptr;
            ri_exit = true;
          }
          else
          {
            // If the allocation fails, the wrapper is built with a null native pointer rather than
            // throwing.
            ret_ptr = null;
            ri_exit = true;
          }
        }
        finally
        {
          if (!ri_exit)
          {
            LcUEngineUtilityFunctions.Delete((void*)ptr, (ulong)(sizeof(LcLMatrix3f)));
          }
        }
        reserved.NativePtr = ((void *)ret_ptr);
        // After the copy the object owns its memory, so cleanup takes the wrapper path for it.
        reserved.Ownership = NativeHandleOwnership.eWRAPPER;
      }

      Matrix3 ret_val = new Matrix3(ref reserved);
      NativeHandleImpl.GetOwnership(ret_val);
      return ret_val;
    }

    /// <summary>
    /// The matrix exposes no setters, so it always reports itself as read-only.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        return true;
      }
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public static unsafe Matrix3 InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcLMatrix3f *lHandleIn = (LcLMatrix3f *)handleIn.ToPointer();
      // A null native pointer yields null rather than a wrapper around nothing.
      if (null == lHandleIn)
      {
        return null;
      }

      NativeHandleInit init;
      init.NativePtr = (void*)lHandleIn;
      init.Ownership = ownership;
      init.Source = parent;
      return (Matrix3)Matrix3.InternalFactory(ref init);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe bool Equals(Matrix3 matrix)
    {
      // The receiver is checked before the argument, and a null or disposed argument throws
      // instead of returning false.
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLMatrix3f *ptr = (LcLMatrix3f *)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);

      if (null == matrix)
      {
        throw new ArgumentNullException(nameof(matrix), "Argument '" + nameof(matrix) + "' is null");
      }

      if (null != (object)matrix && matrix.IsDisposed)
      {
        throw new ArgumentException("Argument '" + nameof(matrix) + "' has been Disposed", nameof(matrix));
      }

      {
        bool ret_val;
        LcLMatrix3f *reservedmatrix = (LcLMatrix3f *)NativeHandleImpl.GetHandle(matrix);
        // This overload compares within the native default tolerance.
        ret_val = ApiImplementation.LcLMatrix3f.sEquals((ptr), (reservedmatrix), ApiImplementation.LcLMatrix3f.sDefaultTolerance());
        GC.KeepAlive(matrix);
        GC.KeepAlive(this);

        return ret_val;
      }
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe bool Equals(Matrix3 matrix, double tolerance)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLMatrix3f *ptr = (LcLMatrix3f *)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);

      if (null == matrix)
      {
        throw new ArgumentNullException(nameof(matrix), "Argument '" + nameof(matrix) + "' is null");
      }

      if (null != (object)matrix && matrix.IsDisposed)
      {
        throw new ArgumentException("Argument '" + nameof(matrix) + "' has been Disposed", nameof(matrix));
      }

      {
        bool ret_val;
        LcLMatrix3f *reservedmatrix = (LcLMatrix3f *)NativeHandleImpl.GetHandle(matrix);
        // The same comparison, but within the caller's tolerance.
        ret_val = ApiImplementation.LcLMatrix3f.sEquals((ptr), (reservedmatrix), tolerance);
        GC.KeepAlive(matrix);
        GC.KeepAlive(tolerance);
        GC.KeepAlive(this);

        return ret_val;
      }
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public override unsafe bool Equals(object obj)
    {
      // Unlike the typed overloads, this override never throws: null, a non-matrix or a disposed
      // operand all give false.
      if (null == obj)
      {
        return false;
      }

      Matrix3 matrix = obj as Matrix3;
      if (null == (object)matrix)
      {
        return false;
      }

      if (IsDisposed)
      {
        return false;
      }

      if (matrix.IsDisposed)
      {
        GC.KeepAlive(this);
        return false;
      }

      // The same instance, or two wrappers sharing one native pointer, are equal without calling
      // native code.
      if (ReferenceEquals(this, matrix))
      {
        return true;
      }

      LcLMatrix3f *reservedmatrix = (LcLMatrix3f *)NativeHandleImpl.GetHandle(matrix);
      if (GetNativePtr() == reservedmatrix)
      {
        return true;
      }

      // The remaining case uses the native Equals routine, which takes no explicit tolerance,
      // unlike Equals(Matrix3).
      bool result = ApiImplementation.LcLMatrix3f.Equals((GetNativePtr()), (reservedmatrix));
      GC.KeepAlive(this);

      return result;
    }

    /// <summary>
    /// Returns the raw handle without runtime checks, so callers must already know the object is
    /// live.
    /// </summary>
    internal unsafe LcLMatrix3f *GetNativePtr()
    {
      LcLMatrix3f *ptr = (LcLMatrix3f *)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return ptr;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe bool IsIdentity()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLMatrix3f *ptr = (LcLMatrix3f *)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);

      // The identity test is delegated entirely to the native routine.
      bool ret_val
        = ApiImplementation.LcLMatrix3f.sIsIdentity(ptr);
      GC.KeepAlive(this);

      return ret_val;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public unsafe bool IsZero()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLMatrix3f *ptr = (LcLMatrix3f *)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);

      // The zero test is delegated entirely to the native routine.
      bool ret_val
        = ApiImplementation.LcLMatrix3f.sIsZero(ptr);
      GC.KeepAlive(this);

      return ret_val;
    }

    public unsafe double Determinant()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLMatrix3f *ptr = (LcLMatrix3f *)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);

      // The determinant is computed natively from the stored matrix.
      double ret_val
        = ApiImplementation.LcLMatrix3f.sDeterminant(ptr);
      GC.KeepAlive(this);

      return ret_val;
    }

    /// <summary>
    /// No index bounds are checked here; Get does that before calling this method.
    /// </summary>
    internal unsafe double GetImpl(int row, int column)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLMatrix3f *ptr = (LcLMatrix3f *)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);

      double ret_val
        = ApiImplementation.LcLMatrix3f.sGet((ptr), row, column);
      GC.KeepAlive(row);
      GC.KeepAlive(column);
      GC.KeepAlive(this);

      return ret_val;
    }

    /// <summary>
    /// Returns the raw unsigned native hash, which GetHashCode narrows to int.
    /// </summary>
    internal unsafe uint CalcHashCode()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcLMatrix3f *ptr = (LcLMatrix3f *)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);

      uint ret_val
        = ApiImplementation.LcLMatrix3f.sHashCode((ptr));
      GC.KeepAlive(this);

      return ret_val;
    }
  }
}

#endregion
