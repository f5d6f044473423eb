// Stands in for the 3D-model host's native saved views and their saved attributes: a saved view holds no
// anonymous view and no redlines, and the state reports no saved hidden or material attributes; a material
// override vector is a real list that starts empty.
using System;
using System.Collections.Generic;

public static unsafe partial class NativeMethods
{
  static readonly Dictionary<IntPtr, List<IntPtr>> s_materialVectors = new Dictionary<IntPtr, List<IntPtr>>();

  public static LcOpAnonView* SavedViewpointGetAnonView(LcOpView* view) { return null; }
  public static void* SavedViewpointGetRedlines(LcOpView* view) { return null; }

  public static void StateGetViewSavedAttributeStatus(LcOpState* state, LcOpView* view, bool* saveHide, bool* saveMaterial)
  {
    *saveHide = false;
    *saveMaterial = false;
  }

  public static void StateGetViewSavedAttributeHidden(LcOpState* state, LcOpView* view, LcOpSelection* selection) { }
  public static void StateGetViewSavedAttributeMaterial(LcOpState* state, LcOpView* view, ii* results) { }

  public static void* MaterialOverrideVecNew()
  {
    var block = System.Runtime.InteropServices.Marshal.AllocHGlobal(IntPtr.Size);
    s_materialVectors[block] = new List<IntPtr>();
    return (void*)block;
  }

  public static int MaterialOverrideVecSize(ii* vector)
  {
    return s_materialVectors.TryGetValue((IntPtr)vector, out var list) ? list.Count : 0;
  }

  public static LcOpMaterialOverride* MaterialOverrideVecItemAt(ii* vector, int index)
  {
    return (LcOpMaterialOverride*)s_materialVectors[(IntPtr)vector][index];
  }

  public static LcLColor3f* LcOpMaterialOverrideGetColor(LcOpMaterialOverride* item) { return null; }
  public static bool LcOpMaterialOverrideHasTransparency(LcOpMaterialOverride* item) { return false; }
  public static double LcOpMaterialOverrideGetTransparency(LcOpMaterialOverride* item) { return 0; }
}
