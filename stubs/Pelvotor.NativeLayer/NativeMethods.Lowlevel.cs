// Stands in for the 3D-model host's native layer: the low-level entry points that the current-saved-view and
// redline-tool wrappers call through Autodesk.Pelvotor.Api.Interop.Lowlevel. The current saved view keeps the saved
// item (and the animation) it was set to; the redline tool keeps its pen.
using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.Api.Interop
{
  public static unsafe partial class Lowlevel
  {
    static readonly Dictionary<IntPtr, IntPtr> s_current = new Dictionary<IntPtr, IntPtr>();
    static readonly Dictionary<IntPtr, (double r, double g, double b, int thickness, ushort pattern)> s_pens =
      new Dictionary<IntPtr, (double, double, double, int, ushort)>();

    public static void Unreferenced(global::LcOpCurrentSavedView* view) { s_current.Remove((IntPtr)view); }

    public static global::LcOpSavedItem* LcOpCurrentSavedViewGetPtrLcOpSavedItem(global::LcOpCurrentSavedView* view)
    {
      return s_current.TryGetValue((IntPtr)view, out var item) ? (global::LcOpSavedItem*)item : null;
    }

    public static global::LcOpSavedViewpointAnimation* LcOpCurrentSavedViewGetPtrLcOpSavedViewpointAnimation(global::LcOpCurrentSavedView* view)
    {
      return (global::LcOpSavedViewpointAnimation*)LcOpCurrentSavedViewGetPtrLcOpSavedItem(view);
    }

    public static void LcOpCurrentSavedViewSet2LcOpSavedItemLcOpSavedItemLcOpStateWatcher(global::LcOpCurrentSavedView* view,
      global::LcOpSavedItem* item, global::LcOpStateWatcher* watcher)
    {
      s_current[(IntPtr)view] = (IntPtr)item;
    }

    static (double r, double g, double b, int thickness, ushort pattern) Pen(global::LcOpRedlineTool* tool)
    {
      return s_pens.TryGetValue((IntPtr)tool, out var pen) ? pen : (0, 0, 0, 1, 0);
    }

    public static void LcOpRedlineToolSetCurLineColor(global::LcOpRedlineTool* tool, double r, double g, double b)
    {
      var pen = Pen(tool); s_pens[(IntPtr)tool] = (r, g, b, pen.thickness, pen.pattern);
    }

    public static void LcOpRedlineToolSetCurLineThickness(global::LcOpRedlineTool* tool, int thickness)
    {
      var pen = Pen(tool); pen.thickness = thickness; s_pens[(IntPtr)tool] = pen;
    }

    public static void LcOpRedlineToolSetCurLinePattern(global::LcOpRedlineTool* tool, ushort pattern)
    {
      var pen = Pen(tool); pen.pattern = pattern; s_pens[(IntPtr)tool] = pen;
    }

    public static int LcOpRedlineToolGetCurLineThickness(global::LcOpRedlineTool* tool) { return Pen(tool).thickness; }

    public static ushort LcOpRedlineToolGetCurLinePattern(global::LcOpRedlineTool* tool) { return Pen(tool).pattern; }
  }
}

public unsafe partial struct LcOpSavedViewpointAnimation
{
}

// The comment element's class object and factory (the saved-items elements' pattern: no native element exists).
public static unsafe partial class NativeFunctions
{
  public static LcUString* LcOpCommentElement_GetClassObj() { return default; }
  public static IntPtr LcOpCommentElement_Static_Create() { return default; }
}
