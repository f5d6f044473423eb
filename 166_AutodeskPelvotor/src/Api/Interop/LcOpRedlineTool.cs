/*
 * Wraps a native redline tool and exposes its current line style: colour, thickness and dash
 * pattern. Setters run RuntimeChecks with false and getters with true. Each then reads the native
 * pointer and makes one Lowlevel call, keeping this reachable until the call returns. Values pass
 * through unchanged, and no range checking happens on the managed side.
 */
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOpRedlineTool : Autodesk.Pelvotor.Api.NativeHandle
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpRedlineTool(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      Autodesk.Pelvotor.Api.Interop.LcOpRedlineTool newMe = new Autodesk.Pelvotor.Api.Interop.LcOpRedlineTool(ref reserved);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(newMe);
      return newMe;
    }
    public override bool IsReadOnly
    {
      get
      {
        return false;
      }
    }
    /// <summary>
    /// Returns null for a zero handle; otherwise it records pointer, ownership and parent in a
    /// NativeHandleInit and builds the wrapper from it.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe Autodesk.Pelvotor.Api.Interop.LcOpRedlineTool InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
    {
      global::LcOpRedlineTool* nativePtr = (global::LcOpRedlineTool*)handleIn.ToPointer();
      if (nativePtr == null)
      {
        return null;
      }
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit nhInit;
      nhInit.NativePtr = (void*)nativePtr;
      nhInit.Ownership = ownership;
      nhInit.Source = parent;
      Autodesk.Pelvotor.Api.Interop.LcOpRedlineTool newMe = new Autodesk.Pelvotor.Api.Interop.LcOpRedlineTool(ref nhInit);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership2 = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(newMe);
      return newMe;
    }
    /// <summary>
    /// Returns the raw native pointer without RuntimeChecks, keeping this reachable until the read
    /// completes.
    /// </summary>
    internal unsafe global::LcOpRedlineTool* GetNativePtr()
    {
      global::LcOpRedlineTool* ret = (global::LcOpRedlineTool*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      return ret;
    }
    /// <summary>
    /// r, g and b are forwarded as doubles in that order, with no clamping or scaling here.
    /// </summary>
    public unsafe void SetCurLineColor(double r, double g, double b)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcOpRedlineTool* compatSafeData = (global::LcOpRedlineTool*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpRedlineToolSetCurLineColor(compatSafeData, r, g, b);
      System.GC.KeepAlive(r);
      System.GC.KeepAlive(g);
      System.GC.KeepAlive(b);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// t is sent as given, so zero or negative values are not rejected on the managed side.
    /// </summary>
    public unsafe void SetCurLineThickness(int t)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcOpRedlineTool* compatSafeData = (global::LcOpRedlineTool*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpRedlineToolSetCurLineThickness(compatSafeData, t);
      System.GC.KeepAlive(t);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// pattern is a 16-bit value passed through as is; GetCurLinePattern reads it back from the
    /// native tool.
    /// </summary>
    public unsafe void SetCurLinePattern(ushort pattern)
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      global::LcOpRedlineTool* compatSafeData = (global::LcOpRedlineTool*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpRedlineToolSetCurLinePattern(compatSafeData, pattern);
      System.GC.KeepAlive(pattern);
      System.GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads the thickness from the native tool each time, because the class keeps no managed copy;
    /// it therefore reflects any change made natively.
    /// </summary>
    public unsafe int GetCurLineThickness()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcOpRedlineTool* compatSafeData = (global::LcOpRedlineTool*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      int ret = Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpRedlineToolGetCurLineThickness(compatSafeData);
      System.GC.KeepAlive(this);
      return ret;
    }

    /// <summary>
    /// Returns the native 16-bit pattern unchanged, using read-side checks (true).
    /// </summary>
    public unsafe ushort GetCurLinePattern()
    {
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      global::LcOpRedlineTool* compatSafeData = (global::LcOpRedlineTool*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      System.GC.KeepAlive(this);
      ushort ret = Autodesk.Pelvotor.Api.Interop.Lowlevel.LcOpRedlineToolGetCurLinePattern(compatSafeData);
      System.GC.KeepAlive(this);
      return ret;
    }
  }
}
