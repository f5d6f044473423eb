#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Internal;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  /// <summary>
  /// Wraps <c>LcOaUnitConversion</c>.
  /// </summary>
  public class UnitConversion : NativeHandle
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
      if (queue)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        if (NativeHandleOwnership.eEXTERNAL == ownership)
        {
          // Queued cleanup treats eEXTERNAL ownership as an internal error, since this wrapper
          // must not free a converter it does not own.
          throw new InvalidOperationException("Internal error: " +
              "!Api::UnitConversion should be supressed for eEXTERNAL");
        }
      }

      var ptr = (LcOaUnitConversion*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (null != ptr)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        switch (ownership)
        {
          case NativeHandleOwnership.eWRAPPER:
          case NativeHandleOwnership.eREF_COUNTED:
          // Both queued and direct cleanup release the native converter.
          if (queue)
          {
            {
              NativeFunctions.tbr((LcOaUnitConversion*)NativeHandleImpl.GetHandle(this));
              GC.KeepAlive(this);
            }
          }
          else
          {
            NativeFunctions.tbr((LcOaUnitConversion*)NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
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

      // The handle is cleared in every case so a disposed wrapper never exposes a stale pointer.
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
    protected UnitConversion(ref NativeHandleInit init)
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
      UnitConversion o = new UnitConversion(ref reserved);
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
      // Unlike the other wrappers, read-only status depends on ownership rather than always being
      // false.
      [return: MarshalAs(UnmanagedType.U1)]
      get { return InternalIsReadOnlyByOwnership(); }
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
    /// A new instance of <c>UnitConversion</c> or null.
    /// </returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe UnitConversion InternalCreator(
        IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // A zero handle yields null and no wrapper.
      var ptr = (LcOaUnitConversion*)handleIn.ToPointer();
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
        UnitConversion o = new UnitConversion(ref init);
        NativeHandleImpl.GetOwnership(o);
        return o;
      }
    }
    #endregion
    
    internal unsafe LcOaUnitConversion* GetNativePtr()
    {
      var t = (LcOaUnitConversion*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return t;
    }
    #region API
    /// <summary>
    /// The <c>UnitConversion</c> type's <c>ScaleFactor</c> method.
    /// </summary>
    /// <param name="from">
    /// The from.
    /// </param>
    /// <param name="to">
    /// The to.
    /// </param>
    /// <returns>
    /// The result as a <see cref="System.Double"/>.
    /// </returns>
    public static unsafe Double ScaleFactor(
        Units from, Units to)
    {
      // This static method calls its own native function, not the one used by
      // LcOaUnit.ScaleFactor; both cast the managed Units enum to the native linear enum, so their
      // values must match.
      var _resultRet = NativeFunctions.tbq((LcOaUnit.Linear)from, (LcOaUnit.Linear)to);
      GC.KeepAlive(from);
      GC.KeepAlive(to);
      return _resultRet;
    }
    #endregion
  }
}
