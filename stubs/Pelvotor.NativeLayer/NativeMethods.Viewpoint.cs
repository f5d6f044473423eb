// Stands in for the host's native functions behind part 166's viewpoints, cameras, viewer parts,
// clip planes and clip-plane sets, the saved-items element and the saved-viewpoint animation. The
// host cannot be had: every function does nothing and returns the default value (no camera, no
// viewer, no plane, nothing clipped, nothing found, no JSON read or written).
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
    public static void ClipPlaneDelete(LcOaClipPlane* plane) { }
    public static void ClipPlaneRelease(LcOaClipPlane* plane, uint count) { }
    public static void ClipPlaneReset(LcOaClipPlane* plane) { }
    public static bool ClipPlaneInitialize(LcOaClipPlane* plane, LcOaClipPlane.Alignment align, LcLUnitVec3f* normal, double distance) { return false; }
    public static bool ClipPlaneInitialize(LcOaClipPlane* plane, LcOaClipPlane.Alignment align, LcLPos3f* origin, LcLUnitVec3f* up, LcLUnitVec3f* front, LcLUnitVec3f* normal, LcLUnitVec3f* xAxis) { return false; }
    public static void ClipPlaneAlignOrientation(LcOaClipPlane* plane, LcOaClipPlane.Alignment align, LcLUnitVec3f* up, LcLUnitVec3f* front) { }
    public static void ClipPlaneAlignPick(LcOaClipPlane* plane, LcOaClipPlane.Alignment align, LcLPos3f* origin, LcLUnitVec3f* normal, LcLUnitVec3f* xAxis) { }
    public static void ClipPlaneApplyTransform(LcOaClipPlane* plane, LcLTransform3f* transform) { }
    public static void ClipPlaneTranslate(LcOaClipPlane* plane, LcLVec3f* offset) { }
    public static void ClipPlaneMove(LcOaClipPlane* plane, double distance) { }
    public static void ClipPlaneCopy(LcOaClipPlane* plane, LcOaClipPlane* from) { }
    public static bool ClipPlaneIsDefault(LcOaClipPlane* plane) { return true; }
    public static bool ClipPlaneGetEnabled(LcOaClipPlane* plane) { return false; }
    public static void ClipPlaneSetEnabled(LcOaClipPlane* plane, bool enabled) { }
    public static LcOaClipPlane.State ClipPlaneGetState(LcOaClipPlane* plane) { return default; }
    public static void ClipPlaneSetState(LcOaClipPlane* plane, LcOaClipPlane.State state) { }
    public static void ClipPlaneSetOrigin(LcOaClipPlane* plane, LcLPos3f* origin) { }
    public static LcLPos3f* ClipPlaneGetOrigin(LcOaClipPlane* plane) { return default; }
    public static LcOaClipPlane.Alignment ClipPlaneGetAlignment(LcOaClipPlane* plane) { return default; }
    public static void ClipPlaneSetAlignment(LcOaClipPlane* plane, LcOaClipPlane.Alignment align) { }
    public static LcLPlane3f ClipPlaneGetPlane(LcOaClipPlane* plane) { return default; }
    public static void ClipPlaneSetTransform(LcOaClipPlane* plane, LcLTransform3f* transform) { }
    public static LcLTransform3f* ClipPlaneGetTransform(LcOaClipPlane* plane) { return default; }
    public static void ClipPlaneSetNormal(LcOaClipPlane* plane, LcLUnitVec3f* normal) { }
    public static LcLUnitVec3f* ClipPlaneGetNormal(LcOaClipPlane* plane) { return default; }
    public static LcLUnitVec3f* ClipPlaneGetXAxis(LcOaClipPlane* plane) { return default; }
    public static double ClipPlaneGetDistance(LcOaClipPlane* plane) { return default; }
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
