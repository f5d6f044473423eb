using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Clash
{
  /// <summary>
  /// A clash selection set, including a selection and options for clash testing
  /// </summary>
  public class ClashSelection : NativeHandle
  {
    #region NativeHandle stuff

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected ClashSelection(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(
      ref NativeHandleInit reserved)
    {
      // The constructor is protected, so wrappers are built only here or through InternalCreator;
      // taking ownership right after construction ties the native object's lifetime to this
      // wrapper according to the ownership mode in the init data.
      var result =
        new ClashSelection(ref reserved);

      NativeHandleImpl.GetOwnership(result);

      return result;
    }

    /// <summary>
    /// From NativeHandle
    /// </summary>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return InternalIsReadOnlyByOwnership(); }
    }

    /// <summary>
    /// Internal function.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe ClashSelection InternalCreator(
        System.IntPtr handleIn,
        NativeHandleOwnership ownership,
        NativeHandle parent)
    {
      // A null native pointer yields a null wrapper instead of a wrapper around nothing, so
      // callers must check the result for null.
      global::LcOclClashSelection* nativeHandle = (global::LcOclClashSelection*)handleIn.ToPointer();
      if (nativeHandle == null)
        return null;

      var handleInit =
        new NativeHandleInit(
          nativeHandle,
          ownership,
          parent);

      return (ClashSelection)InternalFactory(
        ref handleInit);
    }

    /// <summary>
    /// Check if the objects are pointing to the same VALUE (and they are both not null, not disposed etc...)
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool ValueEquals(ClashSelection value)
    {
      // Argument order does not matter; the static overload treats null or disposed on either side
      // the same way.
      return ValueEquals(value, this);
    }

    /// <summary>
    /// Check if the objects are pointing to the same VALUE (and they are both not null, not disposed etc...)
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool ValueEquals(ClashSelection value1, ClashSelection value2)
    {
      // If either is null, we consider them not equal
      if (null == value1) return false;
      if (null == value2) return false;
      // If either of the values have been disposed, we consider them not equal
      if (value1.IsDisposed) return false;
      if (value2.IsDisposed) return false;
      // If they are the same object, then they are the same value
      if (Object.ReferenceEquals(value1, value2)) return true;

      // 
      // Check the values of their opaque native caches
      //

      var value1Ptr = (global::LcOclClashSelection*)NativeHandleImpl.GetHandle(value1).ToPointer();
      var value2Ptr = (global::LcOclClashSelection*)NativeHandleImpl.GetHandle(value2).ToPointer();
      // Two wrappers over the same native address are equal without a native call; only distinct
      // addresses fall through to the native value comparison.
      if (value1Ptr == value2Ptr) return true;

      //
      // Check the values of their native pointers
      //
      return Autodesk.Pelvotor.Api.Interop.ApiOclClashSelection.IsEqual(value1Ptr, value2Ptr);
    }
    #endregion NativeHandle stuff

    /// <summary>
    /// [Internal Use Only]
    /// </summary>
    internal unsafe global::LcOclClashSelection* GetNativePtr()
    {
      // KeepAlive stops the wrapper from being collected, and its native object released, before
      // the handle has been read.
      void* pvThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::LcOclClashSelection*)pvThis;
    }

    unsafe Selection GetSelection()
    {
      NativeHandleImpl.RuntimeChecks(this, true);

      // The returned Selection is marked as owned by the native side with this object as parent,
      // so it views this clash selection's data and should not be used after this object is
      // disposed.
      return Autodesk.Pelvotor.Api.Selection.InternalCreator(
            new System.IntPtr(Autodesk.Pelvotor.Api.Interop.ApiOclClashSelection.GetSelection(GetNativePtr())),
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.SwOwns, this);
    }
    /// <summary>
    /// Get the selection for this clash.
    /// </summary>
    public Selection Selection
    {
      get { return GetSelection(); }
    }


    [return: MarshalAs(UnmanagedType.U1)]
    unsafe bool GetSelfIntersect()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var val = Autodesk.Pelvotor.Api.Interop.ApiOclClashSelection.GetSelfIntersect(GetNativePtr());

      GC.KeepAlive(this);
      return val;
    }

    unsafe void SetSelfIntersect([MarshalAs(UnmanagedType.U1)] bool rhs)
    {
      // The false argument marks a write, unlike the true passed by the getters, so the runtime
      // check can reject changes to a read-only wrapper.
      NativeHandleImpl.RuntimeChecks(this, false);
      Autodesk.Pelvotor.Api.Interop.ApiOclClashSelection.SetSelfIntersect(GetNativePtr(), rhs);
      GC.KeepAlive(rhs);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// Should this selection check for self-intersections?
    /// </summary>
    public bool SelfIntersect
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return GetSelfIntersect(); }
      [param: MarshalAs(UnmanagedType.U1)]
      set { SetSelfIntersect(value); }
    }


    unsafe PrimitiveTypes GetPrimTypes()
    {
      NativeHandleImpl.RuntimeChecks(this, true);

      global::LcLPrimitiveTypes.Enum r = Autodesk.Pelvotor.Api.Interop.ApiOclClashSelection.GetPrimitiveTypes(GetNativePtr());
      System.GC.KeepAlive(this);
      return (PrimitiveTypes)r;


    }

    unsafe void SetPrimTypes(PrimitiveTypes rhs)
    {
      NativeHandleImpl.RuntimeChecks(this, false);

      global::LcOclClashSelection* pthis = GetNativePtr();
      global::LcLPrimitiveTypes.Enum temp;
      temp = (global::LcLPrimitiveTypes.Enum)rhs;

      // The mask is checked by the native side before anything is written, so an invalid
      // combination leaves the stored value unchanged and raises ArgumentOutOfRangeException.
      if (!ValidPrimitiveTypes(rhs))
      {
        throw new ArgumentOutOfRangeException("rhs", "Clash detection can only be applied to a combination of Lines, Triangles or Points");
      }

      Autodesk.Pelvotor.Api.Interop.ApiOclClashSelection.SetPrimitiveTypes(pthis, temp);

      System.GC.KeepAlive(rhs);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Which primitives should be included when testing this selection?
    /// </summary>
    public PrimitiveTypes PrimitiveTypes
    {
      get { return GetPrimTypes(); }
      set { SetPrimTypes(value); }
    }

    /// <summary>
    /// Copy the contents of another clash selection.
    /// </summary>
    public unsafe void CopyFrom(ClashSelection other)
    {
      // Write checks run on this object before the argument is validated, so a read-only target
      // fails first even when other is null.
      NativeHandleImpl.RuntimeChecks(this, false);

      global::LcOclClashSelection* pthis = GetNativePtr();
      if (null == other)
        throw new ArgumentNullException("other", "Argument 'other' is null");
      if (null != other && other.IsDisposed)
        throw new ArgumentException("Argument 'other' has been Disposed", "other");
      global::LcOclClashSelection* otherPtr = (global::LcOclClashSelection*)NativeHandleImpl.GetHandle(other).ToPointer();
      // The copy happens in native code; afterwards the two selections stay separate objects, and
      // changing one does not change the other.
      Autodesk.Pelvotor.Api.Interop.ApiOclClashSelection.CopyFrom(pthis, otherPtr);

      System.GC.KeepAlive(other);
      System.GC.KeepAlive(this);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool ValidPrimitiveTypes(PrimitiveTypes val)
    {
      // This runs the write check as well, so asking about validity on a read-only selection fails
      // even though nothing is changed.
      NativeHandleImpl.RuntimeChecks(this, false);
      var r =
        Autodesk.Pelvotor.Api.Interop.ApiOclClashSelection.IsValidPrimitiveTypes(GetNativePtr(), (global::LcLPrimitiveTypes.Enum)val);

      GC.KeepAlive(val);
      GC.KeepAlive(this);

      return r;
    }


  }
}
