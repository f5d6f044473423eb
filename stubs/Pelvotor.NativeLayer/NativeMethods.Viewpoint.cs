// Stands in for the host's native functions behind part 166's viewpoints, cameras, viewer parts,
// clip planes and clip-plane sets, the saved-items element and the saved-viewpoint animation. The
// host cannot be had: every function does nothing and returns the default value (no camera, no
// viewer, nothing clipped, nothing found, no JSON read or written); a clip plane keeps what is set
// on it.
public static unsafe partial class NativeMethods
{
    public static LcLPos3f* CameraGetPosition(LcNvCamera* camera) { return default; }
    public static void CameraSetPosition(LcNvCamera* camera, LcLPos3f* position) { }
    public static LcLRotation3f* CameraGetRotation(LcNvCamera* camera) { return default; }
    public static void CameraSetRotation(LcNvCamera* camera, LcLRotation3f* rotation) { }
    public static double CameraGetValue(LcNvCamera* camera, int part) { return default; }
    public static void CameraSetValue(LcNvCamera* camera, int part, double value) { }
    public static LcNvCamera* ViewPointGetCamera(LcNvViewPoint* viewPoint) { return default; }
    public static double ViewPointGetLinearSpeed(LcNvViewPoint* viewPoint) { return default; }
    public static void ViewPointSetLinearSpeed(LcNvViewPoint* viewPoint, double speed) { }
    public static double ViewPointGetAngularSpeed(LcNvViewPoint* viewPoint) { return default; }
    public static void ViewPointSetAngularSpeed(LcNvViewPoint* viewPoint, double speed) { }
    public static double ViewPointGetFocalDistance(LcNvViewPoint* viewPoint) { return default; }
    public static void ViewPointSetFocalDistance(LcNvViewPoint* viewPoint, double distance) { }
    public static LcNvViewPoint.RenderStyle ViewPointGetRenderStyle(LcNvViewPoint* viewPoint) { return default; }
    public static void ViewPointSetRenderStyle(LcNvViewPoint* viewPoint, LcNvViewPoint.RenderStyle style) { }
    public static LcLUnitVec3f* ViewPointGetWorldUpVector(LcNvViewPoint* viewPoint) { return default; }
    public static void ViewPointSetWorldUpVector(LcNvViewPoint* viewPoint, LcLUnitVec3f* up) { }
    public static LcNvViewPoint.Lighting ViewPointGetLighting(LcNvViewPoint* viewPoint) { return default; }
    public static void ViewPointSetLighting(LcNvViewPoint* viewPoint, LcNvViewPoint.Lighting lighting) { }
    public static LcNvTool.Tool ViewPointGetTool(LcNvViewPoint* viewPoint) { return default; }
    public static void ViewPointSetTool(LcNvViewPoint* viewPoint, LcNvTool.Tool tool) { }
    public static LcNvViewer* ViewPointGetViewer(LcNvViewPoint* viewPoint) { return default; }
    public static LcNvViewer* ViewPointEditViewer(LcNvViewPoint* viewPoint) { return default; }
    public static void ViewPointViewAll(LcNvViewPoint* viewPoint, LcLBox3f* box) { }
    public static char* ViewerGetAvatar(LcNvViewer* viewer) { return default; }
    public static void ViewerSetAvatar(LcNvViewer* viewer, char* avatar) { }
    public static int ViewerGetCameraMode(LcNvViewer* viewer) { return default; }
    public static void ViewerSetCameraMode(LcNvViewer* viewer, int mode) { }
    public static bool StateSetViewpointFromJson(LcOpState* state, char* json, LcNvViewPoint* viewPoint) { return false; }
    public static char* StateGetViewpointAsJson(LcOpState* state, LcNvViewPoint* viewPoint) { return default; }
    public static int AnimViewGetSmoothing(LcOpAnimView* animation) { return default; }
    public static void AnimViewSetSmoothing(LcOpAnimView* animation, int smoothing) { }
    public static bool AnimViewGetLoops(LcOpAnimView* animation) { return default; }
    public static void AnimViewSetLoops(LcOpAnimView* animation, bool loops) { }
    public static LcLTransform3f* ClipPlaneSetGetBoxTransform(LcOaClipPlaneSet* set) { return default; }
    // A clip plane keeps what is set on it (ClipPlaneRecord): its plane (normal and distance), origin,
    // X axis, alignment, state and whether it is enabled. No viewer clips anything with it.
    private static ClipPlaneRecord ClipOf(LcOaClipPlane* plane) { return NativeRecordStore<ClipPlaneRecord>.Of(plane); }
    public static void ClipPlaneDelete(LcOaClipPlane* plane) { }
    public static void ClipPlaneRelease(LcOaClipPlane* plane, uint count) { }
    public static void ClipPlaneReset(LcOaClipPlane* plane) { ClipOf(plane).Reset(); }
    public static bool ClipPlaneInitialize(LcOaClipPlane* plane, LcOaClipPlane.Alignment align, LcLUnitVec3f* normal, double distance)
    {
        var r = ClipOf(plane);
        r.Alignment = align;
        Copy3(r.Plane, (double*)normal);
        r.Plane[3] = distance;
        for (int i = 0; i < 3; i++) r.Origin[i] = r.Plane[i] * distance;
        r.IsDefault = false;
        return true;
    }
    public static bool ClipPlaneInitialize(LcOaClipPlane* plane, LcOaClipPlane.Alignment align, LcLPos3f* origin, LcLUnitVec3f* up, LcLUnitVec3f* front, LcLUnitVec3f* normal, LcLUnitVec3f* xAxis)
    {
        var r = ClipOf(plane);
        r.Alignment = align;
        if (normal != null) Copy3(r.Plane, (double*)normal);
        if (xAxis != null) Copy3(r.XAxis, (double*)xAxis);
        ClipPlaneSetOrigin(plane, origin);
        r.IsDefault = false;
        return true;
    }
    public static void ClipPlaneAlignOrientation(LcOaClipPlane* plane, LcOaClipPlane.Alignment align, LcLUnitVec3f* up, LcLUnitVec3f* front) { ClipOf(plane).Alignment = align; }
    public static void ClipPlaneAlignPick(LcOaClipPlane* plane, LcOaClipPlane.Alignment align, LcLPos3f* origin, LcLUnitVec3f* normal, LcLUnitVec3f* xAxis)
    {
        var r = ClipOf(plane);
        r.Alignment = align;
        Copy3(r.Plane, (double*)normal);
        if (xAxis != null) Copy3(r.XAxis, (double*)xAxis);
        ClipPlaneSetOrigin(plane, origin);
    }
    public static void ClipPlaneApplyTransform(LcOaClipPlane* plane, LcLTransform3f* transform) { }
    public static void ClipPlaneTranslate(LcOaClipPlane* plane, LcLVec3f* offset)
    {
        var r = ClipOf(plane);
        double* o = (double*)offset;
        for (int i = 0; i < 3; i++) r.Origin[i] += o[i];
        r.Plane[3] = Dot3(r.Plane, r.Origin);
    }
    public static void ClipPlaneMove(LcOaClipPlane* plane, double distance)
    {
        var r = ClipOf(plane);
        for (int i = 0; i < 3; i++) r.Origin[i] += r.Plane[i] * distance;
        r.Plane[3] += distance;
    }
    public static void ClipPlaneCopy(LcOaClipPlane* plane, LcOaClipPlane* from)
    {
        ClipPlaneRecord r = ClipOf(plane), f = ClipOf(from);
        for (int i = 0; i < 4; i++) r.Plane[i] = f.Plane[i];
        Copy3(r.Origin, f.Origin);
        Copy3(r.XAxis, f.XAxis);
        r.Alignment = f.Alignment; r.State = f.State; r.Enabled = f.Enabled; r.IsDefault = f.IsDefault;
    }
    public static bool ClipPlaneIsDefault(LcOaClipPlane* plane) { return ClipOf(plane).IsDefault; }
    public static bool ClipPlaneGetEnabled(LcOaClipPlane* plane) { return ClipOf(plane).Enabled; }
    public static void ClipPlaneSetEnabled(LcOaClipPlane* plane, bool enabled) { ClipOf(plane).Enabled = enabled; }
    public static LcOaClipPlane.State ClipPlaneGetState(LcOaClipPlane* plane) { return ClipOf(plane).State; }
    public static void ClipPlaneSetState(LcOaClipPlane* plane, LcOaClipPlane.State state) { ClipOf(plane).State = state; }
    public static void ClipPlaneSetOrigin(LcOaClipPlane* plane, LcLPos3f* origin)
    {
        var r = ClipOf(plane);
        Copy3(r.Origin, (double*)origin);
        r.Plane[3] = Dot3(r.Plane, r.Origin);
    }
    public static LcLPos3f* ClipPlaneGetOrigin(LcOaClipPlane* plane) { return (LcLPos3f*)ClipOf(plane).Origin; }
    public static LcOaClipPlane.Alignment ClipPlaneGetAlignment(LcOaClipPlane* plane) { return ClipOf(plane).Alignment; }
    public static void ClipPlaneSetAlignment(LcOaClipPlane* plane, LcOaClipPlane.Alignment align) { ClipOf(plane).Alignment = align; }
    public static LcLPlane3f* ClipPlaneGetPlane(LcOaClipPlane* plane) { return (LcLPlane3f*)ClipOf(plane).Plane; }
    public static void ClipPlaneSetTransform(LcOaClipPlane* plane, LcLTransform3f* transform) { }
    public static LcLTransform3f* ClipPlaneGetTransform(LcOaClipPlane* plane) { return default; }
    public static void ClipPlaneSetNormal(LcOaClipPlane* plane, LcLUnitVec3f* normal)
    {
        var r = ClipOf(plane);
        Copy3(r.Plane, (double*)normal);
        r.Plane[3] = Dot3(r.Plane, r.Origin);
    }
    public static LcLUnitVec3f* ClipPlaneGetNormal(LcOaClipPlane* plane) { return (LcLUnitVec3f*)ClipOf(plane).Plane; }
    public static LcLUnitVec3f* ClipPlaneGetXAxis(LcOaClipPlane* plane) { return (LcLUnitVec3f*)ClipOf(plane).XAxis; }
    public static double ClipPlaneGetDistance(LcOaClipPlane* plane) { return ClipOf(plane).Plane[3]; }
    private static void Copy3(double* to, double* from) { to[0] = from[0]; to[1] = from[1]; to[2] = from[2]; }
    private static double Dot3(double* a, double* b) { return a[0] * b[0] + a[1] * b[1] + a[2] * b[2]; }
}

