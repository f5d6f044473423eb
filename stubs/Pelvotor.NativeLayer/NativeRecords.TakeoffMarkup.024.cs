// Stands in for the host's records and functions behind part 024's take-off 2D markup utility:
// the pick traversal's pick kinds (a point, a line or a triangle), a 2D position's two coordinates
// (two doubles, as the 2D point reads them), the absolute resolution that geometry compares
// within, the markup options, the main viewer window and the state's current tool. The host's viewer and picking cannot be had: there is no
// viewer window to focus, and the options are the stand-in host's defaults (a snap tolerance of
// five pixels, lines one pixel thick). Kept for real: each state keeps the tool last set on it.
using System.Collections.Generic;

public unsafe partial struct LcOcPickTraversal
{
    public enum PickType
    {
        _Point,
        _Line,
        _Triangle
    }
}

public unsafe partial struct LcLPos2f
{
    private fixed double m_coordinates[2];

    public double this[int index]
    {
        get { return m_coordinates[index]; }
        set { m_coordinates[index] = value; }
    }
}

public unsafe partial struct LcLVec
{
    private const double Resabs = 1e-6;

    public static double GetResabs() { return Resabs; }
}

public unsafe partial struct LcOwViewer
{
    public static LcOwViewer* GetViewer() { return null; }
    public static void SetFocus(LcOwViewer* viewer) { }
}

public static class takeoff_2d_markup_utility
{
    public static double GetSnapTolerance() { return 5.0; }
    public static int GetLineThickness() { return 1; }
}

public static unsafe partial class NativeMethods
{
    private static readonly Dictionary<System.IntPtr, LcNvTool.Tool> s_stateTools = new Dictionary<System.IntPtr, LcNvTool.Tool>();

    public static void StateSetTool(LcOpState* state, LcNvTool.Tool tool)
    {
        lock (s_stateTools) s_stateTools[(System.IntPtr)state] = tool;
    }
}
