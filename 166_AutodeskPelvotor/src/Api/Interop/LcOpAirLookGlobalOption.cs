/*
 * Wraps a native global option object in a managed handle and exposes its application-wide
 * settings through static calls. Instances come from InternalFactory, which takes a caller-filled
 * NativeHandleInit, or from InternalCreator, which fills one from a pointer, ownership and parent
 * before the base constructor stores them. InternalCleanup later frees or detaches the native side
 * according to that ownership and then zeroes the stored handle. None of the static members uses
 * an instance: each forwards straight to the matching NativeMethods entry point and returns its
 * result unchanged.
 */
#define CODE_ANALYSIS
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Api.Interop {
/// <summary>This type is a <em>handle</em> of its native type <c>::LcOpAirLookGlobalOption</c>.</summary>
public class LcOpAirLookGlobalOption : NativeHandle {
  /// <summary>
  /// Releases the native side by ownership kind: wrapper and ref-counted handles are deleted,
  /// weak-reference handles give up their weak reference, and any other kind is left alone, while
  /// the stored handle is zeroed on every path that does not throw.
  /// </summary>
  [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
  protected override unsafe void InternalCleanup([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            bool queue)
  {
          // A queued cleanup of an externally owned handle is an internal error and throws before
          // anything is freed; the same ownership with queue false passes through the switch with
          // no native call.
          if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
          {
              throw new InvalidOperationException("Internal error: !Api::Interop::LcOpAirLookGlobalOption should be supressed for eEXTERNAL");
          }
          void* native_ptr = (void*) NativeHandleImpl.GetHandle(this);
          // KeepAlive after each handle read stops the collector reclaiming this wrapper before
          // the pointer has been taken from it.
          GC.KeepAlive(this);
          if (native_ptr != null)
          {
              switch (NativeHandleImpl.GetOwnership(this))
              {
                  case NativeHandleOwnership.eWRAPPER:
                  case NativeHandleOwnership.eREF_COUNTED:
                      // The queue flag picks the release call: the typed native delete when true,
                      // operator delete with a second argument of 1 when false.
                      if (queue)
                      {
                          void* thisPtr = (void*) NativeHandleImpl.GetHandle(this);
                          GC.KeepAlive(this);
                          NativeMethods.delete_LcOpAirLookGlobalOption((global::LcOpAirLookGlobalOption*) thisPtr);
                      }
                      else
                      {
                          void* thisPtr = (void*) NativeHandleImpl.GetHandle(this);
                          GC.KeepAlive(this);
                          NativeMethods.operator_delete(thisPtr, 1ul);
                      }
                      break;
                  case NativeHandleOwnership.eWEAK_REFERENCE:
                      if (queue)
                      {
                          global::LcUWeakReferenceHandle* weakRef = (global::LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
                          if (weakRef != null)
                          {
                              // The weak reference slot is cleared before the native destroy, so
                              // the wrapper no longer holds a pointer to the destroyed reference.
                              NativeHandleImpl.SetWeakRef(this, 0);
                              NativeMethods.RefManager_destroyWeakReference(weakRef);
                          }
                      }
                      else
                      {
                          NativeHandleImpl.CleanupAnyWeakRef(this);
                      }
                      break;
              }
          }

          // Reached with a null handle too, so after cleanup the wrapper keeps no pointer whatever
          // its ownership was.
          IntPtr native_ptr_out = (IntPtr) 0;
          NativeHandleImpl.SetHandle(this, native_ptr_out);
          GC.KeepAlive(this);
      }



  [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  protected LcOpAirLookGlobalOption(ref NativeHandleInit init)
        : base(ref init) {
  }



  /// <param name="reserved">Reserved for internal use.</param>
  /// <returns>A <see cref="NativeHandle"/> wrapper implementation for the given native instance.</returns>
  [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    NativeHandle result = new LcOpAirLookGlobalOption(ref reserved);
    NativeHandleImpl.GetOwnership(result);
    return result;
  }

  /// <summary>
  /// Always reports writable, independent of ownership.
  /// </summary>
  public override bool IsReadOnly {
    [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
    get {
      return false;
    }
  }

  [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
  public static unsafe LcOpAirLookGlobalOption InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
  {
    global::LcOpAirLookGlobalOption* native_handle = (global::LcOpAirLookGlobalOption*) handleIn.ToPointer();
    // A null native pointer yields null rather than a wrapper around nothing.
    if (native_handle == null)
      return null;
    NativeHandleInit init;
    init.NativePtr = native_handle;
    init.Ownership = ownership;
    // The parent handle is recorded as the Source of the new wrapper.
    init.Source = parent;
    LcOpAirLookGlobalOption result = new LcOpAirLookGlobalOption(ref init);
    NativeHandleImpl.GetOwnership(result);
    return result;
  }

  //These methods are for internal API only
  internal unsafe global::LcOpAirLookGlobalOption* GetNativePtr()
  {
    IntPtr result = NativeHandleImpl.GetHandle(this);
    GC.KeepAlive(this);
    return (global::LcOpAirLookGlobalOption*)result.ToPointer();
  }


  public static void Initialise() {
    NativeMethods.LcOpAirLookGlobalOption_Initialise();
  }

  public static void Terminate() {
    NativeMethods.LcOpAirLookGlobalOption_Terminate();
  }

  [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
  public static bool IsInitialised() {
    return NativeMethods.LcOpAirLookGlobalOption_IsInitialised();
  }

  [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
  public static bool InfoCenterEnabled() {
    return NativeMethods.LcOpAirLookGlobalOption_InfoCenterEnabled();
  }

  [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
  public static bool SetInfoCenterEnabled
    ([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool enabled) {
    // The bool the native setter returns is passed back to the caller unchanged.
    bool result = NativeMethods.LcOpAirLookGlobalOption_SetInfoCenterEnabled(enabled);
    GC.KeepAlive(enabled);
    return result;
  }

  [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
  public static bool ShowAppHomeOnStartup() {
    return NativeMethods.LcOpAirLookGlobalOption_ShowAppHomeOnStartup();
  }

  [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
  public static bool SetShowAppHomeOnStartup
    ([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool show) {
    bool result = NativeMethods.LcOpAirLookGlobalOption_SetShowAppHomeOnStartup(show);
    GC.KeepAlive(show);
    return result;
  }

  /// <summary>
  /// The theme comes back as the raw integer the native side reports, with no enum mapping in this
  /// method.
  /// </summary>
  public static int GetThemeType() {
    return NativeMethods.LcOpAirLookGlobalOption_GetThemeType();
  }

  [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
  public static bool IsUIScalingEnabled() {
    return NativeMethods.LcOpAirLookGlobalOption_IsUIScalingEnabled();
  }

}
}
