/*
 * Reads grid data out of native grid objects into wrappers. Each member runs the read-only runtime
 * checks, takes its native pointer, calls one NativeMethods function and keeps itself alive past
 * that call. It then wraps the result with eEXTERNAL ownership and itself as source. The three
 * collections share GridVectorSize and GridVectorItem on their handle cast to void*, and differ
 * only in which creator wraps each item.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of GridSystem that no file holds: its levels, lines, origin and up direction, each
  /// read from the native grid system and owned by it (eEXTERNAL, this system as source).
  /// </summary>
  public partial class GridSystem
  {
    /// <summary>
    /// Wraps the native level vector with eEXTERNAL ownership and this system as source, so the
    /// collection does not take over the vector; the lines, origin and up direction below follow
    /// the same steps.
    /// </summary>
    private unsafe GridLevelCollection GetGridLevels ()
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      LcOpGridLevelVector* levels = NativeMethods.GridSystemGetLevels (GetNativePtr ());
      // Keeps this system reachable until the native call has returned, so it can't be collected
      // while its pointer is in use.
      GC.KeepAlive (this);
      return GridLevelCollection.InternalCreator ((IntPtr) levels, NativeHandleOwnership.eEXTERNAL, this);
    }

    private unsafe GridLineCollection GetGridLines ()
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      LcOpGridLineVector* lines = NativeMethods.GridSystemGetLines (GetNativePtr ());
      GC.KeepAlive (this);
      return GridLineCollection.InternalCreator ((IntPtr) lines, NativeHandleOwnership.eEXTERNAL, this);
    }

    private unsafe Point3D GetOrigin ()
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      LcLPos3f* origin = NativeMethods.GridSystemGetOrigin (GetNativePtr ());
      GC.KeepAlive (this);
      return Point3D.InternalCreator ((IntPtr) origin, NativeHandleOwnership.eEXTERNAL, this);
    }

    private unsafe UnitVector3D GetUpDirection ()
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      LcLUnitVec3f* up = NativeMethods.GridSystemGetUpDirection (GetNativePtr ());
      GC.KeepAlive (this);
      return UnitVector3D.InternalCreator ((IntPtr) up, NativeHandleOwnership.eEXTERNAL, this);
    }
  }

  /// <summary>
  /// The members of GridIntersection that no file holds: its position, the directions of its two
  /// lines and its display name, read from the native intersection.
  /// </summary>
  public partial class GridIntersection
  {
    private unsafe Point3D GetPointInWorld ()
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      LcLPos3f* point = NativeMethods.GridIntersectionGetPosition (GetNativePtr ());
      GC.KeepAlive (this);
      return Point3D.InternalCreator ((IntPtr) point, NativeHandleOwnership.eEXTERNAL, this);
    }

    private unsafe UnitVector3D GetGridline1Direction ()
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      // The 1 picks the intersection's first grid line; GetGridline2Direction differs only in
      // passing 2.
      LcLUnitVec3f* direction = NativeMethods.GridIntersectionGetLineDirection (GetNativePtr (), 1);
      GC.KeepAlive (this);
      return UnitVector3D.InternalCreator ((IntPtr) direction, NativeHandleOwnership.eEXTERNAL, this);
    }

    private unsafe UnitVector3D GetGridline2Direction ()
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      LcLUnitVec3f* direction = NativeMethods.GridIntersectionGetLineDirection (GetNativePtr (), 2);
      GC.KeepAlive (this);
      return UnitVector3D.InternalCreator ((IntPtr) direction, NativeHandleOwnership.eEXTERNAL, this);
    }

    private unsafe string SwigDisplayName ()
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      // The string(char*) constructor copies the native text up to its first null character into a
      // managed string, so the name stays readable after the native intersection is gone.
      string name = new string (NativeMethods.GridIntersectionGetDisplayName (GetNativePtr ()));
      GC.KeepAlive (this);
      return name;
    }
  }

  /// <summary>
  /// The size and items of the three grid collections, members that no file holds: each reads its
  /// native vector of pointers; the items stay owned by it (eEXTERNAL, the collection as source).
  /// </summary>
  public partial class GridSystemCollection
  {
    internal unsafe int Size ()
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      // The handle is passed as void*, so GridVectorSize serves all three collections alike; the
      // count comes from the native vector, not from this wrapper.
      int size = NativeMethods.GridVectorSize ((void*) NativeHandleImpl.GetHandle (this));
      GC.KeepAlive (this);
      return size;
    }

    internal unsafe GridSystem SwigGetItem (int i)
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      // The item pointer is wrapped with this collection as source, so the grid system records the
      // collection it was read from; i goes to GridVectorItem unchanged.
      void* item = NativeMethods.GridVectorItem ((void*) NativeHandleImpl.GetHandle (this), i);
      GC.KeepAlive (this);
      return GridSystem.InternalCreator ((IntPtr) item, NativeHandleOwnership.eEXTERNAL, this);
    }
  }

  public partial class GridLineCollection
  {
    /// <summary>
    /// Same steps as GridSystemCollection.Size, over this collection's native vector.
    /// </summary>
    internal unsafe int Size ()
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      int size = NativeMethods.GridVectorSize ((void*) NativeHandleImpl.GetHandle (this));
      GC.KeepAlive (this);
      return size;
    }

    internal unsafe GridLine SwigGetItem (int i)
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      void* item = NativeMethods.GridVectorItem ((void*) NativeHandleImpl.GetHandle (this), i);
      GC.KeepAlive (this);
      // Each line is wrapped as a GridLine with this collection as source.
      return GridLine.InternalCreator ((IntPtr) item, NativeHandleOwnership.eEXTERNAL, this);
    }
  }

  public partial class GridLevelCollection
  {
    internal unsafe int Size ()
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      int size = NativeMethods.GridVectorSize ((void*) NativeHandleImpl.GetHandle (this));
      GC.KeepAlive (this);
      return size;
    }

    internal unsafe GridLevel SwigGetItem (int i)
    {
      NativeHandleImpl.RuntimeChecks (this, true);
      void* item = NativeMethods.GridVectorItem ((void*) NativeHandleImpl.GetHandle (this), i);
      GC.KeepAlive (this);
      // Same steps as the other two collections; only the item wrapper, GridLevel, differs.
      return GridLevel.InternalCreator ((IntPtr) item, NativeHandleOwnership.eEXTERNAL, this);
    }
  }
}
