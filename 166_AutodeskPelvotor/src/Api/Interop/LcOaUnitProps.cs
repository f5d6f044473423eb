#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Internal;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  /// <summary>
  /// Wraps <c>LcOaUnitProps</c>.
  /// </summary>
  public class LcOaUnitProps : NativeHandle
  {
    #region NativeHandle
    /// <summary>
    /// Implements the <see cref="NativeHandle"/> pattern. Called only by
    /// <see cref="NativeHandleImpl"/> to consume <see
    /// cref="NativeHandle.Dispose()"/> or <see
    /// cref="NativeHandle.DisposeByQueue()"/> or finalization. Called at most
    /// once for a given instance of this class.
    /// </summary>
    /// <param name="queue">
    /// When true, called on a non-finalizer thread, can safely do work such as
    /// allocating and deallocating unmanaged memory. When false, called on a
    /// finalizer thread, should do as little work as possible.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected unsafe override void InternalCleanup(
        [MarshalAs(UnmanagedType.U1)] Boolean queue)
    {
      // Only queued cleanup checks ownership; an eEXTERNAL properties object belongs to native
      // code and must never be freed from here, and a finalizer must not throw.
      if (queue)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        if (NativeHandleOwnership.eEXTERNAL == ownership)
        {
          throw new InvalidOperationException("Internal error: " +
              "!Api::Interop::LcOaUnitProps should be supressed for " +
              "eEXTERNAL");
        }
      }

      var ptr = (global::LcOaUnitProps*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (null != ptr)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        switch (ownership)
        {
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
          // Queued cleanup uses the full release call; the finalizer path calls the native delete
          // with a flag of 1, relying on the outer null test on ptr.
          if (queue)
          {
            {
              NativeFunctions.tbp((global::LcOaUnitProps*)NativeHandleImpl.GetHandle(this));
              GC.KeepAlive(this);
            }
          }
          else
          {
            global::LcOaUnitProps* _ptr = (global::LcOaUnitProps*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            Module1.delete(_ptr, 1);
          }
          break;

          case NativeHandleOwnership.eWEAK_REFERENCE:
          if (queue)
          {
            // The weak reference is cleared on the wrapper before it is freed, so a second cleanup
            // cannot free it again.
            LcUWeakReferenceHandle * weakRefImplPtr = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
            if (weakRefImplPtr != null)
            {
                NativeHandleImpl.SetWeakRef(this, 0);
                NativeFunctions.ssz(weakRefImplPtr);
            }
          }
          else
          {
            NativeHandleImpl.CleanupAnyWeakRef(this);
          }
          break;
        }
      }

      // The handle is always reset so any later access sees null.
      NativeHandleImpl.SetHandle(this, new IntPtr());
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Do not use. Do not hide. In general, should perform minimal
    /// initialisation and defer all actions to <see
    /// cref="InternalInitialise()"/>.
    /// </summary>
    /// <param name="init">
    /// A structure describing ownership, a native pointer and an optional
    /// source handle. Retained only while this constructor executes.
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOaUnitProps(ref NativeHandleInit init)
        : base(ref init)
    {
    }

    /// <summary>
    /// Do not use this.
    /// </summary>
    /// <param name="reserved">
    /// Reserved for internal use.
    /// </param>
    /// <returns>
    /// Do not use this.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(
        ref NativeHandleInit reserved)
    {
      LcOaUnitProps o = new LcOaUnitProps(ref reserved);
      NativeHandleImpl.GetOwnership(o);
      return o;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Indicates whether this class is Read-only.
    /// </summary>
    /// <value>true if this class is Read-only, or false otherwise.</value>
    public override Boolean IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return false; }
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Do not use this.
    /// </summary>
    /// <param name="handleIn">
    /// The handle.
    /// </param>
    /// <param name="ownership">
    /// Specifies the ownership.
    /// </param>
    /// <param name="parent">
    /// The handle's parent.
    /// </param>
    /// <returns>
    /// A new instance of <c>LcOaUnitProps</c> or null.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOaUnitProps InternalCreator(
        IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // A zero handle yields null and no wrapper is created.
      var ptr = (global::LcOaUnitProps*)handleIn.ToPointer();
      if (null == ptr)
      {
        return null;
      }
      else
      {
        NativeHandleInit init;
        init.NativePtr = (void*)ptr;
        init.Ownership = ownership;
        init.Source = parent;
        LcOaUnitProps o = new LcOaUnitProps(ref init);
        NativeHandleImpl.GetOwnership(o);
        return o;
      }
    }
    #endregion
    
    internal unsafe global::LcOaUnitProps* GetNativePtr()
    {
      var t = (global::LcOaUnitProps*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return t;
    }
    #region API
    /// <summary>
    /// The <c>LcOaUnitProps</c> type's <c>GetChangeId</c> method.
    /// </summary>
    /// <returns>
    /// The result as a <see cref="System.Int32"/>.
    /// </returns>
    public static unsafe Int32 GetChangeId()
    {
      // The change id is read from native state with no instance; comparing it with an earlier
      // value lets a caller tell whether preferences may have changed and cached unit values
      // should be reread.
      return NativeFunctions.tbo();
    }

    /// <summary>
    /// The <c>LcOaUnitProps</c> type's <c>GetLinearUnitPref</c> method.
    /// </summary>
    /// <returns>
    /// The result as a <see cref="Units"/>.
    /// </returns>
    public static unsafe Units GetLinearUnitPref()
    {
      // The native value is cast to Units unchecked, so a native value with no matching member
      // still comes back as an unnamed Units value.
      return (Units)NativeFunctions.tbn();
    }

    /// <summary>
    /// The <c>LcOaUnitProps</c> type's <c>GetAngularUnitPref</c> method.
    /// </summary>
    /// <returns>
    /// The result as a <see cref="LcOaUnitAngular"/>.
    /// </returns>
    public static unsafe LcOaUnitAngular GetAngularUnitPref()
    {
      // The native angular unit is cast unchecked, the same way as the linear unit.
      return (LcOaUnitAngular)NativeFunctions.tbm();
    }

    /// <summary>
    /// The <c>LcOaUnitProps</c> type's <c>GetDecimalPlacesPref</c> method.
    /// </summary>
    /// <returns>
    /// The result as a <see cref="System.Int32"/>.
    /// </returns>
    public static unsafe Int32 GetDecimalPlacesPref()
    {
      return NativeFunctions.tbl();
    }

    /// <summary>
    /// The <c>LcOaUnitProps</c> type's <c>GetFractionalPrecisionPref</c>
    /// method.
    /// </summary>
    /// <returns>
    /// The result as a <see cref="System.Int32"/>.
    /// </returns>
    public static unsafe Int32 GetFractionalPrecisionPref()
    {
      return NativeFunctions.tbk();
    }

    /// <summary>
    /// The <c>LcOaUnitProps</c> type's <c>GetLinearFormatPref</c> method.
    /// </summary>
    /// <returns>
    /// The result as a <see cref="LcOaUnitLinearDisplayFormat"/>.
    /// </returns>
    public static unsafe LcOaUnitLinearDisplayFormat GetLinearFormatPref()
    {
      return (LcOaUnitLinearDisplayFormat)NativeFunctions.tbj();
    }

    /// <summary>
    /// The <c>LcOaUnitProps</c> type's <c>GetAngularFormatPref</c> method.
    /// </summary>
    /// <returns>
    /// The result as a <see cref="LcOaUnitAngularDisplayFormat"/>.
    /// </returns>
    public static unsafe LcOaUnitAngularDisplayFormat GetAngularFormatPref()
    {
      return (LcOaUnitAngularDisplayFormat)NativeFunctions.tbi();
    }

    /// <summary>
    /// The <c>LcOaUnitProps</c> type's <c>SetLinearUnits</c> method.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="format">
    /// The format.
    /// </param>
    public static unsafe void SetLinearUnits(
        Units value, LcOaUnitLinearDisplayFormat format)
    {
      // The unit and its display format are set in one call, so a caller cannot set the linear
      // unit without also giving a format.
      NativeFunctions.tbh((global::LcOaUnit.Linear)value, (global::LcOaUnit.LinearDisplayFormat)format);
      GC.KeepAlive(value);
      GC.KeepAlive(format);
    }

    /// <summary>
    /// The <c>LcOaUnitProps</c> type's <c>SetAngularUnits</c> method.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <param name="format">
    /// The format.
    /// </param>
    public static unsafe void SetAngularUnits(
        LcOaUnitAngular value, LcOaUnitAngularDisplayFormat format)
    {
      // The angular unit and its format are set together, just as for linear units.
      NativeFunctions.tbg((global::LcOaUnit.Angular)value, (global::LcOaUnit.AngularDisplayFormat)format);
      GC.KeepAlive(value);
      GC.KeepAlive(format);
    }

    /// <summary>
    /// The <c>LcOaUnitProps</c> type's <c>SetDecimalPlacesPref</c> method.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public static unsafe void SetDecimalPlacesPref(
        Int32 value)
    {
      // The value is passed to native code with no range check here, so negative or very large
      // counts are not rejected by this method.
      NativeFunctions.tbf(value);
      GC.KeepAlive(value);
    }

    /// <summary>
    /// The <c>LcOaUnitProps</c> type's <c>SetFractionalPrecisionPref</c>
    /// method.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public static unsafe void SetFractionalPrecisionPref(
        Int32 value)
    {
      // No range check is done here; LcOaUnit.GetMaxFractionalPrecision gives the upper bound a
      // caller can check against.
      NativeFunctions.tbe(value);
      GC.KeepAlive(value);
    }
    #endregion
  }
}
