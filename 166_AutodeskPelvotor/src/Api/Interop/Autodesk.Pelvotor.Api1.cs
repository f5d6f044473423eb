/*
 * Exposes a native grid-render handler as a managed NativeHandle wrapper, together with a set of
 * static option accessors. The instance side does two things: it builds the wrapper from a
 * NativeHandleInit and returns the typed native pointer. The static getters and setters need no
 * instance, and each one forwards directly to a single NativeFunctions entry point. The colour
 * setters check their Color argument before passing its native pointer on, so a null or disposed
 * colour is rejected in managed code.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop;

public class LcOpGridRenderHandler : NativeHandle
{
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected LcOpGridRenderHandler(ref NativeHandleInit init)
    : base(ref init)
  {
  }

  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    LcOpGridRenderHandler wrapper = new LcOpGridRenderHandler(ref reserved);
    NativeHandleImpl.GetOwnership(wrapper);
    return wrapper;
  }

  public override bool IsReadOnly
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get => false;
  }

  internal unsafe global::LcOpGridRenderHandler* GetNativePtr()
  {
    return (global::LcOpGridRenderHandler*) NativeHandleImpl.GetHandle(this).ToPointer();
  }

  /// <summary>
  /// The bool crosses the native boundary as a single byte (U1), which matches the marshalling on
  /// the setter's parameter.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public static bool GetOptionEnabled()
  {
    return NativeFunctions.rik();
  }

  public static void SetOptionEnabled([MarshalAs(UnmanagedType.U1)] bool enabled)
  {
    NativeFunctions.rij(enabled);
    GC.KeepAlive((object) enabled);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public static bool GetOptionXRayMode()
  {
    return NativeFunctions.rii();
  }

  public static void SetOptionXRayMode([MarshalAs(UnmanagedType.U1)] bool enabled)
  {
    NativeFunctions.rih(enabled);
    GC.KeepAlive((object) enabled);
  }

  /// <summary>
  /// Returns the native value unchanged. No range is imposed on the managed side, and
  /// SetOptionLabelFontSize likewise passes any int through.
  /// </summary>
  public static int GetOptionLabelFontSize() => NativeFunctions.rig();

  public static void SetOptionLabelFontSize(int size)
  {
    NativeFunctions.rif(size);
    GC.KeepAlive((object) size);
  }

  /// <summary>
  /// Throws ArgumentNullException for a null colour and ArgumentException for a disposed one, in
  /// that order. It then reinterprets the colour's handle as an LcLColor3f pointer, and
  /// GC.KeepAlive keeps the colour reachable until the native call returns. The below and other
  /// colour setters follow the same steps, each with its own native entry.
  /// </summary>
  public static unsafe void SetOptionAboveColour(Color color)
  {
    if ((NativeHandle) null == (NativeHandle) color)
      throw new ArgumentNullException(nameof (color), "Argument 'color' is null");
    if ((object) color != null && color.IsDisposed)
      throw new ArgumentException("Argument 'color' has been Disposed", nameof (color));
    NativeFunctions.rid((LcLColor3f*) NativeHandleImpl.GetHandle(color).ToPointer());
    GC.KeepAlive((object) color);
  }

  public static unsafe void SetOptionBelowColour(Color color)
  {
    if ((NativeHandle) null == (NativeHandle) color)
      throw new ArgumentNullException(nameof (color), "Argument 'color' is null");
    if ((object) color != null && color.IsDisposed)
      throw new ArgumentException("Argument 'color' has been Disposed", nameof (color));
    NativeFunctions.rib((LcLColor3f*) NativeHandleImpl.GetHandle(color).ToPointer());
    GC.KeepAlive((object) color);
  }

  public static unsafe void SetOptionOtherColour(Color color)
  {
    if ((NativeHandle) null == (NativeHandle) color)
      throw new ArgumentNullException(nameof (color), "Argument 'color' is null");
    if ((object) color != null && color.IsDisposed)
      throw new ArgumentException("Argument 'color' has been Disposed", nameof (color));
    NativeFunctions.rhz((LcLColor3f*) NativeHandleImpl.GetHandle(color).ToPointer());
    GC.KeepAlive((object) color);
  }
}