/// <summary>
/// What a clip plane keeps: its plane (a unit normal, then its distance along it; the Z axis through
/// the origin at first), origin and X axis in the native layout, and its flags.
/// </summary>
internal sealed unsafe class ClipPlaneRecord
{
    internal readonly double* Plane = NativeMethods.PlaneNew(0, 0, 1, 0);
    internal readonly double* Origin = NativeMethods.Allocate3(0, 0, 0);
    internal readonly double* XAxis = NativeMethods.Allocate3(1, 0, 0);
    internal LcOaClipPlane.Alignment Alignment;
    internal LcOaClipPlane.State State;
    internal bool Enabled;
    internal bool IsDefault = true;

    internal void Reset()
    {
        Plane[0] = 0; Plane[1] = 0; Plane[2] = 1; Plane[3] = 0;
        Origin[0] = Origin[1] = Origin[2] = 0;
        XAxis[0] = 1; XAxis[1] = XAxis[2] = 0;
        Alignment = default; State = default; Enabled = false; IsDefault = true;
    }
}

public static unsafe partial class NativeFunctions
{
    public static LcOpSavedItem* qcv(LcOpSavedItemsElement* element, void* path) { return default; }
    public static void uls(int classIndex, LcOpSavedItem* item, void* path) { }
    public static void uls(LcOpSavedItemsElement* element, LcOpSavedItem* item, void* path) { }
}

public static unsafe partial class Module1
{
    public static void nrc(LcNvCamera* camera, LcNvCamera* from) { }
}

// The native object base whose weak references part 166's ClipPlane releases: nothing is held.
public static unsafe class LtObject
{
    public static void ReleaseWeakRef(LcUWeakReferenceHandle* reference) { }
}

public static unsafe partial class NativeMethods
{
    public static void AnonViewSetClipPlaneSet(LcOpAnonView* view, LcOaClipPlaneSet* planes) { }
}

// A state watcher written in managed code: the host's watcher that would call it back. No state
// changes here, so it is never called.
internal sealed class SwigStateWatcherRecord
{
}

public static unsafe partial class NativeMethods
{
    public static LcOpSwigStateWatcher* SwigStateWatcherNew() { return (LcOpSwigStateWatcher*)NativeRecordStore<SwigStateWatcherRecord>.New(new SwigStateWatcherRecord()); }
}
