/*
 * Supplies the native plane operations of the plane wrapper as static forwarders to NativeMethods:
 * release, distances from a box, half-space and equality tests, setting from points or a normal,
 * and point-in-triangle tests.
 */
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The native plane calls that the plane wrapper makes by name, which no file holds. A native
  /// plane is its unit normal followed by its distance from the origin along that normal.
  /// </summary>
  public partial class LcLPlane3f
  {
    private static unsafe void LcLPlane3fPtr_Release(global::LcLPlane3f* plane) { NativeMethods.PlaneRelease(plane); }
    /// <summary>
    /// Ends in the same native release as LcLPlane3fPtr_Release, whatever isNotRefCounted holds.
    /// </summary>
    private static unsafe void LcLPlane3f_Destroy(global::LcLPlane3f* plane, int isNotRefCounted) { NativeMethods.PlaneRelease(plane); }
    private static unsafe void LcLUWeakReferenceHdl_Release(LcUWeakReferenceHandle* handle) { NativeFunctions.ssz(handle); }
    /// <summary>
    /// The flag picks the bound: true gives the farthest box distance, and false, below, the
    /// nearest.
    /// </summary>
    private static unsafe double LcLPlane3f_MaxDistanceFromPlane(global::LcLPlane3f* plane, LcLBox3f* box) { return NativeMethods.PlaneBoxDistance(plane, box, true); }
    private static unsafe double LcLPlane3f_MinDistanceFromPlane(global::LcLPlane3f* plane, LcLBox3f* box) { return NativeMethods.PlaneBoxDistance(plane, box, false); }
    /// <summary>
    /// Only a strictly positive distance counts as inside, so a point on the plane, at 0.0, is
    /// outside.
    /// </summary>
    private static unsafe bool LcLPlane3f_IsInHalfspace(global::LcLPlane3f* plane, LcLPos3f* point) { return NativeMethods.PlaneDistance(plane, (double*)point) > 0.0; }
    /// <summary>
    /// Both tolerances come from the same call, so the absolute and the normal tolerance are one
    /// value.
    /// </summary>
    private static double LcLPlane3f_ResEquAbs() { return NativeMethods.ComUtilGetTolerance(); }
    private static double LcLPlane3f_ResEquNorm() { return NativeMethods.ComUtilGetTolerance(); }
    private static unsafe bool LcLPlane3f_Equals(global::LcLPlane3f* a, global::LcLPlane3f* b, double resnor, double resabs) { return NativeMethods.PlaneEquals(a, b, resnor, resabs); }
    private static unsafe bool LcLPlane3f_SetValueP3(global::LcLPlane3f* plane, LcLPos3f* p0, LcLPos3f* p1, LcLPos3f* p2) { return NativeMethods.PlaneSetFromPoints(plane, (double*)p0, (double*)p1, (double*)p2); }
    private static unsafe void LcLPlane3f_SetNormal(global::LcLPlane3f* plane, LcLUnitVec3f* normal) { NativeMethods.PlaneSetNormal(plane, (double*)normal); }
    /// <summary>
    /// The normal is not passed on; this and the form below make the same native call.
    /// </summary>
    private static unsafe bool LcLPlane3f_IsPointInTri3f(void* point, LcLUnitVec3f* normal, LcLPos3f* v0, LcLPos3f* v1, LcLPos3f* v2, LcLVec3f* barycentric) { return NativeMethods.PointInTriangle((double*)point, (double*)v0, (double*)v1, (double*)v2, (double*)barycentric); }
    private static unsafe bool LcLPlane3f_IsPointInTri3p3(void* point, LcLPos3f* v0, LcLPos3f* v1, LcLPos3f* v2, LcLVec3f* barycentric) { return NativeMethods.PointInTriangle((double*)point, (double*)v0, (double*)v1, (double*)v2, (double*)barycentric); }
  }
}
