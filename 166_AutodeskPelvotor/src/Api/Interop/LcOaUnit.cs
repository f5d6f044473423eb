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
  /// Wraps <c>LcOaUnit</c>.
  /// </summary>
  public class LcOaUnit : NativeHandle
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
      // Queued cleanup rejects eEXTERNAL ownership, since this wrapper must never release a native
      // unit object it does not own; finalizer calls skip the check so they never throw.
      if (queue)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        if (NativeHandleOwnership.eEXTERNAL == ownership)
        {
          throw new InvalidOperationException("Internal error: " +
              "!Api::Interop::LcOaUnit should be supressed for eEXTERNAL");
        }
      }

      var ptr = (global::LcOaUnit*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (null != ptr)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        switch (ownership)
        {
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
          // Unlike the path-link wrappers, the finalizer path here passes the pointer to the
          // native delete without a null check; it relies on the outer null test on ptr.
          if (queue)
          {
            {
              NativeFunctions.tcp((global::LcOaUnit*)NativeHandleImpl.GetHandle(this));
              GC.KeepAlive(this);
            }
          }
          else
          {
            global::LcOaUnit* _ptr = (global::LcOaUnit*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            Module1.delete(_ptr, 1);
          }
          break;

          case NativeHandleOwnership.eWEAK_REFERENCE:
          if (queue)
          {
            // The weak reference is detached before it is freed, so it cannot be released twice.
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

      // The handle is always cleared so later calls on a disposed wrapper see null.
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
    protected LcOaUnit(ref NativeHandleInit init)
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
      LcOaUnit o = new LcOaUnit(ref reserved);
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
    /// A new instance of <c>LcOaUnit</c> or null.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOaUnit InternalCreator(
        IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // A zero handle gives null rather than a wrapper around a null pointer.
      var ptr = (global::LcOaUnit*)handleIn.ToPointer();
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
        LcOaUnit o = new LcOaUnit(ref init);
        NativeHandleImpl.GetOwnership(o);
        return o;
      }
    }
    #endregion
    
    internal unsafe global::LcOaUnit* GetNativePtr()
    {
      var t = (global::LcOaUnit*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return t;
    }
    #region API
    /// <summary>
    /// The <c>LcOaUnit</c> type's <c>Initialise</c> method.
    /// </summary>
    public static unsafe void Initialise()
    {
      // Initialise and Terminate are static native calls with no instance; IsInitialised reports
      // that shared state.
      NativeFunctions.tco();
    }

    /// <summary>
    /// The <c>LcOaUnit</c> type's <c>Terminate</c> method.
    /// </summary>
    public static unsafe void Terminate()
    {
      NativeFunctions.tcn();
    }

    /// <summary>
    /// The <c>LcOaUnit</c> type's <c>IsInitialised</c> method.
    /// </summary>
    /// <returns>
    /// The result as a <see cref="System.Boolean"/>.
    /// </returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe Boolean IsInitialised()
    {
      return NativeFunctions.tcm();
    }

    /// <summary>
    /// The <c>LcOaUnit</c> type's <c>Convert</c> method.
    /// </summary>
    /// <param name="v">
    /// The unconverted value.
    /// </param>
    /// <param name="from">
    /// The current angular units.
    /// </param>
    /// <param name="to">
    /// The desired angular units.
    /// </param>
    /// <returns>
    /// The result as a <see cref="System.Double"/>.
    /// </returns>
    public static unsafe Double Convert(
        Double v, LcOaUnitAngular from, LcOaUnitAngular to)
    {
      // The managed angular enum is cast straight to the native one, so the two enums must keep
      // the same numeric values.
      var _resultRet = NativeFunctions.tck(v, (global::LcOaUnit.Angular)from, (global::LcOaUnit.Angular)to);
      GC.KeepAlive(v);
      GC.KeepAlive(from);
      GC.KeepAlive(to);
      return _resultRet;
    }

    /// <summary>
    /// The <c>LcOaUnit</c> type's <c>Convert</c> method.
    /// </summary>
    /// <param name="v">
    /// The unconverted value.
    /// </param>
    /// <param name="from">
    /// The current linear units.
    /// </param>
    /// <param name="to">
    /// The desired linear units.
    /// </param>
    /// <returns>
    /// The result as a <see cref="System.Double"/>.
    /// </returns>
    public static unsafe Double Convert(
        Double v, Units from, Units to)
    {
      // This overload always passes a dimension of 1, so it converts plain lengths only; use the
      // four-argument overload for areas or volumes.
      var _resultRet = NativeFunctions.tck(v, (global::LcOaUnit.Linear)from, (global::LcOaUnit.Linear)to, (Int32)1);
      GC.KeepAlive(v);
      GC.KeepAlive(from);
      GC.KeepAlive(to);
      return _resultRet;
    }

    /// <summary>
    /// The <c>LcOaUnit</c> type's <c>Convert</c> method.
    /// </summary>
    /// <param name="v">
    /// The unconverted value.
    /// </param>
    /// <param name="from">
    /// The current linear units.
    /// </param>
    /// <param name="to">
    /// The desired linear units.
    /// </param>
    /// <param name="dimension">
    /// The dimension argument can be 1 for linear units, 2 for 2D square units,
    /// and 3 for 3D cubic units.
    /// </param>
    /// <returns>
    /// The result as a <see cref="System.Double"/>.
    /// </returns>
    public static unsafe Double Convert(
        Double v, Units from, Units to, Int32 dimension)
    {
      // The dimension is passed through unchecked: 1 is length, 2 area, 3 volume, so converting 2
      // from metres to millimetres with dimension 2 scales by 1000 squared, giving 2,000,000.
      var _resultRet = NativeFunctions.tck(v, (global::LcOaUnit.Linear)from, (global::LcOaUnit.Linear)to, dimension);
      GC.KeepAlive(v);
      GC.KeepAlive(from);
      GC.KeepAlive(to);
      GC.KeepAlive(dimension);
      return _resultRet;
    }

    /// <summary>
    /// The <c>LcOaUnit</c> type's <c>ScaleFactor</c> method.
    /// </summary>
    /// <param name="from">
    /// The current angular units.
    /// </param>
    /// <param name="to">
    /// The desired angular units.
    /// </param>
    /// <returns>
    /// The result as a <see cref="System.Double"/>.
    /// </returns>
    public static unsafe Double ScaleFactor(
        LcOaUnitAngular from, LcOaUnitAngular to)
    {
      var _resultRet = NativeFunctions.tci((global::LcOaUnit.Angular)from, (global::LcOaUnit.Angular)to);
      GC.KeepAlive(from);
      GC.KeepAlive(to);
      return _resultRet;
    }

    /// <summary>
    /// The <c>LcOaUnit</c> type's <c>ScaleFactor</c> method.
    /// </summary>
    /// <param name="from">
    /// The current linear units.
    /// </param>
    /// <param name="to">
    /// The desired linear units.
    /// </param>
    /// <param name="dimension">
    /// The dimension argument can be 1 for linear units, 2 for 2D square units,
    /// and 3 for 3D cubic units.
    /// </param>
    /// <returns>
    /// The result as a <see cref="System.Double"/>.
    /// </returns>
    public static unsafe Double ScaleFactor(
        Units from, Units to, Int32 dimension)
    {
      // The dimension raises the linear factor to that power, so metres to millimetres with
      // dimension 3 gives 1e9.
      var _resultRet = NativeFunctions.tci((global::LcOaUnit.Linear)from, (global::LcOaUnit.Linear)to, dimension);
      GC.KeepAlive(from);
      GC.KeepAlive(to);
      GC.KeepAlive(dimension);
      return _resultRet;
    }

    /// <summary>
    /// The <c>LcOaUnit</c> type's <c>ScaleFactor</c> method.
    /// </summary>
    /// <param name="from">
    /// The current linear units.
    /// </param>
    /// <param name="to">
    /// The desired linear units.
    /// </param>
    /// <returns>
    /// The result as a <see cref="System.Double"/>.
    /// </returns>
    public static unsafe Double ScaleFactor(
        Units from, Units to)
    {
      // This overload calls the native function without a dimension argument.
      var _resultRet = NativeFunctions.tci((global::LcOaUnit.Linear)from, (global::LcOaUnit.Linear)to);
      GC.KeepAlive(from);
      GC.KeepAlive(to);
      return _resultRet;
    }

    /// <summary>
    /// The <c>LcOaUnit</c> type's <c>CurrentScaleFactor</c> method.
    /// </summary>
    /// <param name="from">
    /// The current linear units.
    /// </param>
    /// <returns>
    /// The result as a <see cref="System.Double"/>.
    /// </returns>
    public static unsafe Double CurrentScaleFactor(
        Units from)
    {
      // The factor is from the given unit to whatever the current native state holds, so the
      // result can change when preferences change.
      var _resultRet = NativeFunctions.tcj((global::LcOaUnit.Linear)from);
      GC.KeepAlive(from);
      return _resultRet;
    }

    /// <summary>
    /// The <c>LcOaUnit</c> type's <c>Dimension</c> method.
    /// </summary>
    /// <param name="value">
    /// The data value.
    /// </param>
    /// <returns>
    /// The result as a <see cref="System.Int32"/>.
    /// </returns>
    public static unsafe Int32 Dimension(
        Autodesk.Pelvotor.Api.VariantData value)
    {
      // A null argument and a disposed argument are rejected before the native handle is read,
      // since either would pass a null or freed pointer to native code.
      if (null == value)
      {
        throw new System.ArgumentNullException("value",
            "Argument 'value' is null");
      }
      // A disposed wrapper still exists but its handle has been reset, so it must be caught
      // separately from null.
      if (null != value && value.IsDisposed)
      {
        throw new System.ArgumentException("Argument 'value' has been Disposed",
            "value");
      }
      var _resultRet = NativeFunctions.tch((LcUData*)NativeHandleImpl.GetHandle(value));
      GC.KeepAlive(value);
      return _resultRet;
    }

    /// <summary>
    /// The <c>LcOaUnit</c> type's <c>EncodeLinearFormat</c> method.
    /// </summary>
    /// <param name="units">
    /// The unit format.
    /// </param>
    /// <param name="format">
    /// The format.
    /// </param>
    /// <returns>
    /// The result as a <see cref="System.Int32"/>.
    /// </returns>
    public static unsafe Int32 EncodeLinearFormat(
        Units units, LcOaUnitLinearDisplayFormat format)
    {
      // The result packs a linear unit and a display format into one Int32; both enums must match
      // their native counterparts by value.
      var _resultRet = NativeFunctions.tby((global::LcOaUnit.Linear)units, (global::LcOaUnit.LinearDisplayFormat)format);
      GC.KeepAlive(units);
      GC.KeepAlive(format);
      return _resultRet;
    }

    /// <summary>
    /// The <c>LcOaUnit</c> type's <c>EncodeAngularFormat</c> method.
    /// </summary>
    /// <param name="units">
    /// The unit format.
    /// </param>
    /// <param name="format">
    /// The format.
    /// </param>
    /// <returns>
    /// The result as a <see cref="System.Int32"/>.
    /// </returns>
    public static unsafe Int32 EncodeAngularFormat(
        LcOaUnitAngular units, LcOaUnitAngularDisplayFormat format)
    {
      var _resultRet = NativeFunctions.tbx((global::LcOaUnit.Angular)units, (global::LcOaUnit.AngularDisplayFormat)format);
      GC.KeepAlive(units);
      GC.KeepAlive(format);
      return _resultRet;
    }

    /// <summary>
    /// The <c>LcOaUnit</c> type's <c>GetMaxFractionalPrecision</c> method.
    /// </summary>
    /// <returns>
    /// The result as a <see cref="System.Int32"/>.
    /// </returns>
    public static unsafe Int32 GetMaxFractionalPrecision()
    {
      return NativeFunctions.tbt();
    }

    /// <summary>
    /// The <c>LcOaUnit</c> type's <c>SetupNames</c> method.
    /// </summary>
    public static unsafe void SetupNames()
    {
      NativeFunctions.tbs();
    }
    #endregion
  }
}
