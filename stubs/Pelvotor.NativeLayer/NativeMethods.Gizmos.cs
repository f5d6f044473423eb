// Stands in for the 3D-model host's native gizmos, gizmo tool, selection key frames and presenter setting:
// no gizmo exists (the tool has none active and resets nothing); a key frame takes its transform parts and
// keeps none; the presenter's maximum image texture size is kept.
public static unsafe partial class NativeMethods
{
  public static void __nF_Autodesk_Pelvotor_Api_Interop_LcOpGizmo_setTransform(LcOpGizmo* gizmo, LcLTransform3f* transform) { }

  public static void LcOpSelectionKeyFrame_getTransform(LcOpSelectionKeyFrame* frame, LcLTransform3f* transform) { }
  public static void LcOpSelectionKeyFrame_setRotation(LcOpSelectionKeyFrame* frame, LcLRotation3f* rotation) { }
  public static void LcOpSelectionKeyFrame_setRotation(LcOpSelectionKeyFrame* frame, LcLRotation3f* rotation, LcLVec3f* center) { }
  public static void LcOpSelectionKeyFrame_setScale(LcOpSelectionKeyFrame* frame, LcLVec3f* scale) { }
  public static void LcOpSelectionKeyFrame_setScale(LcOpSelectionKeyFrame* frame, LcLVec3f* scale, LcLRotation3f* orientation) { }
}

public static unsafe partial class NativeFunctions
{
  static int s_presenterMits;

  public static int htj() { return s_presenterMits; }
}

namespace Autodesk.Pelvotor.Api.Interop
{
  public static unsafe partial class Lowlevel
  {
    public static bool LcOpGizmoToolIResetActiveGizmo(global::LcOpGizmoTool* tool) { return false; }
    public static global::LcOpGizmo* LcOpGizmoToolSIGetGizmo(global::LcOpGizmoTool* tool, global::LcOpKernelTool.GizmoType type) { return null; }
    public static global::LcOpGizmo* LcOpGizmoToolIGetActiveGizmo(global::LcOpGizmoTool* tool) { return null; }
  }
}
