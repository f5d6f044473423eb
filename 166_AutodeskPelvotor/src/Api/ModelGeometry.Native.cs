/*
 * Reads a model geometry's native data and wraps each value for managed callers, and adds identity
 * and product transforms plus a document state's permanent colour, transparency and transform
 * overrides. Every geometry getter goes through Native(), which runs the read check before handing
 * out the raw pointer. Values that come back as native records are wrapped with eWRAPPER ownership
 * and no source, so each result owns its record. The state-override helpers share StatePtr and
 * GeometryPtr to convert their arguments.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of ModelGeometry that read its native geometry (LcOaModelGeometry) and no file
  /// holds: its primitives, solidity, colours, bounding box and transforms.
  /// </summary>
  public partial class ModelGeometry
  {
    /// <summary>
    /// Keeping this wrapper alive here only covers the pointer fetch. Each caller keeps it alive
    /// again after its own native call, since the pointer is still in use there.
    /// </summary>
    private unsafe LcOaModelGeometry* Native()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var ptr = (LcOaModelGeometry*)NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return ptr;
    }

    private unsafe int GetNumPrimitives()
    {
      int count = NativeMethods.GeometryGetNumPrimitives(Native());
      GC.KeepAlive(this);
      return count;
    }

    private unsafe PrimitiveTypes GetPrimitiveTypes()
    {
      // The native value is cast straight to the PrimitiveTypes flags, with no range check.
      var types = (PrimitiveTypes)NativeMethods.GeometryGetPrimitiveTypes(Native());
      GC.KeepAlive(this);
      return types;
    }

    private unsafe bool GetIsSolid()
    {
      bool solid = NativeMethods.GeometryIsSolid(Native());
      GC.KeepAlive(this);
      return solid;
    }

    private unsafe Color GetActiveColor()
    {
      var color = NativeMethods.GeometryGetActiveColor(Native());
      GC.KeepAlive(this);
      return Color.InternalCreator((IntPtr)color, NativeHandleOwnership.eWRAPPER, null);
    }

    private unsafe Color GetOriginalColor()
    {
      var color = NativeMethods.GeometryGetOriginalColor(Native());
      GC.KeepAlive(this);
      return Color.InternalCreator((IntPtr)color, NativeHandleOwnership.eWRAPPER, null);
    }

    private unsafe BoundingBox3D GetBoundingBox()
    {
      var box = NativeMethods.GeometryGetBoundingBox(Native());
      GC.KeepAlive(this);
      return BoundingBox3D.InternalCreator((IntPtr)box, NativeHandleOwnership.eWRAPPER, null);
    }

    private unsafe Transform3D GetOriginalTransform()
    {
      var transform = NativeMethods.GeometryGetOriginalTransform(Native());
      GC.KeepAlive(this);
      return Transform3D.InternalCreator((IntPtr)transform, NativeHandleOwnership.eWRAPPER, null);
    }

    private unsafe Transform3D GetActiveTransform()
    {
      var transform = NativeMethods.GeometryGetActiveTransform(Native());
      GC.KeepAlive(this);
      return Transform3D.InternalCreator((IntPtr)transform, NativeHandleOwnership.eWRAPPER, null);
    }
  }

  /// <summary>
  /// An identity transform that owns its native record, and the product of two transforms, members
  /// of Transform3D that no file holds.
  /// </summary>
  public partial class Transform3D
  {
    /// <summary>
    /// The native identity transform is taken with eWRAPPER ownership, so this wrapper owns it.
    /// </summary>
    public unsafe Transform3D() : this(Owned(NativeMethods.Transform3fNewIdentity()))
    {
    }

    private Transform3D(NativeHandleInit init) : this(ref init)
    {
    }

    /// <summary>
    /// Builds the start for a transform this wrapper owns, with no parent; both the identity
    /// constructor and Multiply's product use it.
    /// </summary>
    private static unsafe NativeHandleInit Owned(void* transform)
    {
      NativeHandleInit init;
      init.NativePtr = transform;
      init.Ownership = NativeHandleOwnership.eWRAPPER;
      init.Source = null;
      return init;
    }

    public static unsafe Transform3D Multiply(Transform3D first, Transform3D second)
    {
      // Both arguments are checked before any native call, so a null one never reaches the native
      // multiply.
      if (null == first) throw new ArgumentNullException("first");
      if (null == second) throw new ArgumentNullException("second");
      var product = NativeMethods.Transform3fMultiply(first.GetNativePtr(), second.GetNativePtr());
      GC.KeepAlive(first); GC.KeepAlive(second);
      // The product is a new native record, so the result owns it independently of both inputs.
      return new Transform3D(Owned(product));
    }
  }
}

namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  /// <summary>
  /// The permanent colour and transparency overrides a document state holds for a geometry.
  /// </summary>
  public partial class LcOpShadFragMaterialElement
  {
    public static unsafe Color GetPermanentColor(LcOpState state, ModelGeometry geometry)
    {
      var color = NativeMethods.StateGetPermanentColor(StatePtr(state), GeometryPtr(geometry));
      GC.KeepAlive(state); GC.KeepAlive(geometry);
      return Color.InternalCreator((IntPtr)color, NativeHandleOwnership.eWRAPPER, null);
    }

    public static unsafe double GetPermanentTransparency(LcOpState state, ModelGeometry geometry)
    {
      double transparency = NativeMethods.StateGetPermanentTransparency(StatePtr(state), GeometryPtr(geometry));
      GC.KeepAlive(state); GC.KeepAlive(geometry);
      return transparency;
    }

    internal static unsafe global::LcOpState* StatePtr(LcOpState state)
    {
      // A null state becomes a null native pointer and is passed on, unlike a null geometry.
      return null == state ? null : state.GetNativePtr();
    }

    /// <summary>
    /// In each caller StatePtr runs first and then this, so a null geometry throws before any
    /// native call.
    /// </summary>
    internal static unsafe LcOaModelGeometry* GeometryPtr(ModelGeometry geometry)
    {
      if (null == geometry) throw new ArgumentNullException("geometry");
      return (LcOaModelGeometry*)NativeHandleImpl.GetHandle(geometry).ToPointer();
    }
  }

  /// <summary>
  /// The permanent transform override a document state holds for a geometry, written into the
  /// transform given.
  /// </summary>
  public partial class LcOpShadFragTransformElement
  {
    public static unsafe void GetOverride(LcOpState state, ModelGeometry geometry, Transform3D result)
    {
      // result is checked first. The native call writes the override into result's own record
      // rather than returning a new one, so the caller keeps ownership of it.
      if (null == result) throw new ArgumentNullException("result");
      NativeMethods.StateGetTransformOverride(LcOpShadFragMaterialElement.StatePtr(state),
        LcOpShadFragMaterialElement.GeometryPtr(geometry), result.GetNativePtr());
      GC.KeepAlive(state); GC.KeepAlive(geometry); GC.KeepAlive(result);
    }
  }
}
