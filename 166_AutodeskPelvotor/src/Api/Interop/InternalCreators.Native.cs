using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The typed creator the gizmo tool calls.
  /// </summary>
  public partial class LcOpGizmo
  {
    /// <summary>
    /// Wraps a native object of this kind, or gives null for a null pointer.
    /// </summary>
    public static unsafe LcOpGizmo InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (handleIn == IntPtr.Zero)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = (void*)handleIn;
      init.Ownership = ownership;
      init.Source = parent;
      return (LcOpGizmo)InternalFactory(ref init);
    }
  }

  /// <summary>
  /// The typed creator LcOpGizmo.GetTargetHandler calls.
  /// </summary>
  public partial class LcOpTargetHandler
  {
    /// <summary>
    /// Wraps a native object of this kind, or gives null for a null pointer.
    /// </summary>
    public static unsafe LcOpTargetHandler InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (handleIn == IntPtr.Zero)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = (void*)handleIn;
      init.Ownership = ownership;
      init.Source = parent;
      return (LcOpTargetHandler)InternalFactory(ref init);
    }
  }

  /// <summary>
  /// The typed creator LcOpDB.GetPlugin calls.
  /// </summary>
  public partial class LcOpPlugin
  {
    /// <summary>
    /// Wraps a native object of this kind, or gives null for a null pointer.
    /// </summary>
    public static unsafe LcOpPlugin InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (handleIn == IntPtr.Zero)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = (void*)handleIn;
      init.Ownership = ownership;
      init.Source = parent;
      return (LcOpPlugin)InternalFactory(ref init);
    }
  }
}
