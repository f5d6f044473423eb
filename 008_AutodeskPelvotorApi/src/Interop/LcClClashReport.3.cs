/*
 * Wraps the native clash-report settings in managed handle classes. LcClClashReport gives static,
 * index-based access to report fields, status flags, group modes, report drivers and report
 * formatters. LcClReportField and LcClStatusFlag each wrap one entry that can be switched on or
 * off. Each static query forwards straight to a native function, and entry pointers come back
 * through InternalCreator with Referenced ownership and no parent. Instance methods call
 * NativeHandleImpl.RuntimeChecks first, then fetch the native pointer through GetNativePtr, and
 * convert between C# bool and the native int flag.
 */
using System;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Holds no managed state; all report settings live on the native side and are reached only
  /// through the static members below.
  /// </summary>
  public class LcClClashReport : NativeHandle
  {
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected LcClClashReport(ref NativeHandleInit init) : base(ref init) { }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // Every wrapper passes through GetOwnership before InternalCreator or any other caller
      // receives it, so construction and ownership setup always happen together.
      LcClClashReport result = new LcClClashReport(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Fixed at false, whatever ownership or parent the wrapper was created with.
        return false;
      }
    }
    #region internal native linkage

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe LcClClashReport InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // The IntPtr is reinterpreted as the typed native pointer; IntPtr.Zero becomes null and
      // yields a null wrapper rather than an exception.
      LcClClashReportImpl* pNative = (LcClClashReportImpl*)handleIn.ToPointer();
      if( pNative == null )
        return null;
      // Ownership and parent pass through unchanged into the init record that the protected
      // constructor consumes.
      NativeHandleInit init = new NativeHandleInit((void*)pNative, ownership, parent);
      return (LcClClashReport)InternalFactory(ref init);
    }

    internal unsafe LcClClashReportImpl* GetNativePtr()
    {
      // Reads back the pointer stored at construction and casts it to the type that the Impl
      // functions expect.
      return (LcClClashReportImpl*)NativeHandleImpl.GetHandle(this).ToPointer();
    }
    #endregion
    /// <summary>
    /// Initialise, Terminate and IsInitialised forward to native functions and keep no managed
    /// state of their own.
    /// </summary>
    public static void Initialise()
    {
      LcClClashReportImpl.LcClClashReport_Initialise();
    }
    public static void Terminate()
    {
      LcClClashReportImpl.LcClClashReport_Terminate();
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsInitialised()
    {
      // The native result is an int, so any non-zero value, for example 1 or -1, reads as true and
      // only 0 reads as false.
      bool result = ( LcClClashReportImpl.LcClClashReport_IsInitialised() != 0 );
      return result;
    }
    public static int NumReportFields()
    {
      return LcClClashReportImpl.LcClClashReport_NumReportFields();
    }
    /// <summary>
    /// The index reaches native code unchanged, with no bounds check on the managed side; a null
    /// native result becomes a null LcClReportField.
    /// </summary>
    public static unsafe LcClReportField GetReportField(int index)
    {
      // Referenced ownership with a null parent ties the returned field to no managed object.
      return LcClReportField.InternalCreator((System.IntPtr)LcClClashReportImpl.LcClClashReport_GetReportField(index), NativeHandleOwnership.Referenced, null);
    }
    public static int NumStatusFlags()
    {
      return LcClClashReportImpl.LcClClashReport_NumStatusFlags();
    }
    public static unsafe LcClStatusFlag GetStatusFlag(int index)
    {
      // Same path as GetReportField: an unchecked index goes in, and a null native pointer comes
      // back as a null LcClStatusFlag.
      return LcClStatusFlag.InternalCreator((System.IntPtr)LcClClashReportImpl.LcClClashReport_GetStatusFlag(index), NativeHandleOwnership.Referenced, null);
    }
    /// <summary>
    /// Group modes, report drivers and report formatters share one pattern: a count, a getter for
    /// the current index, and a setter taking an index, all plain ints passed to native code
    /// without validation.
    /// </summary>
    public static int NumGroupModes()
    {
      return LcClClashReportImpl.LcClClashReport_NumGroupModes();
    }
    public static int GetCurrentGroupMode()
    {
      return LcClClashReportImpl.LcClClashReport_GetCurrentGroupMode();
    }
    public static void SetCurrentGroupMode(int index)
    {
      LcClClashReportImpl.LcClClashReport_SetCurrentGroupMode(index);
    }
    public static int NumReportDrivers()
    {
      return LcClClashReportImpl.LcClClashReport_NumReportDrivers();
    }
    public static int GetCurrentReportDriver()
    {
      return LcClClashReportImpl.LcClClashReport_GetCurrentReportDriver();
    }
    public static void SetCurrentReportDriver(int index)
    {
      LcClClashReportImpl.LcClClashReport_SetCurrentReportDriver(index);
    }
    public static int NumReportFormatters()
    {
      return LcClClashReportImpl.LcClClashReport_NumReportFormatters();
    }
    public static int GetCurrentReportFormatter()
    {
      return LcClClashReportImpl.LcClClashReport_GetCurrentReportFormatter();
    }
    public static void SetCurrentReportFormatter(int index)
    {
      LcClClashReportImpl.LcClClashReport_SetCurrentReportFormatter(index);
    }
  }
  /// <summary>
  /// Wraps one native report field whose only state, its enabled flag, is read and written on the
  /// native side.
  /// </summary>
  public class LcClReportField : NativeHandle
  {
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected LcClReportField(ref NativeHandleInit init) : base(ref init) { }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcClReportField result = new LcClReportField(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    #region internal native linkage

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe LcClReportField InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcClReportFieldImpl* pNative = (LcClReportFieldImpl*)handleIn.ToPointer();
      if( pNative == null )
        return null;
      NativeHandleInit init = new NativeHandleInit((void*)pNative, ownership, parent);
      return (LcClReportField)InternalFactory(ref init);
    }

    internal unsafe LcClReportFieldImpl* GetNativePtr()
    {
      return (LcClReportFieldImpl*)NativeHandleImpl.GetHandle(this).ToPointer();
    }
    #endregion
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool GetEnabled()
    {
      // RuntimeChecks runs before the pointer is fetched, with the same false flag that SetEnabled
      // passes.
      NativeHandleImpl.RuntimeChecks(this, false);
      // Any non-zero native int maps to true.
      bool result = ( LcClReportFieldImpl.LcClReportField_GetEnabled(GetNativePtr()) != 0 );
      return result;
    }
    public unsafe void SetEnabled([MarshalAs(UnmanagedType.U1)] bool enabled)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // true is sent as 1 and false as 0, matching the int that GetEnabled reads back.
      LcClReportFieldImpl.LcClReportField_SetEnabled(GetNativePtr(), enabled ? 1 : 0);
      // KeepAlive keeps this wrapper reachable until the native call returns, so the garbage
      // collector cannot collect it while its pointer is still in use.
      System.GC.KeepAlive(this);
    }
  }
  /// <summary>
  /// Same shape as LcClReportField, for one native status flag; GetEnabled and SetEnabled use the
  /// same int conversion and call order.
  /// </summary>
  public class LcClStatusFlag : NativeHandle
  {
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected LcClStatusFlag(ref NativeHandleInit init) : base(ref init) { }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcClStatusFlag result = new LcClStatusFlag(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    #region internal native linkage

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe LcClStatusFlag InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcClStatusFlagImpl* pNative = (LcClStatusFlagImpl*)handleIn.ToPointer();
      if( pNative == null )
        return null;
      NativeHandleInit init = new NativeHandleInit((void*)pNative, ownership, parent);
      return (LcClStatusFlag)InternalFactory(ref init);
    }

    internal unsafe LcClStatusFlagImpl* GetNativePtr()
    {
      return (LcClStatusFlagImpl*)NativeHandleImpl.GetHandle(this).ToPointer();
    }
    #endregion
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool GetEnabled()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      bool result = ( LcClStatusFlagImpl.LcClStatusFlag_GetEnabled(GetNativePtr()) != 0 );
      return result;
    }
    public unsafe void SetEnabled([MarshalAs(UnmanagedType.U1)] bool enabled)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClStatusFlagImpl.LcClStatusFlag_SetEnabled(GetNativePtr(), enabled ? 1 : 0);
      System.GC.KeepAlive(this);
    }
  }
}
